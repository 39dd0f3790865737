using Kotodama;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// カードモデル
/// </summary>
public class CardModelMain : SingletonMonoBehaviour<CardModelMain>
{

	/// <summary>
	/// カメラ深度
	/// </summary>
	private const float CAMERA_DEPTH = 19f;
	
	/// <summary>
	/// カメラ視野角
	/// </summary>
	private const float CAMERA_FVIEW = 23f;


	/// <summary>
	/// カード詳細表示中
	/// </summary>
	public static bool IsSceneDisp = false;

	/// <summary>
	/// The suicide trigger.
	/// </summary>
	public bool SuicideTrigger = false;

	/// <summary>
	/// カード画像表示
	/// </summary>
	public CardModelView cdModelView;

	/// <summary>
	/// カード詳細表示
	/// </summary>
	public CardDetail cdDetail;

	/// <summary>
	/// カードデータ
	/// </summary>
	private Card SceneCard;

	/// <summary>
	/// Start
	/// </summary>
	public bool IsStart = false;

	/// <summary>
	/// The set fade out flag.
	/// </summary>
	private bool SetFadeOutFlag = false;

	/// <summary>
	/// The model load flag.
	/// </summary>
	private bool ModelLoadFlag = false;

	/// <summary>
	/// The fade time.
	/// </summary>
	private float fadeTime = 1f;

	/// <summary>
	/// 終了に向かっている
	/// </summary>
	private static bool isQuitting = false;

	/// <summary>
	/// Set when this copy passed the singleton guard in Awake.
	/// </summary>
	private bool isSingletonOwner = false;



	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake() {
		// Singleton guard: a second copy destroys itself before touching any state.
		if (this != SingletonMonoBehaviour<CardModelMain>.instance) {
			Destroy(gameObject);
			return;
		}
		isSingletonOwner = true;
		Seiyu seiyu = KotodamaCommon.myStatus.GetSeiyu();
		Debug.Log(seiyu.Name);

		int card_id = SingletonMonoBehaviour<GameMain>.instance.addCard.cardId;
		// A card id of 0 means no card was passed, so the card at index 0 of the card list is
		// shown.
		if (card_id != 0) {
			Card card = SingletonMonoBehaviour<GameMain>.instance.addCard.card;
			SceneCard = new Card(card.CardCharaNo, card.CardId,card.Level);
		} else {
			SceneCard = SingletonMonoBehaviour<AllCsvList>.instance.GetCardInfo2Idx(0);
		}

		cdDetail.gameObject.SetActive(false);

		// Lesson mode uses a shorter fixed fade; the same fadeTime is reused for the fade-in and
		// for the closing fade.
		if (SingletonMonoBehaviour<GameMain>.instance.addCard.isLesson) {
			fadeTime = 0.25f;
			SingletonMonoBehaviour<Fadecontroller>.instance.FadeOut(Fadecontroller.FadeOutName.FadeOut0002_trg, fadeTime, () =>
				{
					SetFadeOutFlag = true;
				}
			);
		} else {
			fadeTime = 1f;
			SingletonMonoBehaviour<Fadecontroller>.instance.RandFadeOut(fadeTime, () =>
			{
				SetFadeOutFlag = true;
			});
		}

	}

	/// <summary>
	/// Raises the application quit event.
	/// </summary>
	private void OnApplicationQuit()
	{
		isQuitting = true;
	}

	/// <summary>
	/// Destroy this instance.
	/// </summary>
	private void OnDestroy() {
		if (!isSingletonOwner) {
			return;
		}
		KotodamaSpringManager.IsActiveSystem = true;
		// Skipped while the application is quitting, when GameMain may already be torn down.
		if (!isQuitting) {
			SingletonMonoBehaviour<GameMain>.instance.addCard.EndScene();
		}
		Debug.Log("Destroy:CardModelView");
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	private IEnumerator Start() {
		// Waits for the fade-out to cover the screen before IsSceneDisp turns true, which also
		// switches off the deck scene's cameras.
		while (!SetFadeOutFlag) {
			yield return 0;
		}

		IsSceneDisp = true;

		cdModelView.SetCameraDepth(CAMERA_DEPTH, CAMERA_FVIEW);
		cdModelView.EnterCharacter(SceneCard.CardCharaNo);

		cdModelView.LoadFinishOneAction(() => {
			ModelLoadFlag = true;
		});

		cdDetail.gameObject.SetActive(true);

		cdDetail.InitCardDetail(SceneCard, VoicePlayButton);

		// The extra frame after each wait lets the model and the card setup settle before the
		// fade-in shows them.
		while (!ModelLoadFlag) {
			yield return 0;
		}
		yield return 0;

		// カードの設定
		cdModelView.activeChara.SetCard(SceneCard);

		while (cdModelView.activeChara.IsCardPlayActive) {
			yield return 0;
		}
		yield return 0;

		IsStart = true;
		SingletonMonoBehaviour<Fadecontroller>.instance.FadeIn(fadeTime);
		cdDetail.StartSceneChild();
	}

	private void VoicePlayButton() {
		cdModelView.activeChara.SetExMotionLimitation(SceneCard.ExMotionScriptBurst, SceneCard.VoiceBurst);
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update() {
		if(IsStart == false) {
			return;
		}
		
		KotodamaSpringBone.InitializeExtraForce = true;


		if (cdDetail.scChangeTrg == true) {
			if (cdDetail.scState == SceneChildControll.SceneChildState.ClosePlay) {
				KotodamaSound.PlaySE(KotodamaSound.SeList.Ok);
				if (SingletonMonoBehaviour<GameMain>.instance.addCard.isLesson) {
					SingletonMonoBehaviour<Fadecontroller>.instance.FadeOut(Fadecontroller.FadeOutName.FadeOut0002_trg, fadeTime, () =>
					{
						SuicideTrigger = true;
					});
				} else {
					SingletonMonoBehaviour<Fadecontroller>.instance.RandFadeOut(fadeTime, () =>
					{
						SuicideTrigger = true;
					});
				}
				// Set as the close starts, not at destroy, so the deck scene's cameras come back
				// during the fade-out.
				IsSceneDisp = false;
			}
		}

		if (SuicideTrigger) {
			Debug.Log("SuicideTrigger!");
			// Reset first so the fade-in and destroy run only once.
			SuicideTrigger = false;
			SingletonMonoBehaviour<Fadecontroller>.instance.FadeIn(fadeTime);
			Suicide();
		}
	}

	/// <summary>
	/// Suicide.
	/// </summary>
	public void Suicide()
	{
		Suicide(0f);
	}
	
	/// <summary>
	/// Suicide.
	/// </summary>
	/// <param name="t">The time.</param>
	public void Suicide(float t)
	{
		KotodamaSpringBone.InitializeExtraForce = false;
		Destroy(gameObject, t);
	}
}
