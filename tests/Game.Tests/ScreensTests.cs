/*
 * Walks a fresh user through the menu screens by taps and waits, checking what each screen shows
 * and what it changes in the user rows. NewUserToTitle stops before the first home visit, Progress
 * moves the tutorial on through the server call, and Shown turns the reward window's current entry
 * into text. Several facts tap through a window until it closes and record each change of its
 * text. The later facts call the shop pricing, stock, reward merging and story release rules
 * directly, with rows put into the master and user lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static StartTests;

/// <summary>The shop, stories, presents, serial codes, options, login bonus, tutorial, rewards, work list and debug panels.</summary>
public class ScreensTests
{
	/// <summary>a new user up to the title: the first visit home (with today's login bonus) is still to come</summary>
	static void NewUserToTitle(string dir)
	{
		ToCreateUser(dir);
		// Reads None while CreateUserGameObject is active, so a step only matches once its change
		// has settled.
		Func<CreateUserMain.CreateStep> step = () => One<CreateUserGameObject>().IsActive ? CreateUserMain.CreateStep.None : One<CreateUserMain>().nowStep;
		Do("type userNameInput ひな", "type officeNameInput " + Office(), "tap step1Btn");
		// Each button is tapped only after the screen reports its step, in order from 2 to 5.
		foreach (var (at, tap) in new[] { (CreateUserMain.CreateStep.Step2, "step2Btn"), (CreateUserMain.CreateStep.Step3, "step3Ch02Btn"), (CreateUserMain.CreateStep.Step4, "step4Btn"), (CreateUserMain.CreateStep.Step5, "step5Btn") }) {
			Until(() => step() == at);
			Do("tap " + tap);
		}
		// endBtn leads to the title; the user now exists, but home has not been visited.
		Until(() => Scene == "title", "tap endBtn");
	}

	static void Progress(int prog)
	{
		bool sent = false;
		// Sets the progress value, then sends it; the callback marks the reply and returns 0.
		KotodamaHttpAccessor.setTutoProgress(prog);
		KotodamaHttpAccessor.data_UpdateTutoProgress(r => { sent = true; return 0; });
		// Nothing goes on until the reply has come back.
		Until(() => sent);
		Frames(2);	// the tutorial system sees the new step (and starts its sub-steps again)
	}

	[Fact]
	public void ShopListsConfirmsBuysAndRefuses()
	{
		AtHome(NewDir(), Office());
		Go("shop");
		ShopGameObject g = One<ShopGameObject>();
		ShopInfomation info = g.GetComponent<ShopInfomation>();
		ShopInfomation2 info2 = g.GetComponent<ShopInfomation2>();
		// The top list must be filled and the screen's change finished.
		Until(() => g.shopTopList.ItemList.Count > 0 && !g.IsActive);
		Assert.Equal(new[] { "コインショップ", "クリスタルショップ", "衣装プログラム", "イベントショップ" }, g.shopTopList.ItemList.Select(o => Text(o.GetComponent<ShopTopComponent>().titleLabel)));
		Until(() => Text(g.indexText) == "コインショップ" && !g.IsActive, "tap コインショップ");
		// Each row is read as its price followed by its sales label; the second row has one left
		// today.
		Assert.Equal(new[] { "20制限なし", "10本日残り1個", "100制限なし", "10制限なし" }, g.shopListView.ItemList.Select(o => Label(o, "LabelPrice") + Label(o, "LabelSales")));
		Assert.Equal("", Text(g.systemWindow.SystemLabel));	// no pending store purchase on entry

		// open taps a row and returns the before>after cost. With window null it waits for
		// ShopInfomation2's prize list to fill, for sets with several prizes; otherwise it waits
		// for the given window's title to read the expected text.
		Func<string, ShopInfomation, string, string> open = (row, window, title) => {
			Until(() => !g.IsActive && (window == null ? info2.scrollView.ItemList.Count > 0 : Text(window.titleText) == title), "tap " + row);
			return window == null ? Text(info2.costBeforeText) + ">" + Text(info2.costAfterText) : Text(window.costBeforeText) + ">" + Text(window.costAfterText);
		};
		// buy clears the message, taps once, waits for a new message, then clears the title, so
		// the next open waits for a freshly set title.
		Func<string, string> buy = button => {
			g.systemWindow.SystemLabel.text = "";
			Do("tap " + button);	// once: a second press would buy again
			Until(() => Text(g.systemWindow.SystemLabel) != "" && !g.IsActive);
			info.titleText.GetComponent<UILabel>().text = "";
			return Text(g.systemWindow.SystemLabel);
		};
		// A cost of 20 from 50 coins leaves 30.
		Assert.Equal("50>30", open("スタミナドリンク", info, "購入確認"));
		Assert.Equal("0>1", Text(info.posseBeforeText) + ">" + Text(info.posseAfterText));
		Assert.Equal("購入しました", buy("checkButton2"));
		Assert.Equal(30, KotodamaDataManager.coin);
		// One stamina drink is held.
		Assert.Equal(1, KotodamaDataManager.getUser<u_Item>().Single(i => i.itemId == 1).num);

		// several prizes: ShopInfomation2; then the day's stock is gone
		Assert.Equal("30>20", open("今日のおすすめ", null, null));
		Assert.Equal(new[] { "マネー300", "クリスタル3" }, info2.scrollView.ItemList.Select(o => o.GetComponent<ShopComponent2>()).Select(c => Text(c.posseNameText) + Text(c.posseAfterText)));
		Assert.Equal("購入しました", buy("checkButton2"));
		// Row 1 is now marked sold out.
		Assert.Equal("売り切れ", Label(g.shopListView.ItemList[1], "LabelSales"));
		// Reopening it anyway shows a sold-out title.
		open("今日のおすすめ", info, "売り切れ");
		Assert.Equal("何も取得できませんでした", buy("checkButton"));	// the server refuses it too

		// item cap: 50 held + 50 more is over 99
		open("花束50本", info, "購入確認");
		// The first bouquet buy fits and brings the count to 50.
		Assert.Equal("購入しました", buy("checkButton2"));
		// The second time the window names the held limit, and buying leaves the count at 50.
		open("花束50本", info, "所持数上限");
		Assert.Equal("何も取得できませんでした", buy("checkButton"));
		Assert.Equal(50, KotodamaDataManager.getUser<u_Item>().Single(i => i.itemId == 2).num);

		// too few coins: the charge window
		open("クリスタル30個", info, "コイン不足");
		// Confirming in the short-coins window opens the charge window.
		Do("tap checkButton2");
		Until(() => g.chargeWinCtrl.windowState == WindowController.WindowState.Open);

		Do("tap SpecButton");
		// The spec button opens a web view on the trade-law page.
		Assert.Contains("/web/tradelaw", One<WebViewObject>().url);
		Until(() => Scene == "home", "tap homeButton");
		// After leaving, four u_Shop rows are marked not new.
		Until(() => KotodamaDataManager.getUser<u_Shop>().Count(s => !s.isNew) == 4);
	}

	/// <summary>
	/// The text of a named child label; if the child is missing, Find gives null and GetComponent
	/// throws.
	/// </summary>
	static string Label(GameObject row, string child) { return row.transform.Find(child).GetComponent<UILabel>().text; }

	[Fact]
	public void ShopCrystalEventAndDressProgrammes()
	{
		AtHome(NewDir(), Office());
		Go("shop");
		ShopGameObject g = One<ShopGameObject>();
		// list taps a top tile, reads each row as title, price and sales, then goes back to the
		// top so the next call starts there.
		Func<string, string, string[]> list = (tile, index) => {
			Until(() => Text(g.indexText) == index && !g.IsActive, "tap " + tile);
			string[] rows = g.shopListView.ItemList.Select(o => Label(o, "LabelTitle") + " " + Label(o, "LabelPrice") + " " + Label(o, "LabelSales")).ToArray();
			Until(() => g.GetComponent<ShopMain>().requestStep == ShopMain.ShopStep.Top && !g.IsActive, "tap backButton");
			return rows;
		};
		Until(() => g.shopTopList.ItemList.Count > 0 && !g.IsActive);
		// The fourth crystal shop row costs 2, with 3 left this month.
		Assert.Equal("スタミナドリンク 2 今月残り3個", list("クリスタルショップ", "クリスタルショップ")[3]);
		Assert.Equal(new[] { "イベントセット 30 制限なし" }, list("イベントショップ", "イベントショップ"));	// the ended one is not sold
		Until(() => g.shopProgramList.ItemList.Count > 0 && !g.IsActive, "tap 衣装プログラム");
		Assert.Equal(new[] { "スタンダードプログラム" }, g.shopProgramList.ItemList.Select(o => Text(o.GetComponent<ShopTopComponent>().titleLabel)));
		Until(() => Text(g.indexText) == "スタンダードプログラム" && !g.IsActive, "tap スタンダードプログラム");
		// Tapping the dress without enough points opens a window titled 不足.
		Until(() => Text(g.GetComponent<ShopInfomation>().titleText) == "不足", "tap 夏川みおのデビュー衣装");
		Assert.Equal("スタンダードポイントが足りません", Text(g.GetComponent<ShopInfomation>().infoText));
	}

	[Fact]
	public void StoryShowsReleasedPartsRefusesWithReasonAndHandsOffToAdv()
	{
		AtHome(NewDir(), Office());
		Go("story");
		StoryGameObject g = One<StoryGameObject>();
		Until(() => !g.IsActive);
		Assert.Equal("第1話「デビューの日」が読めます", Text(g.step1List01SubLabel));
		Until(() => g.step2ScrollView.ItemList.Count > 0 && !g.IsActive, "tap subStoryButton");
		// The sub-story list, then its second row.
		Until(() => g.step3ScrollView.ItemList.Count > 0 && !g.IsActive, "tap StoryStep2_2(Clone)");
		// The locked item opens its reason message.
		Until(() => Text(g.ststemWindowCtrl.SystemLabel) != "", "tap itemPrefab(Clone)");
		Assert.Equal("親密度が3になると読めます", Text(g.ststemWindowCtrl.SystemLabel));
		// OK, then back twice to the top, waiting three frames and for the change to end after
		// each tap.
		foreach (string tap in new[] { "OK", "backButton", "backButton" }) {
			Do("tap " + tap);
			Frames(3);
			Until(() => !g.IsActive);
		}
		Until(() => g.step2ScrollView.ItemList.Count > 0 && Text(g.step2TitleLabel) == "メインストーリー" && !g.IsActive, "tap mainStoryButton");
		Assert.Single(g.step2ScrollView.ItemList);	// part 2 waits for part 1
		Until(() => Text(g.step3TitleLabel) == "夏川みお 第1話" && !g.IsActive, "tap StoryStep2_1(Clone)");
		Until(() => Scene == "adv", "tap itemPrefab(Clone)");
		// The row hands story 21 to the adv scene, with story as the return scene.
		Assert.Equal(21, GameMain.instance.toAdv.AdvStoryId);
		Assert.Equal(GameScene.story, GameMain.instance.toAdv.returnScene);
	}

	[Fact]
	public void PresentBoxReceivesOneAndAllThenDeletes()
	{
		AtHome(NewDir(), Office());
		Go("report");
		ReportGameObject g = One<ReportGameObject>();
		RewardWindowController2 w = g.rewardWindow;
		// Four presents, and one unclaimed report.
		Until(() => g.presentScrollView.ItemList.Count == 4 && !g.IsActive);
		Assert.Equal("1", Text(g.reportUnclaimed));
		Until(() => g.giftReportCtrl.windowState == WindowController.WindowState.Open, "tap スタミナドリンク×1");
		Assert.Equal("ご登録ありがとうございます。スタミナドリンク×1をお贈りします", Text(g.GetComponent<ReportInfomationItem>().contentLabel));
		Do("tap receiveGiftButton");
		// Receiving one shows it in the reward window; closing that window brings the received
		// message.
		Until(() => Text(w.rItem.nameLabel) == "スタミナドリンク");
		Until(() => Text(g.systemWindow.SystemLabel) == "受け取りました", "tap closeItemButton");
		Assert.Equal(1, KotodamaDataManager.getUser<u_Item>().Single(i => i.itemId == 1).num);

		Do("tap OK");
		// Receiving all at once asks first.
		Until(() => Text(g.systemWindow.SystemLabel) == "まとめて受け取りますか？", "tap lumpReceiveButton");
		Do("tap はい");
		var shown = new List<string>();
		// The rewards show one at a time. Each name is waited for until it differs from those
		// already seen, then cleared, so that a later reward with the same label is still noticed.
		foreach (UiLabelTextId name in new[] { w.rItem.nameLabel, w.rItem.nameLabel, w.rDress.nameLabel }) {
			Until(() => w.IsOpen && Text(name) != "" && !shown.Contains(Text(name)));
			shown.Add(Text(name));
			name.GetComponent<UILabel>().text = "";
			Do("tap closeItemButton");
		}
		Assert.Equal(new[] { "クリスタル", "花束", "夏川みおのステージ衣装" }, shown);	// points, items, dresses
		Until(() => Text(g.systemWindow.SystemLabel) == "受け取りました");
		// Dress 203 is now held.
		Assert.Contains(KotodamaDataManager.getUser<u_Dress>(), d => d.dressId == 203);

		Do("tap OK");
		Until(() => Text(g.systemWindow.SystemLabel) == "受け取り済みのプレゼントを削除しますか？", "tap deleteReadButton");
		Do("tap はい");
		// Deleting the received presents empties the list.
		Until(() => g.presentScrollView.ItemList.Count == 0);
		Until(() => g.reportScrollView.ItemList.Count == 1 && !g.IsActive, "tap reportButton");
		// The report tab holds one line, for money 100.
		Assert.Equal("マネー100", Label(g.reportScrollView.ItemList[0], "LabelInfo"));
	}

	[Fact]
	public void SerialCodeRedeemsRefusesAndUnlocksTheDressShop()
	{
		AtHome(NewDir(), Office());
		Go("serial");
		SerialGameObject g = One<SerialGameObject>();
		// Five tries in order: an unknown code, one that cannot be used, a good one, the same one
		// again, and another from the same campaign.
		foreach (var (code, said) in new[] { ("NOPE", "該当するシリアルが見つかりませんでした。"), ("KOTODAMA2015", "すいません。使用できないシリアルコードです。"),
			("KOTODAMA2016", "シリアルを認証しました。"), ("KOTODAMA2016", "該当するシリアルはすでに利用済みです。"), ("KOTODAMA2016B", "このシリアルは同一キャンペーンでは利用できません。") }) {
			Until(() => !g.IsActive);
			// Cleared so that each try waits for its own message.
			g.systemWindow.SystemLabel.text = "";
			Do("type serialcodeInput " + code, "tap selectButton");
			Until(() => Text(g.systemWindow.SystemLabel) != "");
			Assert.Equal(said, Text(g.systemWindow.SystemLabel));
			Assert.Equal(said == "シリアルを認証しました。" ? "" : code, g.serialcodeInput.value ?? "");	// cleared only when taken
		}
		Do("tap campaignButton");
		// The campaign and history buttons each open a web view on their own page.
		Assert.Contains("/web/serial?", One<WebViewObject>().url);
		Until(() => One<WebViewObject>().url.Contains("/web/serialhistory?"), "tap historyButton");
		Until(() => Scene == "home", "tap backButton");
		Go("shop");
		ShopGameObject shop = One<ShopGameObject>();
		Until(() => shop.shopProgramList.ItemList.Count > 0 && !shop.IsActive, "tap 衣装プログラム");
		// The redeemed code adds a second programme to the shop.
		Assert.Equal(new[] { "スタンダードプログラム", "シリアル限定プログラム" }, shop.shopProgramList.ItemList.Select(o => Text(o.GetComponent<ShopTopComponent>().titleLabel)));
	}

	[Fact]
	public void OptionsPlayTestSoundsAndAreReadBackAtTheNextStart()
	{
		string dir = NewDir();
		AtHome(dir, Office());
		Go("option");
		OptionGameObject g = One<OptionGameObject>();
		SoundPlayer sound = SingletonMonoBehaviour<SoundPlayer>.instance;
		Until(() => !g.IsActive);
		// SE volume starts at 80.
		Assert.Equal(80, g.localOption.SE_Volume);
		Do("drag seSliderButton -192 0");	// the knob 0.3 of the screen to the left: the volume follows the slider, then release: the test sound
		Assert.Equal(50, g.localOption.SE_Volume);
		// baseVol is the volume over 100: 50 gives 0.5. The test sound is the file named by
		// m_general's testSe.
		Assert.Equal(0.5f, sound.se.baseVol);
		Assert.Equal(Kotodama.KotodamaCommon.SeFileName(KotodamaDataManager.m_general.testSe), sound.se.file);
		Do("tap fastButton");
		Until(() => g.testText.text == "こんにちは、夏川みおです。");
		Until(() => Text(g.ststemWindowCtrl.SystemLabel) == "音量を初期設定に戻しますか？", "tap defaultButton");
		Do("tap はい");
		// The default button puts SE back to 80.
		Assert.Equal(80, g.localOption.SE_Volume);
		Do("tap bgmMuteButton/Off");
		// Muting BGM leaves no bgm file.
		Until(() => g.localOption.muteBGM && sound.bgm.file == null);
		Until(() => Scene == "home", "tap backButton");

		// A new boot on the same directory reads the options back.
		Boot(dir);
		Until(() => Scene == "title");
		OptionParam saved = GameMain.instance.option.optionParam;
		// Text speed 75, SE 80 and the mute are kept, and the muted BGM starts at volume 0.
		Assert.Equal((75, 80, true), (saved.TextSpeed, saved.SE_Volume, saved.muteBGM));
		Assert.Equal(0f, SingletonMonoBehaviour<SoundPlayer>.instance.bgm.baseVol);
	}

	[Fact]
	public void LoginBonusesPlayInPriorityOrderThenBack()
	{
		NewUserToTitle(NewDir());
		// Home with the bonus data already received.
		Until(() => Scene == "home" && GameMain.instance.toLoginBonus.recvData != null, "tap homeButton");
		Frames(10);
		Assert.Equal("home", Scene);	// the login bonus waits for home's help window to close
		// Turning the help window's page and closing it lets the bonus scene start.
		Do("tap scrBanner/rightButton");
		Until(() => Scene == "loginbonus", "tap windowCtrl/closeButton");
		LoginbonusGameObject g = One<LoginbonusGameObject>();
		var played = new List<string>();
		while (played.Count < 3) {
			LoginbonusPattern p = null;
			// Finds the first pattern not yet played, and waits for its animation to stop before
			// reading its stamps.
			Until(() => (p = g.patternYard.GetComponentsInChildren<LoginbonusPattern>().FirstOrDefault(x => !played.Contains(x.name))) != null && !p.animCtrl.IsActive);
			played.Add(p.name);
			Assert.True(p.transform.Find("Day01/Stamp").gameObject.activeSelf);	// the first day of each sheet
			Assert.False(p.transform.Find("Day02/Stamp").gameObject.activeSelf);
			UICamera.Tap(p.nextButton.gameObject);
		}
		// The play order is 0002, 0003, then 0001, not the order of the pattern names.
		Assert.Equal(new[] { "Pattern0002(Clone)", "Pattern0003(Clone)", "Pattern0001(Clone)" }, played);
		Until(() => Scene == "home" && GameMain.instance.toLoginBonus.recvData == null);	// nothing more today
	}

	[Fact]
	public void HelpWindowsShowOnceGuidedButtonsThenTutorialEndGivesTheLoginBonus()
	{
		string dir = NewDir();
		NewUserToTitle(dir);
		// The tutorial flag is off before the guided steps begin.
		Assert.False(TutorialSystem.TutorialFlag);
		TutorialSystem ts = Kotodama.KotodamaCommon.uiTutorial;
		Go("shop");
		// The first shop visit opens its help window.
		Until(() => TutorialSystem.IsWindowOpen);
		Assert.Equal("ショップ", Text(ts.titleLabel));
		Do("tap scrBanner/rightButton");
		Until(() => !TutorialSystem.IsWindowOpen, "tap windowCtrl/closeButton");
		// Closing it writes a tutorialHelp1 file under data.
		Assert.True(File.Exists(Path.Combine(dir, "data", "tutorialHelp1")));
		Go("title");	// home (its help window and the login bonus) is left for the tutorial's end
		Go("shop");
		Frames(30);
		Assert.False(TutorialSystem.IsWindowOpen);	// seen once

		// a guided step: only the named story rows take taps, each tap is a sub-step
		Progress(80);
		// Progress 80 turns the tutorial flag on.
		Assert.True(TutorialSystem.TutorialFlag);
		Go("story");
		StoryGameObject story = One<StoryGameObject>();
		Until(() => story.step2ScrollView.ItemList.Count > 0 && !story.IsActive, "tap mainStoryButton");
		TutorialButtonSet guided = story.step2ScrollView.ItemList[0].GetComponent<TutorialButtonSet>();
		// The guided row is enabled and carries the arrow.
		Until(() => guided.uiBtn.isEnabled && guided.transform.Find("TutorialArrow(Clone)") != null);
		// Tapping it moves the sub-step to 1, which enables the next list's first row.
		Until(() => TutorialSystem.SubStep == 1, "tap StoryStep2_1(Clone)");
		Until(() => story.step3ScrollView.ItemList[0].GetComponent<TutorialButtonSet>().uiBtn.isEnabled);

		Progress(90);	// the last step, at home
		Go("home");
		// At home the end window opens, with bonus data on hand.
		Until(() => TutorialSystem.IsWindowOpen && GameMain.instance.toLoginBonus.recvData != null);
		Assert.Equal("チュートリアル完了", Text(ts.titleLabel));
		Do("tap scrBanner/rightButton");
		Until(() => Scene == "loginbonus", "tap windowCtrl/closeButton");
		// Closing the window sets progress to 100 and turns the flag off, and the login bonus
		// follows.
		Assert.Equal(100, KotodamaDataManager.u_user.tutoProgress);
		Assert.False(TutorialSystem.TutorialFlag);
		Until(() => Scene == "home", "tap nextButton");
	}

	[Fact]
	public void ItemListNewsAndOtherScreens()
	{
		AtHome(NewDir(), Office());
		Go("item_list");
		ItemListGameObject items = One<ItemListGameObject>();
		Assert.True(items.userItemInfo.activeSelf);	// nothing held yet
		Until(() => Scene == "home", "tap backButton");
		// Two items are added, one with a count of 0; only the held one is listed.
		KotodamaDataManager.getUser<u_Item>().AddRange(new[] { new u_Item { itemId = 2, num = 3 }, new u_Item { itemId = 1, num = 0 } });
		Go("item_list");
		items = One<ItemListGameObject>();
		Assert.Equal(new[] { "花束 アイドルへのプレゼント 3" }, items.item_list.Select(o => o.GetComponent<KotodamaItem>()).Select(k => Text(k.itemNameLabel) + " " + Text(k.itemInfoLabel) + " " + Text(k.itemNumLabel)));
		Go("infomation");
		Until(() => One<WebViewObject>() != null);
		Assert.Contains("/web/info?", One<WebViewObject>().url);
		Until(() => Scene == "home", "tap windowControll/closeButton");	// closing the page goes home
		Go("other");
		Until(() => Scene == "home", "tap homeButton");
	}

	/// <summary>
	/// A one-entry u_Serif list for the reward facts; the rise and break values default to 0.
	/// </summary>
	static List<u_Serif> Serif(int id, int lv, int up = 0, int brk = 0) { return new List<u_Serif> { new u_Serif { serifId = id, lv = lv, upLv = up, isBreak = brk } }; }

	/// <summary>the reward on show: its kind (the animator's ItemKind_int) and what its part of the window says</summary>
	static string Shown(RewardWindowController2 w)
	{
		// ItemKind_int chooses which part of the window holds the text; negative values are the
		// rise forms, and any kind not listed falls to the scenario line.
		int kind = w.animator.GetInteger("ItemKind_int");
		switch (kind) {
		case 1: return "item " + Text(w.rItem.nameLabel) + Text(w.rItem.numLabel);
		case 5: return "card " + Text(w.rCard.nameLabel);
		case 6: return "dress " + Text(w.rDress.nameLabel);
		case -6: return "dress up " + Text(w.rDressUp.nameLabel) + Text(w.rDressUp.beforeLabel) + ">" + Text(w.rDressUp.afterLabel);
		case -15: return "skill up " + Text(w.rCardUp.nameLabel) + Text(w.rCardUp.beforeLabel) + ">" + Text(w.rCardUp.afterLabel);
		case -25: return "limit break " + Text(w.rCardBreak.nameLabel) + Text(w.rCardBreak.beforeLabel) + ">" + Text(w.rCardBreak.afterLabel);
		case 12: return "fans +" + Text(w.rExpUp.fanLabel);
		case -12: return "level " + Text(w.rLevelUp.beforeLabelList[0]) + ">" + Text(w.rLevelUp.afterLabelList[0]);
		case 97: return "relationship";
		case 0: return "type " + Text(w.rType.typeGaugeList[0].typeName);
		default: return "scenario " + Text(w.rScenario.rewardShowLabel);
		}
	}

	[Fact]
	public void RewardWindowShowsEachKindInItsOrder()
	{
		AtHome(NewDir(), Office());
		Go("report");
		ReportGameObject g = One<ReportGameObject>();
		Until(() => !g.IsActive);
		RewardWindowController2 w = g.rewardWindow;
		u_Chara me = KotodamaDataManager.u_chara;
		me.lv = 2; me.relashipLv = 2; me.relashipExp = 60;	// the records after the rewards
		w.Open();
		// Nine prizes given in one order; the window shows them in its own order.
		w.SetPrizeList(new List<ShowPrize> {
			new ShowPrize { newStoryIdArr = new List<int> { 22 }, newReadableStoryIdArr = new List<int> { 21 }, newAutidionIdArr = new List<int> { 2 }, workId = 1, workShortenTime = 600 },
			new ShowPrize { u_chara = new u_Chara { charaId = 2, fan = 30, lv = 1, relashipLv = 1, relashipExp = 20, happy = 5 }, u_friend = new u_Friend { numMax = 5 } },
			new ShowPrize { u_serifArr = Serif(203, 4, 1, 1) }, new ShowPrize { u_serifArr = Serif(202, 3, 2) }, new ShowPrize { u_serifArr = Serif(201, 1) },
			new ShowPrize { u_dressArr = new List<u_Dress> { new u_Dress { dressId = 202, lv = 2, upLv = 1 } } }, new ShowPrize { u_dressArr = new List<u_Dress> { new u_Dress { dressId = 203 } } },
			new ShowPrize { u_itemArr = new List<u_Item> { new u_Item { itemId = 1, num = 2 } } }, new ShowPrize { u_pointArr = new List<u_Point> { new u_Point { kind = 3, vol = 5 } } },
		}, null, g.RewardClose);
		var seen = new List<string>();
		// At most 40 taps. Each round waits up to 300 frames for the text to change from the last
		// one seen, records it if it is new, then taps close.
		for (int step = 0; step < 40 && w.IsOpen; step++) {
			for (int f = 0; f < 300 && w.IsOpen && (seen.Count > 0 && Shown(w) == seen.Last()); f++) Device.Frame();
			if (w.IsOpen && (seen.Count == 0 || Shown(w) != seen.Last())) seen.Add(Shown(w));
			Do("tap closeItemButton");
		}
		// Worked values: dress 202 at lv 2 with rise 1 shows 1>2; serif 202 at lv 3 with rise 2
		// shows 1>3; serif 203 at lv 4 with rise 1 shows 3>4; the prize's lv 1 against the set lv
		// 2 shows 1>2.
		Assert.Equal(new[] { "relationship", "item クリスタル5", "item スタミナドリンク2", "card 夏川みおのあいさつ", "dress 夏川みおのステージ衣装",
			"dress up 夏川みおのデビュー衣装1>2", "skill up 夏川みおの笑顔1>3", "limit break 夏川みおの歌声3>4", "fans +30", "level 1>2", "type ハッピー",
			"scenario 「ことだまオーディション」(かんたん)に挑戦できます", "scenario オーディション「はじめてのオーディション」(かんたん)をクリアすると読めます",
			"scenario 「夏川みお 第1話 デビューの日」が読めます", "scenario 「ダンスレッスン」が10分短くなりました" }, seen);
		Until(() => Text(g.systemWindow.SystemLabel) == "受け取りました");
	}

	[Fact]
	public void WorkScreenStartsEndsRaisesShortensCancelsAndPlaysTheMiniGame()
	{
		AtHome(NewDir(), Office());
		Until(() => Scene == "oshigoto", "tap workButton");
		OshigotoMain om = One<OshigotoMain>();
		// an item as its shown labels say (title, then info); the slots, and the shown choices
		Func<GameObject, string> says = o => string.Join(" ", o.GetComponentsInChildren<UILabel>().OrderByDescending(l => l.name).Select(l => l.text));
		// The slots are joined with " | ".
		Func<string> slots = () => string.Join(" | ", om.workScrollView.ItemList.Select(says));
		Func<string> shown = () => string.Join(" | ", om.selectScrollView.ItemList.Where(o => o.activeInHierarchy).Select(says));
		// choose taps and waits until the shown choices change, then returns them.
		Func<string, string> choose = tap => {
			string before = shown();
			Until(() => shown() != before, "tap " + tap);
			return shown();
		};
		// start goes through the slot, category and work, waits for a new u_Work row and a slot
		// showing remaining time, then returns the newest row.
		Func<string, string, u_Work> start = (cate, work) => {
			int works = KotodamaDataManager.getUser<u_Work>().Count;
			choose("お仕事を入れられます");
			choose(cate);
			UICamera.Tap(om.selectScrollView.ItemList.First(o => says(o) == work));	// the choice, not a slot of that name
			Until(() => KotodamaDataManager.getUser<u_Work>().Count > works && slots().Contains(work + " 残り"));
			return KotodamaDataManager.getUser<u_Work>().Last();
		};
		// the shop offered by the question, and back
		Action<string> toShopAndBack = question => {
			Until(() => Text(om.systemWindowCtrl.SystemLabel) == question);
			Do("tap OshigotoMain/systemWindowCtrl/SystemYes");
			Until(() => Scene == "shop");
			Until(() => Scene == "oshigoto", "tap backButton");
			om = One<OshigotoMain>();
		};
		// rewards records each changed entry of a reward window until the window closes.
		Func<RewardWindowController2, string[]> rewards = reward => {
			var seen = new List<string>();
			Until(() => reward.IsOpen);
			while (reward.IsOpen) {
				Until(() => !reward.IsOpen || seen.Count == 0 || Shown(reward) != seen.Last());
				if (reward.IsOpen) seen.Add(Shown(reward));
				Do("tap closeItemButton");
			}
			return seen.ToArray();
		};
		// One free slot, plus the row to buy another.
		Assert.Equal("お仕事を入れられます | スケジュール枠を100コインで増やせます", slots());

		// too few coins for another slot
		Do("tap スケジュール枠を100コインで増やせます");
		// The new user's coins are fewer than the 100 a slot costs.
		Until(() => Text(om.systemWindowCtrl.SystemLabel) == "コインが足りません");
		Do("tap OshigotoMain/systemWindowCtrl/SystemClose");
		Assert.Equal("レッスン 歌やダンスを磨く | メディア テレビやラジオに出る", choose("お仕事を入れられます"));
		// On first look every category is marked new.
		Assert.True(om.selectScrollView.ItemList.All(o => o.GetComponent<WorkCategoryItem>().NewIconObj.activeSelf));
		Assert.Equal("ダンスレッスン | ボイスレッスン", choose("レッスン"));
		Assert.Equal("レッスン 歌やダンスを磨く | メディア テレビやラジオに出る", choose("backButton"));
		// Going back from the category list leaves nothing shown.
		Assert.Equal("", choose("backButton"));
		Assert.Equal("oshigoto", Scene);

		// a short work: it ends, its rewards buy the second slot
		int stamina = KotodamaDataManager.u_chara.staminaMaxTime;
		u_Work dance = start("レッスン", "ダンスレッスン");
		// Starting a work spends stamina, which pushes staminaMaxTime later.
		Assert.True(KotodamaDataManager.u_chara.staminaMaxTime > stamina);
		// Moving the clock to the end time ends the work.
		KotodamaDataManager.nowTime = dance.endTime;
		Until(() => slots().StartsWith("ダンスレッスン お仕事が終わりました"));
		Do("tap ダンスレッスン");
		Assert.Equal(new[] { "item コイン60", "item 時短チケット1" }, rewards(om.rewardWindow));
		Assert.Equal("お仕事を入れられます | スケジュール枠を100コインで増やせます", slots());
		Until(() => KotodamaDataManager.u_user.scheduleLimit == 2, "tap スケジュール枠を100コインで増やせます");
		// 50 + 60 from the reward − 100 for the slot = 10.
		Assert.Equal(10, KotodamaDataManager.coin);
		Assert.Equal("お仕事を入れられます | お仕事を入れられます | スケジュール枠を100コインで増やせます", slots());

		// an hour's work ended by the time ticket; with none left the shop is offered, then the work is cancelled
		start("レッスン", "ボイスレッスン");
		Do("tap ボイスレッスン");
		// The ticket from the first reward is offered for the running work.
		Until(() => Text(om.systemWindowCtrl.SystemLabel) == "時短チケットを使ってお仕事を終わらせますか？");
		Do("tap OshigotoMain/systemWindowCtrl/SystemYes");
		Until(() => slots().StartsWith("ボイスレッスン お仕事が終わりました"));
		Do("tap ボイスレッスン");
		Assert.Equal(new[] { "item マネー300" }, rewards(om.rewardWindow));
		u_Work voice = start("レッスン", "ボイスレッスン");
		Do("tap ボイスレッスン");
		// With no ticket left the shop is offered; after coming back, No leads to the cancel
		// question.
		toShopAndBack("時短チケットを持っていません。ショップへ行きますか？");
		Do("tap ボイスレッスン");
		Until(() => Text(om.systemWindowCtrl.SystemLabel) == "時短チケットを持っていません。ショップへ行きますか？");
		Do("tap OshigotoMain/systemWindowCtrl/SystemNo");
		Until(() => Text(om.systemWindowCtrl.SystemLabel) == "このお仕事をやめますか？");
		Do("tap OshigotoMain/systemWindowCtrl/SystemYes");
		Until(() => slots() == "お仕事を入れられます | お仕事を入れられます | スケジュール枠を100コインで増やせます");
		// The cancelled work's row is gone.
		Assert.DoesNotContain(KotodamaDataManager.getUser<u_Work>(), w => w.id == voice.id);

		// two recordings: the first one's minigame played on auto, the time it saved shown in the result, then that work is over
		u_Work tv = start("メディア", "テレビ収録");
		start("メディア", "テレビ収録");
		GameMain main = SingletonMonoBehaviour<GameMain>.instance;
		Do("tap テレビ収録");
		Until(() => Scene == "minigame_title");
		Btl2Main bm = null;
		Until(() => (bm = One<Btl2Main>()) != null && bm.isStart);
		// autoButton is tapped only if auto play is not already on.
		Until(() => Scene == "minigame_result", bm.btl2Gobj.AutoPlayOn ? null : "tap autoButton");
		// The result names the first recording's work row and game 7.
		Assert.Equal((tv.id, 7), (main.toMiniGame.workEndResult.u_workId, main.toMiniGame.workEndResult.gameId));
		// The saved time is accepted as either 59 or 60 minutes.
		Assert.Matches("^scenario 「テレビ収録」が(59|60)分短くなりました$", rewards(One<MiniGameResultMain>().rewardWindow).Single());
		Until(() => Scene == "oshigoto");
		om = One<OshigotoMain>();
		Until(() => slots().StartsWith("テレビ収録 残り") && slots().Contains("| テレビ収録 お仕事が終わりました"));

		// the stamina is spent: the second one's minigame offers the shop; the first one's end opens the break story
		Action<string> tapSlot = state => UICamera.Tap(om.workScrollView.ItemList.First(o => says(o).StartsWith("テレビ収録 " + state)));
		// Stamina is 0 after the two recordings and the game.
		Assert.Equal(0, KotodamaDataManager.stamina);
		tapSlot("残り");
		toShopAndBack("スタミナが足りません。ショップへ行きますか？");
		Until(() => slots().Contains("テレビ収録 お仕事が終わりました"));
		tapSlot("お仕事が終わりました");
		Assert.Equal(new[] { "item マネー300" }, rewards(om.rewardWindow));
		Until(() => slots().Contains("テレビ収録 休憩イベントが起きています"));
		tapSlot("休憩イベントが起きています");
		Until(() => Scene == "adv");
		SceneChangeAdv adv = main.toAdv;
		// The break event hands the first recording's work id and story 90 to the adv scene.
		Assert.Equal((tv.id, 90), (adv.WorkEventId, adv.AdvStoryId));
	}

	static WorkShowPrize Entry(WorkShowPrize.RewardKind kind, RewardWindowController2.ShowNumber at, int serif = 0, int lv = 0, int up = 0)
	{
		// A work reward entry with a serif of the given id, level and rise; at is the window
		// section number.
		return new WorkShowPrize(kind, new u_Serif { serifId = serif, lv = lv, upLv = up }, (int)at);
	}

	[Fact]
	public void RewardListMergesTheSameRewards()
	{
		NewUser(NewDir(), Office());
		Go("report");
		RewardWindowController2 w = One<ReportGameObject>().rewardWindow;
		// Player level 3 is the base for the level entries below.
		KotodamaDataManager.u_chara.lv = 3;
		var K = new { up = WorkShowPrize.RewardKind.CardLevelUp, brk = WorkShowPrize.RewardKind.CardLimitBreak, card = WorkShowPrize.RewardKind.Card };
		var N = new { up = RewardWindowController2.ShowNumber.CardLevelUp, brk = RewardWindowController2.ShowNumber.CardLimitBreak, card = RewardWindowController2.ShowNumber.Card };

		// skill-ups and limit breaks of one card: one entry each, its "before" level the current less every rise; other entries keep theirs
		var list = new List<WorkShowPrize> { Entry(K.card, N.card, 201, 1), Entry(K.up, N.up, 202, 6, 1), Entry(K.up, N.up, 202, 6, 2),
			Entry(K.brk, N.brk, 203, 6, 1), Entry(K.brk, N.brk, 203, 6, 2) };
		// CollateWorkPrizeList changes the list in place.
		w.CollateWorkPrizeList(list);
		// Two skill-ups of 202 at lv 6 with rises 1 and 2 become one entry with before 6 − 3 = 3;
		// the same holds for 203's limit breaks. The card entry keeps a base lv and serif of 0.
		Assert.Equal(new[] { "Card 201 0", "CardLevelUp 202 3", "CardLimitBreak 203 3" }, list.Select(e => e.rewardKind + " " + e.uSerif.serifId + " " + e.baseSerif.lv));
		Assert.Equal(0, list[0].baseSerif.serifId);

		// points by kind and items by id are summed, a card met twice is shown once, dress rises of one dress are summed, fans are summed
		list = new List<WorkShowPrize> {
			new WorkShowPrize(WorkShowPrize.RewardKind.General, new u_Point { kind = 3, vol = 5 }, 1), new WorkShowPrize(WorkShowPrize.RewardKind.General, new u_Point { kind = 3, vol = 2 }, 1),
			new WorkShowPrize(WorkShowPrize.RewardKind.General, new u_Point { kind = 2, vol = 9 }, 1), new WorkShowPrize(WorkShowPrize.RewardKind.General, new u_Item { itemId = 1, num = 1 }, 2),
			new WorkShowPrize(WorkShowPrize.RewardKind.General, new u_Item { itemId = 1, num = 2 }, 2), Entry(K.card, N.card, 201, 1), Entry(K.card, N.card, 201, 1),
			new WorkShowPrize(WorkShowPrize.RewardKind.DressUp, new u_Dress { dressId = 202, lv = 3, upLv = 1 }, 5), new WorkShowPrize(WorkShowPrize.RewardKind.DressUp, new u_Dress { dressId = 202, lv = 3, upLv = 1 }, 5),
			new WorkShowPrize(WorkShowPrize.RewardKind.PlayerExpUp, new u_Chara { fan = 30 }, 8), new WorkShowPrize(WorkShowPrize.RewardKind.PlayerExpUp, new u_Chara { fan = 20 }, 8),
			new WorkShowPrize(WorkShowPrize.RewardKind.PlayerLevelUp, new u_Chara { lv = 1 }, 9), new WorkShowPrize(WorkShowPrize.RewardKind.PlayerLevelUp, new u_Chara { lv = 1 }, 9) };
		w.CollateWorkPrizeList(list);
		// Point kind 3: 5 + 2 = 7; item 1: 1 + 2 = 3; dress 202: rises 1 + 1 = 2; fans 30 + 20 =
		// 50. The two level entries become one, from 1.
		Assert.Equal(new[] { "point 3:7", "point 2:9", "item 1:3", "card 201", "dress 202+2", "fans 50", "level from 1" }, list.Select(e =>
			e.uPoint != null ? "point " + e.uPoint.kind + ":" + e.uPoint.vol : e.uItem != null ? "item " + e.uItem.itemId + ":" + e.uItem.num : e.uSerif != null ? "card " + e.uSerif.serifId
			: e.uDress != null ? "dress " + e.uDress.dressId + "+" + e.uDress.upLv : e.rewardKind == WorkShowPrize.RewardKind.PlayerExpUp ? "fans " + e.uChara.fan : "level from " + e.baseLv));
	}

	[Fact]
	public void DebugBuildPanels()
	{
		string dir = NewDir();
		NewUser(dir, Office());
		Do("tap open");
		// Each GameScene name has a button, in enum order.
		Assert.Equal(Enum.GetNames(typeof(GameScene)), One<DebugSceneChangeer>().transform.GetComponentsInChildren<UIButton>().Select(b => b.name).Where(Enum.GetNames(typeof(GameScene)).Contains));
		KotodamaDataManager.ClearUser();
		KotodamaDataManager.ClearMst();
		// After clearing the user and master lists, the start runs with the debug flag set.
		Scenes.Start(dir, Server, true);
		Frames(20);
		Assert.Equal("initialize", Scene);
		Assert.True(DebugAccessSetting.IsActive);	// the initialize scene waits for the picker
		Assert.Contains("【 公開用 】", EngineLoop.GuiTexts);	// the environment written at the start counts as chosen, so End shows
		Until(() => Scene == "title", "tap End");
		// The debug panel writes this entry with a line break where the space is.
		Until(() => EngineLoop.GuiTexts.Contains("home Regular".Replace(" ", "\n")));
		Do("type gui1 KOTODAMA2016");
		Frames(2);
		// The typed code is used through the debug panel, giving one serial row.
		Until(() => KotodamaDataManager.getUser<u_SerialCode>().Count == 1, "tap serial use");
		Until(() => EngineLoop.GuiTexts.Contains("全アイテム追加しました。"), "tap 全アイテム追加");
		Until(() => Scene == "home", "tap homeButton");
	}

	/// <summary>
	/// Appends rows to the master list for T.
	/// </summary>
	static void Mst<T>(params T[] rows) { KotodamaDataManager.getMst<T>().AddRange(rows); }
	/// <summary>
	/// Local noon of the date, as Unix seconds, used for the shop purchase times.
	/// </summary>
	static int Local(int y, int m, int d) { return (int)new DateTimeOffset(new DateTime(y, m, d, 12, 0, 0, DateTimeKind.Local)).ToUnixTimeSeconds(); }

	[Fact]
	public void ShopPriceFollowsTheHeldLevelAndStockResetsByDayAndMonth()
	{
		// Fresh engine state with empty user and master lists, so only the rows added here count.
		EngineLoop.Reset(NewDir());
		KotodamaDataManager.ClearUser();
		KotodamaDataManager.ClearMst();
		Mst(new m_PrizeSet { no = 1, prizeId = 1 });
		Mst(new m_Prize { id = 1, kind = 6, prm1 = 202, prm2 = 1 });
		// Price additions for revision no 1: 0 at lv 0, 5 at lv 1, 10 at lv 3.
		Mst(new m_ShopPriceReviDress { no = 1, lv = 0, addVol = 0 }, new m_ShopPriceReviDress { no = 1, lv = 1, addVol = 5 }, new m_ShopPriceReviDress { no = 1, lv = 3, addVol = 10 });
		m_ShopLineup dress = new m_ShopLineup { prizeSetId = 1, resourceVol = 10, shopPriceReviNo = 1 };
		var held = new u_Dress { dressId = 202 };
		// Before the dress is held, the price is the base 10.
		var prices = new List<int> { ShopPrizeSetting.GetPrizeVol(dress) };
		KotodamaDataManager.getUser<u_Dress>().Add(held);
		// Held at lv 0: 10; lv 2 takes the lv 1 row, 15; lv 3: 20; lv 9 takes the highest row, 20;
		// with revision 0 the price is the base 10.
		foreach (int lv in new[] { 0, 2, 3, 9 }) { held.lv = lv; prices.Add(ShopPrizeSetting.GetPrizeVol(dress)); }
		dress.shopPriceReviNo = 0;
		prices.Add(ShopPrizeSetting.GetPrizeVol(dress));
		Assert.Equal(new[] { 10, 10, 15, 20, 20, 10 }, prices);

		ShopProgress shop = new GameObject("shop").AddComponent<ShopProgress>();
		KotodamaDataManager.nowTime = Local(2024, 5, 15);
		// soldOut replaces the buy-count row and the last-buy-time row for the line, then asks the
		// shop.
		Func<m_ShopLineup, int, int, int, bool> soldOut = (line, term, num, last) => {
			KotodamaDataManager.getUser<u_ShopBuyNum>().Clear();
			KotodamaDataManager.getUser<u_ShopBuyNum>().Add(new u_ShopBuyNum { shopLineupId = line.id, term = term, num = num });
			KotodamaDataManager.getUser<u_Shop>().Clear();
			KotodamaDataManager.getUser<u_Shop>().Add(new u_Shop { shopLineupId = line.id, latestTime = last });
			return shop.IsSoldOutFlg(line);
		};
		var day = new m_ShopLineup { id = 2, maxInDay = 1 };
		var month = new m_ShopLineup { id = 3, maxInMonth = 2 };
		var life = new m_ShopLineup { id = 4, maxInLifetime = 1, maxInMonth = 5, maxInDay = 1 };
		// Day: bought an hour ago is sold out, yesterday or last month is not. Month: 2 this month
		// is sold out, 2 last month or 1 this month is not. Lifetime: a count of 1 under term 99
		// is sold out even from 2020, but the same count under term 20 today is not, nor a count
		// of 0.
		Assert.Equal(new[] { true, false, false, true, false, false, true, false, false },
			new[] { soldOut(day, 20, 1, Local(2024, 5, 15) - 3600), soldOut(day, 20, 1, Local(2024, 5, 14)), soldOut(day, 20, 1, Local(2024, 4, 15)),
				soldOut(month, 40, 2, Local(2024, 5, 1)), soldOut(month, 40, 2, Local(2024, 4, 30)), soldOut(month, 40, 1, Local(2024, 5, 1)),
				soldOut(life, 99, 1, Local(2020, 1, 1)), soldOut(life, 20, 1, Local(2024, 5, 15)), soldOut(life, 99, 0, Local(2024, 5, 15)) });	// the lifetime limit alone counts when set
		KotodamaDataManager.getUser<u_ShopBuyNum>().Clear();
		Assert.False(shop.IsSoldOutFlg(day));	// never bought
		// Clears the lists so the rows put in here are not left behind.
		KotodamaDataManager.ClearUser();
		KotodamaDataManager.ClearMst();
	}

	[Fact]
	public void StoryReleaseAndReadRules()
	{
		NewUser(NewDir(), Office());
		List<m_Story> stories = KotodamaDataManager.getMst<m_Story>();
		stories.Clear();
		// Story 2 needs story 1, level 4 and audition 9; story 3 belongs to another character;
		// story 4 is disabled; story 5 needs relationship 3 and 50 of point kind 3.
		stories.AddRange(new[] { new m_Story { id = 1, charaId = 2, enable = 1 }, new m_Story { id = 2, charaId = 2, enable = 1, needStoryId = 1, needCharaLv = 4, needAuditionId = 9 },
			new m_Story { id = 3, charaId = 1, enable = 1 }, new m_Story { id = 4, charaId = 2, enable = 0 }, new m_Story { id = 5, charaId = 2, enable = 1, needRelashipLv = 3, exPointKind = 3, exPointVol = 50 } });
		List<u_Story> read = KotodamaDataManager.getUser<u_Story>();
		read.Clear();
		Func<string> released = () => string.Join(",", StoryCalc.StoryReleasedMasterData.Select(ms => ms.id));
		Assert.Equal("1,5", released());	// this idol's enabled stories whose prerequisite is cleared
		read.Add(new u_Story { storyId = 1 });
		Assert.Equal("1,5", released());	// shown, not cleared
		read[0].clearedTime = 1;
		// Clearing story 1 releases story 2.
		Assert.Equal("1,2,5", released());

		u_Chara me = KotodamaDataManager.u_chara;
		me.lv = 3;
		var reasons = new List<int>();
		// Records −1 when the story can be read, otherwise its reason text id.
		Action check = () => reasons.Add(StoryCalc.CheckStoryRead(2) ? -1 : StoryCalc.CheckStoryReadTextId(2));
		check();
		me.lv = 4;
		check();
		KotodamaDataManager.getUser<u_Audition>().Add(new u_Audition { auditionId = 9 });
		check();
		KotodamaDataManager.getUser<u_Audition>()[0].clearedTime = 1;
		check();
		Assert.Equal(new[] { 52003020, 52003022, 52003022, -1 }, reasons);	// rank, then audition (cleared, not only played)
		me.relashipLv = 3;
		Assert.Equal((false, 0), (StoryCalc.CheckStoryRead(5), StoryCalc.CheckStoryReadTextId(5)));	// too few crystals: refused without a reason text
		me.relashipLv = 2;
		// Relationship 2, below the need of 3, gives the relationship reason, whose text is
		// checked next.
		Assert.Equal(52003021, StoryCalc.CheckStoryReadTextId(5));
		Assert.Equal("親密度が3になると読めます", StoryCalc.CheckStoryReadText(5));
	}
}
