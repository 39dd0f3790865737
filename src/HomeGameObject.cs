using UnityEngine;
using Kotodama;

/// <summary>
/// ホーム画面: 「その他」メニューの開閉ボタン、BGM、ホームのチュートリアルウィンドウ
/// </summary>
public class HomeGameObject : MonoBehaviour
{
	public HomeOtherObject otherObject;
	public UIButton otherOpenButton;
	public UIButton otherCloseButton;

	/// <summary>マネジメントのお知らせ: 声優に振り分けていないステータスポイントがある</summary>
	public static bool IsNewManagement()
	{
		return KotodamaCommon.myStatus.GetSeiyu().statusPoint > 0;
	}

	void Awake()
	{
		EventDelegate.Add(otherOpenButton.onClick, OtherOpen);
		EventDelegate.Add(otherCloseButton.onClick, otherObject.CloseOtherMenu);
	}

	void Start()
	{
		KotodamaSound.PlayBGM(KotodamaSound.BgmList.BGM0001);
		KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.HomeTop);
	}

	void OtherOpen()
	{
		otherObject.otherWindowCtrl.Open();
		otherObject.OpenOtherMenu();
	}
}
