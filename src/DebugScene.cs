/*
 * Debug menu, drawn with immediate-mode GUI, that shows memory use, wipes local data or cached
 * asset bundles, grants or switches the three playable characters, and sends numbered debug
 * requests to the server. Start loads the initialize scene when no registration file exists in the
 * data folder. Each server action writes a progress text to msg before sending, and its callback
 * replaces it. msg and msg2 are the only state shared between OnGUI and the callbacks.
 */
using UnityEngine;
using System.Linq;

public class DebugScene : MonoBehaviour
{

	private string msg	= string.Empty;
	private string msg2 = string.Empty;

	private string memuse = string.Empty;

	public float screenSizeW = 640f;
	
	// タイトル画面開始
	void Start () {
		// The empty branch means nothing happens when the file exists; only a missing file leads
		// to the initialize scene.
		if(KotodamaFileManager.fileExists("data", "registerdiddata")) {
		} else {
			Application.LoadLevel("initialize");
		}
	}


	Rect AdjustRect(float x, float y, float w, float h)
	{
		// Uniform scale from the width alone: on a 960-wide screen the scale is 1.5, so a 180x50
		// button becomes 270x75.
		float scale = Screen.width / screenSizeW;
		
		x *= scale;
		y *= scale;
		w *= scale;
		h *= scale;
		return new Rect(x, y, w, h);
	}


	void OnGUI()
	{
		// Both values are converted to KB: the heap figure from bytes, the system figure from MB.
		memuse = string.Format("{0:#,0}", Profiler.usedHeapSize / 1024) + " / " + string.Format("{0:#,0}", SystemInfo.systemMemorySize * 1024) + " KB";


		int		xpos1 = 30;
		int		xsize = 600;
		int		ypos = 20;
		int		ysize = 30;

		GUI.Label( AdjustRect( xpos1, ypos, xsize, ysize) ,			"******************************　デバッグ用　******************************" ); ypos += ysize + 10;

		GUI.Label( AdjustRect( xpos1, ypos, xsize, ysize) ,			"メモリ：" + memuse ); ypos += ysize + 10;

		
		GUI.Label( AdjustRect( xpos1, ypos, xsize, ysize) ,			msg ); ypos += ysize + 10;
		GUI.Label( AdjustRect( xpos1, ypos, xsize, ysize) ,			msg2 ); ypos += ysize + 20;
		
		
		xsize = 180;
		ysize = 50;


		// Removes the same data folder that Start looks in for the registration file.
		if( GUI.Button( AdjustRect( xpos1, ypos, xsize, ysize), "データ削除" ) )
		{

			KotodamaFileManager.delDir( "data" );
			msg = "アプリ保存データを削除しました。";
			msg2 = "再起動して下さい。";


		} ypos += ysize + 10;

		ysize = 50;
		if( GUI.Button( AdjustRect( xpos1, ypos, xsize, ysize), "アセットバンドル削除" ) )
		{
			Caching.CleanCache();
			
			msg = "アセットバンドルを削除しました。";
			msg2 = "再起動して下さい。";
		}


		
		// Grant row: three slots spaced xsize + 20 apart, at x 30, 230 and 430 before scaling.
		xpos1 = 30; ypos += ysize + 30;

		// The user's character list is queried again on every GUI call. A grant button appears
		// only when no entry has this charaId; otherwise a label shows that the character is
		// owned.
		if( KotodamaDataManager.getUser<u_Chara>().Where(p => p.charaId==1).Count() == 0 )
		{
			if( GUI.Button( AdjustRect( xpos1, ypos, xsize, ysize) ,	"すばる取得" ) ) {
				GetNewChara(1);
			}
			
		}
		else
		{
			GUI.Label( AdjustRect( xpos1, ypos, xsize, ysize) ,		"すばる保有中" );
		}

		xpos1 += xsize + 20;

		if( KotodamaDataManager.getUser<u_Chara>().Where(p => p.charaId==2).Count() == 0 )
		{
			if( GUI.Button( AdjustRect( xpos1, ypos, xsize, ysize) ,	"夏日取得" ) ) {
				GetNewChara(2);
			}
		}
		else
		{
			GUI.Label( AdjustRect( xpos1, ypos, xsize, ysize) ,		"夏日保有中" );
		}


		xpos1 += xsize + 20;

		if( KotodamaDataManager.getUser<u_Chara>().Where(p => p.charaId==3).Count() == 0 )
		{
			if( GUI.Button( AdjustRect( xpos1, ypos, xsize, ysize) ,	"琴美取得" ) ) {
				GetNewChara(3);
			}
		}
		else
		{
			GUI.Label( AdjustRect( xpos1, ypos, xsize, ysize) ,		"琴美保有中" );
		}


		// Switch row: a button appears only for characters already owned, and the current one
		// (u_user.charaId) has its caption bracketed.
		xpos1 = 30; ypos += ysize + 10;

		if( KotodamaDataManager.getUser<u_Chara>().Where(p => p.charaId==1).Count() > 0 )
		{
			if( GUI.Button( AdjustRect( xpos1, ypos, xsize, ysize) ,	(KotodamaDataManager.u_user.charaId!=1 ? "すばる" : "【 すばる 】") ) ) {
				ChangeChara(1);
			}

		}

		xpos1 += xsize + 20;

		if( KotodamaDataManager.getUser<u_Chara>().Where(p => p.charaId==2).Count() > 0 )
		{
			if( GUI.Button( AdjustRect( xpos1, ypos, xsize, ysize) ,	(KotodamaDataManager.u_user.charaId!=2 ? "夏日" : "【 夏日 】") ) ) {
				ChangeChara(2);
			}
		}


		xpos1 += xsize + 20;

		if( KotodamaDataManager.getUser<u_Chara>().Where(p => p.charaId==3).Count() > 0 )
		{
			if( GUI.Button( AdjustRect( xpos1, ypos, xsize, ysize) ,	(KotodamaDataManager.u_user.charaId!=3 ? "琴美" : "【 琴美 】") ) ) {
				ChangeChara(3);
			}
		}

		// Each debug action sends debug_DebugProcess with its own fixed command number, 1 to 6.
		// The number is the only thing that tells the actions apart in the request.
		xpos1 = 30; ypos += ysize + 30;
		
		if( GUI.Button( AdjustRect( xpos1, ypos, xsize, ysize), "全ストーリー解放" ) ) {
			allowAllStory();
		} ypos += ysize + 10;

		if( GUI.Button( AdjustRect( xpos1, ypos, xsize, ysize), "全オーディション解放" ) ) {
			allowAllAudition();
		} ypos += ysize + 10;

		if( GUI.Button( AdjustRect( xpos1, ypos, xsize, ysize) ,		"全衣装追加" ) ) {
			addAllDress();
		} ypos += ysize + 10;

		if( GUI.Button( AdjustRect( xpos1, ypos, xsize, ysize), "全台詞カード追加" ) ) {
			addAllSerif();
		} ypos += ysize + 10;

		if( GUI.Button( AdjustRect( xpos1, ypos, xsize, ysize), "全アイテム追加" ) ) {
			addAllItem();
		} ypos += ysize + 10;

		if( GUI.Button( AdjustRect( xpos1, ypos, xsize, ysize), "LP回復" ) ) {
			staminaRecover();
		}
	}

	void GetNewChara(int charaId)
	{
		msg = "キャラ取得中... ID=" + charaId;
		KotodamaHttpAccessor.start_GetNewChara(charaId, onFinishGetNewChara);
	}
	/// <summary>
	/// Shows the charaId echoed back in the response, not the one requested.
	/// </summary>
	int onFinishGetNewChara(HttpRecvData_start_GetNewChara recvData)
	{
		msg = "キャラを取得しました。 ID=" + recvData.charaId;
		msg2 = "再起動して下さい。";

		return 0;	// 正常終了
	}


	void ChangeChara(int charaId)
	{
		msg = "キャラ切替中... ID=" + charaId;
		KotodamaHttpAccessor.start_ChangeChara(charaId, onFinishChangeChara);
	}
	int onFinishChangeChara(HttpRecvData_start_ChangeChara recvData)
	{
		msg = "キャラを切り替えました。 ID=" + recvData.charaId;
		msg2 = "再起動して下さい。";

		return 0;	// 正常終了
	}


	void allowAllStory()
	{
		msg = "通信中（全ストーリー開放）...";
		KotodamaHttpAccessor.debug_DebugProcess(1, onFinishallowAllStory);
	}
	/// <summary>
	/// Only a Success result code updates the texts. With any other code, msg keeps the in-progress
	/// text and msg2 is left as it was.
	/// </summary>
	int onFinishallowAllStory(HttpRecvData_debug_DebugProcess recvData)
	{
		if( recvData.r == HttpRecvDataBase.RCode.Success )
		{
			msg = "現在のキャラの全ストーリーを解放しました。";
			msg2 = "再起動して下さい。";
		}

		return 0;	// 正常終了
	}


	void allowAllAudition()
	{
		msg = "通信中（全オーディション開放）...";
		KotodamaHttpAccessor.debug_DebugProcess(2, onFinishallowAudition);
	}
	/// <summary>
	/// Same pattern as the story callback: texts change only on Success.
	/// </summary>
	int onFinishallowAudition(HttpRecvData_debug_DebugProcess recvData)
	{
		if( recvData.r == HttpRecvDataBase.RCode.Success )
		{
			msg = "現在のキャラで使える全オーディションを解放しました。";
			msg2 = "再起動して下さい。";
		}

		return 0;	// 正常終了
	}

	void addAllDress()
	{
		msg = "通信中（全衣装追加）...";
		KotodamaHttpAccessor.debug_DebugProcess(3, onFinishaddAllDress);
	}
	int onFinishaddAllDress(HttpRecvData_debug_DebugProcess recvData)
	{
		if( recvData.r == HttpRecvDataBase.RCode.Success )
		{
			msg = "全衣装追加しました。";
			msg2 = "再起動して下さい。";
		}

		return 0;	// 正常終了
	}

	void addAllSerif()
	{
		msg = "通信中（全台詞カード追加）...";
		KotodamaHttpAccessor.debug_DebugProcess(4, onFinishaddAllSerif);
	}
	int onFinishaddAllSerif(HttpRecvData_debug_DebugProcess recvData)
	{
		if( recvData.r == HttpRecvDataBase.RCode.Success )
		{
			msg = "全台詞カード追加しました。";
			msg2 = "再起動して下さい。";
		}

		return 0;	// 正常終了
	}

	void addAllItem()
	{
		msg = "通信中（全アイテム追加）...";
		KotodamaHttpAccessor.debug_DebugProcess(5, onFinishaddAllItem);
	}
	int onFinishaddAllItem(HttpRecvData_debug_DebugProcess recvData)
	{
		if( recvData.r == HttpRecvDataBase.RCode.Success )
		{
			msg = "全アイテム追加しました。";
			msg2 = "再起動して下さい。";
		}

		return 0;	// 正常終了
	}

	void staminaRecover()
	{
		msg = "通信中（LP回復）...";
		// Command 6; its callback, like the others, reports only on Success.
		KotodamaHttpAccessor.debug_DebugProcess(6, onFinishstaminaRecover);
	}
	int onFinishstaminaRecover(HttpRecvData_debug_DebugProcess recvData)
	{
		if( recvData.r == HttpRecvDataBase.RCode.Success )
		{
			msg = "現在のキャラのLPを回復しました。";
			msg2 = "再起動して下さい。";
		}

		return 0;	// 正常終了
	}


}
