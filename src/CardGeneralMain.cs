/*
 * Runs the deck-editing scene as a step state machine. Button and panel callbacks call
 * RequestStep, which ends the current step's panel through CardGeneralGameObject, records
 * requestStep and plays a sound. Update then calls UpdateStep, which commits nowStep, starts the
 * new panel and opens its tutorial step. Both are skipped while CardGeneralGameObject.IsActive is
 * true, so a request made during an animation is dropped and a recorded change waits for the
 * animation to finish. To leave, EndWork sets nextScene, requests ScencEnd and starts the end
 * animation, and UpdateStep then calls the next scene.
 */
using System;
using System.Linq;

using UnityEngine;
using Kotodama;

/// <summary>
/// デッキ編成処理クラス.
/// </summary>
[RequireComponent(typeof(CardGeneralProgress))]
[RequireComponent(typeof(CardGeneralGameObject))]
public class CardGeneralMain : MonoBehaviour {

	/// <summary>
	/// カード編成ステップ
	/// </summary>
	public enum CardGeneralStep {
		/// <summary>
		/// 無し
		/// </summary>
		None,
		/// <summary>
		/// トップ画面
		/// </summary>
		Top,
		/// <summary>
		/// デッキ選択
		/// </summary>
		DeckList,
		/// <summary>
		/// カードリスト
		/// </summary>
		CardList,
		/// <summary>
		/// デッキ編成
		/// </summary>
		DeckMake,
		/// <summary>
		/// カード交換(売却)
		/// </summary>
		CardSell,
		/// <summary>
		/// カード交換(クリスタル)
		/// </summary>
		CardConvert,
		/// <summary>
		/// http送信
		/// </summary>
		SendHttp,
		/// <summary>
		/// シーン終了
		/// </summary>
		ScencEnd
	}
	
	/// <summary>
	/// 編成ステップ
	/// </summary>
	[HideInInspector]
	public CardGeneralStep requestStep = CardGeneralStep.Top;

	/// <summary>
	/// Sibling component required by the attribute above; fetched in Awake.
	/// </summary>
	private CardGeneralGameObject cgGameObject;

	/// <summary>
	/// 今のステップ
	/// </summary>
	public CardGeneralStep nowStep;

	/// <summary>
	/// 次のシーン
	/// </summary>
	public GameScene nextScene;

	/// <summary>
	/// デッキ編成INDEX
	/// </summary>
	private int step2EditDeckIdx = 0;

	/// <summary>
	/// Set in Start when the scene is entered from an audition. It changes what back does on
	/// DeckList and how BGM is handled on exit.
	/// </summary>
	private bool fromAudition = false;

	private void Awake() {
		// Without player status the scene cannot run, so only this component removes itself; the
		// GameObject stays.
		if (KotodamaCommon.myStatus == null) {
			Destroy(this);
			return;
		}

		// The first deck shown in the list is the current deck, until Step2SelectDelegate changes
		// it.
		step2EditDeckIdx = KotodamaCommon.myCardDeck.NowDeckIdx;
		cgGameObject = GetComponent<CardGeneralGameObject>();
	}

	/// <summary>
	/// Destroy this instance.
	/// </summary>
	private void OnDestroy() {
		Debug.Log("Destroy");
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start() {
		// Coming from an audition skips Top: requestStep becomes DeckList, so the first UpdateStep
		// opens the deck list directly.
		if (GameMain.instance.toCard.FromAudition) {
			fromAudition = true;
			requestStep = CardGeneralStep.DeckList;
			KotodamaSound.PlayBGM(KotodamaSound.BgmList.BGM0001);
			Debug.Log("Start");
		}
		KotodamaSound.PlayVoice(KotodamaSound.VoiceList.Scene020);
	}


	/// <summary>
	/// 終了処理通知
	/// </summary>
	private void EndWork(GameScene next) {
		// A click during a transition is dropped, not queued.
		if (cgGameObject.IsActive == true) {
			return;
		}

		nextScene = next;
		// From an audition, going home clears the toCard handoff; any other target stops the BGM
		// that Start began.
		if (fromAudition) {
			if (nextScene == GameScene.home) {
				GameMain.instance.toCard.Clear();
			} else {
				KotodamaSound.StopBGM();
			}
		}
		// nextScene must be set before this, because UpdateStep's ScencEnd case passes it to
		// CallScene.
		RequestStep(CardGeneralStep.ScencEnd);
		cgGameObject.EndScene();
	}

	/// <summary>
	/// ホームボタン通知
	/// </summary>
	public void HomeButtonClick() {
		// The deck check runs only on DeckList or DeckMake. If UserDeckCheck fails, a window asks
		// first and DeckCancelEndAction finishes the exit.
		if (nowStep == CardGeneralStep.DeckList || nowStep == CardGeneralStep.DeckMake) {
			if (!KotodamaCommon.myCardDeck.UserDeckCheck()) {
				cgGameObject.systemWindow.SystemWindowOpen(58002020, DeckCancelEndAction);
				return;
			}
		}
		EndWork(GameScene.home);
	}

	/// <summary>
	/// 戻るボタン通知
	/// </summary>
	public void BackButtonClick() {
		// Back checks the deck only on DeckList, because back from DeckMake only returns to
		// DeckList.
		if (nowStep == CardGeneralStep.DeckList) {
			if (!KotodamaCommon.myCardDeck.UserDeckCheck()) {
				cgGameObject.systemWindow.SystemWindowOpen(58002020, DeckCancelAction);
				return;
			}
		}
		BackButtonAction();
	}

	/// <summary>
	/// デッキ切手キャンセル戻るアクション
	/// </summary>
	/// <param name="prm">Prm.</param>
	private void DeckCancelEndAction(int prm) {
		// A result of 0 keeps the player on the current step. Any other result calls UserSet on
		// the deck and then leaves.
		if (prm == 0) {
			return;
		}
		KotodamaCommon.myCardDeck.UserSet();

		EndWork(GameScene.home);
	}

	/// <summary>
	/// デッキ切手キャンセル戻るアクション
	/// </summary>
	/// <param name="prm">Prm.</param>
	private void DeckCancelAction(int prm) {
		if (prm == 0) {
			return;
		}
		KotodamaCommon.myCardDeck.UserSet();
		BackButtonAction();
	}

	/// <summary>
	/// 戻るアクション
	/// </summary>
	private void BackButtonAction() {
		// From an audition, back on DeckList returns to toCard.returnScene instead of going to
		// Top.
		if (fromAudition) {
			if (nowStep == CardGeneralStep.DeckList) {
				EndWork(GameMain.instance.toCard.returnScene);
				return;
			}
		}
		// Back from Top leaves the scene, back from DeckMake goes to DeckList, and back from any
		// other step goes to Top.
		if (nowStep == CardGeneralStep.Top) {
			EndWork(GameScene.home);
		} else if (nowStep == CardGeneralStep.DeckMake) {
			RequestStep(CardGeneralStep.DeckList, true);
		} else {
			RequestStep(CardGeneralStep.Top, true);
		}
	}

	/// <summary>
	/// トップステップ
	/// </summary>
	public void Step1SelectDelegate(int sel_no) {
		Debug.Log("Step1SelectDelegate=" + sel_no);
		// sel_no is the menu item's MagicNumber. Values 0 to 3 map to the four steps, and any
		// other value is ignored.
		switch(sel_no)
		{
		case 0:
			RequestStep(CardGeneralStep.DeckList);
			break;
		case 1:
			RequestStep(CardGeneralStep.CardList);
			break;
		case 2:
			RequestStep(CardGeneralStep.CardSell);
			break;
		case 3:
			RequestStep(CardGeneralStep.CardConvert);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// デッキ選択決定
	/// </summary>
	public void Step2SelectDelegate(int sel_no) {
		// Stored so that the DeckList case of UpdateStep later passes this index to ChangStep2.
		step2EditDeckIdx = sel_no;
		Debug.Log("Step2SelectDelegate="+step2EditDeckIdx);
		RequestStep(CardGeneralStep.DeckMake);
	}

	/// <summary>
	/// デッキ編成終了
	/// </summary>
	public void DeckMakeFix() {
		// se_flag is false, so the return to DeckList plays no select sound.
		RequestStep(CardGeneralStep.DeckList, false);
	}


	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update() {
		if (cgGameObject.IsActive == true) {
			return;
		}
		UpdateStep();
	}
	
	/// <summary>
	/// 編成ステップのリクエストを行います.
	/// </summary>
	/// <param name="change_step">Change_step.</param>
	private void RequestStep(CardGeneralStep change_step, bool se_flag = true) {
		if (cgGameObject.IsActive == true) {
			return;
		}
		if (debug_error_log) {
			Debug.LogError("RequestStep" + change_step);
		}
		// The current step's panel ends before the new request is recorded. CardSell and
		// CardConvert share panel 4.
		switch (nowStep)
		{
		case CardGeneralStep.Top:
			cgGameObject.EndStep1();
			break;
		case CardGeneralStep.DeckList:
			cgGameObject.EndStep2();
			break;
		case CardGeneralStep.CardList:
			cgGameObject.EndStep3();
			break;
		case CardGeneralStep.CardSell:
		case CardGeneralStep.CardConvert:
			cgGameObject.EndStep4();
			break;
		case CardGeneralStep.DeckMake:
			cgGameObject.EndStep5();
			break;
		default:
			break;
		}
		requestStep = change_step;

		if (se_flag) {
			// Requesting the scene end plays FixOk; every other step plays Select.
			if (requestStep == CardGeneralStep.ScencEnd) {
				KotodamaSound.PlaySE(KotodamaSound.SeList.FixOk);
			} else {
				KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
			}
		}
	}

	/// <summary>
	/// Updates the step.
	/// </summary>
	public void UpdateStep() {
		// Runs only when a request differs from the current step, so each change is applied once.
		if (requestStep == nowStep) {
			return;
		}
		if (debug_error_log) {
			Debug.LogError("UpdateStep" + requestStep);
		}
		System.GC.Collect();

		nowStep = requestStep;
		switch (nowStep)
		{
		case CardGeneralStep.Top:
			cgGameObject.ChangStep1();
			KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.CardTop);
			break;
		case CardGeneralStep.DeckList:
			cgGameObject.ChangStep2(step2EditDeckIdx);
			KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.CardDeckSelect);
			break;
		case CardGeneralStep.CardList:
			cgGameObject.ChangStep3();
			KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.CardList);
			break;
		case CardGeneralStep.DeckMake:
			cgGameObject.ChangStep5();
			KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.CardDeckChange);
			break;
		case CardGeneralStep.CardSell:
			// The sell and crystal steps share panel 4 and differ only by this mode: 2 for
			// selling, 3 for crystal conversion.
			cgGameObject.ChangStep4(2);
			KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.CardMoney);
			break;
		case CardGeneralStep.CardConvert:
			cgGameObject.ChangStep4(3);
			KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.CardCrystal);
			break;
		case CardGeneralStep.ScencEnd:
			// Runs only after the end animation has finished, because Update skips UpdateStep
			// while IsActive is true.
			GameMain.instance.CallScene(nextScene);
			break;
		}
	}

	/// <summary>
	/// デバッグ時のみ表示するステップをエラー表示する。
	/// </summary>
	public bool debug_error_log = false;
}
