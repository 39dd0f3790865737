/*
 * Shows every user deck as a scrolling banner, each with its own card view, and lets the player
 * pick a deck, open single-card editing, auto-build a deck or confirm the deck set. Awake builds
 * the banners and wires the buttons and sort popups. Update follows the banner scroller and keeps
 * selectDeckNo in step with the visible banner, so deckItemList and cvCtrlList must stay indexed
 * by banner position. Edit and fix requests go out through selectDeckEditAction and
 * selectDeckFixAction, and selectDeckNo is written to the shared deck set before each one and when
 * the scene ends. While a server save is pending, isSendHttp stops Update.
 */
using UnityEngine;
using System.Collections.Generic;
using Kotodama;

/// <summary>
/// カード一般画面　デッキ一覧
/// </summary>
public class CardGeneralDeckList : SceneChildControll
{

	/// <summary>
	/// Animator bool name written by DeckChangeCheck, which sets it to the negation of
	/// UserDeckCheck.
	/// </summary>
	const string FIX_BTN_MOVE_BOOL = "BtnMove_bool";

	/// <summary>
	/// デッキが編集画面が選択されたときのアクションを登録
	/// int デッキ番号
	/// </summary>
	public System.Action<int>	selectDeckEditAction = null;

	/// <summary>
	/// デッキが決定されたときのアクションを登録
	/// </summary>
	public System.Action	selectDeckFixAction = null;

	/// <summary>
	/// デッキバナー
	/// </summary>
	public ScrollBanner scrBanner;
	/// <summary>
	/// スクロールビュー
	/// </summary>
	private UIScrollView scrBannerScroll;

	/// <summary>
	/// One card view per banner, added by InitDeckBanner in banner order so index i belongs to deck
	/// i.
	/// </summary>
	private List<CardViewControll> cvCtrlList = new List<CardViewControll>();

	/// <summary>
	/// Banner item components, in the same order as cvCtrlList.
	/// </summary>
	private List<CardGeneralDeckItem> deckItemList = new List<CardGeneralDeckItem>();

	public UIButton deckAutoBtn;

	public UIButton deckEditBtn;

	public UIButton deckFixBtn;

	public SystemWindowController systemWindowCtrl;

    /// <summary>
    /// 選択してるデッキ番号
    /// </summary>
	public int selectDeckNo = 0;

	/// <summary>
	/// Deck index on which the last non-empty card choice was made; DeckEditDelegate acts only when
	/// it equals selectDeckNo. It starts at 0, so deck 0 passes that check before any choice is
	/// made.
	/// </summary>
	public int choiceDeckNo = 0;

	public WindowController windowCtrl;

	public UIButtonOnOff deckDirectionOnOff;
	public UIPopupList order1Popup;
	public UIPopupList order2Popup;
	public UIPopupList order3Popup;
	public UIButton deckAutoFixBtn;

	/// <summary>
	/// Sort-order entries shared by every order popup; in DeckAuto the index of the matching entry
	/// is cast to CharaType.
	/// </summary>
	private List<string> popListString = new List<string>();

	public GameObject favoritePrefab;

	/// <summary>
	/// Set from the return of SaveServerAllDeck and cleared in OnFinishserif_deck2; while it is
	/// true Update returns at once.
	/// </summary>
	public bool isSendHttp = false;



	void Awake()
	{
		// Without loaded player status the component destroys itself and none of the setup below
		// runs.
		if (KotodamaCommon.myStatus == null) {
			Destroy (this);
			return;
		}
		InitSceneChildControll();
		scrBannerScroll = scrBanner.ScrollView.GetComponent<UIScrollView>();

		// selectDeckNo must be set before InitDeckBanner, which reads this field rather than its
		// argument to unblock the starting banner.
		selectDeckNo = KotodamaCommon.myCardDeck.NowDeckIdx;
		InitDeckBanner(selectDeckNo);

		EventDelegate.Add(deckAutoBtn.onClick,new EventDelegate.Callback(DeckAutoDelegate));

		EventDelegate.Add(deckEditBtn.onClick,new EventDelegate.Callback(DeckEditDelegate));
		EventDelegate.Add(deckFixBtn.onClick,new EventDelegate.Callback(DeckFixDelegate));

		EventDelegate.Add(deckAutoFixBtn.onClick,new EventDelegate.Callback(DeckAuto));



		// Entry 0 comes from the text table and entries 1 to 8 are the texts for types 1 to 8, so
		// each type entry's index equals the number passed to GetTypeText.
		popListString.Add(AllCsvList.instance.GetText(50200022,1));
		popListString.Add(Card.GetTypeText(1,1));
		popListString.Add(Card.GetTypeText(2,1));
		popListString.Add(Card.GetTypeText(3,1));
		popListString.Add(Card.GetTypeText(4,1));
		popListString.Add(Card.GetTypeText(5,1));
		popListString.Add(Card.GetTypeText(6,1));
		popListString.Add(Card.GetTypeText(7,1));
		popListString.Add(Card.GetTypeText(8,1));

		order1Popup.items = popListString;
		order2Popup.items = popListString;

		// Clicking a popup plays the select sound; a value change plays it only while some popup
		// is open.
		EventDelegate.Add(order1Popup.gameObject.GetComponent<UIButton>().onClick, new EventDelegate.Callback(popLiseEvent));
		EventDelegate.Add(order2Popup.gameObject.GetComponent<UIButton>().onClick, new EventDelegate.Callback(popLiseEvent));

		EventDelegate.Add(order1Popup.onChange, new EventDelegate.Callback(popLiseEvent2));
		EventDelegate.Add(order2Popup.onChange, new EventDelegate.Callback(popLiseEvent2));

		// The third order popup is optional; without it DeckAuto uses the two-order auto build.
		if(order3Popup!=null){
			order3Popup.items = popListString;

			EventDelegate.Add(order3Popup.gameObject.GetComponent<UIButton>().onClick, new EventDelegate.Callback(popLiseEvent));
			EventDelegate.Add(order3Popup.onChange, new EventDelegate.Callback(popLiseEvent2));
		}
			
		deckEditBtn.isEnabled = true;

	}

	void popLiseEvent(){
		Debug.Log("popLiseEvent");
		KotodamaSound.PlaySE (KotodamaSound.SeList.Select);
	}
	
	void popLiseEvent2(){
		Debug.Log("popLiseEvent2");
		if (order1Popup.isOpen || order2Popup.isOpen || (order3Popup != null && order3Popup.isOpen)) {
			KotodamaSound.PlaySE (KotodamaSound.SeList.Select);
		}
	}

	// Update is called once per frame
	void Update ()
	{
        if ( isSendHttp ) {
            return;
        }
		UpdateSceneChild ();
		// When the scroller lands on another banner, the old banner gets its blocking collider
		// back, the new one loses it, and choices on both are cleared, so a card choice does not
		// carry over between decks.
		if (selectDeckNo != scrBanner.NowBannerIdx) {
			deckItemList [selectDeckNo].DontTouchColliderObj.SetActive (true);
			deckItemList [scrBanner.NowBannerIdx].DontTouchColliderObj.SetActive (false);
			cvCtrlList [selectDeckNo].ChoiceAllClear ();
			selectDeckNo = scrBanner.NowBannerIdx;
			cvCtrlList [selectDeckNo].ChoiceAllClear ();
		}

	}
		

	/// <summary>
	/// シーンの切り替え時に通る関数
	/// </summary>
	public override void StartSceneChild()
	{
		// Re-evaluates the fix button before the base start logic runs.
		DeckChangeCheck ();
		base.StartSceneChild ();

		int i = 0;
		// Reloads every banner's card list from the deck data, because it may have changed while
		// another screen was open. Only the first card view gets the favorite prefab.
		foreach (var cd_controll in cvCtrlList) {
			Debug.Log("StartSceneChild:"+cd_controll.name+"/"+i);
			cd_controll.NonFilterSortList(KotodamaCommon.myCardDeck.SelectDeckCardList(i));
			cd_controll.ListUpdate();	//ユーザーカードを再取得
			cd_controll.ChoiceAllClear();
			deckItemList[i].UpdateDeckStatus();
			if (i == 0) {
				cd_controll.SetFavorite (favoritePrefab);
			}
			++i;
		}

	}
		

	/// <summary>
	/// シーンの切り替え時に通る関数
	/// </summary>
	public override void EndSceneChild()
	{
		base.EndSceneChild ();
		// Stores the banner the player ended on as the current deck.
		KotodamaCommon.myCardDeck.ChangeDeckIdx(selectDeckNo);
	}
		
	/// <summary>
	/// デッキ情報
	/// </summary>
	/// <param name="select_no">Index.</param>
	public void InitDeckBanner(int select_no)
	{
		int dMax	= CardDeckSet.USER_DECK_MAX;
		scrBanner.ClearBannerList();
		// In the tutorial only one banner is built and the scroller is switched off; otherwise
		// USER_DECK_MAX banners are built.
		if (TutorialSystem.TutorialFlag == true) {
			scrBanner.SetBannerList (1);
			scrBanner.SviewOff ();
		} else {
			scrBanner.SetBannerList (dMax);
		}
		List<GameObject> deckList = scrBanner.GetBannerItemObjects();
		// Entries are appended, so both lists match banner indices only when they start empty.
		for(int i = 0;i < deckList.Count;i++)
		{
			var deckController = deckList[i].GetComponent<CardGeneralDeckItem>();

			deckController.SetDeck(i);
			deckItemList.Add(deckController);

			// Only the first banner's work object is active.
			deckController.WorkObjectSetActive(i==0?(true):(false));
			cvCtrlList.Add(InitDeckCardList(deckList[i],i));
		}
		scrBanner.RequestPage(select_no);

		// Every banner keeps its blocking collider except the selected one; Update moves this as
		// the visible banner changes.
		deckItemList[selectDeckNo].DontTouchColliderObj.SetActive(false);
	}

	public CardViewControll InitDeckCardList(GameObject banner_item,int idx)
	{
		Debug.Log("InitDeckCardList:"+banner_item.name+"/"+idx);
		// Each banner must contain a DeckCardList/CardGeneralWindow child that carries a
		// CardViewControll.
		CardViewControll cd_controll = banner_item.transform.FindChild("DeckCardList/CardGeneralWindow").GetComponent<CardViewControll>();

		if (TutorialSystem.TutorialFlag == true) {
			cd_controll.TutorialFirstCardSelectMode ("1110_FirstCard");
		}

		// The name is unique per deck index; for example, deck 2 uses CardGeneralDeckList2.
		cd_controll.ScrollViewDictName = "CardGeneralDeckList" + idx;
		cd_controll.NonFilterSortList(KotodamaCommon.myCardDeck.SelectDeckCardList(idx));
		cd_controll.ExtraScrollView(scrBannerScroll);
		cd_controll.extraFilter = CardSortFilterSetting.ExtraFilterMode.None;
		cd_controll.BusyMode = CardYard.YardIconBusyMode.None;
		cd_controll.ListUpdate();	//ユーザーカードを再取得
		// A card choice calls ChoiceUpdate, and the second handler routes to DeckEditDelegate.
		cd_controll.SetOnClickChoiceModeDeck(ChoiceUpdate, DeckEditDelegate);
		cd_controll.SetOnPressInfomationMode();

		return cd_controll;
	}

	/// <summary>
	/// 選択したカードのアップデート
	/// </summary>
	private void ChoiceUpdate(List<Card> cd_list)
	{
		// An empty choice disables editing and clears the pending swap card and the skill labels
		// of the visible banner.
		if (cd_list.Count == 0) {
			deckEditBtn.isEnabled = false;
			KotodamaCommon.myCardDeck.DeckMakeChangeCard = null;
			deckItemList[selectDeckNo].skillName.SetLabelText(string.Empty);
			deckItemList[selectDeckNo].skillInfo.SetLabelText(string.Empty);
		} else {
			// Records which deck the choice belongs to. Only the first chosen card is shown and
			// stored as DeckMakeChangeCard.
			choiceDeckNo = selectDeckNo;
			deckEditBtn.isEnabled = true;
			var cd = cd_list[0];
			deckItemList[selectDeckNo].skillName.SetLabelText(cd.SkillName);
			deckItemList[selectDeckNo].skillInfo.SetLabelText(cd.SkillText);
			KotodamaCommon.myCardDeck.DeckMakeChangeCard = cd;
		}
	}

	/// <summary>
	/// デッキオートで呼ばれる
	/// </summary>
	private void DeckAuto()
	{
		// Makes the shown deck current before auto-building it.
		KotodamaCommon.myCardDeck.ChangeDeckIdx(selectDeckNo);

		CharaType order1 	= CharaType.None;
		CharaType order2 	= CharaType.None;
		CharaType order3 	= CharaType.None;
		int add = 0;
		// Each popup value is matched against popListString, and the matching index becomes the
		// CharaType; for example, a value equal to Card.GetTypeText(3,1) gives (CharaType)3. With
		// no match the order stays CharaType.None, and if texts repeat, the last match wins.
		foreach(var pop in popListString){
			if (pop.CompareTo (order1Popup.value) == 0) {
				order1 = (CharaType)add;
			}
			if (pop.CompareTo (order2Popup.value) == 0) {
				order2 = (CharaType)add;
			}
			if(order3Popup!=null){
				if (pop.CompareTo (order3Popup.value) == 0) {
					order3 = (CharaType)add;
				}
			}
			++add;
		}

		// The direction toggle chooses Score when on and Balance when off. The three-order builder
		// is used only when order3Popup exists.
		if (order3Popup != null) {
			if (deckDirectionOnOff.IsOnActive) {

				KotodamaCommon.myCardDeck.AutoMakeDeckType3 (selectDeckNo, Deck.DeckDirection.Score, (CharaType)order1, (CharaType)order2, (CharaType)order3);
			} else {
				KotodamaCommon.myCardDeck.AutoMakeDeckType3 (selectDeckNo, Deck.DeckDirection.Balance, (CharaType)order1, (CharaType)order2, (CharaType)order3);
			}
		} else {
			if (deckDirectionOnOff.IsOnActive) {
				KotodamaCommon.myCardDeck.AutoMakeDeck (selectDeckNo, Deck.DeckDirection.Score, (CharaType)order1, (CharaType)order2);
			} else {
				KotodamaCommon.myCardDeck.AutoMakeDeck (selectDeckNo, Deck.DeckDirection.Balance, (CharaType)order1, (CharaType)order2);
			}
		
		}

		// Reloads the rebuilt deck into its card view and status panel, then closes the auto
		// window and re-evaluates the fix button.
		cvCtrlList[selectDeckNo].NonFilterSortList(KotodamaCommon.myCardDeck.SelectDeckCardList(selectDeckNo));
		cvCtrlList[selectDeckNo].ListUpdate();	//ユーザーカードを再取得
		deckItemList[selectDeckNo].UpdateDeckStatus();

		KotodamaSound.PlaySE (KotodamaSound.SeList.Ok);
		windowCtrl.Close();
		DeckChangeCheck ();
	}

	/// <summary>
	/// デッキに変更があったら、完成したボタンを動かす
	/// </summary>
	private void DeckChangeCheck ()
	{
		// check is true when UserDeckCheck returns false.
		var check = !KotodamaCommon.myCardDeck.UserDeckCheck ();
		Debug.Log("DeckChangeCheck" + check);
		SetBoolNoCheck(FIX_BTN_MOVE_BOOL, check);
	}

	/// <summary>
	/// デッキオートが選択されたときに移動
	/// </summary>
	public void DeckAutoDelegate()
	{
		windowCtrl.Open ();
	}

	/// <summary>
	/// デッキ編集が選択されたとき移動
	/// </summary>
	public void DeckEditDelegate()
	{
		// Ignored while the banners are being dragged. Also ignored when the last card choice was
		// made on another deck, for example a card chosen on deck 2 followed by a scroll to deck
		// 3.
		if (scrBannerScroll.isDragging == true) {
			return;
		}
		if (choiceDeckNo != selectDeckNo) {
			return;
		}
		
		if (selectDeckEditAction != null) {
			// The current deck index is updated before control passes to the edit screen.
			KotodamaCommon.myCardDeck.ChangeDeckIdx(selectDeckNo);
			selectDeckEditAction(selectDeckNo);
		}
	}

	/// <summary>
	/// デッキ決定が選択されたとき移動
	/// </summary>
	public void DeckFixDelegate()
	{
		KotodamaCommon.myCardDeck.ChangeDeckIdx(selectDeckNo);
		TutorialSystem.TutorialStepUpdateCheck (GameScene.card_general);
		// When UserDeckCheck is false, all decks are saved to the server and selectDeckFixAction
		// runs only in the reply callback; otherwise it runs at once.
		if (KotodamaCommon.myCardDeck.UserDeckCheck () == false) {
			isSendHttp = KotodamaCommon.myCardDeck.SaveServerAllDeck (OnFinishserif_deck2);
		} else {
			if (selectDeckFixAction != null) {
				selectDeckFixAction ();
			}
		}
		return;

	}

	private int OnFinishserif_deck2(HttpRecvData_serif_Deck recvData)
	{
		// Releases Update and completes the fix flow; the reply data is not read and 0 is
		// returned.
		isSendHttp = false;
		Debug.Log("デッキ作成送信終了");
		if (selectDeckFixAction != null) {
			selectDeckFixAction ();
		}
		return 0;
	}

}
