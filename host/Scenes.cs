// Plays the engine's part: the scene table (build index / name -> the root objects and components each scene holds).
// The scene fill gives null references blank children and leaves lists empty; where the code indexes a list, the items are put here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the scene table. Each entry is a builder that runs when its scene loads: it creates root
/// objects with the components the game code expects, wires the fields that code reads, and queues
/// into afterFill the settings that must wait until the fill has run. The static afterFill and Last
/// hold state only for the builder that is running.
/// </summary>
public static class Scenes
{
	/// <summary>a debug build: the initialize scene holds the server/environment picker (DebugAccessSetting), the title the debug panels</summary>
	static bool debugBuild;

	/// <summary>The player's data folder and the server address (written where DebugAccessSetting keeps them), then build index 0</summary>
	public static void Start(string dataFolder, string server, bool debug = false)
	{
		// This must be set before LoadLevel, because builders read it when their scene loads, not
		// when they are registered.
		debugBuild = debug;
		// The data folder is made absolute, and Resources is taken from the executable's folder,
		// before any file is written or any scene is registered.
		EngineLoop.Reset(Path.GetFullPath(dataFolder), Path.Combine(AppContext.BaseDirectory, "Resources"));
		// The same server address is written to both the domain and abDomain entries, and env gets
		// the literal "open".
		KotodamaFileManager.writeTextFile(server, "data", "domain");
		KotodamaFileManager.writeTextFile(server, "data", "abDomain");
		KotodamaFileManager.writeTextFile("open", "data", "env");
		// The table has to be filled before LoadLevel(0), which looks build index 0 up in it.
		Register();
		Application.LoadLevel(0);
	}

	/// <summary>
	/// Index 0 is registered directly. Every other scene goes through Add at its GameScene value
	/// plus one. Nothing here builds objects yet; each lambda runs only when its scene is loaded.
	/// </summary>
	public static void Register()
	{
		// SceneZero bypasses Add, so it gets no AfterFill root. Its builder must not touch
		// afterFill.
		EngineLoop.AddScene(0, "SceneZero", () => Root<SceneZero>());
		Add(GameScene.initialize, () => {
			Root<InitializeMain>(); Root<GameMain>(); Root<CommonHttpServer>(); Root<KotodamaHttpServer>(); Root<Controller>();
			Root<SoundPlayer>(); Root<KotodamaSound>(); Root<Fadecontroller>(); Root<AllCsvList>(); Root<ResourceLoader>();
			Root<BundleDownload>(); Root<ABManifest>(); Root<DebugSceneChangeer>();
			if (debugBuild) Root<DebugAccessSetting>();
			// C# evaluates Root<KotodamaUiAccess>() before the right-hand side, so Last already
			// holds that component and uiHttpAccess becomes its child.
			UiHttpAccess http = Root<KotodamaUiAccess>().uiHttpAccess = Child<UiHttpAccess>(Last, "uiHttpAccess");
			// The two loading animations are children of the http object, in the order Simple then
			// Gauge.
			http.loadingGameObjList = new List<LoadingAnimation> { Child<LoadingAnimation>(http, "Simple"), Child<LoadingAnimation>(http, "Gauge") };
			http.errorMessageCsv = (TextAsset)Resources.Load("csv/error_message");
		});
		// The CardModelView root is made first, then handed to the CreateUserGameObject found on
		// the CreateUserMain object.
		Add(GameScene.create_user, () => { CardModelView view = Root<CardModelView>(); Root<CreateUserMain>().GetComponent<CreateUserGameObject>().cdModelView = view; });
		Add(GameScene.first_download, () => Root<FirstDownloadMain>());
		// The two debug panel roots exist only in a debug build.
		Add(GameScene.title, () => { Root<TitleMain>(); if (debugBuild) { Root<DebugScene>(); Root<ElnenoDebug>(); } });
		Add(GameScene.home, () => {
			HomeOtherObject other = Root<HomeOtherObject>();
			other.otherMenuView = Child<ScrollViewItemControll>(other, "otherMenuView");
			Root<HomeGameObject>().otherObject = other; Root<HomeProgress>(); HomeWorkInfo work = Root<HomeWorkInfo>();
			// Ids numbers labels consecutively: workStamina gets 50511001 and workRecoverTime gets
			// 50511002.
			afterFill.Add(() => Ids(50511001, work.workStamina, work.workRecoverTime));	// スタミナと回復までの時間 (書式 mm:ss)
		});
		Add(GameScene.loginbonus, () => Root<LoginbonusMain>());
		Add(GameScene.audition, () => {
			AuditionMain m = Root<AuditionMain>();
			afterFill.Add(() => {
				// 一覧の項目はボタン (ラベルの文字で押せる)、文言のあるラベルは textId
				foreach (ScrollViewItemControll sv in new[] { m.GetComponent<AuditionUiStep2>().listScrollView, m.GetComponent<AuditionUiStep3>().difficultScrollView,
					m.GetComponent<AuditionUiStep3BattleList>().battleScrollView, m.GetComponent<AuditionUiGuestList>().guestScrollView })
					sv.itemPrefab.AddComponent<UIButton>();
				// The MaxScore label inside the difficulty list's item template gets its own text
				// id. The templates are only set after the fill, which is why this runs in
				// afterFill.
				m.GetComponent<AuditionUiStep3>().difficultScrollView.itemPrefab.transform.FindChild("MaxScore").GetComponent<UiLabelTextId>().textId = 50000080;
				AuditionUiStep4 step4 = m.GetComponent<AuditionUiStep4>();
				DeckStatus ds = step4.deckStatusComponent;
				// Seven labels receive 50000081 through 50000087 in argument order, so
				// itemCheckLabel gets 50000081 and scoreBlueLabel gets 50000087.
				Ids(50000081, m.GetComponent<AuditionGameObject>().itemCheckLabel, step4.step4DeckLabel, step4.step4DressLabel, ds.cardNumLabel, ds.scoreRedLabel, ds.scoreGreenLabel, ds.scoreBlueLabel);
				// Unlike Ids, this chained assignment gives all three cost labels the same id.
				ds.costRedLabel.textId = ds.costGreenLabel.textId = ds.costBlueLabel.textId = 50000088;
				m.GetComponent<AuditionUiGuestList>().guestScrollView.itemPrefab.GetComponent<AuditionUiGuestCardItem>().levelLabel.textId = 50000089;
			});
		});
		Add(GameScene.battle_title, () => Root<BattleTitleMain>());
		// Both title scenes get the same root component type.
		Add(GameScene.minigame_title, () => Root<BattleTitleMain>());	// お仕事のミニゲームもバトルの題名から
		Add(GameScene.battle2, () => {
			Btl2Main main = Root<Btl2Main>();
			main.gameObject.AddComponent<Btl2UiEffect>();	// 演出は Btl2Main と同じオブジェクトに (Awake が GetComponent で取る)
			// Slots gives cardYardSlot1 through cardYardSlot5 under main, each with a child named
			// cardYard that carries the CardYard.
			main.GetComponent<Btl2UiFieldCard>().cardYardList = Slots<CardYard>(main, "cardYard", 5);
			main.GetComponent<Btl2UiFieldState>().stateList = Slots<Btl2UiFieldStateIcon>(main, "stateIcon", 5);
			Btl2GameObject g = main.GetComponent<Btl2GameObject>();
			afterFill.Add(() => {
				// Both sides get total score, play limit and life as 50000190, 50000191 and
				// 50000192, and a shared cost id.
				foreach (Btl2UiStatus st in new[] { g.uiStatusUser, g.uiStatusEnemy }) {
					Ids(50000190, st.totalScoreLabel, st.playLimitLabel, st.lifeLabel);
					st.costLabel.textId = 50000088;
				}
			});
		});
		Add(GameScene.battle_result, () => {
			// 結果の3つのパネルは閉じておく (BattleResultGameObject が今の分だけ開く)
			BattleResultGameObject g = Root<BattleResultMain>().GetComponent<BattleResultGameObject>();
			(g.resultAudition = Child<BattleResultAudition>(g, "resultAudition")).rewardCtrl2 = RewardWindow(g.resultAudition);	// 報酬の数のラベル
			// All three panels are deactivated in afterFill, which runs before the scene's first
			// Awake. Only resultAudition exists at build time; the other two come from the fill.
			afterFill.Add(() => { g.resultAudition.gameObject.SetActive(false); g.resultLeague.gameObject.SetActive(false); g.resultTutorial.gameObject.SetActive(false); });
		});
		Add(GameScene.league, () => {
			// 各ステップは LeagueMain と同じオブジェクトに (Awake が GetComponent で取る)
			GameObject go = Root<LeagueMain>().gameObject;
			// All five step components share the LeagueMain object.
			go.AddComponent<LeagueTop>(); go.AddComponent<LeagueMatchList>(); go.AddComponent<LeagueMatchCheck>(); go.AddComponent<LeaguePrize>(); go.AddComponent<LeagueRanking>();
			afterFill.Add(() => {
				LeagueTop top = go.GetComponent<LeagueTop>();
				LeagueMatchCheck check = go.GetComponent<LeagueMatchCheck>();
				Ids(50000193, top.rankingLabel, top.rankPtLabel);
				// The deck, dress and card-count labels get 50000082, 50000083 and 50000084.
				Ids(50000082, check.deckLabel, check.dressLabel, check.deckStatusComponent.cardNumLabel);
				// 相手・順位の一覧の項目 (プレハブ)
				foreach (string name in new[] { "LeagueList", "LeagueMyRank", "LeagueTopRanker" }) {
					// The same three Resources prefabs are configured for each name: the product
					// label shows a number and the level label gets 50000089.
					LeagueComponent c = Prefab<LeagueComponent>(name);
					Num(c.productLabel);
					c.levelLabel.textId = 50000089;
					// Only the LeagueList prefab skips the ranking label.
					if (name != "LeagueList") Ids(50000193, c.rankingLabel);
					// The win label gets 50000195 and the lose label gets 50000196.
					Ids(50000195, c.winLabel, c.loseLabel);
				}
			});
		});
		Add(GameScene.card_general, () => {
			CardGeneralGameObject g = Root<CardGeneralMain>().GetComponent<CardGeneralGameObject>();
			g.uiCardEtc = Child<CardGeneralEtcList>(g, "uiCardEtc");
			// Ten objects, named sellWindowCardYard1 through sellWindowCardYard10.
			g.uiCardEtc.sellWindowCardYard = Items<GameObject>(g.uiCardEtc, "sellWindowCardYard", 10);
			// The chained assignment creates uiDeckList under g first, then scrBanner under it,
			// and also keeps the banner in a local.
			ScrollBanner banner = (g.uiDeckList = Child<CardGeneralDeckList>(g, "uiDeckList")).scrBanner = Child<ScrollBanner>(g.uiDeckList, "scrBanner");
			banner.bannerPrefab = Child<CardGeneralDeckItem>(banner, "bannerPrefab").gameObject;
			banner.bannerPrefab.SetActive(false);
			// The card view is reached through the DeckCardList child inside the banner template.
			// Its sort/filter fields are cleared later, in afterFill.
			NoSortFilter(Child<CardViewControll>(Child<Transform>(banner.bannerPrefab.transform, "DeckCardList"), "CardGeneralWindow"));
			afterFill.Add(() => {
				// トップメニューの項目はボタン (題名 1～4 と所持枚数)、デッキの状態・一覧の枚数・窓の数値は textId
				GameObject item = g.uiTopMenu.scrView.itemPrefab = Prefab<UIButton>("CardGeneralTopItem").gameObject;
				// A single label takes its own id, so Ids here sets exactly one value.
				Ids(50581002, item.transform.Find("Panel/LabelTitle").GetComponent<UiLabelTextId>());
				Ids(50581003, item.transform.Find("Panel/Count/Label").GetComponent<UiLabelTextId>());
				CardGeneralDeckItem deck = banner.bannerPrefab.GetComponent<CardGeneralDeckItem>();
				Ids(50000082, deck.DeckNameLabel);
				deck.DeckStatusPrefab = Prefab<DeckStatus>("DeckStatus").gameObject;
				// Both deck status components, the banner template's and the deck card list's, get
				// 50582011 through 50582017 across the same seven labels in the same order.
				foreach (DeckStatus st in new[] { deck.DeckStatusPrefab.GetComponent<DeckStatus>(), g.uiDeckCardList.deckStatusComponent })
					Ids(50582011, st.cardNumLabel, st.scoreRedLabel, st.scoreGreenLabel, st.scoreBlueLabel, st.costRedLabel, st.costGreenLabel, st.costBlueLabel);
				CardGeneralCardList list = g.uiCardList;
				// Five labels receive 50584011 through 50584015.
				Ids(50584011, list.cvCtrl.CardNumLabel, list.windowInfo02, list.windowInfo03, list.windowInfo04, list.windowSafeBtnLabel);
				CardGeneralEtcList etc = g.uiCardEtc;
				// Four labels receive 50585011 through 50585014.
				Ids(50585011, etc.SellCostLabel, etc.SellCountLabel, etc.ConvertCostLabel, etc.ConvertCountLabel);
				Num(etc.sellWindowCostLabel);
			});
		});
		Add(GameScene.card_model, () => {
			CardModelMain main = Root<CardModelMain>();
			// 閉じるボタン (プレハブで EndSceneChild につないである)
			afterFill.Add(() => { EventDelegate.Add(main.cdDetail.CancelBtn.onClick, main.cdDetail.EndSceneChild); EventDelegate.Add(main.cdDetail.OkBtn.onClick, main.cdDetail.EndSceneChild); });
		});
		Add(GameScene.room, () => {
			CardModelView view = Root<CardModelView>();
			view.camera3DObj = Child<Camera>(view, "camera3DObj").gameObject;	// the 3D camera: touches on the idol are rays from it
			RoomCardList cards = Root<RoomCardList>();
			// The card view is created as a child, stored in cvCtrl, and queued for the
			// sort/filter clearing in a single expression.
			NoSortFilter(cards.cvCtrl = Child<CardViewControll>(cards, "cvCtrl"));
			// Four odds windows, named oddsWindow1 through oddsWindow4, each with a
			// RoomDressAbilityListWindow.
			cards.oddsWindowList = Items<RoomDressAbilityListWindow>(cards, "oddsWindow", 4);
			RoomCostumeChange costume = Root<RoomCostumeChange>();
			costume.cdModelView = view;
			RoomDressInfomation info = costume.dressInfomation = Child<RoomDressInfomation>(costume, "dressInfomation");
			// Eight sub-type rows, subType1 through subType8.
			info.subTypeList = Items<RoomDressInfomationType>(info, "subType", 8);
			info.abilityIconYard = AbilityYard(info);
			info.CardListScene = cards;
			(info.abilityWindow = Child<RoomDressAbilityWindow>(info, "abilityWindow")).CardListScene = cards;
			(costume.dressSetWindow = Child<RoomDressSetWindow>(costume, "dressSetWindow")).cdModelView = view;
			RoomStatus status = Root<RoomStatus>();
			// Each of the three label lists gets eight labels, named param1 through param8,
			// addParam1 through addParam8, and subParam1 through subParam8.
			status.paramLabelList = Items<UiLabelTextId>(status, "param", 8);
			status.addParamLabelList = Items<UiLabelTextId>(status, "addParam", 8);
			status.subParamLabelList = Items<UiLabelTextId>(status, "subParam", 8);
			status.abilityIconYard = AbilityYard(status);
			(status.pointWindow = Child<RoomStatusWindow>(status, "pointWindow")).typeGaugeList = Items<TypeGauge>(status.pointWindow, "typeGauge", 8);
			// The end action is bound to this scene's status object, so the method runs on it.
			costume.endSceneAction = status.UpdateSceneDisp;	// 着替えを終えたら状態の表示を新しく
			// 窓の開け閉めはその窓の WindowController
			status.pointWindowCtrl = status.pointWindow.gameObject.AddComponent<WindowController>();
			info.abilityWindowCtrl = info.abilityWindow.gameObject.AddComponent<WindowController>();
			costume.dressSetWindowCtrl = costume.dressSetWindow.gameObject.AddComponent<WindowController>();
			RoomPreview preview = Root<RoomPreview>();
			// Last is the RoomPreview root here, so CaptureScreenShot goes on the preview's
			// object.
			preview.cdModelView = view; Last.gameObject.AddComponent<CaptureScreenShot>();
			afterFill.Add(() => view.InitReactionText(preview.ReactionText.GetComponent<KotodamaReactionText>()));	// the idol's reaction lines
			RoomProfile profile = Root<RoomProfile>(); Root<CameraController>();
			// Five delete buttons, btnDel1 through btnDel5.
			info.deleteBtnList = Items<UIButton>(info, "btnDel", 5);
			// プロフィールは名前・誕生日・紹介 (キャラの文言の 1～3)
			List<UiLabelTextId> prof = (profile.charactorProfile = Child<CharactorProfile>(profile, "charactorProfile")).profLabelList = Items<UiLabelTextId>(profile.charactorProfile, "prof", 3);
			// prof1, prof2 and prof3 get textNo 1, 2 and 3, because the index is zero-based and
			// textNo starts at one.
			for (int i = 0; i < 3; i++) prof[i].textNo = i + 1;
			// 部屋のメニュー (ボタンからパネルを開く。着替えとプレビューはアイドルを出してから)
			Button("costumeBtn", () => { view.EnterUser(null); costume.StartSceneChild(); });
			Button("previewBtn", () => { view.EnterUser(null); preview.StartSceneChild(); });
			Button("backBtn", () => GameMain.instance.toRoom.ReturnScene());	// 開いた画面へ戻る
			RoomDressSetItem set = Prefab<RoomDressSetItem>("RoomDressSetItem");
			// The nine icon yards are found by path, iconYard1 through iconYard9, on the loaded
			// prefab.
			set.iconYardList = Enumerable.Range(1, 9).Select(i => set.transform.Find("iconYard" + i).gameObject).ToList();
			set.titleLabel.textId = 50000083;
			afterFill.Add(() => {
				// カテゴリと背景の項目はボタン。衣装アイコンは着ている印 (文言つき) から押せる
				Prefab<UIButton>("RoomCostumeChange_Step1"); Prefab<UIButton>("RoomPreviewBG");
				// Each DressCategory name picks a prefab. A value named X, for example, loads
				// "RoomCostumeChange_Step2_X".
				foreach (Kotodama.DressBase.DressCategory c in Enum.GetValues(typeof(Kotodama.DressBase.DressCategory))) {
					GameObject icon = Prefab<UIButton>("RoomCostumeChange_Step2_" + c).gameObject;
					icon.GetComponent<ScrollViewItemMove>();
					icon.GetComponent<RoomComponentIcon>().BusyIconPrefab = Prefab<UiLabelTextId>("RoomBusyIcon").gameObject;
				}
				Prefab<UiLabelTextId>("RoomBusyIcon").textId = 50574010;
				// The dress set window's banner template is the RoomDressSetItem configured above
				// at build time, so its icon yards and title id are already set.
				costume.dressSetWindow.scrBanner.bannerPrefab = set.gameObject;
				// The DressName child's label is appended to the list, not put in place of its
				// contents.
				info.DressNameLabelList.Add(info.transform.Find("DressName").GetComponent<UiLabelTextId>());
				// Seven labels receive 50574011 through 50574017 in argument order.
				Ids(50574011, info.deleteAfterClystalLabel, cards.crystalLabel, status.pointLabel, status.rankLabel, status.relashipLabel, status.pointWindow.extraPointLabel, status.pointWindow.limitPointLabel);
				// Every odds window shares one id.
				foreach (RoomDressAbilityListWindow odds in cards.oddsWindowList) odds.oddsLabel.textId = 50574018;
				RoomDressAbilityWindow aw = info.abilityWindow;
				// Num gives every label the same id, so all four counts show a number.
				Num(aw.urNumLabel, aw.srNumLabel, aw.rNumLabel, aw.hnNumLabel);
				foreach (TypeGauge tg in status.pointWindow.typeGaugeList) {
					Num(tg.changePointParam, tg.pointParam, tg.pointParamMinus);
					tg.gaugeColor = new List<Color> { Color.white, Color.white };	// 今の値と割り振り後の色
				}
			});
		});
		Add(GameScene.shop, () => {
			ShopGameObject g = Root<ShopMain>().GetComponent<ShopGameObject>();
			g.rewardCtrl2 = RewardWindow(g);
			// Both information components go on the shop's own object rather than on children.
			ShopInfomation info = g.gameObject.AddComponent<ShopInfomation>();
			// Eight parameter objects, dressParam1 through dressParam8.
			info.dressParamList = Items<GameObject>(info, "dressParam", 8);
			ShopInfomation2 info2 = g.gameObject.AddComponent<ShopInfomation2>();
			afterFill.Add(() => {
				// The row template is read from the scroll view's itemPrefab, which only exists
				// after the fill.
				ShopComponent2 row = info2.scrollView.itemPrefab.GetComponent<ShopComponent2>();
				Num(info.posseBeforeText, info.posseAfterText, info.costBeforeText, info.costAfterText, info2.costBeforeText, info2.costAfterText, row.posseBeforeText, row.posseAfterText);
			});
			ShopTopComponent tile = Prefab<ShopTopComponent>("ShopTopList");
			// The four marks are looked up by name under the tile prefab, in the order mark1 to
			// mark4.
			tile.markList = new[] { "mark1", "mark2", "mark3", "mark4" }.Select(m => tile.transform.Find(m).gameObject).ToList();
		});
		Add(GameScene.story, () => {
			StoryGameObject g = Root<StoryMain>().GetComponent<StoryGameObject>();
			// Three character image objects, ChImg1 through ChImg3.
			g.ChImgList = Items<GameObject>(g, "ChImg", 3);
			// The chained assignment gives both sub labels the same id.
			afterFill.Add(() => g.step1List01SubLabel.textId = g.step1List02SubLabel.textId = 52000010);
		});
		Add(GameScene.friend, () => Root<FriendMain>());
		Add(GameScene.report, () => {
			ReportGameObject g = Root<ReportMain>().GetComponent<ReportGameObject>();
			g.rewardWindow = RewardWindow(g);
			afterFill.Add(() => {
				// The number id is set before the labels are reparented.
				Num(g.reportUnclaimed, g.presentUnclaimed);
				// 未受け取り数の印はその数のラベルを持つ
				g.reportUnclaimed.transform.SetParent(g.reportUnclaimedObj.transform, false); g.presentUnclaimed.transform.SetParent(g.presentUnclaimedObj.transform, false);
			});
		});
		// Root<ItemListMain>() is evaluated first, so Last is that root when it is cast back. The
		// ItemListGameObject comes from the same object.
		Add(GameScene.item_list, () => { Root<ItemListMain>().GetComponent<ItemListGameObject>().itemListMain = (ItemListMain)Last; Num(Prefab<KotodamaItem>("ItemListsView").itemNumLabel); });
		Add(GameScene.option, () => {
			OptionGameObject g = Root<OptionMain>().GetComponent<OptionGameObject>();
			// Last still holds the OptionMain root from the line above.
			g.optionMain = (OptionMain)Last;
			// 音量のつまみはスライダーの子 (つまみを横に動かすと値が動く)。文字の速さのボタン (プレハブで ChangeSlow/Normal/FastTextSpeed につないである)
			afterFill.Add(() => { g.bgmSliderButton.transform.SetParent(g.bgmSlider.transform, false); g.seSliderButton.transform.SetParent(g.seSlider.transform, false);
				g.envSliderButton.transform.SetParent(g.envSlider.transform, false); g.voiceSliderButton.transform.SetParent(g.voiceSlider.transform, false);
				EventDelegate.Add(g.slowButton.GetComponent<UIButton>().onClick, g.ChangeSlowTextSpeed); EventDelegate.Add(g.normalButton.GetComponent<UIButton>().onClick, g.ChangeNormalTextSpeed);
				EventDelegate.Add(g.fastButton.GetComponent<UIButton>().onClick, g.ChangeFastTextSpeed); });
		});
		Add(GameScene.infomation, () => Root<InfomationMain>());
		Add(GameScene.serial, () => Root<SerialMain>());
		Add(GameScene.other, () => Root<OtherMain>());
		Add(GameScene.oshigoto, () => {
			OshigotoMain main = Root<OshigotoMain>();
			// The reward window becomes a child of the OshigotoMain object.
			main.rewardWindow = RewardWindow(main);
			afterFill.Add(() => {
				// 空き枠・未解放枠・終了の文言はプレハブの textId
				WorkTopComponent slot = Prefab<WorkTopComponent>("WorkTopComponent");
				// The three panels' labels are found by path inside the WorkTopComponent prefab.
				slot.PanelTemp.transform.Find("LabelInfo").GetComponent<UiLabelTextId>().textId = 56001032;
				slot.PanelLock.transform.Find("LabelCount").GetComponent<UiLabelTextId>().textId = 56001040;
				slot.PanelEnd.transform.Find("LabelInfo").GetComponent<UiLabelTextId>().textId = 56001030;
				// カテゴリとお仕事の項目はボタン (ラベルの文字で押せる)
				Prefab<UIButton>("WorkCategoryItem"); Prefab<UIButton>("WorkSelectItem");
			});
		});
		// This scene holds only the main root and its reward window.
		Add(GameScene.minigame_result, () => { MiniGameResultMain main = Root<MiniGameResultMain>(); main.rewardWindow = RewardWindow(main); });
		// 中身のコードが src に無いシーン: 読み込むだけ (デバッグメニューで戻る)
		foreach (GameScene s in new[] { GameScene.gacha, GameScene.adv, GameScene.manager, GameScene.create_character })
			Add(s, () => { });
	}

	/// <summary>
	/// This is the run list of the AfterFill object in the scene being built. It is only valid
	/// while a builder called through Add is running.
	/// </summary>
	static List<Action> afterFill;
	/// <summary>
	/// This holds the component most recently made by Root. Button and several builders read it
	/// right after a Root call.
	/// </summary>
	static Component Last;

	/// <summary>build index = GameScene value + 1 (initialize is 1)</summary>
	static void Add(GameScene scene, Action build)
	{
		// Build index is the enum value plus one. A scene whose value is 4, for example, is
		// registered at index 5.
		EngineLoop.AddScene((int)scene + 1, scene.ToString(), () => {
			// The AfterFill root is created before build() runs, so afterFill already points at
			// its list when any helper adds to it.
			afterFill = Root<AfterFill>().run;
			build();
		});
	}

	/// <summary>runs once the scene fill is done, before the scene's first Awake</summary>
	class AfterFill : MonoBehaviour
	{
		/// <summary>
		/// Helpers fill this list while the scene is built. The actions run in the order they were
		/// added, so a RewardWindow queue entry runs before later entries from the same builder.
		/// </summary>
		public readonly List<Action> run = new List<Action>();
		/// <summary>
		/// After running the actions, the object destroys itself and does not stay in the scene.
		/// </summary>
		void Awake() { run.ForEach(a => a()); Destroy(gameObject); }
	}

	/// <summary>a button at the scene's root whose onClick runs call (as the scene wires it)</summary>
	static void Button(string name, EventDelegate.Callback call) { EventDelegate.Add(Root<UIButton>().onClick, call); Last.name = name; }

	/// <summary>labels given the text ids id, id+1, ... in order (their prefab's texts)</summary>
	static void Ids(int id, params UiLabelTextId[] labels) { foreach (UiLabelTextId l in labels) l.textId = id++; }

	/// <summary>labels that show a number (the text "@param1@")</summary>
	static void Num(params UiLabelTextId[] labels) { foreach (UiLabelTextId l in labels) l.textId = 50200000; }

	/// <summary>the reward window (RewardWindowController2): its level-up rows and type gauges, its number labels</summary>
	static RewardWindowController2 RewardWindow(Component owner)
	{
		// The window is a child named rewardWindow under the owner's object.
		RewardWindowController2 w = Child<RewardWindowController2>(owner, "rewardWindow");
		RewardLevelup up = w.rLevelUp = Child<RewardLevelup>(w, "rLevelUp");
		// Each of the three level-up lists has six labels, for example name1 through name6.
		up.nameLabelList = Items<UiLabelTextId>(up, "name", 6);
		up.beforeLabelList = Items<UiLabelTextId>(up, "before", 6);
		up.afterLabelList = Items<UiLabelTextId>(up, "after", 6);
		(w.rType = Child<RewardType>(w, "rType")).typeGaugeList = Items<TypeGauge>(w.rType, "typeGauge", 8);
		foreach (TypeGauge tg in w.rType.typeGaugeList) tg.gaugeColor = new List<Color> { Color.white, Color.white };	// 今の値と上がった後の色
		// This is queued because rItem, rCardUp and the other sections come from the fill. Eleven
		// section labels plus six before and six after labels, twenty-three in all, get the number
		// id. The name labels are left out.
		afterFill.Add(() => Num(new[] { w.rItem.numLabel, w.rCardUp.beforeLabel, w.rCardUp.afterLabel, w.rCardBreak.beforeLabel, w.rCardBreak.afterLabel, w.rDressUp.beforeLabel,
			w.rDressUp.afterLabel, w.rExpUp.levelLabel, w.rExpUp.fanLabel, w.rRelaship.levelBeforeLabel, w.rRelaship.levelAfterLabel }.Concat(up.beforeLabelList).Concat(up.afterLabelList).ToArray()));
		return w;
	}

	/// <summary>the card list without a sort/filter window (the scene holds none for it)</summary>
	static void NoSortFilter(CardViewControll view) { afterFill.Add(() => { view.SortFilterScript = null; view.SortFilterOpenBtn = null; view.extraFilterOnOff = null; }); }

	static AbilityIconYard AbilityYard(Component owner)
	{
		// The yard gets five abilityYard children. AbilityIconYard creates one item per entry, so
		// five items in all.
		AbilityIconYard yard = Child<AbilityIconYard>(owner, "abilityIconYard");
		yard.abilityYardList = Items<GameObject>(yard, "abilityYard", 5);
		return yard;
	}

	/// <summary>T on the prefab Resources.Load(name) gives (a blank placeholder when the asset is missing; its children are made by Find)</summary>
	static T Prefab<T>(string name) where T : Component { return ((GameObject)Resources.Load(name)).GetComponent<T>(); }

	/// <summary>
	/// The new GameObject is named after the component type, for example "ShopMain".
	/// </summary>
	static T Root<T>() where T : Component { return (T)(Last = new GameObject(typeof(T).Name).AddComponent<T>()); }

	static T Child<T>(Component parent, string name) where T : Component
	{
		var go = new GameObject(name);
		// With false, the child keeps its local transform values instead of its world ones.
		go.transform.SetParent(parent.transform, false);
		// A GameObject already has a Transform, so for T = Transform the existing one is returned
		// and nothing is added.
		return typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
	}

	/// <summary>n blank list items named name1..n</summary>
	static List<T> Items<T>(Component parent, string name, int n) where T : class
	{
		var list = new List<T>();
		// Names are one-based. Items(up, "name", 6) gives name1 through name6.
		for (int i = 1; i <= n; i++) {
			Transform t = Child<Transform>(parent, name + i);
			// GameObject yields the object and Transform yields the transform. Any other T gets a
			// component added by type, and `as T` casts it back.
			list.Add((typeof(T) == typeof(GameObject) ? t.gameObject : typeof(T) == typeof(Transform) ? t : (object)t.gameObject.AddComponent(typeof(T))) as T);
		}
		return list;
	}

	/// <summary>n items each under its own slot parent (the slots hold the places)</summary>
	static List<T> Slots<T>(Component parent, string name, int n) where T : Component
	{
		// Slots<CardYard>(main, "cardYard", 5) makes cardYardSlot1 through cardYardSlot5, each
		// holding a child named cardYard.
		return Items<Transform>(parent, name + "Slot", n).ConvertAll(slot => Child<T>(slot, name));
	}
}
