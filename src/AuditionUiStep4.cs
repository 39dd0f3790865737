/*
 * Drives the fourth audition step, where a deck and a dress set are chosen before battle. Init
 * runs once, hooking the buttons to AuditionMain and filling one banner with each deck's first
 * card and the other with five dress-set icons. SetStep4Infomation stores the audition, sets its
 * labels and turns both banners to the current deck and battle dress index. Update polls both
 * banners each frame and on a change calls DeckStatusUpdate, which writes the indices back to
 * KotodamaCommon and recomputes the shown stats.
 */
using UnityEngine;
using System.Collections.Generic;
using Kotodama;

public class AuditionUiStep4 : MonoBehaviour {
	private bool isInit = false;
	private AuditionMain auditionMain;
	public UIButton step4StartButton;
	public UIButton step4EditDeckButton;
	public UIButton step4EditDressButton;
	public UIButton step4InfoButton;
	public UiLabelTextId step4DeckLabel;
	public UiLabelTextId step4DressLabel;
	public ScrollBanner deckBanner;
	public ScrollBanner dressBanner;
	private int deckBannerIdx;
	private int dressBannerIdx;
	
	public UiLabelTextId step4Obi1Label;
	public UiLabelTextId step4Obi2Label;
	
	public DeckStatus deckStatusComponent;
	public AuditionUiGuestCardItem guestCardItem;

	private m_Audition mAudition;
	
	private void Step4InfoDelegate() {
		// Needs auditionMain from Init and mAudition from an earlier Set call.
		auditionMain.aGameObj.AuditionInfomationOpen(mAudition);
	}
	
	public void SetStep4GuestListLabel(m_Audition ma) {
		mAudition = ma;
		step4Obi1Label.SetTextId(ma.textId);
		// The text id is offset by difficulty, so difficulty 2 gives 50000042.
		step4Obi2Label.SetTextId(50000040 + ma.difficulty);
	}
	
	public void SetStep4Infomation(m_Audition ma) {
		mAudition = ma;
		SetStep4GuestListLabel(ma);
		deckBanner.RequestPage(KotodamaCommon.myCardDeck.NowDeckIdx);
		dressBanner.RequestPage(KotodamaCommon.myDressSetList.BattleDressIdx);
		DeckStatusUpdate();
		guestCardItem.SetInfomation();
	}
	
	public void DeckStatusUpdate()
	{
		// Commits the banner indices as the current deck and battle dress set before reading them
		// back.
		KotodamaCommon.myCardDeck.ChangeDeckIdx(deckBannerIdx);
		KotodamaCommon.myDressSetList.ChangeBattleSetIdx(dressBannerIdx);
		Deck deck = KotodamaCommon.myCardDeck.SelDeck(deckBannerIdx);
		DressSet dress = KotodamaCommon.myDressSetList.SelDressSet(dressBannerIdx);
		
		// Indices are zero-based and the labels show them plus one, so index 0 reads as 1.
		step4DeckLabel.LabelReplaceP1ReWrite(deckBannerIdx + 1);
		step4DressLabel.SetTextNo(dressBannerIdx + 1);
		
		// Total stats are the seiyu's base values plus the dress set's own values plus the ability
		// bonus for that dress set.
		CharaTypeParam status = new CharaTypeParam();
		status.TypeParamAdd(KotodamaCommon.myStatus.GetSeiyu().BaseTypesParam);
		status.TypeParamAdd(dress.DressTypesParam);
		status.TypeParamAdd(KotodamaCommon.myAbility.GetDressSetParam(dress).TypeParam);
		
		deckStatusComponent.SetDeckParam(deck, status, UserStatus.GetFriendCard);
	}
	
	public void Init(AuditionMain a_main)
	{
		// Repeat calls return here, so buttons are hooked and banners built only once.
		if (isInit) {
			return;
		}
		isInit = true;
		auditionMain = a_main;
		
		EventDelegate.Add(step4StartButton.onClick, new EventDelegate.Callback(auditionMain.Step4BattleStart));
		EventDelegate.Add(step4EditDeckButton.onClick, new EventDelegate.Callback(auditionMain.Step4DeckChange));
		EventDelegate.Add(step4EditDressButton.onClick, new EventDelegate.Callback(auditionMain.Step4DressChange));
		EventDelegate.Add(step4InfoButton.onClick, new EventDelegate.Callback(Step4InfoDelegate));

		deckBanner.SetBannerList(CardDeckSet.USER_DECK_MAX);
		List<GameObject> deckcards = deckBanner.GetBannerItemObjects();
		for (int i=0; i<deckcards.Count; i++)
		{
			// Each deck banner shows the deck's first card.
			Card card = KotodamaCommon.myCardDeck.SelDeck(i).CardList[0];
			CardYard yard = deckcards[i].GetComponent<CardYard>();
			yard.Init(card);
		}

		// Five dress-set banners, each iconed by its body dress in slot 0.
		dressBanner.SetBannerList(5);
		List<GameObject> dresses = dressBanner.GetBannerItemObjects();
		for (int i=0; i<dresses.Count; i++)
		{
			Dress dress = KotodamaCommon.myDressSetList.SelDressSet(i).GetDress(DressBase.DressCategory.Body);
			RoomComponentIcon icon = dresses[i].GetComponent<RoomComponentIcon>();
			icon.SetIcon(0, KotodamaCommon.DressIconFileName(dress.IconId));
			icon.NumIconSetting(0, false);
		}
	}
	
	void Update() {
		// Banner position is polled; if both banners change in one frame, DeckStatusUpdate runs
		// twice.
		if (deckBannerIdx != deckBanner.NowBannerIdx) {
			deckBannerIdx = deckBanner.NowBannerIdx;
			DeckStatusUpdate();
		}
		if (dressBannerIdx != dressBanner.NowBannerIdx) {
			dressBannerIdx = dressBanner.NowBannerIdx;
			DeckStatusUpdate();
		}
	}
}
