/*
 * Sends encrypted requests to the game server one at a time and hands each decoded reply to the
 * caller's callback. The public PostWWWText loads the user id, key and iv, the private overload
 * stamps a header onto the send object and encodes it, and the coroutine overload posts through
 * CommonHttpServer, decodes the reply and shows error, maintenance or update messages. The
 * coroutine and the message callbacks share the flags waitOtherAccess, wait, retry and
 * waitFinishMsg, and the callbacks set or clear them so the coroutine goes on, retries or stops.
 * Send objects must derive from HttpSendDataBase.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// プレイヤーのHTTP通信用スクリプト
/// </summary>
public class KotodamaHttpServer : SingletonMonoBehaviour<KotodamaHttpServer> {

    /// <summary>エラー番号</summary>
    public enum ERR_NO {
        NONE = 0,
        ENCODE,
        HTTP,
        DECODE,
    };
    public ERR_NO errNo;
    private int u_userId = 0;
    private string ky;
    private string iv;

    public int mstTime;
    private int token;

    private bool waitOtherAccess;
    private bool wait;
    private bool retry;
    private bool waitFinishMsg;

    private const int DEBUG_MODE = 1;

    /// <summary>
    /// Keeps only the first instance, which survives scene loads; any later copy destroys its own
    /// GameObject.
    /// </summary>
    private void Awake() {
        if( this != instance ) {
            Destroy( gameObject );
            return;
        }
        DontDestroyOnLoad( gameObject );
    }

    /// <summary>
    /// Credentials are read only while u_userId is 0, so once a stored user is found, later calls
    /// reuse the cached id, key and iv. If the file is missing or reading throws, the request goes
    /// out with userId 0 and the shared key and iv.
    /// </summary>
    public void PostWWWText<T>( object objSendData, Func<T, int> onHttpFinish ) where T : HttpRecvDataBase, new () {
		Debug.Log("HTTPLOG in PostWWWText() 1");
		try{
			if( u_userId == 0 ){
				Debug.Log("HTTPLOG in PostWWWText() 1.1");
				u_User u_user = KotodamaFileManager.readEncFile<u_User>( "data", "registerdiddata" );
				if( u_user == null ){
					Debug.Log("HTTPLOG in PostWWWText() 1.2");
					u_userId = 0;
					ky = "COMMON_KEY_PLACEHOLDER";
					iv = "COMMON_IV_PLACEHOLDER";
				}else{
					Debug.Log("HTTPLOG in PostWWWText() 1.3");
					u_userId = u_user.id;
					ky = u_user.ky;
					iv = u_user.iv;
				}
			}
		}catch( Exception ){
			Debug.Log("HTTPLOG in PostWWWText() 1.4");
			u_userId = 0;
			ky = "COMMON_KEY_PLACEHOLDER";
			iv = "COMMON_IV_PLACEHOLDER";
		}

        PostWWWText( objSendData, u_userId, ky, iv, onHttpFinish );
    }


    /// <summary>
    /// The cast throws InvalidCastException when the send object does not derive from
    /// HttpSendDataBase. The header is rebuilt on every call, so each request carries a fresh
    /// token.
    /// </summary>
    private void PostWWWText<T>( object objSendData, int userId, string key, string iv, Func<T, int> onHttpFinish ) where T : HttpRecvDataBase, new () {
		Debug.Log("HTTPLOG in PostWWWText() 2");
        HttpSendDataBase data = (HttpSendDataBase)objSendData;

        data.httpDataHead = new SendDataHead();
        data.httpDataHead.appVer = CommonVersionCheck.GetAppVersion();
        data.httpDataHead.mstTime = getMstTime();
        data.httpDataHead.os = 1;
        data.httpDataHead.token = getNewToken();

        string strEncSendData = string.Empty;
        try {
			Debug.Log("HTTPLOG in PostWWWText() 2.1");
            strEncSendData = EncodeData( objSendData, key, iv );

        }catch( Exception e ) {
            Debug.LogWarning("Encode ERROR!\n<Message>\n" + e.Message + "\n<StackTrace>\n" + e.StackTrace );
			// On an encoding failure the method returns before any coroutine starts, so
			// onHttpFinish is never called for this request.
			return;
        }

		Debug.Log("HTTPLOG in PostWWWText() 2.2");
        Dictionary<string, string> sendPrms = new Dictionary<string, string>();
        sendPrms[ "c" ] = strEncSendData;
        // The "u" parameter is sent only for a known user; with userId 0 the server gets the
        // payload alone.
        if( userId != 0 ){
            sendPrms[ "u" ] = userId.ToString();
        }

		Debug.Log("HTTPLOG in PostWWWText() 2.3");
		// The endpoint is the receive type's name without its first 13 characters. A 20-character
		// name adds its last 7 characters, and a name shorter than 13 characters makes Substring
		// throw.
		string url = KotodamaSetting.urlBase + typeof( T ).Name.Substring( 13 );

        Debug.Log("通信先="+url);
        StartCoroutine( PostWWWText( sendPrms, url, onHttpFinish ) );
    }
	
	/// <summary>
	/// Posts a fixed "c" value with no header, encryption or user id, using the same endpoint rule
	/// and the same queued coroutine.
	/// </summary>
	public void PostWWWTextEmpty<T>( Func<T, int> onHttpFinish ) where T : HttpRecvDataBase, new () {
		Dictionary<string, string> sendPrms = new Dictionary<string, string>();
		string url = KotodamaSetting.urlBase + typeof( T ).Name.Substring( 13 );
		sendPrms[ "c" ] = "_AjKj_CL0D";
		StartCoroutine( PostWWWText( sendPrms, url, onHttpFinish ) );
	}


    /// <summary>
    /// Reads the first number of the encrypted MST_TIME list and caches it once it is nonzero;
    /// while it is 0 and the file is missing, 0 is sent.
    /// </summary>
    private int getMstTime() {
        if( mstTime == 0 && KotodamaFileManager.fileExists( "data", KotodamaFilePath.MST_TIME ) ) {
            mstTime = KotodamaFileManager.readEncFile<List<int>>( "data", KotodamaFilePath.MST_TIME )[ 0 ];
        }

        return mstTime;
    }

    /// <summary>
    /// The first token is the device time and each later one is one higher, e.g. 1000, 1001, 1002.
    /// </summary>
    private int getNewToken() {
        if( token == 0 ) {
            token = CommonUtil.deviceTime;
        } else {
            token++;
        }
        return token;
    }
    
    /// <summary>暗号化</summary>
    /// <param name="rawData"></param>
    public string EncodeData( object rawData, string key, string iv ) {

        //json
        string jsonStr = LitJson.JsonMapper.ToJson( rawData );

        //UTF8->binary
        byte[] utf8Data = CommonEncoder.utf2bin( jsonStr );

        //圧縮
        byte[] comData = CommonEncoder.Compress( utf8Data );

        //暗号化
        byte[] enc = CommonEncoder.Encrypt( key, iv, comData );

        //サーバへデータを送る為にbase64でエンコードを行う
        return Convert.ToBase64String( enc, 0, enc.Length );
    }

    /// <summary>復号処理</summary>
    /// <param name="rawData"></param>
    private T DecodeData<T>( string rawData, string key, string iv ) {

        //文字列をbyte配列に変換
        byte[] encDecBase64 = Convert.FromBase64String( rawData.Trim( '\uFEFF' ) );

        //復号化
        byte[] enc = CommonEncoder.Decrypt( key, iv, encDecBase64 );

        //展開
        byte[] comData = CommonEncoder.Decompress( enc );

        //binary->utf8
        string jsonStr = CommonEncoder.bin2utf( comData );

        // Logs the decoded JSON before it is mapped.
        Debug.Log( jsonStr );

        // Throws when the JSON does not map onto T; the coroutine catches this the same way as
        // earlier decode failures.
        return LitJson.JsonMapper.ToObject<T>( jsonStr );
    }

    #region プレイヤーHTTP通信

    private IEnumerator PostWWWText<T>( Dictionary<string, string> sendPrms, string sendUrl, Func<T, int> onHttpFinish ) where T : HttpRecvDataBase, new () {
		Debug.Log("HTTPLOG in PostWWWText() 3");
		// Requests are serialised: a caller that arrives while waitOtherAccess is set yields each
		// frame until the running request clears it.
		while( waitOtherAccess ) {
            yield return 0;
        }

        waitOtherAccess = true;
        T objRecvData = new T();

        // Each pass posts once; the loop repeats only when onHttpError sets retry after a
        // transport error.
        do{
            Kotodama.KotodamaCommon.uiHttpAccess.AccessStart();
            wait = false;
            retry = false;
            waitFinishMsg = false;
			
			// Waits for the lower-level post to finish before reading receivedData and errMsg from
			// the CommonHttpServer singleton.
			yield return StartCoroutine( SingletonMonoBehaviour<CommonHttpServer>.instance.PostWWWText<T>( sendUrl, sendPrms ) );

            Debug.Log("===== "+typeof( T )+" =====\n"+SingletonMonoBehaviour<CommonHttpServer>.instance.receivedData);

            // A nonempty errMsg means a transport error. wait holds the loop at its end until
            // onHttpError either quits or sets retry and clears wait.
            if (SingletonMonoBehaviour<CommonHttpServer>.instance.errMsg != string.Empty) {
                wait = true;
                Kotodama.KotodamaCommon.uiHttpAccess.AccessErrorMessage(onHttpError);

            } else {
                bool unDecoded = false;
                try {
                    // Decoding is first tried with the user's own key and iv; on success the
                    // server time becomes the client's current time.
                    objRecvData = DecodeData<T>(SingletonMonoBehaviour<CommonHttpServer>.instance.receivedData, ky, iv);
                    KotodamaDataManager.nowTime = objRecvData.serverTime;

                } catch (Exception) {
                    unDecoded = true;
                }

                if (unDecoded) {
                    unDecoded = false;
                    try {
                        // A reply that fails with the user key is tried once more with the shared
                        // key and iv.
                        objRecvData = DecodeData<T>(SingletonMonoBehaviour<CommonHttpServer>.instance.receivedData, "COMMON_KEY_PLACEHOLDER", "COMMON_IV_PLACEHOLDER");
                        KotodamaDataManager.nowTime = objRecvData.serverTime;

                    } catch (Exception e) {
                        Debug.LogError("デコードエラー " + e.Message);
                        unDecoded = true;
                    }

                    if (unDecoded) {
                        // When both decodes fail, a raw reply of exactly "de" shows the taken-over
                        // message. The coroutine then ends without calling onHttpFinish, and
                        // onTakenOver quits.
                        if( SingletonMonoBehaviour<CommonHttpServer>.instance.receivedData == "de" ) {
                            Kotodama.KotodamaCommon.uiHttpAccess.TakenOverMessage(onTakenOver);

                        } else {
                            // Any other undecodable reply becomes a SysErr result, which reaches
                            // onHttpFinish only after onServerError clears waitFinishMsg.
                            objRecvData = new T();
                            objRecvData.r = HttpRecvDataBase.RCode.SysErr;
                            waitFinishMsg = true;
                            Kotodama.KotodamaCommon.uiHttpAccess.SystemErrorMessage(onServerError);
                            while (waitFinishMsg) {
                                yield return 0;
                            }
                            onHttpFinish(objRecvData);
                        }
                        yield break;
                    }
                }
            }

            // Maintenance, old-app and old-master results each show a message and wait on
            // waitFinishMsg. Their handlers quit the application instead of clearing the flag.
            if( objRecvData != null ) {
                if( objRecvData.r == HttpRecvDataBase.RCode.Mainte ) {
                    waitFinishMsg = true;
                    // errMsg must hold at least three entries here, or the indexing throws;
                    // entries 0, 2 and 1 are passed in that order.
                    Kotodama.KotodamaCommon.uiHttpAccess.MaintenanceMessage(objRecvData.errMsg[0], objRecvData.errMsg[2], objRecvData.errMsg[1], onMainte);
                    while (waitFinishMsg) {
                        yield return 0;
                    }
                }else if( objRecvData.r == HttpRecvDataBase.RCode.OldVerApp ) {
                    waitFinishMsg = true;
                    Kotodama.KotodamaCommon.uiHttpAccess.ApkUpdateMessage(onUpdateApp);
                    while (waitFinishMsg) {
                        yield return 0;
                    }
                }else if( objRecvData.r == HttpRecvDataBase.RCode.OldVerMst ) {
                    waitFinishMsg = true;
                    Kotodama.KotodamaCommon.uiHttpAccess.MstUpdateMessage(onUpdateMst);
                    while (waitFinishMsg) {
                        yield return 0;
                    }
                }
            }

            while (wait) {
                yield return 0;
            }

        }while (retry);

        // onHttpFinish runs before waitOtherAccess is cleared. A request started inside the
        // callback therefore waits one frame at the queue loop and then runs.
        Kotodama.KotodamaCommon.uiHttpAccess.AccessSEnd();
        onHttpFinish(objRecvData);
        waitOtherAccess = false;
    }

    private void onServerError(int a) {
        Debug.Log("デコードエラー終わり");
        waitFinishMsg = false;
        Application.Quit();
    }

    private void onTakenOver(int a) {
        Debug.Log("引き継ぎ済み、実機なら終了");
        Application.Quit();
    }

    /// <summary>
    /// A value of 0 or less quits; a positive value sets retry and clears wait, so the do-while
    /// posts again.
    /// </summary>
    private void onHttpError(int a) {
        if (a <= 0) {
            Debug.Log("通信エラー、実機なら終了");
            Application.Quit();

        } else {
            Debug.Log("通信エラー、リトライ");
            retry = true;
            wait = false;
        }
    }

    private void onMainte(int a) {
        Debug.Log("メンテナンス中、実機なら終了");
        Application.Quit();
    }

    private void onUpdateApp(int a) {
        Debug.Log("アプリ本体アップデート、実機なら飛ぶ");
        Application.OpenURL("market://details?id=YOUR_APP_ID");
        Application.Quit();
    }

    private void onUpdateMst(int a) {
        Debug.Log("マスタアップデートあり、実機なら終了");
        Application.Quit();
    }


    #endregion
}
