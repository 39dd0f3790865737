/*
 * Drives the game's scenes in-process against a local HTTP server that runs on a background thread
 * and is started once per process by the static initializer. Each simulated device gets its own
 * temporary data folder, and Boot resets the shared statics so that every test starts as a fresh
 * process. From there, Until advances frames and repeats an optional command until a condition
 * holds. Helpers such as ToCreateUser, NewUser and AtHome chain those steps so that later tests
 * can begin at the sign-up, title or home scene.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

// one engine and one data store per process: the tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The start (host/) in-process against the server stand-in in-process; the other scene tests start from here.</summary>
public class StartTests
{
	/// <summary>
	/// Initialised the first time the class is used, so every test and every Boot sees the same
	/// host:port string.
	/// </summary>
	internal static readonly string Server = StartServer();
	/// <summary>
	/// Kept so that one test can stop the listener; Serve replaces it whenever the server is
	/// started again.
	/// </summary>
	static HttpListener http;

	static string StartServer()
	{
		// Binding to port 0 makes the OS hand out a free port, which is read back and released
		// before the server claims it.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string port = ((IPEndPoint)probe.LocalEndpoint).Port.ToString();
		probe.Stop();
		Serve(port);
		return "127.0.0.1:" + port;
	}
	static void Serve(string port)
	{
		// The loop runs on a background thread so it cannot keep the test process alive. The same
		// port can be passed in again to restart after a Stop.
		HttpListener h = http = Program.Start(port);
		new Thread(() => Program.Serve(h)) { IsBackground = true }.Start();
	}

	/// <summary>a device with this data folder, as a fresh process would start it</summary>
	internal static void Boot(string dir)
	{
		// Both data stores are static, so they are cleared here to keep a user or master data from
		// an earlier test out of this boot.
		KotodamaDataManager.ClearUser();
		KotodamaDataManager.ClearMst();
		Scenes.Start(dir, Server);
		// the statics a fresh process starts with (a test may end with a help window, the idol viewer or the room's touch mode open)
		typeof(TutorialSystem).GetProperty("IsWindowOpen").SetValue(null, false);
		CardModelMain.IsSceneDisp = CameraController.TouchControllOff = false;
		EngineLoop.FixedDelta = 0.005f;
	}

	/// <summary>frames until done (the command, if any, is given every 50 frames); a frame takes a millisecond while a request is under way</summary>
	internal static void Until(Func<bool> done, string command = null)
	{
		// The cap is 20000 frames. The command is sent on frames 0, 50, 100 and so on, so a tap
		// goes out at once and is repeated until the scene responds.
		for (int i = 0; i < 20000 && !done(); i++) {
			if (command != null && i % 50 == 0) Device.Run(command);
			Device.Frame();
			// Sleeping while a fetch is pending gives the server thread time to answer instead of
			// burning through the frame budget.
			if (EngineLoop.Fetching) Thread.Sleep(1);
		}
		// The condition is checked once more after the loop. On failure the message names the
		// scene and command and adds the output of "look".
		Assert.True(done(), "timed out in " + Scene + (command == null ? "" : " at " + command) + "\n" + Device.Run("look"));
	}

	internal static string Scene { get { return Application.loadedLevelName; } }
	internal static void Do(params string[] commands) { foreach (string c in commands) Device.Run(c); }
	/// <summary>the sign-up step shown, once its animation is over</summary>
	static CreateUserMain.CreateStep Step
	{
		// Returns None while CreateUserGameObject reports IsActive, so waiting for a particular
		// step only succeeds once that object is inactive.
		get { return UnityEngine.Object.FindObjectOfType<CreateUserGameObject>().IsActive ? CreateUserMain.CreateStep.None : UnityEngine.Object.FindObjectOfType<CreateUserMain>().nowStep; }
	}
	internal static string Label(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }
	/// <summary>
	/// The GUID's "N" form has no hyphens, and each call gives a folder that does not yet exist, so
	/// the device starts empty.
	/// </summary>
	internal static string NewDir() { return Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid().ToString("N")); }

	/// <summary>first start up to the name step: master data fetched, terms accepted</summary>
	internal static void ToCreateUser(string dir)
	{
		Boot(dir);
		// The web view appearing marks the terms page. By then the master data must already be
		// saved in the data folder.
		Until(() => UnityEngine.Object.FindObjectOfType<WebViewObject>() != null);
		Assert.True(File.Exists(Path.Combine(dir, "data", "m_GeneralSetting")));
		Do("tap YesBtn");
		Until(() => Scene == "create_user" && Step == CreateUserMain.CreateStep.Step1);
		// Accepting the terms writes this file into the data folder.
		Assert.True(File.Exists(Path.Combine(dir, "data", "AreementCheck")));
	}

	static void Name(string name, string office)
	{
		Do("type userNameInput " + name, "type officeNameInput " + office, "tap step1Btn");
	}

	/// <summary>a new user: named, idol 2 chosen, registered, first download, title, home</summary>
	internal static void NewUser(string dir, string office)
	{
		ToCreateUser(dir);
		Name("ひな", office);
		Until(() => Step == CreateUserMain.CreateStep.Step2);
		Do("tap step2Btn");
		Until(() => Step == CreateUserMain.CreateStep.Step3);
		// Picks the second idol; the tests later expect NowCharaNo to be 2.
		Do("tap step3Ch02Btn");
		Until(() => Step == CreateUserMain.CreateStep.Step4);
		Do("tap step4Btn");
		Until(() => Step == CreateUserMain.CreateStep.Step5);
		Do("tap step5Btn");
		// The end button is re-tapped every 50 frames until the title scene has loaded.
		Until(() => Scene == "title", "tap endBtn");
		Until(() => Scene == "home", "tap homeButton");
	}

	/// <summary>
	/// Eight hex digits of a GUID keep office names distinct between tests, since a name already
	/// registered is refused.
	/// </summary>
	internal static string Office() { return "事務所" + Guid.NewGuid().ToString("N").Substring(0, 8); }

	[Fact]
	public void NewUserReachesHome()
	{
		string office = Office();
		NewUser(NewDir(), office);
		Assert.Equal(office, KotodamaDataManager.u_user.productionName);
		Assert.Equal(2, Kotodama.KotodamaCommon.NowCharaNo);
	}

	[Fact]
	public void ReturningUserReadsRecordsBack()
	{
		string dir = NewDir(), office = Office();
		NewUser(dir, office);
		Boot(dir);
		// Boot has just cleared the user, so the records seen at the title can only have been read
		// back at startup.
		Assert.Null(KotodamaDataManager.u_user);
		Until(() => Scene == "title");
		Assert.Equal(office, KotodamaDataManager.u_user.productionName);
		Until(() => Scene == "home", "tap homeButton");
		Assert.Equal(2, Kotodama.KotodamaCommon.NowCharaNo);
	}

	[Fact]
	public void NamesRefused()
	{
		string taken = Office();
		NewUser(NewDir(), taken);
		ToCreateUser(NewDir());
		Name("", "");
		// With both names empty, each field gets the same error text.
		Until(() => Label("userNameError") != "");
		Assert.Equal(Label("userNameError"), Label("officeNameError"));
		Do("tap OK");
		Name("みお", taken);
		// Only the office name is already taken here, so the user-name error must be empty while
		// the office error is set.
		Until(() => Label("officeNameError") != "" && Label("userNameError") == "");
		Assert.Contains("すでに使われています", Label("officeNameError"));
		Do("tap OK");
		Name("みお", Office());
		Until(() => Step == CreateUserMain.CreateStep.Step2);
	}

	/// <summary>a new user at home after the login bonus</summary>
	internal static void AtHome(string dir, string office)
	{
		NewUser(dir, office);
		Until(() => TutorialSystem.IsWindowOpen);	// home's help first, then the login bonus
		Do("tap scrBanner/rightButton");
		// The close button is re-tapped until the login-bonus scene is up, and the next button
		// until home returns.
		Until(() => Scene == "loginbonus", "tap windowCtrl/closeButton");
		Until(() => Scene == "home", "tap nextButton");
	}
	static void Other(string entry) { Do("tap otherOpenButton", "tap " + entry); }
	internal static T One<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
	internal static void Frames(int n) { for (int i = 0; i < n; i++) Device.Frame(); }
	internal static string Text(Component c) { return c.GetComponent<UILabel>().text; }
	/// <summary>the scene, through the debug overlay</summary>
	internal static void Go(string scene)
	{
		Do("tap open");
		// "open" shows the debug overlay, and the scene's own button is tapped until that scene
		// has loaded.
		Until(() => Scene == scene, "tap " + scene);
	}

	/// <summary>the take-over password the home's other-menu shows</summary>
	static string Password()
	{
		Other("引き継ぎ");
		SystemWindowController win = One<HomeOtherObject>().systemWindow;
		Until(() => win.SystemLabel.text.Contains("パスワード: "));
		// Captures the run of digits after the label.
		return Regex.Match(win.SystemLabel.text, "パスワード: (\\d+)").Groups[1].Value;
	}

	/// <summary>the take-over: a new device restores the user with the office name and password, and the first device is then told and quits</summary>
	[Fact]
	public void TakeOverRefusesAWrongPasswordRestoresOnANewDeviceAndTellsTheFirst()
	{
		string first = NewDir(), office = Office();
		AtHome(first, office);
		string pass = Password();
		ToCreateUser(NewDir());
		SystemWindowController win = One<CreateUserGameObject>().systemWindow;
		// Putting a "1" in front of the real password guarantees a wrong one.
		Do("tap step1ShiftBtn", "type shiftOfficeInput " + office, "type shiftPassInput 1" + pass, "tap shiftOkBtn");
		Until(() => win.SystemLabel.text == "事務所名かパスワードが違います");
		Do("tap OK", "type shiftPassInput " + pass, "tap shiftOkBtn");
		Until(() => win.SystemLabel.text == "引き継ぎが完了しました");
		Do("tap OK");
		Until(() => Scene == "title", "tap endBtn");
		Assert.Equal(office, KotodamaDataManager.u_user.productionName);
		Boot(first);
		// Booting the first device's folder again must show the notice that the data moved.
		// Closing that notice requests a quit.
		Until(() => One<UiHttpAccess>()?.systemWindow.SystemLabel.text == "このデータは別の端末に引き継がれました。");
		Do("tap OK");
		Assert.True(EngineLoop.QuitRequested);
	}

	[Fact]
	public void StoppedServerGivesTheErrorDialogAndRetrySendsAgain()
	{
		AtHome(NewDir(), Office());
		// With the listener stopped, the next request from the other-menu fails.
		http.Stop();
		Other("引き継ぎ");
		SystemWindowController err = One<UiHttpAccess>().systemWindow;
		Until(() => err.SystemLabel.text.StartsWith("通信に失敗しました"));
		// The server is restarted on the port taken from the Server string, so the retry reaches
		// the same address.
		Serve(Server.Split(':')[1]);
		Do("tap リトライ");
		Until(() => One<HomeOtherObject>().systemWindow.SystemLabel.text.Contains("パスワード: "));
	}

	[Fact]
	public void MaintenanceSwitchGivesItsMessageAndTheEndButtonQuits()
	{
		string file = Path.Combine(AppContext.BaseDirectory, "data", "server.json"), conf = File.ReadAllText(file);
		try {
			// Only the exact text "mainte": null is replaced; if the file differs, nothing changes
			// and the wait below times out. The finally block writes the original back for later
			// tests.
			File.WriteAllText(file, conf.Replace("\"mainte\": null", "\"mainte\": [\"メンテナンス中です\", \"12:00-15:00\", \"\"]"));
			Boot(NewDir());
			Until(() => One<UiHttpAccess>()?.maintenanceInfoLabel.text == "メンテナンス中です");
			Assert.Equal("12:00-15:00", One<UiHttpAccess>().maintenanceMainteLabel.text);
			Do("tap maintenanceWindow/endButton");
			Assert.True(EngineLoop.QuitRequested);
		} finally {
			File.WriteAllText(file, conf);
		}
	}

	[Fact]
	public void TitleDeletesTheCacheThenQuits()
	{
		string dir = NewDir(), cache = Path.Combine(dir, "cache", "UnityCache");
		AtHome(dir, Office());
		Other("タイトルへ");
		Until(() => Scene == "title");
		Assert.True(Directory.Exists(cache));
		SystemWindowController win = One<TitleGameObject>().systemWindowCtrl;
		Do("tap deleteButton", "tap はい");
		// Checked with no frames in between, so the delete must happen within the tap that
		// confirms it.
		Assert.False(Directory.Exists(cache));
		Assert.Equal("ゲームを終了しますか？", win.SystemLabel.text);
		Do("tap はい");
		Assert.True(EngineLoop.QuitRequested);
	}

	[Fact]
	public void HomeMenuButtonsLeadToTheirScenesAndBack()
	{
		AtHome(NewDir(), Office());
		foreach (var (button, scene, back) in new[] { ("cardButton", "card_general", "homeButton"), ("auditionButton", "audition", "homeButton"), ("leagueButton", "league", "homeButton"),
			("shopButton", "shop", "homeButton"), ("storyButton", "story", "homeButton"), ("reportButton", "report", "homeButton"), ("workButton", "oshigoto", "backButton") }) {
			Until(() => Scene == scene, "tap " + button);
			Until(() => Scene == "home", "tap " + back);
		}
	}

	[Fact]
	public void HomeOtherMenuEntriesLeadWhereTheirHandlersSay()
	{
		AtHome(NewDir(), Office());
		foreach (var (entry, scene) in new[] { ("着せ替え", "room"), ("プロデューサー情報", "manager"), ("アイテム", "item_list"), ("オプション", "option"),
			("お知らせ", "infomation"), ("シリアルコード", "serial"), ("タイトルへ", "title") }) {
			Other(entry);
			Until(() => Scene == scene);
			// The title scene has its own home button; every other scene goes back through the
			// debug overlay.
			if (scene == "title") Do("tap homeButton"); else Do("tap open", "tap home");
			Until(() => Scene == "home");
		}
		// These entries open an in-game web view rather than a scene, and the test checks the path
		// in its URL.
		foreach (var (entry, page) in new[] { ("ヘルプ", "/web/others/help?"), ("お問い合わせ", "/web/others/inquiry?"), ("法定表記", "/web/tradelaw?") }) {
			Other(entry);
			Until(() => One<WebViewObject>() != null);
			Assert.Contains(page, One<WebViewObject>().url);
			Do("tap windowControll/closeButton");
			Until(() => One<WebViewObject>() == null);
		}
	}

	[Fact]
	public void TimeChecksOnTheirEdges()
	{
		const int monday10 = 1704034800 + 10 * 3600;	// 2024-01-01 (Monday) 10:00 JST
		// Pins the clock so that every check below is measured against Monday 10:00.
		KotodamaDataManager.nowTime = monday10;
		Assert.True(KotodamaDataManager.CheckNowTime(monday10, monday10 + 1));
		// A zero bound counts as unbounded, so only a start after now can fail. With both bounds
		// zero the check always passes.
		Assert.False(KotodamaDataManager.CheckNowTime(monday10 + 1, 0));
		Assert.False(KotodamaDataManager.CheckNowTime(0, monday10));
		Assert.True(KotodamaDataManager.CheckNowTime(0, 0));
		// The assertions expect bit 2 to stand for Monday: set alone it passes at 36000..36001
		// seconds (10:00), and every other bit set without it fails.
		Assert.True(KotodamaDataManager.CheckToDaySecAndDayOfWeek(2, 36000, 36001));
		Assert.False(KotodamaDataManager.CheckToDaySecAndDayOfWeek(2, 0, 36000));
		Assert.False(KotodamaDataManager.CheckToDaySecAndDayOfWeek(1 | 4 | 8 | 16 | 32 | 64, 0, 0));
		Assert.True(KotodamaDataManager.CheckToDaySecAndDayOfWeek(0, 36000, 0));
		Assert.Equal(0, KotodamaDataManager.GetTodaySecAndDayOfWeekEndTime(0, 0, 0));
		// An end of 39600 seconds (11:00) today gives monday10 + 3600. With the Monday mask and no
		// end, the result is monday10 + 14 hours, which is midnight at the end of Monday.
		Assert.Equal(monday10 + 3600, KotodamaDataManager.GetTodaySecAndDayOfWeekEndTime(0, 0, 39600));
		Assert.Equal(monday10 + 14 * 3600, KotodamaDataManager.GetTodaySecAndDayOfWeekEndTime(2, 0, 0));
	}
}
