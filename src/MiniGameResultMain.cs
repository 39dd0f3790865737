/*
 * Start reads the end-mini-game response stored on GameMain and opens the reward window with it.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// ミニゲームの結果: お仕事のミニゲームの報酬 (結果・親密度・時間短縮) を報酬ウィンドウで見せ、閉じたらお仕事画面へ戻る
/// </summary>
public class MiniGameResultMain : MonoBehaviour
{
	public RewardWindowController2 rewardWindow;

	void Start()
	{
		GameMain gameMain = SingletonMonoBehaviour<GameMain>.instance;
		HttpRecvData_work_EndMiniGame result = gameMain.toMiniGame.workEndResult;
		rewardWindow.Open();
		// 報酬が無ければ (失敗) すぐに閉じて戻る
		rewardWindow.SetPrizeList(new[] { result.showPrize, result.showPrizeRelaship, result.showPrizeWorkShortenTime }.Where(p => p != null).SelectMany(p => p).ToList(), null, gameMain.toBattle.ReturnScene);
	}
}
