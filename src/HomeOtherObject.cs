/*
 * Builds and shows the home screen's other-menu: a scroll list with one entry per MenuList value,
 * labelled from text IDs and wired to HomeOther click handlers. The list is built on the first
 * OpenOtherMenu call, guarded by a flag set in Awake, and then slides in. CloseOtherMenu closes
 * the site window and slides the list out. IsActive reports whether a system window or web viewer
 * is open on top.
 */
using UnityEngine;
using System.Collections.Generic;

public class HomeOtherObject : MonoBehaviour {

	/// <summary>文章</summary>
	private const int BASE_TEXT_ID = 55002001;
	
	/// <summary>ホーム画面</summary>
	public HomeOther homeOther;
	/// <summary>公式サイトのWindow</summary>
	public WindowController otherWindowCtrl;
	/// <summary>Web画面</summary>
	public KotodamaWebViewer webViewer;
	/// <summary>ホーム画面用の ScrollViewItemControll</summary>
	[HideInInspector]
	public ScrollViewItemControll otherMenuView;
	/// <summary>情報のウィンドウ</summary>
	public SystemWindowController systemWindow;
	/// <summary>ホーム画面用のメニュー一覧</summary>
	public List<GameObject> item_list;
	// =======================================
	// other_panel
	// =======================================

	/// <summary>初期化フラグ</summary>
	private bool init_flg;

	/// <summary>
	/// メニューのリスト
	/// </summary>
	public enum MenuList{
		/// <summary> キャラ着せ替え </summary>
		CharaChange,
		/// <summary> プロデューサー情報 </summary>
		ManagerInfo,
		/// <summary> アイテム一覧 </summary>
		Item = 3,
		/// <summary> オプション </summary>
		Option,
		/// <summary> 各種告知・お知らせ </summary>
		Info,
		/// <summary> シリアルコードの入力 </summary>
		SerialCode,
		/// <summary> ヘルプ </summary>
		Helper,
		/// <summary> 引き継ぎID </summary>
		TakeOverId,
		/// <summary> 法定表記 </summary>
		LegalNotation,
		/// <summary> お問い合わせ </summary>
		Inquiry,
		/// <summary> オープニングムービー再生 </summary>
		OpMovie,
		/// <summary> タイトル画面に戻る </summary>
		Title,
	}

	/// <summary>
	/// Texts Id
	/// </summary>
	private int OtherTextId(int ex_id){
		return BASE_TEXT_ID + ex_id;
	}

	private void Awake()
	{
		// True means Init is still pending; it is cleared after the first OpenOtherMenu, so the
		// list is built once per component.
		init_flg = true;
	}

	// =============================================
	// 破棄
	// =============================================
	private void OnDestroy(){
		Debug.Log("Destroy");
	}

	/// <summary>
	/// ホーム画面のUIが有効かどうか
	/// </summary>
	public bool IsActive{
		// True while either overlay is open, so callers can treat the menu as busy.
		get{
			if(systemWindow.IsActive){
				return true;
			}
			if(webViewer.IsActive){
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// ホーム画面から起動するメニューボタン初期設定
	/// </summary>
	public void Init(){
		// Creates one scroll item per enum name, 12 in all. The handler lines below must keep the
		// same count and order as the enum.
		otherMenuView.CreateScrollViewItem("HomeOthersView", System.Enum.GetNames(typeof(MenuList)).Length, null);
		item_list.Clear();
		item_list = otherMenuView.ItemList;

		List<UIButton> btn_list = new List<UIButton>();
		int count = 0;

		// ***メニューのテキストなどの設定
		foreach (MenuList item in System.Enum.GetValues(typeof(MenuList))){
			// MenuListとButtonのリスト設定
			btn_list.Add(item_list[count].GetComponent<UIButton>());

			// LabelName
			Transform item_name = item_list[count].transform.FindChild("LabelName");
			UiLabelTextId ui_label_id = item_name.gameObject.GetComponent<UiLabelTextId>();
			// The text ID is the enum value plus the base, e.g. Item gives 55002004. The sub-label
			// uses the same ID with text number 2.
			ui_label_id.SetTextId((int)item + BASE_TEXT_ID);
			
			// LabelSab
			item_name = item_list[count].transform.FindChild("LabelSab");
			ui_label_id = item_name.gameObject.GetComponent<UiLabelTextId>();
			ui_label_id.SetTextId((int)item + BASE_TEXT_ID);
			ui_label_id.SetTextNo(2);

			count++;
		}

		// Handlers are attached by position in enum order. Position 10 (OpMovie) gets two handlers
		// because count is not incremented on the first of them, and position 11 is Title.
		count = 0;
		// *** 各メニューボタンのクリック関数
		EventDelegate.Add(btn_list[count++].onClick, homeOther.CharaChangeClick);
		EventDelegate.Add(btn_list[count++].onClick, homeOther.ManagerInfoClick);
		EventDelegate.Add(btn_list[count++].onClick, homeOther.ItemClick);
		EventDelegate.Add(btn_list[count++].onClick, homeOther.OptionClick);
		EventDelegate.Add(btn_list[count++].onClick, homeOther.InfoClick);
		EventDelegate.Add(btn_list[count++].onClick, homeOther.SerialCodeClick);
		EventDelegate.Add(btn_list[count++].onClick, homeOther.HelperClick);
		EventDelegate.Add(btn_list[count++].onClick, homeOther.TakeOverIdClick);
		EventDelegate.Add(btn_list[count++].onClick, homeOther.LegalNotationClick);
		EventDelegate.Add(btn_list[count++].onClick, homeOther.InquiryClick);
		EventDelegate.Add(btn_list[count].onClick, homeOther.OpMovieClick);
		EventDelegate.Add(btn_list[count++].onClick, KotodamaMovie.MovieOP);
		EventDelegate.Add(btn_list[count++].onClick, homeOther.TitleClick);
		CheckNewIcon();
	}

	/// <summary>
	/// Shows the New badge on the CharaChange item only when management info has a notice; this
	/// method never hides it.
	/// </summary>
	public void CheckNewIcon(){
		// 管理情報に通知があるかどうか
		if(HomeGameObject.IsNewManagement() == false){
			return;
		}
		// The enum value is used as the list index, which matches the position only for values
		// before the gap.
		Transform ui_new = item_list[(int)MenuList.CharaChange].transform.FindChild("New");
		ui_new.gameObject.SetActive(true);
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// 設定などのメニューを表示する
	/// </summary>
	public void OpenOtherMenu(){
		// Init must run before ItemIn, because ItemIn animates the items Init creates.
		if (init_flg) {
			Init ();
			init_flg = false;
		}
		KotodamaSound.PlaySE(KotodamaSound.SeList.Ok);
		otherMenuView.ItemIn();
	}

	/// <summary>
	/// 設定などのメニューを閉じる
	/// </summary>
	public void CloseOtherMenu(){
		KotodamaSound.PlaySE(KotodamaSound.SeList.Cancel);
		// The window is closed before the list animates out.
		otherWindowCtrl.Close();
		otherMenuView.ItemOut();
	}

}
