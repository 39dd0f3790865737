/*
 * Drives the home screen: Awake hooks each button's onClick either to opening the other menu or to
 * a GameMain scene change, and Start plays the home BGM, opens the HomeTop tutorial step and sends
 * the regular home request. The reply stores the login bonus in GameMain.toLoginBonus.
 * ToLoginBonus then moves to the login bonus scene, either straight from the reply when no
 * tutorial window is open or through the callback handed to SceneStepOpen. Both paths check that
 * this object still exists, because they can run after the home screen is gone.
 */
using UnityEngine;
using Kotodama;

/// <summary>
/// ホーム画面: 各画面へのボタン、「その他」メニューの開閉ボタン、BGM、ホームのチュートリアルウィンドウ、定期通信 (ログインボーナス)
/// </summary>
public class HomeGameObject : MonoBehaviour
{
	public HomeOtherObject otherObject;
	public UIButton otherOpenButton;
	public UIButton otherCloseButton;
	// ホームから行く画面のボタン
	public UIButton cardButton;
	public UIButton auditionButton;
	public UIButton leagueButton;
	public UIButton shopButton;
	public UIButton storyButton;
	public UIButton reportButton;
	public UIButton workButton;

	/// <summary>マネジメントのお知らせ: 声優に振り分けていないステータスポイントがある</summary>
	public static bool IsNewManagement()
	{
		return KotodamaCommon.myStatus.GetSeiyu().statusPoint > 0;
	}

	void Awake()
	{
		EventDelegate.Add(otherOpenButton.onClick, OtherOpen);
		EventDelegate.Add(otherCloseButton.onClick, otherObject.CloseOtherMenu);
		GameMain gameMain = GameMain.instance;
		EventDelegate.Add(cardButton.onClick, gameMain.toCard.Home2Card);
		EventDelegate.Add(shopButton.onClick, gameMain.toShop.Home2Shop);
		EventDelegate.Add(auditionButton.onClick, () => gameMain.CallScene(GameScene.audition));
		EventDelegate.Add(leagueButton.onClick, () => gameMain.CallScene(GameScene.league));
		EventDelegate.Add(storyButton.onClick, () => gameMain.CallScene(GameScene.story));
		EventDelegate.Add(reportButton.onClick, () => gameMain.CallScene(GameScene.report));
		EventDelegate.Add(workButton.onClick, () => gameMain.CallScene(GameScene.oshigoto));
	}

	void Start()
	{
		KotodamaSound.PlayBGM(KotodamaSound.BgmList.BGM0001);
		KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.HomeTop, ToLoginBonus);
		// 定期通信: 今日のログインボーナスを預かり、チュートリアル中でなければログインボーナス画面へ (ヘルプが開いていれば閉じてから。チュートリアル中は終了時に TutorialSystem が呼ぶ)
		HomeHttpAccessor.home_Regular((HttpRecvData_home_Regular recv) => {
			if (this == null) return 0;	// もうホームを離れている
			GameMain.instance.toLoginBonus.Clear();
			GameMain.instance.toLoginBonus.SetLoginBonus(recv);
			if (!TutorialSystem.IsWindowOpen) ToLoginBonus();
			return 0;
		});
	}

	void ToLoginBonus()
	{
		// Unity's overloaded == makes this == null true once the object is destroyed, and
		// LoginBonusCheck must also be true before the scene is called.
		if (this != null && TutorialSystem.LoginBonusCheck) GameMain.instance.CallSceneLoginBonus();	// ホームを離れていれば出さない
	}

	void OtherOpen()
	{
		otherObject.otherWindowCtrl.Open();
		otherObject.OpenOtherMenu();
	}
}
