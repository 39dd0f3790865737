/*
 * Reports the app version from the ANDROID_VER constant rather than asking the device.
 */
using UnityEngine;

public static class CommonVersionCheck
{
	//アプリのバージョン
	public const string ANDROID_VER = "1.0.0";

	//アプリのバージョンを取得
	public static string GetAppVersion()
	{
        Debug.Log ("HTTPLOG GetAppVersion()");
        string versionName = "0.0.0";
        // Overwrites the "0.0.0" default unconditionally, so the result is always ANDROID_VER.
        versionName = GetAppVersionName_Android();
		return versionName;
	}

	private static string GetAppVersionName_Android()
	{
		string versionName = ANDROID_VER;
		return versionName;
	}

    private static AndroidJavaObject GetPackageInfo()
    {
        Debug.Log ("HTTPLOG GetPackageInfo() START");
        var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        Debug.Log ("HTTPLOG GetPackageInfo() 1");
        var context = player.GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getApplicationContext");
        Debug.Log ("HTTPLOG GetPackageInfo() 2");
        var manager = context.Call<AndroidJavaObject>("getPackageManager");
        Debug.Log ("HTTPLOG GetPackageInfo() 3");
        var info    = manager.Call<AndroidJavaObject>("getPackageInfo", context.Call<string>("getPackageName"), manager.GetStatic<int>("GET_ACTIVITIES"));
        Debug.Log ("HTTPLOG GetPackageInfo() END");
        return info;
    }
}
