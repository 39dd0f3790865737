/*
 * Fills a UILabel with AllCsvList text chosen by textId and textNo and replaces the @paramN@
 * placeholders. Depending on TextMode, it formats a number of seconds as a date or a countdown
 * through KotodamaCommon. The AutoTime modes build the phrase from eleven entries, textNo 0 to 10
 * of textId: a unit count, lead and tail text, unit words and a time-up text. Update ticks once
 * per second in the countdown modes and lowers timeSpanCount through LabelDateTime. isSet records
 * whether the label holds loaded text, so replace calls load the template first.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

public class UiLabelTextId : MonoBehaviour {

	private const int SEC = 0;
	/// <summary>
	/// Seconds per unit; for example 90061 seconds is 1 day, 1 hour, 1 minute and 1 second.
	/// </summary>
	private const int MIN = 60;
	private const int HOUR = 3600;
	private const int DAY = 86400;

	public enum TextMode
	{
		Normal,
		DateTime,
		TimeSpan,
		TimeSpanCountDown,//制限時間用。毎秒棋布で、カウントダウン表示
		AutoUpdate,//１秒毎に更新処理
		AutoTimeLimit,//制限時間用。フレーズが可変。１秒毎に更新処理
		AutoTime,//制限時間用。フレーズが可変。1秒毎に更新処理
		AutoDisplayTime,//日付表示形式統一用。時間がかかるのは、１日以上のみ制限。1秒毎に更新処理
	}

	/// <summary>
	/// Values index both textStr and the textNo entries loaded by LoadTimeText; Max is the table
	/// length.
	/// </summary>
	private enum TimeZone : int
	{
		Digit      = 1,//日時切り替え、数値
		TextStart  = 2,//テキスト、文字列の先頭。「残り期間は」
		Year       = 3,//テキスト、１年以上の場合に使用。「年」
		Month      = 4,//テキスト、１ヶ月以上の場合に使用。「カ月」
		Day        = 5,//テキスト、１日以上の場合に使用。「日」
		Hour       = 6,//テキスト、１時間以上の場合に使用。「時間」
		Minutes    = 7,//テキスト、１分以上の場合に使用。「分」
		Seconds    = 8,//テキスト、１秒以上（常）の場合に使用。「秒」
		TextEnd    = 9,//テキスト、文字列の末尾。「残り期間は」
 		TextTimeUp = 10,//テキスト、期限切れ表示。「期限切れです」
		Max        = 11,
	}


	private UILabel label = null;
	private UILabel uiLabel
	{
		get
		{
			if (label == null)
			{
				label = GetComponent<UILabel>();
			}
			return label;
		}
	}

	private bool isSet = false;
	public  int textId = 0;// 表示ラベルの textId
	public  TextMode textMode = TextMode.Normal;

	private int timeSpanCount = 0;
	private float autoUpdateCount = 0f;
	/// <summary>
	/// Range bucket last seen by timeCheck: 1 under a minute, 2 under an hour, 3 under a day, 4 a
	/// day or more.
	/// </summary>
	private int timeCount = 0;
	private int textId_old = 0;

	public bool debug_button = false;

	/////////////////////
	/// -- 制限時間用 --
	/////////////////////

	public List<string> textStr = new List<string>();	//表示フレーズ
	public  int textNo = 1;								//表示条件No
	private string sourceStr = string.Empty;			//動的に作成する出力データ
	private string timeStr = string.Empty;				//動的に作成する出力データ
	private bool textLoadFlg = true;					//フレーズを読んだか

	public string GetTextString()
	{
		return SingletonMonoBehaviour<AllCsvList>.instance.GetText(textId, textNo);
	}
	public string GetTextString(int _textNo)
	{
		return SingletonMonoBehaviour<AllCsvList>.instance.GetText(textId, _textNo);
	}
	public string GetTextString(int _textID, int _textNo)
	{
		return SingletonMonoBehaviour<AllCsvList>.instance.GetText(_textID, _textNo);
	}

	// set string;
	public void SetLabelText(string text)
	{
		uiLabel.text = text;
		isSet = true;
	}
	public void SetLabel()
	{
		SetLabelText(GetTextString());
	}
	public void SetSourceLabel()
	{
		SetLabelText(sourceStr);
	}

	public void SetTextMode(TextMode text_mode)
	{
		textMode = text_mode;
	}

	// set id and string;
	public void SetTextId(int text_id)
	{
		textId = text_id;
		SetLabel();
	}
	public void SetTextNo(int text_no)
	{
		textNo = text_no;
		SetLabel();
	}
	public void SetText(int text_id, int text_no)
	{
		textId = text_id;
		textNo = text_no;
		SetLabel();
	}

	// replace
	public void LabelReplaceP1ReWrite(int new_value)
	{
		SetLabel();
		LabelReplace("@param1@", new_value.ToString());
	}
	public void LabelReplaceP1ReWrite(string new_value)
	{
		SetLabel();
		LabelReplace("@param1@", new_value);
	}

	public void LabelReplaceP1(int new_value)
	{
		LabelReplace("@param1@", new_value.ToString());
	}
	public void LabelReplaceP2(int new_value)
	{
		LabelReplace("@param2@", new_value.ToString());
	}
	public void LabelReplaceP3(int new_value)
	{
		LabelReplace("@param3@", new_value.ToString());
	}

	public void LabelReplaceP1(string new_value)
	{
		LabelReplace("@param1@", new_value);
	}
	public void LabelReplaceP2(string new_value)
	{
		LabelReplace("@param2@", new_value);
	}
	public void LabelReplaceP3(string new_value)
	{
		LabelReplace("@param3@", new_value);
	}

	/// <summary>
	/// Loads the CSV template if nothing is set yet, then replaces every occurrence of old_value.
	/// </summary>
	public void LabelReplace(string old_value, string new_value)
	{
		if (!isSet)
		{
			SetLabel();
		}
		uiLabel.text = uiLabel.text.Replace(old_value, new_value);
		isSet = true;
	}

	// 秒数を日時に変換
	public void LabelDateTime(int add_sec)
	{
		// Negative input is clamped to 0 and later stored in timeSpanCount for Update's countdown.
		// Modes without a case here only load the text.
		if (add_sec < 0)
		{
			add_sec = 0;
		}
		if (!isSet)
		{
			SetLabel();
		}
		switch(textMode){
		case TextMode.DateTime:
			uiLabel.text = Kotodama.KotodamaCommon.GetDateTimeString(add_sec, uiLabel.text);
			break;
		case TextMode.TimeSpan:
		case TextMode.TimeSpanCountDown:
			uiLabel.text = Kotodama.KotodamaCommon.GetTimeSpanString(add_sec, uiLabel.text);
			break;
		case TextMode.AutoTimeLimit:
		case TextMode.AutoTime:
			// Phrases are rebuilt only when timeCheck reports a new textId or a new range bucket.
			if (timeCheck(add_sec))
			{
				if (textLoadFlg)
				{
					//タイムフレーズの取得
					LoadTimeText();
					textLoadFlg = false;
				}
				if(textStr != null)
				{
					//数字の指定
					int digit = GetTimeZoneDigit(textStr[(int)TimeZone.Digit]);
					if (digit > 0)
					{
						CreateTimeStr(add_sec, digit);
					}
					//文字列の作成
					CreateSourceStr(add_sec);
					//セット
					SetSourceLabel();
				}
			}
			//時間切れでも、文字フレーズの変更が必要なので、後で行う
			uiLabel.text = Kotodama.KotodamaCommon.GetTimeSpanString(add_sec, sourceStr);
			break;
		case TextMode.AutoDisplayTime:
			//タイムフレーズの取得
			if ( timeCheck(add_sec) && textLoadFlg ) 
			{
				LoadTimeText();
				textLoadFlg = false;
			}
			//時間の分類
			CreateTimeStr(add_sec);
			//文字列の作成
			CreateSourceStr(add_sec);
			//セットしなおし
			SetSourceLabel();
			uiLabel.text = Kotodama.KotodamaCommon.GetDateTimeString( add_sec , sourceStr );
			break;
		}
		isSet = true;
		timeSpanCount = add_sec;
	}

	private void LoadTimeText()
	{
		textStr.Clear ();
		for (int i = 0; i < (int)TimeZone.Max; i++)
		{
			textStr.Add ( GetTextString( i ) );
		}
	}

	/// <summary>
	/// Returns true when textId changed (and flags a phrase reload), when seconds reach 0 or less,
	/// or when the range bucket changes. For example, 3700 gives bucket 3, since 3700/3600 = 1 and
	/// 3700/86400 = 0.
	/// </summary>
	private bool timeCheck(int _sec)
	{
		//テキスト変更時のみ、メッセージを変更可能とする
		if(textId != textId_old)
		{
			textId_old = textId;
			textLoadFlg = true;
			return true;
		}
		//時間が経過しきれば、変更可能とする
		if (_sec <= 0)
		{
			return true;
		}
		if(_sec / MIN <= 0 )
		{
			if (timeCount != 1)
			{
				timeCount = 1;
				return true;
			}
			return false;
		}
		else if (_sec / HOUR <= 0)
		{
			if (timeCount != 2)
			{
				timeCount = 2;
				return true;
			}
			return false;
		}
		else if (_sec / DAY <= 0)
		{
			if (timeCount != 3)
			{
				timeCount = 3;
				return true;
			}
			return false;
		}
		else
		{
			if (timeCount != 4)
			{
				timeCount = 4;
				return true;
			}
			return false;
		}

	}

	//時間を振り分けて、フレーズを作成する
	private void CreateTimeStr(int _sec)
	{
		StringBuilder sbStr = new StringBuilder();

		for (int i = (int)TimeZone.Year; i < (int)TimeZone.TextEnd; i++)
		{
			if(CheckString(textStr[i]))
			{
				sbStr.Append(textStr[i]);
			}
		}

		timeStr = sbStr.ToString();
	}

	private void CreateTimeStr(int _sec, int _num)
	{
		StringBuilder sbStr = new StringBuilder();

		if(_sec >= DAY && _num > 0
			&& CheckString(textStr[(int)TimeZone.Day])
		)
		{
			sbStr.Append(textStr[(int)TimeZone.Day]);
			_num--;
		}
		if (_sec >= HOUR && _num > 0
			&& CheckString(textStr[(int)TimeZone.Hour])
		)
		{
			sbStr.Append(textStr[(int)TimeZone.Hour]);
			_num--;
		}
		if (_sec >= MIN && _num > 0
			&& CheckString(textStr[(int)TimeZone.Minutes])
		)
		{
			sbStr.Append(textStr[(int)TimeZone.Minutes]);
			_num--;
		}
		if (_sec > 0 && _num > 0
			&& CheckString(textStr[(int)TimeZone.Seconds])
		)
		{
			sbStr.Append(textStr[(int)TimeZone.Seconds]);
			_num--;
		}

		timeStr = sbStr.ToString();
	}

	/// <summary>
	/// A null or non-numeric entry gives 0. The caller then skips CreateTimeStr, and timeStr keeps
	/// its previous value.
	/// </summary>
	private int GetTimeZoneDigit(string str)
	{
		int retInt;
		if(int.TryParse(str, out retInt))
		{
			return int.Parse(str);
		}
		return 0;
	}

	// フレーズが0文字でなくnullでない場合true
	private bool CheckString(string _str)
	{
		if (_str == null)
		{
			return false;
		}
		if (_str.CompareTo(string.Empty) == 0)
		{
			return false;
		}
		return true;
	}


	//時間を振り分けて、フレーズを作成する
	private void CreateSourceStr(int _sec)
	{
		StringBuilder sbStr = new StringBuilder();

		if( _sec > 0 )
		{
			if (CheckString(textStr[(int)TimeZone.TextStart]))
			{
				sbStr.Append(textStr[(int)TimeZone.TextStart]);
			}
			sbStr.Append (timeStr);
			if (CheckString(textStr[(int)TimeZone.TextEnd]))
			{
				sbStr.Append(textStr[(int)TimeZone.TextEnd]);
			}
		}
		else
		{
			if (CheckString(textStr[(int)TimeZone.TextTimeUp]))
			{
				sbStr.Append(textStr[(int)TimeZone.TextTimeUp]);
			}
		}

		sourceStr = sbStr.ToString();
	}


	// Use this for initialization
	void Awake () {
		// text id is set. this text id is escape update.
		if (textId != 0 && !isSet)
		{
			SetLabelText(GetTextString());
		}
	}
	
	// Update is called once per frame
	void Update () {
		if( debug_button )
		{
			SetLabel() ;
			debug_button = false;
		}		  
		if(
			   textMode == TextMode.TimeSpanCountDown 
			|| textMode == TextMode.AutoUpdate 
			|| textMode == TextMode.AutoTimeLimit
		){
			// Subtracting 1 instead of resetting keeps the fractional remainder, so ticks do not
			// drift. AutoTime and AutoDisplayTime are not ticked here.
			autoUpdateCount += Time.deltaTime;
			if( autoUpdateCount > 1f )
			{
				autoUpdateCount -= 1f;
				if( 
					   textMode == TextMode.TimeSpanCountDown 
					|| textMode == TextMode.AutoUpdate 
				){
					// Reloading the raw template is needed because LabelDateTime formats whatever
					// text the label currently holds.
					SetLabel() ;
				}
				else if( 
				  	   textMode == TextMode.AutoTimeLimit
				){
					SetSourceLabel() ;
				}
				if( timeSpanCount > 0 )
				{
					if(
						   textMode == TextMode.TimeSpanCountDown 
						|| textMode == TextMode.AutoTimeLimit
					){	
						// Counts down one second per tick until timeSpanCount reaches 0;
						// AutoUpdate only refreshes the text.
						LabelDateTime( timeSpanCount - 1 ) ;
					}
				}
			}
		}
	}
}
