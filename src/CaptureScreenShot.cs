/*
 * Saves a screenshot as a PNG under persistentDataPath, then calls the given callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;

/// <summary>
/// スクリーンショットを端末の保存先（persistentDataPath）にPNGファイルで書き出す
/// </summary>
public class CaptureScreenShot : MonoBehaviour
{
	/// <summary>
	/// そのフレームの描画が終わってから画面を読み取って書き出し、end_action を呼ぶ
	/// </summary>
	public void Capture(string file_name, Action end_action)
	{
		StartCoroutine(CaptureCoroutine(file_name, end_action));
	}

	IEnumerator CaptureCoroutine(string file_name, Action end_action)
	{
		// ReadPixels must run after the frame has been rendered, so the coroutine waits for the
		// end of the frame; the texture is destroyed once it has been encoded.
		yield return new WaitForEndOfFrame();
		Texture2D tex = new Texture2D(Screen.width, Screen.height);
		tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		File.WriteAllBytes(Path.Combine(Application.persistentDataPath, file_name), tex.EncodeToPNG());
		Destroy(tex);
		end_action();
	}
}
