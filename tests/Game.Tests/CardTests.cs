/*
 * Drives a new user's card screens and room through taps and waits, then checks the deck set, the
 * stored user rows and the labels each screen shows. CardMenu and Room each start from a fresh
 * user and reach a scene's first step. To, Pick, Yard, DeckView and Models then find the objects
 * that the facts tap and read. The deck set held by KotodamaCommon is the state most facts read,
 * and Saved reads the stored u_Deck rows so saved edits can be told from unsaved ones. The later
 * facts also call the deck-building, stat and ability-odds rules directly, without the screens.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Kotodama;
using UnityEngine;
using Xunit;
using static StartTests;
using Step = CardGeneralMain.CardGeneralStep;

/// <summary>The card_general, card_model and room scenes from a new user's home, and the rules they rest on.</summary>
public class CardTests
{
	/// <summary>
	/// A getter rather than a stored field, so each read sees whatever deck set KotodamaCommon
	/// holds at that moment, after NewUser has run.
	/// </summary>
	static CardDeckSet Cards { get { return KotodamaCommon.myCardDeck; } }

	/// <summary>a new user in card_general, on the top menu's item</summary>
	static CardGeneralMain CardMenu(string item, Step step)
	{
		// Each call starts from a directory made by NewDir, so one fact's saved user data does not
		// carry into the next.
		NewUser(NewDir(), Office());
		Do("tap open", "tap card_general");
		// The top menu must be the current step before the item is tapped; To then taps the item
		// and waits for the wanted step.
		Until(() => Scene == "card_general" && One<CardGeneralMain>()?.nowStep == Step.Top);
		return To(item, step);
	}
	static CardGeneralMain To(string tap, Step step)
	{
		// The step alone is not enough: IsActive on CardGeneralGameObject must also be false, so
		// the next tap or read does not land while the screen is still changing. The tap text is
		// passed to Until together with the condition.
		Until(() => One<CardGeneralMain>().nowStep == step && !One<CardGeneralGameObject>().IsActive, "tap " + tap);
		return One<CardGeneralMain>();
	}
	/// <summary>
	/// Gives null while the list has not built a tile for the id, or when the card is not shown;
	/// Pick waits on that. Tiles without a card are skipped before CardId is read.
	/// </summary>
	static CardYard Yard(CardViewControll v, int id) { return v.GetComponentsInChildren<CardYard>().FirstOrDefault(y => y.card != null && y.card.CardId == id); }
	/// <summary>taps the card's tile once the list shows it</summary>
	static void Pick(CardViewControll v, params int[] ids)
	{
		// The ids are waited for and tapped in the order given, so a fact can check afterwards
		// which of the taps the screen accepted.
		foreach (int id in ids) {
			Until(() => Yard(v, id) != null);
			UICamera.Tap(Yard(v, id).gameObject);
		}
	}
	static CardViewControll DeckView(int idx)
	{
		// The idx-th banner of the deck list, then its card window by path; if the path is not
		// found, Find gives null and GetComponent throws.
		return One<CardGeneralDeckList>().scrBanner.GetBannerItemObjects()[idx].transform.Find("DeckCardList/CardGeneralWindow").GetComponent<CardViewControll>();
	}
	/// <summary>
	/// The serifId values of stored u_Deck rows with the given no, in stored order; the first fact
	/// shows deck number 1 here matching SelDeck(0) after saving.
	/// </summary>
	static List<int> Saved(int no) { return KotodamaDataManager.getUser<u_Deck>().Where(d => d.no == no).Select(d => d.serifId).ToList(); }
	static void Room()
	{
		// The same fresh user as in CardMenu, but it waits for RoomStatus, because the room facts
		// read that object straight away.
		NewUser(NewDir(), Office());
		Do("tap open", "tap room");
		Until(() => Scene == "room" && One<RoomStatus>() != null);
	}

	[Fact]
	public void DeckListAutoBuildsSavesAndLeavesToTheSavedDecks()
	{
		// Auto-build with the first order option, then a fixed build: deck 0 must come out full,
		// with exactly three Brave cards.
		CardMenu("デッキ編成", Step.DeckList);
		Do("tap deckAutoBtn", "tap order1Popup", "tap がんばる", "tap deckAutoFixBtn");
		Deck deck = Cards.SelDeck(0);
		Assert.Equal(Deck.DECK_CARD_MAX, deck.DeckCardNum);
		Assert.Equal(3, deck.CardList.Count(c => c.Ctype == CharaType.Brave));
		// The deck item's label reads 15/15, so the full count DECK_CARD_MAX checked above is 15
		// for both asserts to hold.
		Assert.Equal("枚数 15/15", Text(One<CardGeneralDeckList>().scrBanner.GetBannerItemObjects()[0].GetComponent<CardGeneralDeckItem>().deckStatusComponent.cardNumLabel));
		// Kept so it can be compared with the stored rows and with the deck after the unsaved
		// rebuild below.
		List<int> built = deck.CardIds;
		To("deckFixBtn", Step.Top);
		// Leaving by deckFixBtn stores the built deck as the u_Deck rows numbered 1.
		Assert.Equal(built, Saved(1));
		To("デッキ編成", Step.DeckList);
		// A second auto-build with the direction toggle and a different option, then home without
		// fixing.
		Do("tap deckAutoBtn", "tap deckDirectionOnOff/On", "tap order1Popup", "tap ハッピー", "tap deckAutoFixBtn", "tap homeButton");
		// The in-memory deck has already changed before the leave dialog is answered.
		Assert.NotEqual(built, Cards.SelDeck(0).CardIds);
		Assert.Equal("変更を保存せずに戻りますか？", One<CardGeneralGameObject>().systemWindow.SystemLabel.text);
		// Answering yes to leaving unsaved puts deck 0 back to the saved cards, and the stored
		// rows stay unchanged.
		Until(() => Scene == "home", "tap はい");
		Assert.Equal(built, Cards.SelDeck(0).CardIds);
		Assert.Equal(built, Saved(1));
	}

	[Fact]
	public void DeckEditPreviewsTheSwapThenConfirmsOrCancels()
	{
		CardMenu("デッキ編成", Step.DeckList);
		// Card 201 is picked in deck 0's view as the card the edit will swap out.
		Pick(DeckView(0), 201);
		To("deckEditBtn", Step.DeckMake);
		CardGeneralDeckMakeList make = One<CardGeneralDeckMakeList>();
		string red = Text(make.deckStatusComponent.scoreRedLabel);
		// Picking 106 in the edit list previews the swap: 201 leaves, 106 enters, and the red
		// score label changes before anything is confirmed.
		Pick(make.cvCtrl, 106);
		Assert.Equal(new[] { 106, 202, 203, 204, 205, 206 }, Cards.NowDeck.CardIds.OrderBy(i => i));
		Assert.NotEqual(red, Text(make.deckStatusComponent.scoreRedLabel));
		// The expected blue text is computed from a DeckParam of the previewed deck and the idol's
		// total type params, so the label follows the preview.
		Assert.Equal("青スコア " + new DeckParam(Cards.NowDeck, KotodamaCommon.myStatus.GetSeiyu().TotalTypesParam, null).Card_B, Text(make.deckStatusComponent.scoreBlueLabel));
		// the list sorted again: the choice is cleared, the deck and its stats as they were
		UICamera.Tap(make.cvCtrl.SortFilterOpenBtn.gameObject);
		foreach (string b in new[] { "sortDescOnOff/On", "closeButton" }) UICamera.Tap(make.cvCtrl.SortFilterScript.transform.Find(b).gameObject);
		// A ChoiceNum of zero shows that the sort has run and dropped the picked card.
		Until(() => make.cvCtrl.ChoiceNum == 0);
		Assert.Equal(red, Text(make.deckStatusComponent.scoreRedLabel));
		// Picked again after the sort, so the confirm below has a choice to apply.
		Pick(make.cvCtrl, 106);
		To("ChoiceOkBtn", Step.DeckList);
		// The confirmed swap now holds in deck 0 itself, not only in NowDeck.
		Assert.Equal(new[] { 106, 202, 203, 204, 205, 206 }, Cards.SelDeck(0).CardIds.OrderBy(i => i));
		Assert.False(Cards.UserDeckCheck());
		Pick(DeckView(0), 202);
		To("deckEditBtn", Step.DeckMake);
		// A second edit previews 306 in place of 202.
		Pick(One<CardGeneralDeckMakeList>().cvCtrl, 306);
		Assert.Contains(306, Cards.NowDeck.CardIds);
		// Backing out drops that preview: deck 0 keeps the confirmed set, still with 202.
		To("backButton", Step.DeckList);
		Assert.Equal(new[] { 106, 202, 203, 204, 205, 206 }, Cards.SelDeck(0).CardIds.OrderBy(i => i));
	}

	[Fact]
	public void CardListSortsFiltersWithSavedSettingsLocksAndOpensTheDetail()
	{
		CardMenu("カード一覧", Step.CardList);
		CardViewControll view = One<CardGeneralCardList>().cvCtrl;
		// Path prefix of the card list's sort and filter panel, used by the taps below.
		string sf = "uiCardList/cvCtrl/SortFilterScript/";
		// Button names aside, the asserts below state the result: only blue cards, in rising
		// ScoreCost.
		Do("tap uiCardList/cvCtrl/SortFilterOpenBtn", "tap " + sf + "sortScoreCostOnOff/Off", "tap " + sf + "sortDescOnOff/On", "tap " + sf + "filterBlueOnOff/Off", "tap " + sf + "closeButton");
		// 6 of 21 kinds are shown once the filter applies.
		Until(() => Text(view.CardNumLabel) == "表示 6/全21種");
		// Gives the list time to rebuild its tiles before their cards are read.
		Frames(10);
		List<Card> shown = view.GetComponentsInChildren<CardYard>().Select(y => y.card).ToList();
		Assert.All(shown, c => Assert.Equal(CardBase.Attribute.Blue, c.Attr));
		// The shown ScoreCosts equal their own sorted copy, so each one is greater than or equal
		// to the one before.
		Assert.Equal(shown.OrderBy(c => c.ScoreCost).Select(c => c.ScoreCost), shown.Select(c => c.ScoreCost));
		To("backButton", Step.Top);
		// On re-entry the sort label and the count match without touching the panel, so the sort
		// and filter choices were kept.
		To("カード一覧", Step.CardList);
		Assert.Equal("スコア/コスト順", Text(view.SortFilterOpenLabel));
		Until(() => Text(view.CardNumLabel) == "表示 6/全21種");
		Pick(view, 306);
		// Each tap of the safe button flips card 306's lock; the button label and
		// CardOptionManager's stored flag both follow it.
		Do("tap windowSafeBtn");
		Assert.Equal("ロックを外す", Text(One<CardGeneralCardList>().windowSafeBtnLabel));
		Assert.True(CardOptionManager.CreateOrLoadManager().GetLockCard(306));
		Do("tap windowSafeBtn");
		Assert.False(CardOptionManager.CreateOrLoadManager().GetLockCard(306));
		// The model scene opens over the list; its detail labels are read only once IsSceneDisp
		// and IsStart are both true.
		Until(() => CardModelMain.IsSceneDisp && CardModelMain.instance.IsStart, "tap windowInfoBtn");
		Assert.Equal("秋月ことはのお礼", Text(CardModelMain.instance.cdDetail.cardLabelName));
		Until(() => One<CardModelMain>() == null, "tap CancelBtn");
	}

	[Fact]
	public void SellAndConvertRefuseDeckLockedAndTooFewCards()
	{
		CardMenu("カード売却", Step.CardSell);
		CardGeneralEtcList etc = One<CardGeneralEtcList>();
		// The lock is set on the deck set directly, then the view is rebuilt and refreshed so the
		// tiles reflect it.
		Cards.SetLockCard(106, true);
		etc.cvCtrl.FirstCreate();
		etc.cvCtrl.ListUpdate();
		Frames(5);
		// 201 is in a deck and 106 is now locked, so neither tap adds a choice.
		Pick(etc.cvCtrl, 201, 106);
		Assert.Equal(0, etc.cvCtrl.ChoiceNum);
		Pick(etc.cvCtrl, 306);
		Frames(1);
		// A single sold card is worth 50.
		Assert.Equal("売却額 50", Text(etc.SellCostLabel));
		Do("tap uiCardEtc/ChoiceOkBtn");
		Assert.Equal("このカードを売却しますか？", Text(etc.sellWindowMessageLabel));
		Do("tap SellWindowOkBtn");
		// 1050 after a sale of 50 means the new user started with 1000 money.
		Until(() => KotodamaDataManager.money == 1050);
		// 18 cards less the one sold.
		Assert.Equal(17, Cards.CardNum());
		Assert.Null(Cards.GetCard2Id(306));
		// Three more sales would leave 17 − 3 = 14 cards, below a full deck of 15, so the sale is
		// refused with this message.
		Pick(etc.cvCtrl, 101, 102, 103);
		Do("tap uiCardEtc/ChoiceOkBtn");
		Assert.Equal("デッキに必要な枚数より少なくなります", Text(etc.systemWindowCtrl.SystemLabel));
		// Thirty frames pass before the count is checked, so a sale that went ahead anyway would
		// show up in it.
		Frames(30);
		Assert.Equal(17, Cards.CardNum());
		To("backButton", Step.Top);
		To("クリスタル変換", Step.CardConvert);
		Pick(etc.cvCtrl, 305);
		// One rare converts to 3 crystals; reaching 13 below means the user held 10 before.
		Assert.Equal("レアは1枚でクリスタル3個", Text(etc.convertRateInfomationLabel));
		Do("tap uiCardEtc/ChoiceOkBtn", "tap SellWindowOkBtn");
		Until(() => KotodamaDataManager.crystal == 13);
		// 17 less the converted card.
		Assert.Equal(16, Cards.CardNum());
	}

	[Fact]
	public void IdolViewerBuildsTheCardsDressPlaysMotionsAndReactionsAndCloses()
	{
		CardMenu("カード一覧", Step.CardList);
		Pick(One<CardGeneralCardList>().cvCtrl, 205);
		Until(() => CardModelMain.IsSceneDisp && CardModelMain.instance.IsStart, "tap windowInfoBtn");
		CardModelView view = CardModelMain.instance.cdModelView;
		Card card = Cards.GetCard2Id(205);
		List<string> models = Models(view);
		// The card's dresses under the Npc classification: there must be two, and the file name of
		// each one's model (built with argument 2) must begin the name of a loaded model.
		List<Dress> dresses = new DressSet(Classification.Npc, card.DressSetId).GetDressList();
		Assert.Equal(2, dresses.Count);
		// Loaded models carry instance names, so StartsWith on the file name matches the loaded
		// copy.
		foreach (Dress d in dresses) Assert.Contains(models, n => n.StartsWith(Path.GetFileName(d.ModelFileName(2))));
		Animator body = view.GetModelBornObject(KotodamaModel.ModelBornList.Base).GetComponent<Animator>();
		// The viewer sets this trigger when it opens; the voice button sets the next one.
		Assert.True(body.GetBool("MT00005_00_trg"));
		Do("tap VoicePlayBtn");
		// One frame for the button's handler to reach the animator.
		Frames(1);
		Assert.True(body.GetBool("MT00006_00_trg"));
		// 同じ部位を3回続けてつつくと特殊反応、なでると感情が上がり連続は途切れる
		TouchFeelingStatus touch = new TouchFeelingStatus();
		for (int i = 0; i < 3; i++) touch.SetTouch(2);
		// The third poke on part 2 gives action 2903, which IsMdetailActionExtraCheck marks as
		// extra, and it drives feeling below −5000.
		Assert.Equal(2903, touch.GetLastTouchAction().id);
		Assert.True(touch.IsMdetailActionExtraCheck(touch.GetLastTouchAction()));
		Assert.True(touch.NowFeeling < -5000);
		touch.SetStroke(2);
		touch.SetTouch(2);
		// After the stroke, the next poke gives action 2000 instead of continuing the run.
		Assert.Equal(2000, touch.GetLastTouchAction().id);
		Do("tap CancelBtn");
		Until(() => !CardModelMain.IsSceneDisp && One<CardModelMain>() == null);
		// Back in the card list, its scroll view is active again.
		Until(() => One<CardGeneralCardList>().cvCtrl.ScrViewContrll.gameObject.activeSelf);
	}

	/// <summary>the active idol's loaded models (the base and its dresses)</summary>
	static List<string> Models(CardModelView view)
	{
		// The names of the base bone object and all its siblings, read as the children of its
		// parent; that is where the fact finds the loaded dress models.
		return view.GetModelBornObject(KotodamaModel.ModelBornList.Base).transform.parent.Cast<Transform>().Select(t => t.name).ToList();
	}

	[Fact]
	public void RoomChangesCostumeSavesAndLoadsDressSets()
	{
		Room();
		Do("tap costumeBtn");
		CardModelView view = One<CardModelView>();
		// The idol must be set and no longer loading before its models are read.
		Until(() => view.activeChara != null && !view.IsLoading);
		// The hair model 00001 is worn at the start.
		Assert.Contains("CH02_MDL01_00001(Clone)", Models(view));
		// 髪型の0番 (とどめ札の衣装) を着る
		Until(() => One<RoomCostumeChange>().Step2ScrView.ItemList.Count == 3, "tap 髪型");
		Do("drag とどめ札の衣装 300 0");
		// The worn model swaps: 00002 is loaded and 00001 is gone.
		Until(() => !view.IsLoading && Models(view).Contains("CH02_MDL01_00002(Clone)") && !Models(view).Contains("CH02_MDL01_00001(Clone)"));
		// The current dress set now holds hair 201.
		Assert.Equal(201, KotodamaCommon.myDressSetList.NowDressSet.GetDress(DressBase.DressCategory.Hair).DressId);
		Do("tap SaveBtn");
		// Saving is checked through the stored u_Coordi row 0, which holds hair 204 and clothes
		// 202.
		Until(() => KotodamaDataManager.getUser<u_Coordi>().Exists(c => c.no == 0 && c.hairDressId == 204 && c.clotheDressId == 202));
		Assert.Equal(204, KotodamaCommon.myDressSetList.NowDressSet.GetDress(DressBase.DressCategory.Hair).DressId);
		Assert.Equal("+10", Text(One<RoomStatus>().addParamLabelList[1]));	// the status panel shows the saved dress's bonus
		// Opens the dress-set list from costume change.
		Do("tap costumeBtn", "tap DressListBtn");
		Frames(2);
		// Saving the worn set into the list is stored as u_Coordi row no 1.
		Do("tap dressSetWindow/saveBtn", "tap はい");
		Until(() => KotodamaDataManager.getUser<u_Coordi>().Exists(c => c.no == 1 && c.hairDressId == 204));
		// The banner moves to the next set, which is then loaded, putting model 00001 back on.
		Do("tap dressSetWindow/scrBanner/rightButton");
		Frames(2);
		Do("tap dressSetWindow/loadBtn");
		Until(() => !view.IsLoading && Models(view).Contains("CH02_MDL01_00001(Clone)"));
		// Leaving without saving asks first; answering yes restores the dress worn before the
		// load, model 00002 with hair 204.
		Do("tap NotSaveBtn");
		Assert.Equal("保存せずに戻りますか？", Text(One<RoomCostumeChange>().systemWindowCtrl.SystemLabel));
		Do("tap RoomCostumeChange/systemWindowCtrl/SystemYes");
		Until(() => !view.IsLoading && Models(view).Contains("CH02_MDL01_00002(Clone)"));
		Assert.Equal(204, KotodamaCommon.myDressSetList.NowDressSet.GetDress(DressBase.DressCategory.Hair).DressId);
		Assert.Equal(201, KotodamaCommon.myDressSetList.SelDressSet(2).GetDress(DressBase.DressCategory.Hair).DressId);
	}

	[Fact]
	public void RoomAddsAndDeletesAnAbilityWithItsOdds()
	{
		Room();
		Do("tap costumeBtn");
		Until(() => One<RoomCostumeChange>().Step2ScrView.ItemList.Count == 3, "tap 服");
		RoomDressInfomation info = One<RoomDressInfomation>();
		// The worn tile is tapped until its name shows in the info panel.
		Until(() => Text(info.DressNameLabelList[0]) == "夏川みおのデビュー衣装", "tap 着用中");
		// The second sub-type reads 10 before any ability is added.
		Assert.Equal("10", Text(info.subTypeList[1].paramLabel));
		Do("tap generateBtn", "tap rBtn");
		RoomCardList list = One<RoomCardList>();
		// Three taps but two choices: one card is turned away. The 20% and 80% odds below match
		// the rate of 20 that GenerateRate gives for 105 and 106 in the last fact.
		Pick(list.cvCtrl, 205, 105, 106);
		Assert.Equal(2, list.cvCtrl.ChoiceNum);
		// The 5 crystals asked for here are the amount spent below.
		Assert.Equal("必要クリスタル 5", Text(list.crystalLabel));
		Assert.Equal(new[] { "20%", "80%", "0%", "0%" }, list.oddsWindowList.Select(w => Text(w.oddsLabel)));
		Assert.Equal(2, list.oddsWindowList[1].ScrViewContrll.ItemList.Count);
		Do("tap RoomCardList/okBtn");
		// One ability row is created: crystals fall from 10 to 5, and the two materials take the
		// cards from 18 to 16.
		Until(() => KotodamaDataManager.getUser<u_Ability>().Count == 1);
		Assert.Equal(5, KotodamaDataManager.crystal);
		Assert.Equal(16, Cards.CardNum());
		int ability = KotodamaDataManager.getUser<u_Ability>()[0].abilityId;
		// The drawn ability is random, so only its range, ids 1 to 4, is checked.
		Assert.Contains(ability, new[] { 1, 2, 3, 4 });
		Do("tap 着用中", "tap 着用中", "tap btnDel1");
		// Deleting costs the 5 crystals left, leaving 0.
		Assert.Equal("削除後のクリスタル 0", Text(info.deleteAfterClystalLabel));
		Do("tap deleteWindowOkBtn");
		Until(() => KotodamaDataManager.crystal == 0);
		// Dress 202 has no ability left, and the first delete button is hidden.
		Assert.Empty(KotodamaCommon.myAbility.GetDressAbility(new Dress(202)));
		Assert.False(info.deleteBtnList[0].gameObject.activeSelf);
	}

	[Fact]
	public void RoomAllotsStatusPreviewsWithBackgroundAndScreenshotAndShowsTheProfile()
	{
		Room();
		RoomStatus status = One<RoomStatus>();
		// Name, birthday and profile text, in label order.
		Assert.Equal(new[] { "夏川みお", "7月7日", "クールで歌が得意なアイドル。" }, One<RoomProfile>().charactorProfile.profLabelList.Select(Text));
		// Two points go to type 1 and one to type 8, then the allotment is confirmed.
		Do("tap pointBtn", "tap typeGauge1/AddBtn", "tap typeGauge1/AddBtn", "tap typeGauge8/AddBtn", "tap pointWindow/okBtn", "tap はい");
		// 7 left after spending 3 means the user held 10 points.
		Until(() => Text(status.pointLabel) == "ポイント 7");
		Assert.Equal("12", Text(status.paramLabelList[0]));
		Assert.Equal("31", Text(status.paramLabelList[7]));
		Do("tap previewBtn");
		RoomPreview preview = One<RoomPreview>();
		// The preview's buttons are tapped only once its state reaches Scene, with two more frames
		// after that.
		Until(() => preview.scState == SceneChildControll.SceneChildState.Scene);
		Frames(2);
		Do("tap BgOpenBtn", "tap 事務所", "tap BgCloseBtn");
		// The office background is background 1.
		Assert.Equal(1, preview.kotodamaBG.NowBgId);
		// カメラ操作を切るとキャラへのタッチ: なでると押された動き、触ると反応 (同じ所を3回で特殊反応)
		string head = "touch bone_Head/TouchCollision20";
		Do("tap CameraControllOnOff/On", head + " 8");
		Animator body = preview.cdModelView.GetModelBornObject(KotodamaModel.ModelBornList.Base).GetComponent<Animator>();
		// The held touch sets Pressed_int to 2.
		Assert.Equal(2, body.GetInteger("Pressed_int"));
		Do(head, head);
		// Two pokes on the same spot set only the ordinary trigger; the third sets the special
		// one.
		Assert.True(body.GetBool("MT00001_00_trg") && !body.GetBool("MT00002_00_trg"));
		Do(head);
		Assert.True(body.GetBool("MT00002_00_trg"));
		Do("tap CaptureBtn");
		// Capture writes exactly one png matching the pattern into persistentDataPath.
		Until(() => Directory.GetFiles(Application.persistentDataPath, "koesta*.png").Length == 1);
	}

	[Fact]
	public void AutoBuildKeepsTheAttributeAndTypeQuotas()
	{
		NewUser(NewDir(), Office());
		List<Card> all = Cards.MyCardList;
		Deck deck = new Deck();
		// Score direction with Brave and Happy: five cards of each attribute 1 to 3, three of them
		// Brave and two Happy.
		deck.AutoSettingType3(all, Deck.DeckDirection.Score, CharaType.Brave, CharaType.Happy, CharaType.None);
		// Attributes are counted by casting Attr to int and matching 1, 2 and 3.
		Assert.Equal(new[] { 5, 5, 5 }, new[] { 1, 2, 3 }.Select(a => deck.CardList.Count(c => (int)c.Attr == a)));
		Assert.Equal(3, deck.CardList.Count(c => c.Ctype == CharaType.Brave));
		Assert.Equal(2, deck.CardList.Count(c => c.Ctype == CharaType.Happy));
		// 赤が3枚しかなければ残りを緑と青で分ける
		List<Card> few = all.Where(c => c.Attr != CardBase.Attribute.Red).Concat(all.Where(c => c.Attr == CardBase.Attribute.Red).Take(3)).ToList();
		deck.AutoSettingType3(few, Deck.DeckDirection.Balance, CharaType.None, CharaType.None, CharaType.None);
		// Red gets its 3 cards, and the remaining 12 places are split 6 and 6.
		Assert.Equal(new[] { 3, 6, 6 }, new[] { 1, 2, 3 }.Select(a => deck.CardList.Count(c => (int)c.Attr == a)));
		// The two-type build also fills the deck, with three Brave.
		deck.AutoSetting2(all, Deck.DeckDirection.Balance, CharaType.Brave, CharaType.None);
		Assert.Equal(Deck.DECK_CARD_MAX, deck.DeckCardNum);
		Assert.Equal(3, deck.CardList.Count(c => c.Ctype == CharaType.Brave));
		// With only four cards to choose from, the deck holds four, not 15.
		deck.AutoSetting2(all.Take(4).ToList(), Deck.DeckDirection.Score, CharaType.None, CharaType.None);
		Assert.Equal(4, deck.DeckCardNum);
	}

	[Fact]
	public void SellAndConvertRefuseOverTheMoneyAndCrystalCaps()
	{
		CardMenu("カード売却", Step.CardSell);
		CardGeneralEtcList etc = One<CardGeneralEtcList>();
		// The money row is edited directly to sit just under the cap.
		u_Point money = KotodamaDataManager.getUser<u_Point>().Find(p => p.kind == (int)KotodamaIconKind.IconKind.Money);
		// MAX_MONEY − 49 plus a sale of 50 is one over the cap, so the sale is refused.
		money.vol = KotodamaCommon.MAX_MONEY - 49;
		Pick(etc.cvCtrl, 306);
		Do("tap uiCardEtc/ChoiceOkBtn");
		Assert.Equal("所持マネーの上限を超えます", Text(etc.systemWindowCtrl.SystemLabel));
		// MAX_MONEY − 50 plus 50 lands exactly on the cap, which is allowed: the sell confirmation
		// shows.
		money.vol = KotodamaCommon.MAX_MONEY - 50;
		Do("tap uiCardEtc/ChoiceOkBtn");
		Assert.Equal("このカードを売却しますか？", Text(etc.sellWindowMessageLabel));
		To("backButton", Step.Top);
		To("クリスタル変換", Step.CardConvert);
		// Two under the crystal cap plus a rare's 3 is one over, so the conversion is refused.
		KotodamaDataManager.getUser<u_Point>().Find(p => p.kind == (int)KotodamaIconKind.IconKind.Crystal).vol = KotodamaCommon.MAX_CRYSTAL - 2;
		Pick(etc.cvCtrl, 305);
		Do("tap uiCardEtc/ChoiceOkBtn");
		Assert.Equal("所持クリスタルの上限を超えます", Text(etc.systemWindowCtrl.SystemLabel));
		// Nothing was sold or converted, so 18 cards remain.
		Assert.Equal(18, Cards.CardNum());
	}

	[Fact]
	public void DressAndAbilityStatsAddUpAndAbilityOddsFollowTheLevelSum()
	{
		Room();
		// Dress 202 is raised to level 2 and three abilities are added; the one on 201 has delTime
		// set.
		KotodamaDataManager.getUser<u_Dress>().Find(d => d.dressId == 202).lv = 2;
		KotodamaDataManager.getUser<u_Ability>().AddRange(new[] { new u_Ability { dressId = 202, abilityId = 1 }, new u_Ability { dressId = 202, abilityId = 4 },
			new u_Ability { dressId = 201, abilityId = 2, delTime = 1 } });
		// Reloads the abilities from the user rows just edited.
		KotodamaCommon.myAbility.SetUserAbility();
		Seiyu seiyu = KotodamaCommon.myStatus.GetSeiyu();
		// 202: いかり 10 + Lv2 で 10×100/1000×2、201: いかり 5 (外したアビリティは数えない)
		Assert.Equal(17, seiyu.DressTypesParam.TypeParamGet((int)CharaType.Angry));
		AbilityParam ap = KotodamaCommon.myAbility.GetDressParam(new Dress(202));
		// Abilities 1 and 4 on 202 give 10 to type 1 and 5 to type 3, plus FinishUp 100.
		Assert.Equal(new[] { 10, 0, 5 }, new[] { 1, 2, 3 }.Select(t => ap.TypeParam.TypeParamGet(t)));
		Assert.Equal(100, ap.FinishUp);
		Assert.Equal(10, seiyu.AbilityTypeParam.TypeParamGet((int)CharaType.Happy));
		RoomStatus status = One<RoomStatus>();
		// Redraws the labels from the new stats: +10, +17 and +5 for the first three types.
		status.UpdateSceneDisp();
		Assert.Equal(new[] { "+10", "+17", "+5" }, status.addParamLabelList.Take(3).Select(Text));
		// 素材の組み合わせ: ノーマル・レア違いは不可、確定の率に達したら余分な1枚は不可
		Card r1 = Cards.GetCard2Id(105), r2 = Cards.GetCard2Id(106), r3 = Cards.GetCard2Id(305), r4 = Cards.GetCard2Id(306), r5 = Cards.GetCard2Id(205), n = Cards.GetCard2Id(101);
		// A normal alone, or a rare paired with a normal, gets no rate (null).
		Assert.Null(AbilityEstimate.GenerateRate(new List<Card> { n }));
		Assert.Null(AbilityEstimate.GenerateRate(new List<Card> { r1, n }));
		// Two rares give 20; a third rare raises it to 60.
		Assert.Equal(20, AbilityEstimate.GenerateRate(new List<Card> { r1, r2 }).rate1);
		Assert.Equal(60, AbilityEstimate.GenerateRate(new List<Card> { r1, r2, r3 }).rate1);
		Assert.True(AbilityEstimate.Validity(new List<Card> { r1, r2, r3, r4, r5 }));
		Assert.False(AbilityEstimate.Validity(new List<Card> { r1, r2, r3, r4, r5, Cards.GetCard2Id(206) }));
	}
}
