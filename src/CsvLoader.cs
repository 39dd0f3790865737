/*
 * Loads a CSV text resource and answers lookups by numeric id and column name. CsvLoad asks
 * ResourceLoader for the resource, and when it arrives CsvSet strips quotes and splits the lines.
 * CsvSetStrArray keeps the header as row 0 with id 0, and stores each data row as its raw line
 * with idList holding its id at the same index. A lookup turns an id into a row index through
 * RowId2Idx, then GetRow splits that line by commas. isActive turns true once parsing finishes,
 * just before the caller's callback runs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class CsvLoader : MonoBehaviour
{
    private enum AccessMode
    {
        SotrIdx,
        CheckId,
    }
    /// <summary>
    /// Stays SotrIdx, allowing binary search, until a row id smaller than the one before it is
    /// loaded.
    /// </summary>
    AccessMode accessMode = AccessMode.SotrIdx;

    public bool isActive = false;

    public string csvFileName = "";
    
    public List<string> columnList = new List<string>();

    public List<string> rowList = new List<string>();
    public List<int> idList = new List<int>();

    private Action<ResourceData> lfDel = null;

    //--------------------------------------------------
    //public
    //--------------------------------------------------

    //行数
    public int RowCount
    {
        get
        {
            return rowList.Count;
        }
    }
    //列数
    public int ColumnCount
    {
        get
        {
            return columnList.Count;
        }
    }

    public int ColumnCount2Id( int id )
    {
        var row_idx = RowId2Idx(id);
        if (row_idx >= 0)
        {
            return GetRow(row_idx).Length;
        }
        return 0;
    }

    public string[] GetRow(int row_idx)
    {
        // Index 0 and any out-of-range index, negative included, return the header's fields
        // instead of failing.
        if (RowCount > row_idx && row_idx > 0)
        {
            return rowList[row_idx].Split(new char[] { ',' });
        }
        else
        {
            return rowList[0].Split(new char[] { ',' });
        }
    }

    //列インデックス取得
    public int ColumnName2Idx(string column_name)
    {
        int idx = 0;

        //列全探索
        foreach (string str in columnList)
        {
            //カラム名が列の名前と同じか確認
            if (str.CompareTo(column_name) == 0)
            {
                return idx;
            }
            idx++;
        }
        return -1;
    }

    //行インデックス取得
    public int RowId2Idx(int id)
    {
        // BinarySearch reports a missing id as a negative number and IndexOf as -1, so callers
        // test for >= 0. With duplicate ids, BinarySearch may return any one of them.
        if( accessMode == AccessMode.SotrIdx )
        {
            return idList.BinarySearch(id);
        }
        else
        {
            return idList.IndexOf(id);
        }
    }


    //IDから取得（※一致するIDがない場合は空文字）
    public string GetParam2Id(int id, int c_idx )
    {
        var row_idx = RowId2Idx(id);
        if (row_idx >= 0)
        {
            var rowData = GetRow(row_idx);
			if( rowData.Length > c_idx ){
            	return GetRow(row_idx)[c_idx];
			}
        }
        Debug.LogWarning("CSV GetParam2Id id,no error/" + id + "/" +c_idx);

        return string.Empty;
    }

    public string GetParam2TextId(int text_id, int no)
    {
        var row_idx = RowId2Idx(text_id);
        if (row_idx < 0)
        {
            // A missing id or column returns a marker such as "ID:12/no:3" for id 12 and column 3.
            return "ID:" + text_id + "/no:" + no;
        }
        var row_data = GetRow(row_idx);
        if (row_data.Length <= no)
        {
            return "ID:" + text_id + "/no:" + no;
        }
        string temp_str = row_data[no];
        StringBuilder builder = new StringBuilder(temp_str);
        //@coin@が通貨にマッチしていれば置き換える
        if (temp_str.Contains("@coin@"))
        {
            builder.Replace("@coin@", KotodamaDataManager.coin.ToString());
        }
        //@money@がマネーにマッチしていれば置き換える
        if (temp_str.Contains("@money@"))
        {
            builder.Replace("@money@", KotodamaDataManager.money.ToString());
        }
        //@crystal@がクリスタルにマッチしていれば置き換える
        if (temp_str.Contains("@crystal@"))
        {
            builder.Replace("@crystal@", KotodamaDataManager.crystal.ToString());
        }
        //<USER>がユーザ名にマッチしていれば置き換える
        if (temp_str.Contains("<USER>"))
        {
            builder.Replace("<USER>", KotodamaDataManager.u_user.name);
        }
        //@production@が制作会社名にマッチしていれば置き換える
        if (temp_str.Contains("@production@"))
        {
            builder.Replace("@production@", KotodamaDataManager.u_user.productionName);
        }
		//@chara@がキャラクター名にマッチしていれば置き換える
		if (temp_str.Contains("@chara@"))
		{
			// @chara@ stays in the text until GameMain exists and its parameters are initialised.
			if( GameMain.IsObj != null && GameMain.instance.paramInit ){
                var name = Kotodama.KotodamaCommon.myStatus.GetSeiyu().Name;
				builder.Replace("@chara@", name );
			}
		}
        //\\nが改行にマッチしていれば置き換える
        builder.Replace("\\n", "\n");
        return builder.ToString();
    }

    //スプレッドシートの行と列の名前から指定した文字列パラメータ取得
    public string GetParam(int row_idx, string column_name)
    {
        int c_idx = ColumnName2Idx(column_name);
        if (c_idx != -1)
        {
            var row_data = GetRow(row_idx);
            if( row_data.Length > c_idx ){
                return GetRow(row_idx)[c_idx];
            }
            else
            {
                // A row with fewer fields than the column index returns "error:" plus its raw
                // line.
                return "error:" + rowList[row_idx];
            }
        }
        return string.Empty;
    }
    public string GetParam(int row_idx, int c_idx )
    {
        // There is no bounds check on c_idx, so a short row throws IndexOutOfRangeException.
        return GetRow(row_idx)[c_idx];
    }

    public void CsvLoad( string resource_filename, Action<ResourceData> lf_del)
    {
        csvFileName = resource_filename;
        lfDel = lf_del;
        SingletonMonoBehaviour<ResourceLoader>.instance
            .LoadResourceAsync(resource_filename, LoadingFinishDelegate, CacheLevel.Normal);
    }

    void LoadingFinishDelegate( ResourceData resData )
    {
        // A resource that is not a TextAsset gives null here, and CsvSet then throws.
        var txtAsset = resData.obj as TextAsset;
        CsvSet( txtAsset );
        isActive = true;
        if(lfDel != null)
        {
            lfDel.Invoke(resData);
        }
    }

    /// <summary>
    /// CSV読み込み
    /// </summary>
    public void CsvSet( TextAsset txtAsset )
    {
        //ファイル全部取得
        string seted_str = txtAsset.text.Replace("\"", string.Empty);

        //１行ごとに分割
        string[] strArrayData = seted_str.Split(new char[] { '\r', '\n' });

        // Every double quote was already removed, so a quoted field containing a comma still
        // splits into two fields. CRLF endings leave empty strings, which CsvSetStrArray skips.
        CsvSetStrArray(strArrayData);
    }

    /// <summary>
    /// Appends to the existing lists without clearing them, so a second load adds its rows after
    /// the first.
    /// </summary>
    public void CsvSetStrArray(string[] strArrayData)
    {
        //１行ごとに取り出し
        foreach (string str in strArrayData)
        {
            //行の取出 改行文字削除
            string data = str.Replace("\n", string.Empty);

            if (data.Length > 0)
            {
                // Lines with no comma are skipped, so a single-column header or row is never
                // stored.
                string[] splitStr = data.Split(new char[] { ',' });

                //1個以上のデータがある行
                if (splitStr.Length > 1)
                {
                    rowList.Add(data);

                    if (rowList.Count == 1)
                    {
                        idList.Add(0); //1行目はheaderのため無視する
                    }
                    else
                    {
                        try
                        {
                            // Only FormatException is caught; a number beyond int range, such as
                            // 99999999999, throws OverflowException out of this method.
                            int id = int.Parse(splitStr[0]);
                            if( id > 0 )
                            {
                                // Equal ids keep sorted mode. The first data row compares against
                                // the header's 0, which any positive id exceeds.
                                if (id < idList[idList.Count-1])
                                {
                                    Debug.Log("Wornning:Idがソートされていません:" + splitStr[0]);
                                    accessMode = AccessMode.CheckId;
                                }
                                idList.Add(id);
                            }
                        }
                        catch (FormatException)
                        {
                            Debug.Log("Error:Idではない文字列が発生しました:" + splitStr[0]);
                        }
                        // A row without a positive id is dropped, so rowList stays aligned with idList.
                        if (idList.Count < rowList.Count) rowList.RemoveAt(rowList.Count - 1);
                    }
                }
            }
        }

        //Column列を読み込ませる
        if (rowList.Count > 0)
        {
            strArrayData = rowList[0].Split(new char[] { ',' });
            // Empty header cells are skipped, so column indexes can shift: header "id,,name" gives
            // name index 1 while rows hold it in field 2.
            foreach (string str in strArrayData)
            {
                //行
                if (str.Length > 0)
                {
                    columnList.Add(str);
                }
            }
        }
    }

    void Start()
    {
    }
}
