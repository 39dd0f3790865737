/*
 * Debug screen, drawn with immediate-mode GUI, that picks a server domain and an environment name,
 * writes each choice into the data folder, and removes its own GameObject once both are chosen.
 * The static IsActive flag is true from Awake until OnDestroy, so other code can tell while the
 * screen exists. AccessTarget and AccessDB are static flags. Awake sets both when both saved files
 * already exist; each server button sets AccessTarget, each environment button sets AccessDB, and
 * the End button is drawn only when both are true. Other buttons wipe local data or the asset
 * bundle cache, run purchase tests, and show a memory readout.
 */
using UnityEngine;
using System;

public class DebugAccessSetting : MonoBehaviour
{
	/// <summary>
	/// Static, so other code can check it without a reference to this component.
	/// </summary>
	public static bool IsActive = false;

	/// <summary>
	/// Set by either server button or by Awake. No shown code sets it back to false, and being
	/// static it keeps its value if the screen is created again in the same run.
	/// </summary>
	static bool AccessTarget = false;
	/// <summary>
	/// Counterpart of AccessTarget for the environment buttons; End appears only when both are
	/// true.
	/// </summary>
	static bool AccessDB = false;
	public GameObject webViewerObj;

	/// <summary>
	/// Status line drawn in the first label row; written by the reset buttons and by
	/// onFinishChangeChara.
	/// </summary>
	private string msg		= string.Empty;
	private string msg2		= string.Empty;
	/// <summary>
	/// Rebuilt on every OnGUI call with the memory readout.
	/// </summary>
	string			msg3	= string.Empty;
	/// <summary>
	/// Reference width of the layout; every coordinate is designed for this width and scaled from
	/// it.
	/// </summary>
	public float screenSizeW = 640f;

	int testLoadedNum;
	DateTime start;
	DateTime end;

	Rect AdjustRect(float x, float y, float w, float h)
	{
		// The scale comes from the width alone, so x, y, w and h all grow by the same factor and
		// the layout keeps its proportions. On a 1280-wide screen the scale is 2, so a 110x50
		// button at (20,20) becomes 220x100 at (40,40).
		float scale = Screen.width / screenSizeW;
		
		x *= scale;
		y *= scale;
		w *= scale;
		h *= scale;
		return new Rect(x, y, w, h);
	}

	void Awake()
	{
		DebugAccessSetting.IsActive = true;
		// 接続先と環境がもう保存されていれば選んだものとして数える (End で確かめるだけで進める)
		if (KotodamaFileManager.fileExists("data", "domain") && KotodamaFileManager.fileExists("data", "env")) AccessTarget = AccessDB = true;
	}

	void OnDestroy()
	{
		DebugAccessSetting.IsActive = false;
	}
	// Use this for initialization
	void Start () {

	}
	
	void OnGUI()
	{
		// usedHeapSize is in bytes, so dividing by 1024 gives KB. systemMemorySize is in MB, so
		// multiplying by 1024 also gives KB and both sides share a unit. "#,0" groups thousands
		// and drops decimals.
		msg3 = string.Format("{0:#,0}", Profiler.usedHeapSize / 1024) + " / " + string.Format("{0:#,0}", SystemInfo.systemMemorySize * 1024) + " KB";


		int		xpos1 = 160;
		int		xsize = 300;
		int		ypos = 50;
		int		ysize = 60;

		// After each row, ypos advances by the row height plus a gap, so the three status labels
		// stack without overlapping.
		GUI.Label( AdjustRect( xpos1, ypos, xsize, ysize) ,			msg ); ypos += ysize + 10;
		GUI.Label( AdjustRect( xpos1, ypos, xsize, ysize) ,			msg2 );ypos += ysize + 10;

		GUI.Label( AdjustRect( xpos1, ypos, xsize, ysize) ,			msg3 );




		// Coordinates are reset for the server column at the left edge; the status labels above
		// use their own x.
		xpos1 = 20;
		ypos = 20;
		xsize = 500;
		ysize = 30;

		GUI.Label( AdjustRect( xpos1, ypos, xsize, ysize) ,			"接続先" ); ypos += ysize + 10;


		xsize = 110;
		ysize = 50;

		// The caption is bracketed when this host is already the current domain, marking the
		// active choice. domain and abDomain are set to the same host and both are saved, so a
		// later Awake finds the domain file.
		if( GUI.Button( AdjustRect( xpos1, ypos, xsize, ysize) ,		(KotodamaSetting.domain != "game-server.example:18213" ? "公開用" : "【 公開用 】") ) ) {
			KotodamaSetting.domain = "game-server.example:18213";
			KotodamaSetting.abDomain = "game-server.example:18213";

			// Saved under the same folder and name that Awake checks for.
			KotodamaFileManager.writeTextFile( KotodamaSetting.domain, "data", "domain" );
			KotodamaFileManager.writeTextFile( KotodamaSetting.abDomain, "data", "abDomain" );

			AccessTarget = true;
		} ypos += ysize + 15;

		// Same flow as the button above, for the second host.
		if( GUI.Button( AdjustRect( xpos1, ypos, xsize, ysize) ,		(KotodamaSetting.domain != "192.168.8.213" ? "開発用" : "【 開発用 】") ) ) {
			KotodamaSetting.domain = "192.168.8.213";
			KotodamaSetting.abDomain = "192.168.8.213";

			KotodamaFileManager.writeTextFile( KotodamaSetting.domain, "data", "domain" );
			KotodamaFileManager.writeTextFile( KotodamaSetting.abDomain, "data", "abDomain" );
			
			AccessTarget = true;
		} ypos += ysize + 15;
		
		xsize = 400;
		ysize = 20;

		GUI.Label( AdjustRect( xpos1, ypos, xsize, ysize) ,			"リセット" ); ypos += ysize + 10;

		xsize = 110;
		ysize = 50;

		// Deletes the whole data folder, which also holds the saved domain and env files.
		// AccessTarget and AccessDB are not cleared here, so End stays available for the rest of
		// this run.
		if( GUI.Button( AdjustRect( xpos1, ypos, xsize, ysize) ,		"データ削除" ) )
		{
			KotodamaFileManager.delDir( "data" );
			msg = "ローカルのユーザ／マスタデータを削除しました。";
		} ypos += ysize + 10;

		xsize = 110;
		ysize = 50;

		if( GUI.Button( AdjustRect( xpos1, ypos, xsize, ysize) ,		"アセットバンドル削除" ) )
		{
			// Clears Unity's cache of downloaded asset bundles; msg shows the result on the next
			// GUI pass.
			Caching.CleanCache();
			msg = "アセットバンドルを削除しました。";
		} ypos += ysize + 60;
		
		if( GUI.Button( AdjustRect( xpos1, ypos, xsize, ysize) ,		"ブラウザ起動" ) )
		{
			startWebViewer();
		} ypos += ysize + 15;


		if( GUI.Button( AdjustRect( xpos1, ypos, xsize, ysize) ,		"test" ) )
		{
			test();
		} ypos += ysize + 15;


		if( GUI.Button( AdjustRect( xpos1, ypos, xsize, ysize) ,		"test2" ) )
		{
			test2();
		} ypos += ysize + 15;

		if( GUI.Button( AdjustRect( xpos1, ypos, xsize, ysize) ,		"test3" ) )
		{
			test3();
		} ypos += ysize + 15;


		if( GUI.Button( AdjustRect( xpos1, ypos, xsize, ysize) ,		"test4" ) )
		{
			test4();
		} ypos += ysize + 15;


		if( GUI.Button( AdjustRect( xpos1, ypos, xsize, ysize) ,		"test5" ) )
		{
			test5();
		}

		


		// Right-hand column for the environment choice, starting lower than the server column.
		xpos1 = 510;
		ypos = 70;
		xsize = 500;
		ysize = 30;

		GUI.Label( AdjustRect( xpos1, ypos, xsize, ysize) ,			"環境" ); ypos += ysize + 10;


		xsize = 110;
		ysize = 50;
				
		
		
		// The && short-circuits, so GUI.Button is not called and the button is not drawn until
		// both a server and an environment are chosen. ypos still advances, so the space stays
		// reserved.
		if( AccessTarget && AccessDB && GUI.Button( AdjustRect( xpos1, ypos, xsize, ysize) ,		"End" ) )
		{
			// Destroying the GameObject runs OnDestroy, which clears IsActive.
			GameObject.Destroy( this.gameObject );
		} ypos += ysize + 15;
		
		
		// Every environment button follows one pattern: bracket the caption when env already
		// equals its key; on click, set env, save it to the env file and set AccessDB.
		if( GUI.Button( AdjustRect( xpos1, ypos, xsize, ysize) ,		(KotodamaSetting.env != "open" ? "公開用" : "【 公開用 】") ) ) {
			
			KotodamaSetting.env = "open";
			KotodamaFileManager.writeTextFile( KotodamaSetting.env, "data", "env" );
			AccessDB = true;
		} ypos += ysize + 15;


		if( GUI.Button( AdjustRect( xpos1, ypos, xsize, ysize) ,		(KotodamaSetting.env != "pre" ? "本番同期" : "【 本番同期 】") ) ) {
			
			KotodamaSetting.env = "pre";
			KotodamaFileManager.writeTextFile( KotodamaSetting.env, "data", "env" );
			AccessDB = true;
		} ypos += ysize + 15;


		
		if( GUI.Button( AdjustRect( xpos1, ypos, xsize, ysize) ,		(KotodamaSetting.env != "dev_a" ? "AB" : "【 AB 】") ) ) {
			
			KotodamaSetting.env = "dev_a";
			KotodamaFileManager.writeTextFile( KotodamaSetting.env, "data", "env" );
			AccessDB = true;
		} ypos += ysize + 15;


		
		if( GUI.Button( AdjustRect( xpos1, ypos, xsize, ysize) ,		(KotodamaSetting.env != "dev_b" ? "KW" : "【 KW 】") ) ) {
			
			KotodamaSetting.env = "dev_b";
			KotodamaFileManager.writeTextFile( KotodamaSetting.env, "data", "env" );
			AccessDB = true;
		} ypos += ysize + 15;


		if( GUI.Button( AdjustRect( xpos1, ypos, xsize, ysize) ,		(KotodamaSetting.env != "dev_c" ? "KM" : "【 KM 】") ) ) {
			
			KotodamaSetting.env = "dev_c";
			KotodamaFileManager.writeTextFile( KotodamaSetting.env, "data", "env" );
			AccessDB = true;
		} ypos += ysize + 15;


		if( GUI.Button( AdjustRect( xpos1, ypos, xsize, ysize) ,		(KotodamaSetting.env != "pg2" ? "PG2" : "【 PG2 】") ) ) {
			
			KotodamaSetting.env = "pg2";
			KotodamaFileManager.writeTextFile( KotodamaSetting.env, "data", "env" );
			AccessDB = true;
		} ypos += ysize + 15;



		if( GUI.Button( AdjustRect( xpos1, ypos, xsize, ysize) ,		(KotodamaSetting.env != "pl1" ? "PL1" : "【 PL1 】") ) ) {
			
			KotodamaSetting.env = "pl1";
			KotodamaFileManager.writeTextFile( KotodamaSetting.env, "data", "env" );
			AccessDB = true;
		} ypos += ysize + 15;


		if( GUI.Button( AdjustRect( xpos1, ypos, xsize, ysize) ,		(KotodamaSetting.env != "pl2" ? "PL2" : "【 PL2 】") ) ) {
			
			KotodamaSetting.env = "pl2";
			KotodamaFileManager.writeTextFile( KotodamaSetting.env, "data", "env" );
			AccessDB = true;
		} ypos += ysize + 15;


		if( GUI.Button( AdjustRect( xpos1, ypos, xsize, ysize) ,		(KotodamaSetting.env != "de1" ? "DE1(外部１)" : "【DE1(外部１)】") ) ) {
			
			KotodamaSetting.env = "de1";
			KotodamaFileManager.writeTextFile( KotodamaSetting.env, "data", "env" );
			AccessDB = true;
		} ypos += ysize + 15;

		if( GUI.Button( AdjustRect( xpos1, ypos, xsize, ysize) ,		(KotodamaSetting.env != "de2" ? "DE2(外部２)" : "【DE2(外部２)】") ) ) {
			
			KotodamaSetting.env = "de2";
			KotodamaFileManager.writeTextFile( KotodamaSetting.env, "data", "env" );
			AccessDB = true;
		} ypos += ysize + 15;

		if( GUI.Button( AdjustRect( xpos1, ypos, xsize, ysize) ,		(KotodamaSetting.env != "dev_d" ? "YM(直前)" : "【YM(直前)】") ) ) {
			
			KotodamaSetting.env = "dev_d";
			KotodamaFileManager.writeTextFile( KotodamaSetting.env, "data", "env" );
			AccessDB = true;
		}


	}

	void startWebViewer()
	{
	}
	void ChangeChara(int charaId)
	{
		msg = "キャラ切替中... ID=" + charaId;
		KotodamaHttpAccessor.start_ChangeChara(charaId, onFinishChangeChara);
	}
	/// <summary>
	/// A null recvData is treated as a failed request, and only the error number is shown. Both
	/// branches read errNo from the shared server instance, so the text shows whatever number that
	/// instance holds when the callback runs.
	/// </summary>
	int onFinishChangeChara(HttpRecvData_start_ChangeChara recvData)
	{
		if( recvData != null )
		{
			msg = "キャラを切り替えました。 ID=" + recvData.charaId + "\n通信エラー番号=" + KotodamaHttpServer.instance.errNo;
		}
		else
		{
			msg = "通信エラー番号=" + KotodamaHttpServer.instance.errNo;
		}
		
		
		return 0;	// 正常終了
	}



	/// <summary>
	/// test and test2 log a start marker with the IABTEST prefix and hand onFinish to the purchase
	/// manager, so both runs can be followed in the log.
	/// </summary>
	void test()
	{
		Debug.Log("IABTEST: START inventory");
		KotodamaPurchaseManager.instance.inventory( onFinish );
	}
	void test2()
	{
		Debug.Log("IABTEST: START purchase");
		KotodamaPurchaseManager.instance.purchase( "coin_000100", onFinish );
	}
	void onFinish(HttpRecvData_purchase_PurchaseAndroid recvData)
	{
		// The response is serialized to JSON with LitJson, so every field of it appears in the log
		// line.
		Debug.Log ("IABTEST: FINISH " + LitJson.JsonMapper.ToJson(recvData));
	}


	void test3()
	{
	}
	void test4()
	{
	}
	void test5()
	{
		// Sets the size limit, in bytes, of Unity's asset bundle cache.
		Caching.maximumAvailableDiskSpace = 4194304;
	}
}
