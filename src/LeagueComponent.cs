/*
 * Shows one league opponent or ranking entry in a list row. The row has a card built from the
 * entry's line data, a class badge, the production name, level, character icon and name, and total
 * wins and losses. Either SetUserData overload checks the entry, keeps it as an enemy data set and
 * fills the widgets through SetValue. Init must run first, so that the row's UiButtonPressed
 * forwards taps to the caller's delegate together with that stored entry.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using UniLinq;

public class LeagueComponent : MonoBehaviour {
	// ユーザーデータ
	public CardYard cardYard;
	public GameObject rankObject;
	public UiLabelTextId rankingLabel;
	public UiLabelTextId rankLabel;
	public UiLabelTextId productLabel;
	public UiLabelTextId levelLabel;
	public UiLabelTextId charaLabel;
	public UiLabelTextId winLabel;
	public UiLabelTextId loseLabel;
	public GameObject subaruIcon;
	public GameObject natuhiIcon;
	public GameObject kotomiIcon;
	public GameObject objClass01;
	public GameObject objClass02;
	public GameObject objClass03;
	
	/// <summary>
	/// Offset added to the user's charaId to form the name text id; a charaId of 2 gives text id
	/// 17000002.
	/// </summary>
	private const int CHARA_ID = 17000000;
	
	private Action<u_LeagueEnemyMinUserDataSet> clickDelegate;
	private UiButtonPressed uiBtnPressed;
	private u_LeagueEnemyMinUserDataSet userData;
	
	/// <summary>
	/// Taps do nothing until this runs, because it hooks the UiButtonPressed on the same object;
	/// GetComponent yields null without that component, and the assignment then throws.
	/// </summary>
	public void Init(Action<u_LeagueEnemyMinUserDataSet> click_Delegate) {
		clickDelegate = click_Delegate;
		uiBtnPressed = GetComponent<UiButtonPressed>();
		uiBtnPressed.clickAction = ButtonClick;
	}
	
	/// <summary>
	/// Passes the stored entry, or null when no SetUserData call has been accepted yet; with no
	/// delegate the tap is dropped.
	/// </summary>
	private void ButtonClick() {
		if(clickDelegate != null) {
			if(userData != null) {
				clickDelegate(userData);
			}
			else {
				clickDelegate(null);
			}
		}
	}
	
	/// <summary>
	/// Returns without changes when the set or its chara, user or league part is null, so the row
	/// keeps whatever it showed before.
	/// </summary>
	public void SetUserData(u_LeagueEnemyMinUserDataSet _enemyData) {
		if(_enemyData == null) return;
		if(_enemyData.u_chara == null) return;
		if(_enemyData.u_user == null) return;
		if(_enemyData.u_league == null) return;
		
		u_Serif u_serif = _enemyData.u_serif;
		u_Chara u_chara = _enemyData.u_chara;
		u_User u_user = _enemyData.u_user;
		u_League u_league = _enemyData.u_league;
		
		userData = _enemyData;
		
		SetValue(u_serif, u_chara, u_user, u_league);
	}
	
	/// <summary>
	/// Same checks as the enemy overload; the four shared parts are copied into a new enemy set so
	/// the click delegate always receives one type, and the ranking part is passed on so the
	/// ranking row is shown.
	/// </summary>
	public void SetUserData(u_LeagueRankingMinUserDataSet _enemyData) {
		if(_enemyData == null) return;
		if(_enemyData.u_chara == null) return;
		if(_enemyData.u_user == null) return;
		if(_enemyData.u_league == null) return;
		
		u_Serif u_serif = _enemyData.u_serif;
		u_Chara u_chara = _enemyData.u_chara;
		u_User u_user = _enemyData.u_user;
		u_League u_league = _enemyData.u_league;
		u_LeagueRanking u_ranking = _enemyData.u_leagueRanking;
		
		u_LeagueEnemyMinUserDataSet minSet = new u_LeagueEnemyMinUserDataSet();
		minSet.u_serif = _enemyData.u_serif;
		minSet.u_chara = _enemyData.u_chara;
		minSet.u_user = _enemyData.u_user;
		minSet.u_league = _enemyData.u_league;
		
		userData = minSet;
		
		SetValue(u_serif, u_chara, u_user, u_league, u_ranking);
	}
	
	/// <summary>
	/// A null ranking hides the ranking row, which is always the case for the enemy overload.
	/// </summary>
	private void SetValue(u_Serif _uSerif, u_Chara _uChara, u_User _uUser, u_League _uLeague, u_LeagueRanking _uRanking = null) {
		// カードセット
		SetCard(_uSerif);
		// 順位　軸扱い
		if(_uRanking == null) {
			SetRankObject(false);
		}
		else {
			SetRankObject(true);
			rankingLabel.LabelReplaceP1ReWrite(_uRanking.ranking);
		}
		// リーグクラス
		SetClass(_uLeague.leagueClass);
		// プロダクション名
		productLabel.LabelReplaceP1ReWrite(_uUser.productionName);
		// レベル
		levelLabel.LabelReplaceP1ReWrite(_uChara.lv);
		m_GeneralSetting m_general = KotodamaDataManager.m_general;
		// The rank label is shown with the fixed text A only when the general setting leagueEnable
		// is 1; any other value hides it.
		if(m_general.leagueEnable == 1) {	// ※１
			rankLabel.gameObject.SetActive(true);
			rankLabel.LabelReplaceP1ReWrite("A");
		}
		else {
			rankLabel.gameObject.SetActive(false);
		}
		// キャラアイコン (subaru_1,natuhi_1,kotomi_1)
		SetCharaIcon(_uChara.charaId);
		// 名前
		charaLabel.SetTextId(CHARA_ID + _uUser.charaId);
		// 通算勝利数
		winLabel.LabelReplaceP1ReWrite(_uLeague.winNumTotal);
		// 通算敗北数
		loseLabel.LabelReplaceP1ReWrite(_uLeague.loseNumTotal);
	}
	
	public void SetCard(u_Serif _uSerif) {
		Debug.Log(_uSerif.serifId);
		// 台詞マスタからキャラを取得してカードをセット
		m_Serif serif = KotodamaDataManager.getMst<m_Serif>().Where(p => p.id == _uSerif.serifId).FirstOrDefault();
		Kotodama.Card card = new Kotodama.Card(serif.charaId, _uSerif.serifId, _uSerif.lv);
		cardYard.Init(card);
		cardYard.SetCard(card);
	}
	
	public void SetCharactor() {
		
	}
	
	/// <summary>
	/// Hides all three icons, then shows one for values 1 to 3; any other value leaves every icon
	/// hidden.
	/// </summary>
	public void SetCharaIcon(int _charaNo) {
		subaruIcon.SetActive(false);
		natuhiIcon.SetActive(false);
		kotomiIcon.SetActive(false);
		
		switch (_charaNo) {
		case 1:
			subaruIcon.SetActive(true);
			break;
		case 2:
			natuhiIcon.SetActive(true);
			break;
		case 3:
			kotomiIcon.SetActive(true);
			break;
		}
	}
	
	/// <summary>
	/// Set the class.
	/// </summary>
	/// <param name="_class">  リーグクラス lv1のときは「1」、lv2のときは「2」、lv3のときは「3」とする
	/// 結果、それぞれ「01」「02」「03」が表示される。
	/// </param>
	public void SetClass(int _class = 1) {
		objClass01.SetActive(false);
		objClass02.SetActive(false);
		objClass03.SetActive(false);
		
		switch (_class) {
		case 1:
			objClass01.SetActive(true);
			break;
		case 2:
			objClass02.SetActive(true);
			break;
		case 3:
			objClass03.SetActive(true);
			break;
		}
	}
	
	public void SetRankObject(bool _flg = true) {
		if(_flg) {
			rankObject.SetActive(true);
		}
		else {
			rankObject.SetActive(false);
		}
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
