/*
 * Holds the scene's UI references and turns the step changes made by CardGeneralMain into animator
 * parameters, scroll-label text and start or end calls on five child panels. Awake wires the home
 * and back buttons and the panel callbacks to the sibling CardGeneralMain, and caches every camera
 * under the UI root. Each ChangStepN sets Step_int to N and starts its panel, and each EndStepN
 * ends it. CardGeneralMain.RequestStep calls the End method for the current step, and a later
 * Update calls the Chang method for the new one. IsActive tells CardGeneralMain whether a
 * transition is still running, and Update turns the cached cameras off while the card detail scene
 * is shown.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// デッキ編成処理クラス.
/// </summary>
public class CardGeneralGameObject : MonoBehaviour {

	/// <summary>
	/// deckstepアニメーション整数有り変数名
	/// </summary>
	private const string STEP_INT_NAME = "Step_int";

	/// <summary>
	/// deckstepアニメーションbool変数名
	/// </summary>
	private const string END_BOOL_NAME = "End_bool";

	/// <summary>
	/// Sibling component on the same GameObject, fetched in Awake; it receives the button and panel
	/// callbacks.
	/// </summary>
	private CardGeneralMain cgMain;

	/// <summary>
	/// UIルートオブジェクト
	/// </summary>
	public GameObject uiRootObject = null;

	/// <summary>
	/// UIルートオブジェクトのアニメーションコントローラー
	/// </summary>
	[HideInInspector]
	public AnimatorPlayController uiRootAnimCtrl;

	/// <summary>
	/// x変わったボタン
	/// </summary>
	public UIButton homeButton = null;

	/// <summary>
	/// x変わったボタン
	/// </summary>
	public UIButton backButton = null;

	/// <summary>
	/// デッキ機能 トップメニュー
	/// </summary>
	public CardGeneralTopMenu uiTopMenu = null;

	/// <summary>
	///デッキ機能 デッキリスト
	/// </summary>
	public CardGeneralDeckList uiDeckList = null;

	/// <summary>
	///デッキ機能 カードリスト
	/// </summary>
	public CardGeneralCardList uiCardList = null;

	/// <summary>
	///デッキ機能 カード確定
	/// </summary>
	public CardGeneralEtcList uiCardEtc = null;

	/// <summary>
	/// デッキ機能 カード編成
	/// </summary>
	public CardGeneralDeckMakeList uiDeckCardList = null;

	/// <summary>
	/// スクロールラベル
	/// </summary>
	public UiLabelScroll scrollLabel = null;

	/// <summary>
	/// システムウインドウオブジェクト
	/// </summary>
	public SystemWindowController systemWindow = null;

	/// <summary>
	/// カメラリスト
	/// </summary>
	public List<Camera> cameraList = new List<Camera>();

	/// <summary>
	/// UIカメラリスト
	/// </summary>
	public List<UICamera> uiCameraList = new List<UICamera>();

	/// <summary>
	/// True while the root animator or any of the five panels is still active; checking stops at
	/// the first hit. CardGeneralMain skips both RequestStep and UpdateStep while this is true, so
	/// step transitions cannot overlap.
	/// </summary>
	public bool IsActive {
		get {
			if (uiRootAnimCtrl.IsActive) {
				return true;
			}
			if (uiTopMenu.IsSceneChildActive2) {
				return true;
			}
			if (uiDeckList.IsSceneChildActive2) {
				return true;
			}
			if (uiCardList.IsSceneChildActive2) {
				return true;
			}
			if (uiCardEtc.IsSceneChildActive2) {
				return true;
			}
			if (uiDeckCardList.IsSceneChildActive2) {
				return true;
			}
			return false;
		}
	}

	private void Awake() {
		cgMain = GetComponent<CardGeneralMain>();

		// The controller is added at runtime instead of being assigned in the Inspector, which is
		// why the field is hidden there.
		uiRootAnimCtrl = uiRootObject.AddComponent<AnimatorPlayController>();

		EventDelegate.Add(homeButton.onClick, cgMain.HomeButtonClick);
		EventDelegate.Add(backButton.onClick, cgMain.BackButtonClick);

		uiTopMenu.selectDelegate = cgMain.Step1SelectDelegate;
		uiDeckList.selectDeckEditAction = cgMain.Step2SelectDelegate;
		// Confirming a deck in the list goes through the same path as the back button, so
		// BackButtonClick's deck check applies to it too.
		uiDeckList.selectDeckFixAction = cgMain.BackButtonClick;

		uiCardEtc.deckEditFixAction = cgMain.DeckMakeFix;
		// Finishing deck editing from this panel also goes through the back-button path.
		uiDeckCardList.deckEditFixAction = cgMain.BackButtonClick;

		// Passing true includes inactive children, so cameras in panels that are hidden now are
		// toggled later as well.
		foreach(Camera cmr in uiRootObject.transform.GetComponentsInChildren<Camera>(true).ToList()) {
			cameraList.Add(cmr);
		}
		foreach(UICamera cmr in uiRootObject.transform.GetComponentsInChildren<UICamera>(true).ToList()) {
			uiCameraList.Add(cmr);
		}
	}

	/// <summary>
	/// Last seen value of CardModelMain.IsSceneDisp; Update compares against it so the cameras are
	/// switched only when that value changes.
	/// </summary>
	public bool isCardDetail = false;

	private void OnDestroy() {
		Debug.Log("Destroy");
	}

	private void Update() {
		// When the detail scene sets IsSceneDisp to true, this flips and every cached Camera and
		// UICamera is disabled. When the scene clears it, they are enabled again.
		if (isCardDetail != CardModelMain.IsSceneDisp) {
			isCardDetail = CardModelMain.IsSceneDisp;
			foreach(Camera cmr in cameraList) {
				cmr.enabled = !isCardDetail;
			}
			foreach(UICamera cmr in uiCameraList) {
				cmr.enabled = !isCardDetail;
			}
		}
	}

	/// <summary>
	/// 最初に戻ります
	/// </summary>
	public void EndScene() {
		// This only starts the end animation. The scene switch happens in
		// CardGeneralMain.UpdateStep once IsActive is false.
		uiRootAnimCtrl.SetBool(END_BOOL_NAME, true);
		Debug.Log("EndScene");
	}


	/// <summary>
	/// トップメニューへ
	/// </summary>
	public void ChangStep1() {
		Debug.Log("ChangStep1");
		uiRootAnimCtrl.SetInteger(STEP_INT_NAME, 1);
		scrollLabel.SetText(50581001);
		uiTopMenu.StartSceneChild();
	}

	/// <summary>
	/// トップメニュー終了
	/// </summary>
	public void EndStep1() {
		uiTopMenu.EndSceneChild();
		Debug.Log("EndStep1");
	}

	/// <summary>
	/// デッキ選択へ
	/// </summary>
	public void ChangStep2(int banner_idx) {
		Debug.Log("ChangStep2");
		uiRootAnimCtrl.SetInteger(STEP_INT_NAME, 2);
		scrollLabel.SetText(50582001);
		// The selected deck index is set before the panel starts.
		uiDeckList.selectDeckNo = banner_idx;
		uiDeckList.StartSceneChild();
	}

	/// <summary>
	/// デッキ選択終了
	/// </summary>
	public void EndStep2() {
		uiDeckList.EndSceneChild();
		Debug.Log("EndStep2");
	}

	/// <summary>
	/// カード所持へ
	/// </summary>
	public void ChangStep3() {
		Debug.Log("ChangStep3");
		uiRootAnimCtrl.SetInteger(STEP_INT_NAME, 3);
		scrollLabel.SetText(50584001);
		uiCardList.StartSceneChild();
	}

	/// <summary>
	/// カード所持終了
	/// </summary>
	public void EndStep3() {
		uiCardList.EndSceneChild();
		Debug.Log("EndStep3");
	}


	/// <summary>
	/// カード売却へ
	/// </summary>
	public void ChangStep4(int ex_mode) {
		Debug.Log("ChangStep4");
		uiRootAnimCtrl.SetInteger(STEP_INT_NAME, 4);
		// CardGeneralMain passes 2 for selling and 3 for crystal conversion. Any value other than
		// 2 gets the second text.
		if (ex_mode == 2) {
			scrollLabel.SetText(50585001);
		} else {
			scrollLabel.SetText(50586001);
		}
		uiCardEtc.StartSceneChild(ex_mode);
	}

	/// <summary>
	/// カード売却終了
	/// </summary>
	public void EndStep4() {
		uiCardEtc.EndSceneChild();
		Debug.Log("EndStep4");
	}

	/// <summary>
	/// デッキ編成へ
	/// </summary>
	public void ChangStep5() {
		Debug.Log("ChangStep5");
		uiRootAnimCtrl.SetInteger(STEP_INT_NAME, 5);
		scrollLabel.SetText(50583001);
		uiDeckCardList.StartSceneChild();
	}

	/// <summary>
	/// デッキ編成終了
	/// </summary>
	public void EndStep5() {
		uiDeckCardList.EndSceneChild();
		Debug.Log("EndStep5");
	}
}
