/// <summary>
/// マスタ1テーブル分 (name:テーブルのクラス名 = 保存ファイル名、recordSet:行のJSON配列(UTF-8)のbase64)
/// </summary>
public class MstRecordSet
{
	public string name;
	public string recordSet;
}
