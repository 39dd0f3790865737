using UnityEngine;
using Kotodama;
using System.Linq;
using System;

/// <summary>
/// カード詳細
/// </summary>
public class CardDetail : SceneChildControll {
	private const string RARE_INT = "Rare_int";

	private const string BUTTON_INT = "Button_int";

	private const string PANEL_BOOL = "Panel_bool";

	private const string ATTR_INT = "Attribute_int";

	private const string LESSON_RARE_VIEW_INT = "View_int";
	


	/// <summary>
	/// プレファブ
	/// </summary>
	public GameObject CardPrefab;

	/// <summary>
	/// 戻るボタン
	/// </summary>
	public UIButton CancelBtn;

	/// <summary>
	/// OKボタン
	/// </summary>
	public UIButton OkBtn;

	/// <summary>
	/// Voice再生ボタン
	/// </summary>
	public UIButton VoicePlayBtn;

	/// <summary>
	/// Voiceで実行するアクション
	/// </summary>
	public Action voiceAction;

	/// <summary>
	/// 非表示化可能
	/// </summary>
	public UIButtonOnOff WindowDisableOnoff;

	/// <summary>
	/// カード画像
	/// </summary>
	public GameObject CardImgYard;

	/// <summary>
	/// カード名
	/// </summary>
	public UiLabelTextId cardLabelName;

	/// <summary>
	/// セリフ
	/// </summary>
	public UiLabelTextId cardLabelSerif;

	/// <summary>
	/// 能力名
	/// </summary>
	public UiLabelTextId cardLabelSkillName;

	/// <summary>
	/// 能力説明
	/// </summary>
	public UiLabelTextId cardLabelSkillInfo;

	/// <summary>
	/// 力
	/// </summary>
	public UiLabelTextId cardLabelScore;

	/// <summary>
	/// Lv値
	/// </summary>
	public UiLabelTextId cardLabelLv;

	/// <summary>
	/// 経験値
	/// </summary>
	public UiLabelTextId cardLabelExp;

	/// <summary>
	/// カード属性格納BOX
	/// </summary>
	public UISprite cardExpSprite;

	/// <summary>
	/// カード属性  火
	/// </summary>
	public GameObject cardAttr01;

	/// <summary>
	/// カード属性  水 
	/// </summary>
	public GameObject cardAttr02;

	/// <summary>
	/// カード属性  木
	/// </summary>
	public GameObject cardAttr03;

	/// <summary>
	/// 限界突破
	/// </summary>
	public GameObject Breakthrough;

	/// <summary>
	/// レベルアップ
	/// </summary>
	public GameObject LevelUp;

	/// <summary>
	/// カードデータ
	/// </summary>
	private Card card;

	/// <summary>
	/// カードプレファブ2
	/// </summary>
	private CardPrefab2 cdPrefab2;

	/// <summary>
	/// カード詳細初期化フラグ
	/// </summary>
	private bool isInitCardDetail = false;

	/// <summary>
	/// キャラクター１
	/// </summary>
	public GameObject cardChara01;

	/// <summary>
	/// キャラクター２
	/// </summary>
	public GameObject cardChara02;

	/// <summary>
	/// キャラクター３
	/// </summary>
	public GameObject cardChara03;

	/// <summary>
	/// オブジェクトを作る
	/// </summary>
	public GameObject CreateObjYard(GameObject obj_prefab, GameObject parent_obj) {
		GameObject ret = (GameObject)UnityEngine.Object.Instantiate(obj_prefab);
		NguiSupport.SetParent(ret, parent_obj.transform);
		return ret;
	}

	/// <summary>
	/// Initializes the card detail.
	/// </summary>
	/// <param name="cd">cardPrefab</param>
	public void InitCardDetail(Card cd, Action voice_action) {
		// Runs once per instance; a second call with another card is ignored.
		if (isInitCardDetail) {
			return;
		}
		isInitCardDetail = true;

		InitSceneChildControll();

		card = cd;

		GameObject go = CreateObjYard(CardPrefab, CardImgYard);

		cdPrefab2 = go.GetComponent<CardPrefab2>();

		cdPrefab2.GraphicSet(cd);

		// カード名を設定
		cardLabelName.SetLabelText(cd.CardName);

		// セリフを設定
		cardLabelSerif.SetLabelText(cd.Words);

		// 能力名を設定
		cardLabelSkillName.SetLabelText(cd.SkillName);

		// 能力説明を設定
		cardLabelSkillInfo.SetLabelText(cd.SkillText);

		// 力を設定
		cardLabelScore.SetLabelText(cd.Score.ToString());

		// Lvを設定
		cardLabelLv.SetLabelText(cd.Level.ToString());

		// 属性を設定
		cardAttr01.SetActive(card.Attr == CardBase.Attribute.Red);
		cardAttr02.SetActive(card.Attr == CardBase.Attribute.Green);
		cardAttr03.SetActive(card.Attr == CardBase.Attribute.Blue);

		// キャラクターを設定
		cardChara01.SetActive(card.CardCharaNo == 1);
		cardChara02.SetActive(card.CardCharaNo == 2);
		cardChara03.SetActive(card.CardCharaNo == 3);

		// ANIMATIONシーンに値を渡す
		SetInteger(RARE_INT, (int)cd.Rare);

		// ANIMATIONシーンに値を渡す
		SetInteger(ATTR_INT, (int)cd.Attr);

		// ANIMATIONシーンに値を渡す
		if (SingletonMonoBehaviour<GameMain>.instance.addCard.isLesson) {
			SetInteger(LESSON_RARE_VIEW_INT, 1);
		} else {
			SetInteger(LESSON_RARE_VIEW_INT, 0);
		}

		// ANIMATIONシーンボタンを設定
		// １＝進む.－１=戻る
		SetInteger(BUTTON_INT, 1);

		// ボイス再生ボタンのアクションを設定
		voiceAction = voice_action;
		EventDelegate.Add(VoicePlayBtn.onClick, VoicePlayBtnDelegate);
			
		// ウインドウ表示ボタン
		WindowDisableOnoff.SetAction(WindowDisableOnoffAction);


		// The user and master serif rows are keyed by card id; if either is missing, the labels
		// above stay set but the progress bar and count are left unchanged.
		u_Serif uSerif = KotodamaDataManager.getUser<u_Serif>().Where(p => p.serifId == card.CardId).FirstOrDefault();
		m_Serif mSerif = KotodamaDataManager.getMst<m_Serif>().Where(p => p.id == card.CardId).FirstOrDefault();
		if (uSerif == null) {
			Debug.LogError("ユーザーデータ<uSerif>に存在しないカードIDが指定されました。ID=" + card.CardId);
			return;
		}

		if (mSerif == null) {
			Debug.LogError("マスターデータ<m_Serif>に存在しないカードIDが指定されました。ID=" + card.CardId);
			return;
		}

		// シリアルナンバー用の計算式
		int Lv_1 = uSerif.lv - 1;
		int Lv_2 = uSerif.lv;
		int m_num1 = 1;
		int m_num2 = 1;
		// At level 1 there is no lower row, so the start count stays 1.
		if (Lv_1 > 0) {
			m_SerifGrow mSerifGrow1 = KotodamaDataManager.getMst<m_SerifGrow>().Where(p => p.type == mSerif.serifGrowType && p.lv == Lv_1).FirstOrDefault();
			if (mSerifGrow1 == null) {
				Debug.LogError("マスターデータ<mSerifGrow>に存在しないタイプ、Lvが指定されました。ID="+mSerif.serifGrowType+"/"+Lv_1);
				return;
			}
			m_num1 = mSerifGrow1.nextSerifNum;
		} 

		m_SerifGrow mSerifGrow2 = KotodamaDataManager.getMst<m_SerifGrow>().Where(p => p.type == mSerif.serifGrowType && p.lv == Lv_2).FirstOrDefault();
		if (mSerifGrow2 == null) {
			Debug.LogError("マスターデータ<mSerifGrow>に存在しないタイプ、Lvが指定されました。ID="+mSerif.serifGrowType+"/"+Lv_2);
			return;
		}
		m_num2 = mSerifGrow2.nextSerifNum;

		Debug.Log("us="+uSerif.num);
		Debug.Log("ms1="+m_num1);
		Debug.Log("ms2="+m_num2);

		int sum = uSerif.num - m_num1;
		int max = m_num2 - m_num1;
		// Clamped to at least 1 so the division below never divides by zero when both levels need
		// the same count.
		if (max < 1) {
			max = 1;
		}
		float ra = (float)sum / (float)max;

		cardExpSprite.fillAmount = ra;
		cardLabelExp.LabelReplaceP1ReWrite(sum);
		cardLabelExp.LabelReplaceP2(max);
	}


	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake() {
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update() {
		if(isInitCardDetail == false) {
			return;
		}
		UpdateSceneChild();
	}

	private void VoicePlayBtnDelegate() {
		KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
		voiceAction();
	}

	private void WindowDisableOnoffAction(bool flag) {
		KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
		SetBool(PANEL_BOOL, !flag);
		Debug.Log("WindowDisableOnoffAction/"+flag);
	}
}
