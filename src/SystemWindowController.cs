/*
 * Shows a message window with one or two buttons and reports the user's choice through a callback.
 * Text comes either from strings passed in or from columns of a text-table row. Awake adds an
 * AnimatorPlayController and wires all three buttons. Opening plays a sound, fills the labels,
 * stores the callback and fires the one- or two-button trigger. Each click plays its own sound,
 * fires the close trigger and then calls the callback with 1 for yes or 0 for close or no.
 * IsActive reads false while the animator is in its wait state.
 */
using UnityEngine;
using System; //Action 用

public class SystemWindowController : MonoBehaviour
{
	//SystemWindow
	public UILabel SystemLabel, SystemLabelArticle;
	public GameObject SystemClose, SystemYes, SystemNo;
	
	private AnimatorPlayController systemAnimCtrl;

	private const string OPEN_ONE_TRG="OneBtn_trg";
	private const string OPEN_TWO_TRG="TwoBtn_trg";
	private const string CLOSE_TRG="Wait_trg";
	
	public KotodamaSound.SeList OpenSE = KotodamaSound.SeList.Select;
	public KotodamaSound.SeList CloseSE = KotodamaSound.SeList.Ok;
	public KotodamaSound.SeList YesSE = KotodamaSound.SeList.FixOk;
	public KotodamaSound.SeList NoSE = KotodamaSound.SeList.Cancel;

	void Awake()
	{
		// Added at run time in Awake, so the controller exists before any open call can set a
		// trigger on it.
		systemAnimCtrl = transform.gameObject.AddComponent<AnimatorPlayController>();

		EventDelegate.Add( SystemClose.GetComponent<UIButton>().onClick, new EventDelegate.Callback( SystemCloseClick ) );
		EventDelegate.Add( SystemYes.GetComponent<UIButton>().onClick, new EventDelegate.Callback( SystemYesClick ) );
		EventDelegate.Add( SystemNo.GetComponent<UIButton>().onClick, new EventDelegate.Callback( SystemNoClick ) );
	}

	public void SystemWindowOpen( int text_id )
	{
		SystemWindowOpen(text_id,null);
	}

	/// <summary>
	/// Columns 1 to 4 of the row become the title, body, first button and second button; an empty
	/// fourth column selects the one-button layout.
	/// </summary>
	public void SystemWindowOpen( int text_id, Action<int> sel_end_action )
	{
		SystemWindowOpen(
			SingletonMonoBehaviour<AllCsvList>.instance.GetText(text_id,1),
			SingletonMonoBehaviour<AllCsvList>.instance.GetText(text_id,2),
			SingletonMonoBehaviour<AllCsvList>.instance.GetText(text_id,3),
			SingletonMonoBehaviour<AllCsvList>.instance.GetText(text_id,4),
			sel_end_action );
	}

	/// <summary>
	/// 上に挿入している型違いのメソッドがあるのでそちら利用推奨
	/// (表示するテキストにテーブルを利用している)
	/// </summary>
	/// <param name="str_title">表示したいタイトルテキスト</param>
	/// <param name="str_info">表示したい説明テキスト</param>
	/// <param name="str_btn1">一つ選択肢の時に表示したいテキスト</param>
	public void SystemWindowOpen( string str_title, string str_info, string str_btn1)
	{
		SystemWindowOpen(str_title,str_info,str_btn1,null);
	}

	/// <summary>
	/// 上に挿入している型違いのメソッドがあるのでそちら利用推奨
	/// (表示するテキストにテーブルを利用している)
	/// </summary>
	/// <param name="str_title">表示したいタイトルテキスト</param>
	/// <param name="str_info">表示したい説明テキスト</param>
	/// <param name="str_btn1">一つ選択肢の時に表示したいテキスト</param>
	/// <param name="sel_end_action">clickされた時に行う処理 number=0:閉じる・いいえ、1:はい</param>
	public void SystemWindowOpen( string str_title, string str_info, string str_btn1, Action<int> sel_end_action )
	{

		KotodamaSound.PlaySE(OpenSE);//SE 鳴らす
		
		SystemLabelArticle.text = str_title;
		SystemLabel.text= str_info;

		// Opening again replaces any callback still pending, and the replaced one is never called.
		selectEndAction = sel_end_action;

		SystemClose.transform.FindChild("Label").GetComponent<UILabel>().text = str_btn1;

		systemAnimCtrl.SetTrigger( OPEN_ONE_TRG );
	}

	/// <summary>
	/// 上に挿入している型違いのメソッドがあるのでそちら利用推奨
	/// (表示するテキストにテーブルを利用している)
	/// </summary>
	/// <param name="str_title">表示したいタイトルテキスト</param>
	/// <param name="str_info">表示したい説明テキスト</param>
	/// <param name="str_btn1">二つの選択肢の時のyesのテキスト</param>
	/// <param name="str_btn2">二つの選択肢の時のnoのテキスト</param>
	/// <param name="sel_end_action">clickされた時に行う処理 number=0:閉じる・いいえ、1:はい</param>
	public void SystemWindowOpen( string str_title, string str_info, string str_btn1, string str_btn2, Action<int> sel_end_action )
	{
		KotodamaSound.PlaySE(OpenSE);//SE 鳴らす
		
		SystemLabelArticle.text = str_title;
		SystemLabel.text= str_info;

		selectEndAction = sel_end_action;

		// An empty second text selects the single Close button, labelled with str_btn1; otherwise
		// Yes and No are labelled and shown.
		if( str_btn2.CompareTo(string.Empty) == 0 ){
			SystemClose.transform.FindChild("Label").GetComponent<UILabel>().text = str_btn1;
			systemAnimCtrl.SetTrigger( OPEN_ONE_TRG );
		}else{
			SystemYes.transform.FindChild("Label").GetComponent<UILabel>().text = str_btn1;
			SystemNo.transform.FindChild("Label").GetComponent<UILabel>().text = str_btn2;
			systemAnimCtrl.SetTrigger( OPEN_TWO_TRG );
		}
	}

	/// <summary>
	/// Close reports 0, the same value as No.
	/// </summary>
	private void SystemCloseClick()
	{
		KotodamaSound.PlaySE(CloseSE );//SE 鳴らす
		systemAnimCtrl.SetTrigger( CLOSE_TRG );

		if (selectEndAction != null) {
			selectEndAction( 0 );
		}
	}

	private void SystemYesClick()
	{
		KotodamaSound.PlaySE( YesSE );//SE 鳴らす
		systemAnimCtrl.SetTrigger( CLOSE_TRG );

		if (selectEndAction != null) {
			selectEndAction( 1 );
		}
	}

	private void SystemNoClick()
	{
		KotodamaSound.PlaySE( NoSE );//SE 鳴らす
		systemAnimCtrl.SetTrigger( CLOSE_TRG );

		if (selectEndAction != null) {
			selectEndAction( 0 );
		}
	}

	// true : アニメーション中
	// false : アニメーション終了
	public bool IsActive
	{
		get
		{
			if (systemAnimCtrl == null) {
				return false;		//一応nullチェック
			}
			// Once the animator is back in wait the window counts as closed.
			if (systemAnimCtrl.IsWaitCheck) {
				return false;
			}
			return true;
		}
	}
	/// <summary>
	/// Callback of the latest open call; when null, clicks only play the sound and close the
	/// window.
	/// </summary>
	private System.Action<int> selectEndAction;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	// System Window アイテムリソースエラー表示
	public void SystemWindowOpenItemResouceError(
		int textid
		, int kind
		, int prm1
		, int prm2
		, System.Action<int> sel_end_action = null
		)
	{
		// Body comes from column 2 with @param1@ replaced by the icon-kind text, shown in the
		// one-button layout with column 3 as its label.
		string str_info = SingletonMonoBehaviour<AllCsvList>.instance.GetText(textid,2);
		str_info = str_info.Replace("@param1@", KotodamaIconKind.Text(kind, prm1, prm2));

		SystemWindowOpen(
			SingletonMonoBehaviour<AllCsvList>.instance.GetText(textid,1),
			str_info,
			SingletonMonoBehaviour<AllCsvList>.instance.GetText(textid,3),
			sel_end_action);
	}
}
