/*
 * Runs the card sell and card convert screens, which share one card view limited to ten choices.
 * StartSceneChild(mode) sets the mode and its choice handlers. Update keeps the running totals in
 * step with the choice count. SellWindowOpen checks deck size and currency caps before showing the
 * confirm window, and SellWindowOkDelegate sends the chosen card ids to the server. isSendHttp
 * pauses Update from the send until OnFinishserif_dispose reloads the user cards.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Kotodama;

/// <summary>
/// カード一般画面　売る変更
/// </summary>
public class CardGeneralEtcList : SceneChildControll
{
	/// <summary>
	/// Mode values, also written to the Mode_int animator integer.
	/// </summary>
	public const int MODE_CARD_SELL	= 2;
	public const int MODE_CARD_CONVERT	= 3;

	/// <summary>
	/// Limits the choice count and the number of preview slots filled in SellWindowOpen, so
	/// sellWindowCardYard needs at least this many entries.
	/// </summary>
	const int SELL_CONVERT_MAX	= 10;	//最大10枚
	/// <summary>
	/// デッキが決定されたときのアクションを登録
	/// </summary>
	public System.Action	deckEditFixAction = null;

    public CardViewControll cvCtrl;

	public WindowController sellWindowCtrl;

	public SystemWindowController systemWindowCtrl;

	public GameObject CardYardPrefab;
	public List<GameObject> sellWindowCardYard;
	public UIButton ChoiceOkBtn;

	public UIButton ChoiceClearBtn;

	public UiLabelTextId ModeTitleLabel;

	public UiLabelTextId ExtraFilterOnOffLabel;


	public KotodamaSound.SeList SellWindowOkSE = KotodamaSound.SeList.FixOk;
	public KotodamaSound.SeList ChoiceAllClearSE = KotodamaSound.SeList.Cancel;

	public UiLabelTextId SellCostLabel;
	public UiLabelTextId SellCountLabel;

	public UiLabelTextId ConvertCostLabel;
	public UiLabelTextId ConvertCountLabel;

	public UiLabelTextId sellWindowTitleLabel;
	public UiLabelTextId sellWindowMessageLabel;
	public UiLabelTextId sellWindowIconLabel;
	public UiLabelTextId sellWindowCostLabel;

	public UiLabelTextId convertRateInfomationLabel;

	public GameObject SellIconObj;
	public GameObject CrystalIconObj;

	public UIButton SellWindowOkBtn;

	public ScrollViewItemControll cvCtrlCache;

	bool isSendHttp = false;

	const string MODE_INT = "Mode_int";
	int EtcMode;
	/// <summary>
	/// Delays writing Mode_int until the scene state has left NonScene.
	/// </summary>
	bool EtcModeChange = false;

	/// <summary>
	/// Last choice count seen by Update; totals are recomputed only when the count changes.
	/// </summary>
	int ChoiceCount = 0;

	void Awake()
	{
		if (KotodamaCommon.myStatus == null) {
			Destroy (this);
			return;
		}
		InitSceneChildControll();

		EventDelegate.Add(ChoiceOkBtn.onClick,new EventDelegate.Callback(ChoiceOkDelegate));
		EventDelegate.Add(ChoiceClearBtn.onClick,new EventDelegate.Callback(ChoiceClearDelegate));

		EventDelegate.Add(SellWindowOkBtn.onClick,new EventDelegate.Callback(SellWindowOkDelegate));

	}

	// Update is called once per frame
	void Update ()
	{
		if (isSendHttp) {
			return;
		}
		UpdateSceneChild ();
		if (EtcModeChange == true && scState != SceneChildState.NonScene) {
			EtcModeChange = false;
			SetInteger (MODE_INT, EtcMode);
		}
		// Totals are sums over the chosen cards; for example, three cards priced 100, 200 and 50
		// show 350 and a count of 3.
		if (ChoiceCount != cvCtrl.ChoiceNum) {
			ChoiceCount = cvCtrl.ChoiceNum;
			switch (EtcMode) {
			case MODE_CARD_SELL:
				
				int sellMoney 		= cvCtrl.ChoiceCardList.Select (p => p.Price).Sum();
				SellCostLabel.LabelReplaceP1ReWrite(sellMoney);

				SellCountLabel.LabelReplaceP1ReWrite(ChoiceCount);
				break;
			case MODE_CARD_CONVERT:
				int convertCrystal 	= cvCtrl.ChoiceCardList.Select (p => p.ToCrystal).Sum();
				ConvertCostLabel.LabelReplaceP1ReWrite(convertCrystal);

				ConvertCountLabel.LabelReplaceP1ReWrite(ChoiceCount);
				break;
			}
		}
	}
		

	/// <summary>
	/// シーンの切り替え時に通る関数
	/// </summary>
	public void StartSceneChild(int mode)
	{
		// This is not an override, so the caller must pass MODE_CARD_SELL or MODE_CARD_CONVERT.
		// Any other value registers no choice handler and leaves the labels as they were.
		base.StartSceneChild ();
		cvCtrl.ScrViewContrll.ExtraCache2Parent(cvCtrlCache);

		cvCtrl.FirstCreate();	//最初の一回

		EtcMode = mode;
		EtcModeChange = true;
		switch (EtcMode) {
		case MODE_CARD_SELL:
			// Each mode loads its own saved filter settings, CardSell or CardConvert, which
			// EndSceneChild saves back.
			cvCtrl.SetOnClickChoiceModeMoney(SELL_CONVERT_MAX, ChoiceAction);
			cvCtrl.SetOnPressInfomationMode();
			cvCtrl.LoadSettingFile ("CardSell",CardSortFilterSetting.ExtraFilterMode.OtherDeck);
			cvCtrl.BusyMode = CardYard.YardIconBusyMode.All;
			cvCtrl.ChoiceAllClear();
			cvCtrl.ListUpdate();

			ModeTitleLabel.SetTextId(58005001);

			ExtraFilterOnOffLabel.SetTextNo(3);

			SellCostLabel.LabelReplaceP1ReWrite(0);	//売却金額0
			SellCountLabel.LabelReplaceP1ReWrite(0);	//売却数0

			convertRateInfomationLabel.gameObject.SetActive(false);
			break;
		case MODE_CARD_CONVERT:
			// Convert mode also registers ChoiceTouchAction and shows the rate label, which stays
			// blank until a card is touched.
			cvCtrl.SetOnClickChoiceModeCrystal(SELL_CONVERT_MAX, ChoiceAction,ChoiceTouchAction);
			cvCtrl.SetOnPressInfomationMode();
			cvCtrl.LoadSettingFile ("CardConvert",CardSortFilterSetting.ExtraFilterMode.OtherDeck);
			cvCtrl.BusyMode = CardYard.YardIconBusyMode.All;
			cvCtrl.ChoiceAllClear();
			cvCtrl.ListUpdate();

			ModeTitleLabel.SetTextId(58006001);
			ExtraFilterOnOffLabel.SetTextNo(3);
			ConvertCostLabel.LabelReplaceP1ReWrite(0);	//変換数0
			ConvertCountLabel.LabelReplaceP1ReWrite(0);	//変換枚数0
			convertRateInfomationLabel.gameObject.SetActive(true);
			convertRateInfomationLabel.SetLabelText(string.Empty);
			break;
		}
		// Both buttons stay disabled until ChoiceAction receives a non-empty choice.
		ChoiceOkBtn.isEnabled = false;
		ChoiceClearBtn.isEnabled = false;
	}

	/// <summary>
	/// シーンの切り替え時に通る関数
	/// </summary>
	public override void EndSceneChild()
	{
		base.EndSceneChild ();
		cvCtrl.SaveSettingFile();
	}

	/// <summary>
	/// 変換しらべ
	/// </summary>
	void ChoiceTouchAction (CardYard cd_yard)
	{
		convertRateInfomationLabel.SetTextId (58006020);
		int rarity = (int)cd_yard.card.Rare;
		int param2 = 0;
		int param3 = 0;
		// Looks up the master row for the touched card's rarity; with no such row both rate
		// parameters stay 0.
		m_SerifCrystalNum msCry = KotodamaDataManager.getMst <m_SerifCrystalNum> ().Where (p => p.rarity == rarity).FirstOrDefault ();
		if (msCry != null) {
			// Uses integer division. If BaseCalcRate were 100, num 25 would give param2 4 and
			// param3 1, while num 300 would give 100/300 = 0, so param2 becomes 1 and param3
			// becomes 300/100 = 3.
			param2 = KotodamaCommon.BaseCalcRate / msCry.num;
			if (param2 < 1) {
				param2 = 1;
				param3 = msCry.num/KotodamaCommon.BaseCalcRate;
			} else {
				param3 = 1;
			}
			Debug.Log ("ChoiceTouchAction:" + cd_yard.card.Rare + "/param2=" + param2 + "/param3=" + param3 + "msCry.num=" + msCry.num);
			//何枚でクリスタルどれだけ変換できるか
		}
		convertRateInfomationLabel.LabelReplaceP1ReWrite(cd_yard.card.RarityName);
		convertRateInfomationLabel.LabelReplaceP2(param2);
		convertRateInfomationLabel.LabelReplaceP3(param3);
	}

	/// <summary>
	/// 選択したカード
	/// </summary>
	private void ChoiceAction(List<Card> choice_card_list)
	{
		if (choice_card_list.Count > 0) {
			ChoiceOkBtn.isEnabled = true;
			ChoiceClearBtn.isEnabled = true;
		} else {
			ChoiceOkBtn.isEnabled = false;
			ChoiceClearBtn.isEnabled = false;
		}
	}
		

	/// <summary>
	/// 売るで決定押したとき
	/// </summary>
	private void ChoiceOkDelegate()
	{
		// Both modes call SellWindowOpen, which branches on EtcMode itself.
		switch (EtcMode) {
		case MODE_CARD_SELL:
			//売る
			SellWindowOpen();
			break;
		case MODE_CARD_CONVERT:
			//変換
			SellWindowOpen();
			break;
		}
	}
		

	/// <summary>
	/// 選択を全解除したとき
	/// </summary>
	private void ChoiceClearDelegate()
	{
		cvCtrl.ChoiceAllClear ();
		KotodamaSound.PlaySE (ChoiceAllClearSE);
	}

	private void SellWindowOpen()
	{
		var choiceList = cvCtrl.ChoiceCardList;
		if (choiceList.Count == 0) {
			return;
		}
		//残り数が足りなくなる場合にNG
		if (Deck.DECK_CARD_MIN > (KotodamaCommon.myCardDeck.CardNum () - choiceList.Count)) {
			// Reached when the cards left would fall below Deck.DECK_CARD_MIN; for example, with a
			// minimum of 8, owning 10 and choosing 3 leaves 7 and is refused. The message base id
			// depends on the mode.
			int textBaseId = 50300220;
			if (EtcMode == MODE_CARD_CONVERT) {
				textBaseId = 50300230;
			}
			string msg0	= AllCsvList.instance.GetText(textBaseId,1);
			string msg1	= AllCsvList.instance.GetText(textBaseId,2);
			string msg2	= AllCsvList.instance.GetText(textBaseId,3);
			systemWindowCtrl.SystemWindowOpen(msg0, msg1, msg2);
			return;
		}

		// Each preview slot is emptied and refilled only for chosen cards, so slots past the
		// choice count stay empty.
		for (int i = 0; i < SELL_CONVERT_MAX; i++) {
			sellWindowCardYard [i].DestroyChildren (true);
			if (i < choiceList.Count) {
				var cardInstance	= CardYard.CardYardInit(CardYardPrefab, sellWindowCardYard[i],  choiceList[i], null, null, CardYard.YardIconBusyMode.All);
				cardInstance.YardIconAllOff ();
			}
		}

		switch (EtcMode) {
		case MODE_CARD_SELL:

			int sellMoney 		= cvCtrl.ChoiceCardList.Select (p => p.Price).Sum();
			// Refuses the sale when the total would push money past MAX_MONEY; the preview slots
			// are already filled, but the window is not opened.
			if (sellMoney + KotodamaDataManager.money > KotodamaCommon.MAX_MONEY) {
				int textBaseId = 50300221;
				string msg0	= AllCsvList.instance.GetText(textBaseId,1);
				string msg1	= AllCsvList.instance.GetText(textBaseId,2);
				string msg2	= AllCsvList.instance.GetText(textBaseId,3);
				systemWindowCtrl.SystemWindowOpen(msg0, msg1, msg2);
				return;
			}
			sellWindowTitleLabel.SetTextId(58005001);
			sellWindowMessageLabel.SetTextId(58005014);
			// Text number 1 is used for a single card and 2 for several.
			sellWindowMessageLabel.SetTextNo(choiceList.Count == 1 ? (1) : (2));
			sellWindowIconLabel.SetTextId(58005013);
			sellWindowCostLabel.LabelReplaceP1ReWrite(sellMoney);


			SellIconObj.SetActive(true);
			CrystalIconObj.SetActive(false);



			break;
		case MODE_CARD_CONVERT:
			
			int convertCrystal 	= cvCtrl.ChoiceCardList.Select (p => p.ToCrystal).Sum();
			// The same cap check is applied to crystals against MAX_CRYSTAL.
			if (convertCrystal + KotodamaDataManager.crystal > KotodamaCommon.MAX_CRYSTAL) {
				int textBaseId = 50300231;
				string msg0	= AllCsvList.instance.GetText(textBaseId,1);
				string msg1	= AllCsvList.instance.GetText(textBaseId,2);
				string msg2	= AllCsvList.instance.GetText(textBaseId,3);
				systemWindowCtrl.SystemWindowOpen(msg0, msg1, msg2);
				return;
			}
			sellWindowTitleLabel.SetTextId(58006001);
			sellWindowMessageLabel.SetTextId(58006012);
			sellWindowMessageLabel.SetTextNo(choiceList.Count == 1 ? (1) : (2));
			sellWindowIconLabel.SetTextId(50100003);
			sellWindowCostLabel.LabelReplaceP1ReWrite(convertCrystal);

			SellIconObj.SetActive(false);
			CrystalIconObj.SetActive(true);
			break;
		}

		sellWindowCtrl.OpenDouble ();
	}

	private void SellWindowOkDelegate()
	{
		KotodamaSound.PlaySE (SellWindowOkSE);


		sellWindowCtrl.Close();

		// Ids are taken from the current choice before the request; isSendHttp then stops Update
		// until the reply arrives.
		List<int> sellCardIdList = CardDeckSet.Card2IdList (cvCtrl.ChoiceCardList);

		isSendHttp = true;
		switch (EtcMode) {
		case MODE_CARD_SELL:
			KotodamaHttpAccessor.serif_Dispose (sellCardIdList, u_Serif.DisposeType.Money, OnFinishserif_dispose);
			break;
		case MODE_CARD_CONVERT:
			KotodamaHttpAccessor.serif_Dispose (sellCardIdList, u_Serif.DisposeType.Crystal, OnFinishserif_dispose);
			break;
		}
		


	}
	private int OnFinishserif_dispose(HttpRecvData_serif_Dispose recvData)
	{
		// Reloads the user's cards through UserSet before refreshing, so the list is rebuilt from
		// the reloaded data.
		isSendHttp = false;
		Debug.Log("売却終了");
		KotodamaCommon.myCardDeck.UserSet();
		cvCtrl.ListUpdate();
		return 0;
	}
}
