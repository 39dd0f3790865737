/*
 * A scene child panel for giving a dress an ability. StartSceneChild lists the player's cards of
 * TargetRarity so that up to ten can be picked. Each change of picks runs ChoiceUpdate, which
 * refreshes the cost, the odds windows and the OK button. OK sends the dress id with the chosen
 * card ids; when the reply arrives, the panel closes and AbilityCreateEndAction is called.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Kotodama;

/// <summary>
/// 衣装にアビリティを付ける画面。指定レアのカードを選び、生成率（m_AbilityGeneRate）と必要クリスタルを見て付与する
/// </summary>
public class RoomCardList : SceneChildControll
{
	const int ABILITY_CARD_MAX = 10;

	public CardViewControll cvCtrl;
	public UIButton okBtn;
	public UiLabelTextId crystalLabel;
	/// <summary>
	/// グレード1～4の出現アビリティと確率
	/// </summary>
	public List<RoomDressAbilityListWindow> oddsWindowList = new List<RoomDressAbilityListWindow>();

	public Dress TargetDress;
	public CardBase.Rarity TargetRarity;
	public System.Action AbilityCreateEndAction;

	bool isSendHttp;

	void Awake()
	{
		InitSceneChildControll();
		endBtnAction = EndSceneChild;
		EventDelegate.Add(okBtn.onClick, OkDelegate);
	}

	void Update()
	{
		// Panel updates pause while the request is out, so opening or closing doesn't advance
		// until the reply comes.
		if (isSendHttp) return;
		UpdateSceneChild();
	}

	public override void StartSceneChild()
	{
		base.StartSceneChild();
		cvCtrl.SetOnClickChoiceModeAbility(ABILITY_CARD_MAX, ChoiceUpdate);
		cvCtrl.SetOnPressInfomationMode();
		cvCtrl.BusyMode = CardYard.YardIconBusyMode.All;
		cvCtrl.NonFilterSortList(KotodamaCommon.myCardDeck.MyCardList.Where(p => p.Rare == TargetRarity).ToList());
		cvCtrl.FirstCreate();
		cvCtrl.ListUpdate();
		// Running this with an empty list sets the cost label, the button and the windows before
		// the first pick.
		ChoiceUpdate(new List<Card>());
	}

	/// <summary>
	/// 選んだカードの生成率を表示する。生成できる組み合わせでクリスタルが足りるときだけ決定できる
	/// </summary>
	void ChoiceUpdate(List<Card> cd_list)
	{
		m_AbilityGeneRate magr = AbilityEstimate.GenerateRate(cd_list);
		crystalLabel.LabelReplaceP1ReWrite(magr == null ? 0 : magr.crystal);
		// Without a rate row the cost shows 0, OK is off and the odds windows hide. With a row, OK
		// needs at least its crystal.
		okBtn.isEnabled = (magr != null && KotodamaDataManager.crystal >= magr.crystal);
		for (int i = 0; i < oddsWindowList.Count; i++) {
			oddsWindowList[i].gameObject.SetActive(magr != null);
			// Window i shows grade i + 1, so the list order has to follow grades 1 to 4.
			if (magr != null) oddsWindowList[i].SetWindow(magr, i + 1);
		}
	}

	/// <summary>
	/// 選んだカードを素材に送る（どのアビリティが付くかはサーバーが決める）
	/// </summary>
	void OkDelegate()
	{
		KotodamaSound.PlaySE(KotodamaSound.SeList.FixOk);
		isSendHttp = true;
		KotodamaHttpAccessor.dress_SetAbility(TargetDress.DressId, CardDeckSet.Card2IdList(cvCtrl.ChoiceCardList), OnFinishdress_SetAbility);
	}

	int OnFinishdress_SetAbility(HttpRecvData_dress_SetAbility recvData)
	{
		// The flag is cleared first so that updates resume and can play the close that
		// EndSceneChild starts.
		isSendHttp = false;
		KotodamaCommon.myAbility.SetUserAbility();
		KotodamaCommon.myCardDeck.UserSet();
		EndSceneChild();
		if (AbilityCreateEndAction != null) AbilityCreateEndAction();
		return 0;
	}
}
