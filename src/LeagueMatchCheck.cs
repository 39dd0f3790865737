/*
 * Backs the match check step, where the player picks a deck and a dress set before a league
 * battle. Init fills two scrolling banners, one card per deck and one body dress icon per dress
 * set. Update polls their current indexes and calls DeckStatusUpdate when either one changes, so
 * the chosen deck and dress become the active ones and the status panel is recomputed. Each button
 * stores the same audition master row in LeagueMain, then asks it for the deck edit, dress edit or
 * battle start flow.
 */
using UnityEngine;
using UniLinq;
using System.Collections.Generic;
using Kotodama;

public class LeagueMatchCheck : MonoBehaviour
{
		private const string STEP_INT = "Step_int";
		private const string OPEN_BOOL = "Open_bool";
		private const string END_BOOL = "End_bool";

		private bool isInit;
		private LeagueMain leagueMain;
		public AnimatorPlayController checkAnimCtrl;
		public WindowController infoAnimCtrl;
		public AuditionInfomation auditionInfo;
		public LeagueComponent enemyInfo;
		public UIButton infoButton;//buttonName 　：InfoButton
		public UIButton editDeckButton;//buttonName 　：Button
		public UIButton editDressButton;//buttonName 　：Button
		public UIButton battleStartButton;//buttonName 　：Button
		public UiLabelTextId deckLabel;//WDUiLabelTextId NDel_0158_Id_::_変更無し
		public UiLabelTextId dressLabel;//WDUiLabelTextId NDel_0158_Id_::_変更無し
		public UiLabelTextId infoLabel;//WDUiLabelTextId NDel_0158_Id_::_変更無し
		public ScrollBanner deckBanner;
		public ScrollBanner dressBanner;
		private int deckBannerIdx;
		private int dressBannerIdx;
		public DeckStatus deckStatusComponent;

		void Awake ()
		{
				EventDelegate.Add (infoButton.onClick, OpenInfo);
				EventDelegate.Add (editDeckButton.onClick, EditDeckStep);
				EventDelegate.Add (editDressButton.onClick, EditDressStep);
				EventDelegate.Add (battleStartButton.onClick, BattleStartStep);
		}

		/// <summary>
		/// Guarded by isInit so repeated calls leave the banners as first built; LeagueMain calls
		/// it from its Awake.
		/// </summary>
		public void Init (LeagueMain l_main)
		{
				if (isInit == true) {
						return;
				}
				isInit = true;
				leagueMain = l_main;

				// デッキデータをセット
				deckBanner.SetBannerList (CardDeckSet.USER_DECK_MAX);
				List<GameObject> deckBannerObjs = deckBanner.GetBannerItemObjects ();

				for (int i = 0; i < deckBannerObjs.Count; i++) {
						// Each deck banner shows the first card of the deck at that index.
						Kotodama.Card card = KotodamaCommon.myCardDeck.SelDeck (i).CardList [0];
						CardYard cardYard = deckBannerObjs [i].GetComponent<CardYard> ();
						cardYard.Init (card);
				}

				// Builds five dress banners, each showing the body dress of the set at that index.
				dressBanner.SetBannerList (5);
				List<GameObject> dressBannerObjs = dressBanner.GetBannerItemObjects ();
				for (int i = 0; i < dressBannerObjs.Count; i++) {
						Kotodama.Dress dress = KotodamaCommon.myDressSetList.SelDressSet (i).GetDress (Kotodama.DressBase.DressCategory.Body);
						RoomComponentIcon icon = dressBannerObjs [i].GetComponent<RoomComponentIcon> ();
						icon.SetIcon (0, KotodamaCommon.DressIconFileName (dress.IconId));
						icon.NumIconSetting (0);
				}
		}

		/// <summary>
		/// Shows the enemy that LeagueMain holds; SetUserData ignores it when it is null or
		/// incomplete.
		/// </summary>
		public void StartStep ()
		{
				checkAnimCtrl.SetBool (END_BOOL, false);
				enemyInfo.SetUserData(leagueMain.enemyData);
		}

		public void EndStep ()
		{
				checkAnimCtrl.SetBool (END_BOOL, true);
		}

	/// <summary>
	/// オーディション情報をセットする
	/// 最初にしようする
	/// </summary>
	public void SetInfomation(m_Audition ma)
	{
		// 情報表示に必要なデータをセット
		// デッキのバナー位置調整
		deckBanner.RequestPage(KotodamaCommon.myCardDeck.NowDeckIdx);
		// ドレスのバナー位置調整
		dressBanner.RequestPage(KotodamaCommon.myDressSetList.BattleDressIdx);
		// ステータスアップ
		DeckStatusUpdate();
	}
		public void SetAuditionNo ()
		{
		}

		/// <summary>
		/// Makes the banner indexes the active deck and dress set, then adds the seiyu's base
		/// parameters, the dress set's parameters and the ability bonus for that set into one
		/// CharaTypeParam for the status panel.
		/// </summary>
		public void DeckStatusUpdate ()
		{
				KotodamaCommon.myCardDeck.ChangeDeckIdx (deckBannerIdx);
				KotodamaCommon.myDressSetList.ChangeBattleSetIdx (dressBannerIdx);

				// 取得
				Deck deck = KotodamaCommon.myCardDeck.SelDeck (deckBannerIdx);
				DressSet dressSet = KotodamaCommon.myDressSetList.SelDressSet (dressBannerIdx);

				// ラベルに反映 1+が付いているのはindex対応。
				deckLabel.LabelReplaceP1ReWrite (deckBannerIdx + 1);
				dressLabel.SetTextNo (dressBannerIdx + 1);
				// ステータス更新
				Kotodama.CharaTypeParam typeParam = new Kotodama.CharaTypeParam ();
				typeParam.TypeParamAdd (KotodamaCommon.myStatus.GetSeiyu ().BaseTypesParam);
				typeParam.TypeParamAdd (dressSet.DressTypesParam);
				typeParam.TypeParamAdd (KotodamaCommon.myAbility.GetDressSetParam (dressSet).TypeParam);
				deckStatusComponent.SetDeckParam (deck, typeParam);
		}

		public void OpenInfo ()
		{
				// 情報表示に必要なデータをセット
				// オーディションを取得
				m_Audition m_audition = KotodamaDataManager.getMst<m_Audition> ().Where (p => p.id == 106000011).FirstOrDefault ();
				auditionInfo.SetInfomationLeague (m_audition);
				infoAnimCtrl.Open ();
		}

		public void EditDeckStep ()
		{
				// オーディションを取得
				m_Audition m_audition = KotodamaDataManager.getMst<m_Audition> ().Where (p => p.id == 106000011).FirstOrDefault ();
				leagueMain.selectAudition = m_audition;
				leagueMain.ChangeEditDeck ();
		}

		public void EditDressStep ()
		{
				// オーディションを取得
				m_Audition m_audition = KotodamaDataManager.getMst<m_Audition> ().Where (p => p.id == 106000011).FirstOrDefault ();
				leagueMain.selectAudition = m_audition;
				leagueMain.ChangeEditDress ();
		}

		public void BattleStartStep ()
		{
				m_Audition m_audition = KotodamaDataManager.getMst<m_Audition> ().Where (p => p.id == 106000011).FirstOrDefault ();
				leagueMain.selectAudition = m_audition;
				leagueMain.ChangeBattleStart ();
		}

		// Use this for initialization
		void Start ()
	{
	
		}
	
		// Update is called once per frame
		void Update ()
	{
		// デッキインデックスの状態が違ってるのでステータスを更新する処理を行う
				if (deckBannerIdx != deckBanner.NowBannerIdx) {
						// Polling each frame catches scrolls from any source; both fields start at
						// 0, so a banner resting at index 0 triggers no refresh here.
						deckBannerIdx = deckBanner.NowBannerIdx;
						DeckStatusUpdate ();
				}
				
				if (dressBannerIdx != dressBanner.NowBannerIdx) {
						dressBannerIdx = dressBanner.NowBannerIdx;
						DeckStatusUpdate ();
				}
		}
}
