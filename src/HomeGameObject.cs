using UnityEngine;
using Kotodama;

/// <summary>
/// ホーム画面: 「その他」メニューの開閉ボタン、BGM、ホームのチュートリアルウィンドウ、定期通信 (ログインボーナス)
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
		// 定期通信: 今日のログインボーナスを預かり、チュートリアル中でなければログインボーナス画面へ (チュートリアル中は終了時に TutorialSystem が呼ぶ)
		HomeHttpAccessor.home_Regular((HttpRecvData_home_Regular recv) => {
			if (this == null) return 0;	// もうホームを離れている
			GameMain.instance.toLoginBonus.Clear();
			GameMain.instance.toLoginBonus.SetLoginBonus(recv);
			if (TutorialSystem.LoginBonusCheck) GameMain.instance.CallSceneLoginBonus();
			return 0;
		});
	}

	void OtherOpen()
	{
		otherObject.otherWindowCtrl.Open();
		otherObject.OpenOtherMenu();
	}
}
