/*
 * Singleton component that, on Awake, loads the text table into a CsvLoader and builds lists of
 * cards, skills, dresses, characters and effects from master data, then serves lookups by id or
 * index. Other code, such as Card, calls GetText through the instance, so Awake must have run
 * first; IsInit reports whether it finished. Awake instead destroys the object when the general
 * settings master is empty or when another instance is already the singleton.
 */
using System.Collections.Generic;
using UnityEngine;
using UniLinq;
using Kotodama;

/// <summary>
/// CSVキャラクターリスト管理クラス
/// </summary>
public class AllCsvList : SingletonMonoBehaviour<AllCsvList> {
	private delegate void InitListDelegate(string[] rowStr);			// 臨時デリゲート

	private CsvLoader csvText;									// テキスト一覧
	private bool isInit;										// 初期化処理完了

	private List <Seiyu>		seiyuList  = new List<Seiyu>(); // 声優リスト（キャラクター情報）
	private List <Card>			cardList   = new List<Card>(); // カード情報リスト
	private List <CardSkill>	skillList  = new List<CardSkill>(); // カードスキル情報リスト
	private List <Dress>		dressList  = new List<Dress>(); // カード衣装情報リスト
	private List <EffectObj>	effectList = new List<EffectObj>(); // 撮影エフェクト情報リスト

	/// <summary>
	/// 単語情報を取得
	/// </summary>
	/// <param name="text_id">管理用ID</param>
	/// <param name="no">2以上はコラムごとになる。1からスタート</param>
	public string GetText(int text_id, int no)
	{
		// GetText and GetTextParam share the same lookup and differ only in returning a marker
		// string rather than an empty one when the text table is not loaded; text id 0 gives an
		// empty string in both.
		if(csvText == null) {
			return "Not Text Init!";
		}
		if(text_id == 0) {
			return string.Empty;
		}
		return csvText.GetParam2TextId(text_id, no);
	}

	/// <summary>
	/// 単語情報パラメータ数を取得
	/// </summary>
	/// <param name="text_id">管理用ID</param>
	public int GetTextNoMax(int text_id)
	{
		return csvText.ColumnCount2Id(text_id);
	}

	/// <summary>
	/// 単語情報を取得（No指定。単語全文）
	/// </summary>
	/// <param name="text_id">管理用ID</param>
	/// <param name="no">0は全文。</param>
	public string GetTextParam(int text_id, int no)
	{
		if(csvText == null) {
			return string.Empty;
		}
		if(text_id == 0) {
			return string.Empty;
		}
		return csvText.GetParam2TextId(text_id, no);
	}


	/// <summary>
	/// 初期化を完了しているか
	/// </summary>
	public bool IsInit
	{
		get {
			if(isInit == false) return false;
			return true;
		}
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	private void Awake() {
		if (KotodamaDataManager.getMst<m_GeneralSetting>().Count() == 0) {
			Debug.Log ("KotodamaDataManager.m_general == null");
			Destroy (this.gameObject);
			return;
		}

		// Only the registered singleton instance survives and persists across scene loads; a
		// duplicate destroys its own game object before loading anything.
		if(this != SingletonMonoBehaviour<AllCsvList>.instance) {
			Destroy(this.gameObject);
			return;
		}
		DontDestroyOnLoad(this.gameObject);

		Debug.Log("AllListInit");

		csvText = gameObject.AddComponent<CsvLoader>();
		// The text collection of the first m_Text row becomes the CsvLoader's string array, which
		// GetText, GetTextParam and GetTextNoMax then query by text id.
		csvText.CsvSetStrArray(KotodamaDataManager.getMst<m_Text>()[0].text.ToArray());

		foreach (var c in KotodamaDataManager.getMst<m_Serif>()) {
			// Each serif master row becomes an NPC card for model character 1 at level 1; those
			// cards call GetText on this instance while they are built, which works because
			// csvText was assigned just above.
			cardList.Add (new Card (1, c.id, 1));
		}
		foreach (var c in KotodamaDataManager.getMst<m_Skill>()) {
			skillList.Add (new CardSkill (c.id));
		}
		foreach (var c in KotodamaDataManager.getMst<m_Dress>()) {
			dressList.Add (new Dress (c.id));
		}
		foreach (var c in KotodamaDataManager.getMst<m_Chara>()) {
			seiyuList.Add(new Seiyu(c.id, Classification.Npc));
		}
		foreach (var c in KotodamaDataManager.getMst<m_Effect>()) {
			effectList.Add (new EffectObj (c.id));
		}

		// 初期化処理終了
		isInit = true;

		Debug.Log( "AllListEnd" );
	}

	/// <summary>
	/// 声優情報を取得
	/// </summary>
	/// <returns>0はエラー。声優ID</returns>
	public Seiyu GetSeiyu2Id(int id)
	{
		// List.Find returns the first entry with a matching id, or null when none matches; the
		// other lookups by id below behave the same way.
		return seiyuList.Find (item => item.CharaNo == id);
	}

	/// <summary>
	/// スキル情報を取得
	/// </summary>
	/// <returns>0はエラー。スキルID</returns>
	public CardSkill GetCardSkill2Id(int id)
	{
		return skillList.Find (item => item.skillId == id);
	}

	/// <summary>
	/// 衣装情報を取得
	/// </summary>
	/// <returns>0はエラー。衣装ID</returns>
	public Dress GetDress2Id(int id)
	{
		return dressList.Find (item => item.DressId == id);
	}
	/// <summary>
	/// エフェクト情報を取得
	/// </summary>
	/// <returns>0はエラー。エフェクトID</returns>
	public EffectObj GetEffect2Id(int id)
	{
		return effectList.Find (item => item.EffectId == id);
	}

	/// <summary>
	/// カード情報を取得
	/// </summary>
	/// <returns>0はエラー。カードリスト</returns>
	public Card GetCardInfo2Id(int id) {
		return cardList.Find (item => item.CardId == id);
	}

	public int CardMax { get { return cardList.Count; } }
	public int SkillMax { get { return skillList.Count; } }
	public int DressMax { get { return dressList.Count; } }
	public int EffectMax { get { return effectList.Count; } }

	/// <summary>
	/// カード情報を取得
	/// </summary>
	/// <returns>0はエラー。カードリスト</returns>
	public Card GetCardInfo2Idx(int idx) {
		// An index at or past the end logs an error and returns the first card instead.
		if (idx < CardMax) {
			return cardList [idx];
		}
		Debug.Log( "Error:GetCardInfo2Idx: idx "+idx+" notfound" );
		return cardList [0];
	}
}
