/*
 * Keeps one persistent instance that sends form POST requests and leaves the outcome in
 * receivedData or errMsg. Callers yield on PostWWWText and read those two fields afterwards.
 * Because the fields are shared, overlapping requests overwrite each other's results.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CommonHttpServer : SingletonMonoBehaviour<CommonHttpServer>
{
	public const int HTTP_TIMEOUT_SEC = 10;
	public const int HTTP_BUNDLE_TIMEOUT_SEC = 10;

	public string receivedData;
	public string errMsg;

	void Awake()
	{
		// A second copy destroys its own GameObject, so only the singleton instance survives scene
		// loads.
		if( this != SingletonMonoBehaviour<CommonHttpServer>.instance )
		{
			GameObject.Destroy( this.gameObject );
			return;
		}
		DontDestroyOnLoad( this.gameObject );
	}

	public IEnumerator PostWWWText<T>(string url, Dictionary<string, string> prms )
	{
        Debug.Log("IOS デバッグ PostWWWText4() step0");
		receivedData = string.Empty;
		errMsg = string.Empty;

		// POSTデータ設定
		WWWForm form = new WWWForm();
		foreach(KeyValuePair<string, string> pair in prms)
		{
			form.AddField(pair.Key, pair.Value);
		}

        Debug.Log("IOS デバッグ PostWWWText4() step1");
		// リクエストの作成
		WWW www = new WWW(url, form);
		yield return StartCoroutine(checkTimeOut(www));
        Debug.Log("IOS デバッグ PostWWWText4() step2");

		// Still not done here means checkTimeOut gave up after HTTP_TIMEOUT_SEC.
		if (!www.isDone)
        {
            Debug.Log("IOS デバッグ PostWWWText4() step3");
			errMsg = "timeout";
		}
		else if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("IOS デバッグ PostWWWText4() step4");
			errMsg = www.error;
			Debug.LogError(www.error);
		}
		else
        {
            Debug.Log("IOS デバッグ PostWWWText4() step5");
			receivedData = www.text;
		}
        Debug.Log("IOS デバッグ PostWWWText4() step6");
	}

	IEnumerator checkTimeOut(WWW www)
	{
		float requestTime = Time.time;
		// Polls once per frame against Time.time, which follows Time.timeScale, and waits one more
		// frame after finishing or timing out.
		while (!www.isDone)
		{
			if (Time.time - requestTime < HTTP_TIMEOUT_SEC)
				yield return null;
			else
				break;
		}
		yield return null;
	}

}
