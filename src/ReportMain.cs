/*
 * Button handlers only close the current list and record a requested step, and Update opens that
 * list once ReportGameObject stops animating. Leaving the screen takes the same path: the ScencEnd
 * step loads the saved scene after the closing animation. Each handler returns early while an
 * animation runs, so presses made during a transition are dropped.
 */
using UnityEngine;

/// <summary>
/// プレゼント・レポート画面
/// </summary>
[RequireComponent(typeof(ReportGameObject))]
[RequireComponent(typeof(ReportProgress))]
[RequireComponent(typeof(ReportInfomationItem))]
public class ReportMain : MonoBehaviour
{
	public enum ReportStep
	{
		None,
		Present,	//プレゼント一覧
		Report,		//レポート一覧
		ScencEnd,
	}

	private ReportGameObject reportGameObject;
	private ReportStep nowStep;
	/// <summary>
	/// nowStep starts at None, so the first Update opens the present list.
	/// </summary>
	private ReportStep requestStep = ReportStep.Present;
	private GameScene nextScene;

	void Awake()
	{
		reportGameObject = GetComponent<ReportGameObject>();
	}

	void Start()
	{
		KotodamaSound.PlayBGM(KotodamaSound.BgmList.BGM0001);
	}

	void Update()
	{
		// Steps change only between animations, and this makes the next list wait until the close
		// has finished.
		if (reportGameObject.IsActive) return;
		UpdateStep();
	}

	/// <summary>
	/// ステップの更新 (一覧の閉じるアニメーションが終わってから次を開く)
	/// </summary>
	void UpdateStep()
	{
		if (requestStep == nowStep) return;
		nowStep = requestStep;
		switch (nowStep)
		{
			case ReportStep.Present:
				reportGameObject.ChangePresentStep();
				break;
			case ReportStep.Report:
				reportGameObject.ChangeReportStep();
				break;
			case ReportStep.ScencEnd:
				SingletonMonoBehaviour<GameMain>.instance.CallScene(nextScene);
				break;
		}
	}

	void RequestStep(ReportStep change_step)
	{
		if (reportGameObject.IsActive) return;
		// Asking again for the pending step does nothing, so the close and the sound are not
		// repeated.
		if (requestStep == change_step) return;

		//今の一覧を閉じる
		switch (nowStep)
		{
			case ReportStep.Present: reportGameObject.EndPresentStep(); break;
			case ReportStep.Report: reportGameObject.EndReportStep(); break;
		}
		requestStep = change_step;
		KotodamaSound.PlaySE(requestStep == ReportStep.ScencEnd ? KotodamaSound.SeList.FixOk : KotodamaSound.SeList.Select);
	}

	void EndWork(GameScene next)
	{
		if (reportGameObject.IsActive) return;
		// The root animator's end flag plays the exit, and UpdateStep reads nextScene later, when
		// it reaches ScencEnd.
		reportGameObject.uiRootAnimCtrl.SetBool("End_bool", true);
		nextScene = next;
		RequestStep(ReportStep.ScencEnd);
	}

	public void BackButtonClick() { EndWork(GameScene.home); }
	public void HomeButtonClick() { EndWork(GameScene.home); }
	public void ReportButtonClick() { RequestStep(ReportStep.Report); }
	public void PresentButtonClick() { RequestStep(ReportStep.Present); }

	/// <summary>受け取り済みを削除</summary>
	public void DeleteReadButtonClick()
	{
		if (reportGameObject.IsActive) return;
		KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
		reportGameObject.DeleteAlreadyRead();
	}

	/// <summary>一括受け取り</summary>
	public void LumpReceiveButtonClick()
	{
		if (reportGameObject.IsActive) return;
		KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
		reportGameObject.LumpReceive();
	}

	/// <summary>詳細ウィンドウで開いている1件を受け取る</summary>
	public void ReceiveGiftButton()
	{
		if (reportGameObject.IsActive) return;
		// The detail window is closed before the saved row is received.
		reportGameObject.giftReportCtrl.Close();
		reportGameObject.ReceivedValue(reportGameObject.saveObj);
	}
}
