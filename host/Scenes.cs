// Plays the engine's part: the scene table (build index / name -> the root objects and components each scene holds).
// The scene fill gives null references blank children and leaves lists empty; where the code indexes a list, the items are put here.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Scenes
{
	/// <summary>The player's data folder and the server address (written where DebugAccessSetting keeps them), then build index 0</summary>
	public static void Start(string dataFolder, string server)
	{
		EngineLoop.Reset(Path.GetFullPath(dataFolder), Path.Combine(AppContext.BaseDirectory, "Resources"));
		KotodamaFileManager.writeTextFile(server, "data", "domain");
		KotodamaFileManager.writeTextFile(server, "data", "abDomain");
		KotodamaFileManager.writeTextFile("open", "data", "env");
		Register();
		Application.LoadLevel(0);
	}

	public static void Register()
	{
		EngineLoop.AddScene(0, "SceneZero", () => Root<SceneZero>());
		Add(GameScene.initialize, () => {
			Root<InitializeMain>(); Root<GameMain>(); Root<CommonHttpServer>(); Root<KotodamaHttpServer>(); Root<Controller>();
			Root<SoundPlayer>(); Root<KotodamaSound>(); Root<Fadecontroller>(); Root<AllCsvList>(); Root<ResourceLoader>();
			Root<BundleDownload>(); Root<ABManifest>(); Root<DebugSceneChangeer>();
			UiHttpAccess http = Root<KotodamaUiAccess>().uiHttpAccess = Child<UiHttpAccess>(Last, "uiHttpAccess");
			http.loadingGameObjList = new List<LoadingAnimation> { Child<LoadingAnimation>(http, "Simple"), Child<LoadingAnimation>(http, "Gauge") };
			http.errorMessageCsv = (TextAsset)Resources.Load("csv/error_message");
		});
		Add(GameScene.create_user, () => { CardModelView view = Root<CardModelView>(); Root<CreateUserMain>().GetComponent<CreateUserGameObject>().cdModelView = view; });
		Add(GameScene.first_download, () => Root<FirstDownloadMain>());
		Add(GameScene.title, () => Root<TitleMain>());
		Add(GameScene.home, () => {
			HomeOtherObject other = Root<HomeOtherObject>();
			other.otherMenuView = Child<ScrollViewItemControll>(other, "otherMenuView");
			Root<HomeGameObject>().otherObject = other; Root<HomeProgress>(); Root<HomeWorkInfo>();
		});
		Add(GameScene.loginbonus, () => Root<LoginbonusMain>());
		Add(GameScene.audition, () => Root<AuditionMain>());
		Add(GameScene.battle_title, () => Root<BattleTitleMain>());
		Add(GameScene.battle2, () => {
			Btl2Main main = Root<Btl2Main>();
			main.GetComponent<Btl2UiFieldCard>().cardYardList = Slots<CardYard>(main, "cardYard", 5);
			main.GetComponent<Btl2UiFieldState>().stateList = Slots<Btl2UiFieldStateIcon>(main, "stateIcon", 5);
		});
		Add(GameScene.battle_result, () => Root<BattleResultMain>());
		Add(GameScene.league, () => { Root<LeagueMain>(); Root<LeagueTop>(); Root<LeagueMatchList>(); Root<LeagueMatchCheck>(); Root<LeaguePrize>(); Root<LeagueRanking>(); });
		Add(GameScene.card_general, () => {
			CardGeneralGameObject g = Root<CardGeneralMain>().GetComponent<CardGeneralGameObject>();
			g.uiCardEtc = Child<CardGeneralEtcList>(g, "uiCardEtc");
			g.uiCardEtc.sellWindowCardYard = Items<GameObject>(g.uiCardEtc, "sellWindowCardYard", 10);
			ScrollBanner banner = (g.uiDeckList = Child<CardGeneralDeckList>(g, "uiDeckList")).scrBanner = Child<ScrollBanner>(g.uiDeckList, "scrBanner");
			banner.bannerPrefab = Child<CardGeneralDeckItem>(banner, "bannerPrefab").gameObject;
			banner.bannerPrefab.SetActive(false);
			NoSortFilter(Child<CardViewControll>(Child<Transform>(banner.bannerPrefab.transform, "DeckCardList"), "CardGeneralWindow"));
		});
		Add(GameScene.card_model, () => Root<CardModelMain>());
		Add(GameScene.room, () => {
			CardModelView view = Root<CardModelView>();
			RoomCardList cards = Root<RoomCardList>();
			NoSortFilter(cards.cvCtrl = Child<CardViewControll>(cards, "cvCtrl"));
			cards.oddsWindowList = Items<RoomDressAbilityListWindow>(cards, "oddsWindow", 4);
			RoomCostumeChange costume = Root<RoomCostumeChange>();
			costume.cdModelView = view;
			RoomDressInfomation info = costume.dressInfomation = Child<RoomDressInfomation>(costume, "dressInfomation");
			info.subTypeList = Items<RoomDressInfomationType>(info, "subType", 8);
			info.abilityIconYard = AbilityYard(info);
			info.CardListScene = cards;
			(info.abilityWindow = Child<RoomDressAbilityWindow>(info, "abilityWindow")).CardListScene = cards;
			(costume.dressSetWindow = Child<RoomDressSetWindow>(costume, "dressSetWindow")).cdModelView = view;
			RoomStatus status = Root<RoomStatus>();
			status.paramLabelList = Items<UiLabelTextId>(status, "param", 8);
			status.addParamLabelList = Items<UiLabelTextId>(status, "addParam", 8);
			status.subParamLabelList = Items<UiLabelTextId>(status, "subParam", 8);
			status.abilityIconYard = AbilityYard(status);
			(status.pointWindow = Child<RoomStatusWindow>(status, "pointWindow")).typeGaugeList = Items<TypeGauge>(status.pointWindow, "typeGauge", 8);
			Root<RoomPreview>().cdModelView = view; Last.gameObject.AddComponent<CaptureScreenShot>();
			Root<RoomProfile>(); Root<CameraController>();
		});
		Add(GameScene.shop, () => Root<ShopMain>());
		Add(GameScene.story, () => Root<StoryMain>().GetComponent<StoryGameObject>().ChImgList = Items<GameObject>(Last, "ChImg", 3));
		Add(GameScene.friend, () => Root<FriendMain>());
		Add(GameScene.report, () => Root<ReportMain>());
		Add(GameScene.item_list, () => Root<ItemListMain>().GetComponent<ItemListGameObject>().itemListMain = (ItemListMain)Last);
		Add(GameScene.option, () => Root<OptionMain>().GetComponent<OptionGameObject>().optionMain = (OptionMain)Last);
		Add(GameScene.infomation, () => Root<InfomationMain>());
		Add(GameScene.serial, () => Root<SerialMain>());
		Add(GameScene.other, () => Root<OtherMain>());
		// 中身のコードが src に無いシーン: 読み込むだけ (デバッグメニューで戻る)
		foreach (GameScene s in new[] { GameScene.gacha, GameScene.adv, GameScene.oshigoto, GameScene.minigame_title, GameScene.minigame_result, GameScene.manager, GameScene.create_character })
			Add(s, () => { });
	}

	static List<Action> afterFill;
	static Component Last;

	/// <summary>build index = GameScene value + 1 (initialize is 1)</summary>
	static void Add(GameScene scene, Action build)
	{
		EngineLoop.AddScene((int)scene + 1, scene.ToString(), () => {
			afterFill = Root<AfterFill>().run;
			build();
		});
	}

	/// <summary>runs once the scene fill is done, before the scene's first Awake</summary>
	class AfterFill : MonoBehaviour
	{
		public readonly List<Action> run = new List<Action>();
		void Awake() { run.ForEach(a => a()); Destroy(gameObject); }
	}

	/// <summary>the card list without a sort/filter window (the scene holds none for it)</summary>
	static void NoSortFilter(CardViewControll view) { afterFill.Add(() => { view.SortFilterScript = null; view.SortFilterOpenBtn = null; view.extraFilterOnOff = null; }); }

	static AbilityIconYard AbilityYard(Component owner)
	{
		AbilityIconYard yard = Child<AbilityIconYard>(owner, "abilityIconYard");
		yard.abilityYardList = Items<GameObject>(yard, "abilityYard", 5);
		return yard;
	}

	static T Root<T>() where T : Component { return (T)(Last = new GameObject(typeof(T).Name).AddComponent<T>()); }

	static T Child<T>(Component parent, string name) where T : Component
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
	}

	/// <summary>n blank list items named name1..n</summary>
	static List<T> Items<T>(Component parent, string name, int n) where T : class
	{
		var list = new List<T>();
		for (int i = 1; i <= n; i++) {
			Transform t = Child<Transform>(parent, name + i);
			list.Add((typeof(T) == typeof(GameObject) ? t.gameObject : typeof(T) == typeof(Transform) ? t : (object)t.gameObject.AddComponent(typeof(T))) as T);
		}
		return list;
	}

	/// <summary>n items each under its own slot parent (the slots hold the places)</summary>
	static List<T> Slots<T>(Component parent, string name, int n) where T : Component
	{
		return Items<Transform>(parent, name + "Slot", n).ConvertAll(slot => Child<T>(slot, name));
	}
}
