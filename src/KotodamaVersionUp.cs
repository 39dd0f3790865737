/*
 * Drives the startup sequence. FirstAccess stores the caller's callback and requests master data.
 * MstHttpFinish saves the tables it receives and asks ABManifest to load the manifest, and
 * onFinishLoadManifest then either fetches user data or finishes at once. The stored onFinish is
 * called with true after a registered user's data arrives, or with false when no registration file
 * exists. onFinish is a single static field, so a second FirstAccess before completion replaces
 * the first callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public static class KotodamaVersionUp
{
    //=============================
    // 共通処理
    //=============================
    static Func<bool, int> onFinish;

    public static void FirstAccess(Func<bool, int> onFinishUpdate)
    {
        Debug.Log("初期通信 開始");
        // 通信待ちは不要なので通信開始
        onFinish = onFinishUpdate;
        KotodamaHttpAccessor.data_GetMstData(MstHttpFinish);
    }
    
    public static int MstHttpFinish(HttpRecvData_data_GetMstData recvData)
    {
        Debug.Log("初期通信 マスタ取得完了");
        // 差分マスタデータを保存しておく
        if (recvData.mstList != null && recvData.mstList.Length > 0)
        {
            try
            {
                foreach (MstRecordSet data in recvData.mstList)
                {
                    // Names come from the server and become file names under "data", so any name
                    // that could reach outside that folder is skipped.
                    if (!IsPlainFileName(data.name))
                    {
                        Debug.LogWarning("初期通信 不正なマスタ名: " + data.name);
                        continue;
                    }
                    // Leading or trailing BOM characters are trimmed because the Base64 decoder
                    // rejects them.
                    byte[] buf = System.Convert.FromBase64String(data.recordSet.Trim('\uFEFF'));
                    KotodamaFileManager.writeBinFile(buf, "data", data.name);
                }
            }
            catch (Exception e)
            {
                // A failed decode or write propagates out of this method, so mstTime is not saved
                // and the manifest load is never started.
                throw e;
            }
            // マスタ保存
            SingletonMonoBehaviour<KotodamaHttpServer>.instance.mstTime = recvData.mstTime;
            List<int> mstTimes = new List<int>();
            mstTimes.Add(recvData.mstTime);
            KotodamaFileManager.writeEncFile(mstTimes, "data", KotodamaFilePath.MST_TIME);
        }
        SingletonMonoBehaviour<ABManifest>.instance.load();

        return 0;
    }

    private static bool IsPlainFileName(string name)
    {
        // Besides these cases, a name is rejected if it contains a slash or backslash, or if
        // Path.GetFileName would change it; "../x" and "a\b" both fail.
        if (string.IsNullOrEmpty(name) || name == "." || name == "..")
        {
            return false;
        }
        if (name.IndexOfAny(new char[] { '/', '\\' }) >= 0)
        {
            return false;
        }
        return name == System.IO.Path.GetFileName(name);
    }

    public static int onFinishLoadManifest()
    {
        Debug.Log("初期通信 マニフェスト取得完了");
        if (KotodamaFileManager.fileExists("data", "registerdiddata"))
        {
            // ユーザデータがあるなら、初回通信ではないので、ユーザデータ取得へ
            Debug.Log("初期通信 ユーザデータ取得開始");
            KotodamaDataManager.InitForce(onFinishGetUserData);
        }
        else
        {
            // 一度もログインしていないならコールバックを呼び出す
            Debug.Log("初期通信 ユーザデータ無し コールバック呼び出し");
            onFinish(false);
        }
        return 0;
    }

    public static int onFinishGetUserData(HttpRecvData_data_GetUserData recvData)
    {
        Debug.Log("初期通信 ユーザデータ取得完了 コールバック呼び出し");
        onFinish(true);
        return 0;
    }
}
