/*
 * Lets the player pick one card to swap into the current deck and previews the result in the deck
 * status panel each time the choice changes. StartSceneChild resets the card view and controls,
 * ChoiceUpdate applies or cancels the swap on the shared deck set, and ChoiceOkDelegate confirms
 * through deckEditFixAction. Leaving the screen without confirming calls DeckMakeCancel.
 */
using UnityEngine;
using System.Collections.Generic;
using Kotodama;

/// <summary>
/// カード一般画面　デッキ作成
/// </summary>
public class CardGeneralDeckMakeList : SceneChildControll
{
	/// <summary>
	/// デッキが決定されたときのアクションを登録
	/// </summary>
	public System.Action	deckEditFixAction = null;

	public CardViewControll cvCtrl;

	public SystemWindowController systemWindowCtrl;

	public UIButton ChoiceOkBtn;


	public UiLabelTextId ExtraFilterOnOffLabel;

	public UiLabelTextId skillName;

	public UiLabelTextId skillInfo;

	public DeckStatus deckStatusComponent;

	private const string SKILL_PANEL_BOOL = "SkillPanel_bool";

	public GameObject emptyCardObj;

	public ScrollViewItemControll cvCtrlCache;

	public KotodamaSound.SeList SellWindowOkSE = KotodamaSound.SeList.FixOk;
	public KotodamaSound.SeList ChoiceAllClearSE = KotodamaSound.SeList.Cancel;

	const string MODE_INT = "Mode_int";
	/// <summary>
	/// Written to the Mode_int animator integer at every start.
	/// </summary>
	int EtcMode = 1;

	/// <summary>
	/// Set only by a confirmed choice; reset in StartSceneChild and read in EndSceneChild.
	/// </summary>
	bool fixEndFlag = false;

	void Awake()
	{
		if (KotodamaCommon.myStatus == null) {
			Destroy (this);
			return;
		}
		InitSceneChildControll();

		EventDelegate.Add(ChoiceOkBtn.onClick,new EventDelegate.Callback(ChoiceOkDelegate));
	}

	// Update is called once per frame
	void Update ()
	{
		UpdateSceneChild ();
	}
		

	/// <summary>
	/// シーンの切り替え時に通る関数
	/// </summary>
	public override void StartSceneChild()
	{
		base.StartSceneChild ();
		// The card view is set up in this order each time the screen opens: cache parenting, first
		// creation, tutorial mode, handlers, then filter settings tied to the current deck.
		cvCtrl.ScrViewContrll.ExtraCache2Parent(cvCtrlCache);

		cvCtrl.FirstCreate();	//最初の一回
		if (TutorialSystem.TutorialFlag == true) {
			cvCtrl.TutorialFirstCardSelectMode ("1111_FirstCard");
		}

		cvCtrl.SetOnClickChoiceModeDeck(ChoiceUpdate, ChoiceOkDelegate);
		cvCtrl.SetOnPressInfomationMode();
		cvCtrl.extraFilterOnOff = null;
		cvCtrl.LoadSettingFile ("DeckEdit2d",CardSortFilterSetting.ExtraFilterMode.OtherNowDeck);
		cvCtrl.BusyMode = CardYard.YardIconBusyMode.Now;
		ExtraFilterOnOffLabel.SetTextNo(KotodamaCommon.myCardDeck.NowDeckNo);
		cvCtrl.ChoiceAllClear();
		SetInteger(MODE_INT, EtcMode);

		deckStatusComponent.SetDeckParam (KotodamaCommon.myCardDeck.NowDeck, KotodamaCommon.myStatus.GetSeiyu().TotalTypesParam, null);

		// OK stays disabled until ChoiceUpdate receives a non-empty choice.
		ChoiceOkBtn.isEnabled = false;
		Debug.Log ("cvCtrl.SortFilterScript.csfSetting.GetCardList ().Count"+cvCtrl.SortFilterScript.csfSetting.GetCardList ().Count);
		// The empty placeholder is shown when the filtered card list is empty.
		if (cvCtrl.SortFilterScript.csfSetting.GetCardList ().Count > 0) {
			emptyCardObj.SetActive (false);
		} else {
			emptyCardObj.SetActive (true);
		}

		fixEndFlag = false;
	}

	/// <summary>
	/// シーンの切り替え時に通る関数
	/// </summary>
	public override void EndSceneChild()
	{
		base.EndSceneChild ();
		cvCtrl.SaveSettingFile();
		// Without a confirmation the pending swap is cancelled.
		if (fixEndFlag == false) {
			KotodamaCommon.myCardDeck.DeckMakeCancel ();
		}
	}
		

	/// <summary>
	/// デッキ編集で決定が選択されたとき移動
	/// </summary>
	private void ChoiceOkDelegate()
	{
		// Does nothing unless at least one card is chosen.
		if (cvCtrl.ChoiceNum != 0) {
			fixEndFlag = true;

			if (deckEditFixAction != null) {
				deckEditFixAction ();
			}
		}
	}


    /// <summary>
    /// 選択したカードのアップデート
    /// </summary>
    private void ChoiceUpdate(List<Card> cd_list)
	{
		if (cvCtrl.SortFilterScript.csfSetting.GetCardList ().Count > 0) {
			emptyCardObj.SetActive (false);
		} else {
			emptyCardObj.SetActive (true);
		}
		// An empty choice cancels the swap and redraws the status from the deck. Otherwise the
		// first card is swapped in and the status is redrawn, so the panel follows the pending
		// swap.
		if (cd_list.Count == 0) {
			KotodamaCommon.myCardDeck.DeckMakeCancel();
			deckStatusComponent.SetDeckParam (KotodamaCommon.myCardDeck.NowDeck, KotodamaCommon.myStatus.GetSeiyu().TotalTypesParam, null);
			ChoiceOkBtn.isEnabled = false;

			SetBool (SKILL_PANEL_BOOL, false);
		} else {
			ChoiceOkBtn.isEnabled = true;

			SetBool (SKILL_PANEL_BOOL, true);
			Card cd	= cd_list [0];

			skillName.SetLabelText(cd.SkillName);
			skillInfo.SetLabelText(cd.SkillText);

			KotodamaCommon.myCardDeck.DeckMakeSwap (cd);
			deckStatusComponent.SetDeckParam (KotodamaCommon.myCardDeck.NowDeck, KotodamaCommon.myStatus.GetSeiyu().TotalTypesParam, null);
		}
	}
}
