/*
 * Runs the first download scene. For a deferred update, Start shows the update confirmation and
 * waits for the window to call StartButtonClick; otherwise it requests the post-registration
 * bundles and starts at once. EndButtonClick marks the end and plays the closing steps. Update
 * then waits for those to finish, reloads the user data and moves to the title on success.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 初回ダウンロード画面。ユーザー作成後はユーザー作成分をすぐ落とし、
/// 起動時に後回しにした更新 (IsSecondDownLoad) は確認ウィンドウを閉じてから落とす。終わればユーザーデータを取ってタイトルへ
/// </summary>
[RequireComponent(typeof(FirstDownloadGameObject))]
public class FirstDownloadMain : MonoBehaviour
{
	/// <summary>起動時に後回しにした更新ダウンロードか (InitializeMain が立てる)</summary>
	public static bool IsSecondDownLoad { get; set; }

	FirstDownloadGameObject fDownloadGameObject;
	bool isEnd;
	bool isSceneCall;

	void Awake()
	{
		// If initialization fails, the object removes itself and nothing else here runs.
		if (!InitializeMain.Initialize()) {
			Destroy(this.gameObject);
			return;
		}
		fDownloadGameObject = GetComponent<FirstDownloadGameObject>();
	}

	void Start()
	{
		// Fades in only when the screen is not already in the unfaded idle state.
		if (!SingletonMonoBehaviour<Fadecontroller>.instance.IsWaitCheck) {
			SingletonMonoBehaviour<Fadecontroller>.instance.FadeIn();
		}
		fDownloadGameObject.UpdateCheckWindowState(IsSecondDownLoad);
		if (IsSecondDownLoad) {
			// 閉じたら FirstDownloadGameObject が StartButtonClick を呼ぶ
			fDownloadGameObject.fdlWindow.SetUpdateDownLoad();
			return;
		}
		List<m_AbVer.DlType> dl_type_list = new List<m_AbVer.DlType>();
		dl_type_list.Add(m_AbVer.DlType.AfterUserRegist);
		SingletonMonoBehaviour<BundleDownload>.instance.DownloadRequest(BundleDownload.USER_CREATE_DOWN_LOAD, dl_type_list);
		StartButtonClick();
	}

	/// <summary>終了演出の後、ユーザーデータ (登録・引継ぎ直後はまだ無い) を取り直してタイトルへ</summary>
	void Update()
	{
		if (!isEnd || isSceneCall || fDownloadGameObject.IsActive) return;
		// Set before the request so the reload is sent only once.
		isSceneCall = true;
		KotodamaDataManager.InitForce((HttpRecvData_data_GetUserData recv) => {
			if (recv.r == HttpRecvDataBase.RCode.Success) SingletonMonoBehaviour<GameMain>.instance.CallScene(GameScene.title);
			return 0;
		});
	}

	/// <summary>ダウンロード開始</summary>
	public void StartButtonClick()
	{
		SingletonMonoBehaviour<BundleDownload>.instance.ReStartDownLoad();
		fDownloadGameObject.ChangStep2();
	}

	/// <summary>ダウンロード後の終了ボタン: 演出の後タイトルへ</summary>
	public void EndButtonClick()
	{
		// Ignores repeated presses and presses while an animation is running.
		if (isEnd || fDownloadGameObject.IsActive) return;
		isEnd = true;
		// Cleared so a later visit starts a normal download.
		IsSecondDownLoad = false;
		KotodamaSound.PlaySE(KotodamaSound.SeList.FixOk);
		fDownloadGameObject.EndStep2();
		fDownloadGameObject.EndScene();
	}
}
