/*
 * Drives the league screen's shared UI for each step. Each Start method sets Step_int on the root
 * animator, from 1 for Top to 5 for Ranking, swaps the subtitle and help text, and starts the
 * matching step component held by LeagueMain; each End method only ends that component. The Top
 * step also requests league top data, and the reply fills rankingData, which the Prize and Ranking
 * steps later read. IsActive lets LeagueMain hold input and step changes while the animator or
 * system window is busy.
 */
using UnityEngine;
using LitJson;
using UniLinq;

public class LeagueGameObject : MonoBehaviour
{
		/// <summary>
		/// Help text ids are this base plus a per-step code, for example 501 for Ranking gives
		/// 50541501.
		/// </summary>
		private const int HELP_TEXT_ID = 50541000;
		private const string STEP_INT = "Step_int";
		private const string END_BOOL = "End_bool";

		private LeagueMain leagueMain;

		public AnimatorPlayController uiRootAnimCtrl;
		public SystemWindowController systemWindow;
		public UIButton backButton;//buttonName：BackButton
		public UIButton homeButton;//objName　 ：Btn_Bar_Home
		public UiLabelTextId titleLabel;
		public UiLabelTextId subTitleLabel;
		public LeaguePoint rankRanking;
		public LeaguePoint rankPrize;
		public u_LeagueMyRanking rankingData;
		public UiLabelScroll helpBar;

		private int HelpTextId (int ex_id)
		{
				return (HELP_TEXT_ID+ex_id);
		}

		public bool IsActive {
				get {
						// どれか処理してたらホームボタンを押せないように
						if (uiRootAnimCtrl.IsActive == true) {
								return(true);
						}
						if (systemWindow.IsActive == true) {
								return(true);
						}
						return(false);
				}
		}

		/// <summary>
		/// Needs LeagueMain on the same object; Back and Home clicks go straight to its handlers.
		/// </summary>
		void Awake ()
		{
				leagueMain = GetComponent<LeagueMain> ();
				// 各ボタンのセット
				// Backボタン
				//2018/6/7 ボタンに直接登録
				EventDelegate.Add (backButton.onClick, leagueMain.BackButtonClick);
				// Homeボタン
				EventDelegate.Add (homeButton.onClick, leagueMain.HomeButtonClick);
		}

		// Use this for initialization
		void Start ()
	{
		}

		/// <summary>
		/// Keeps the reply's ranking only on success and leaves the previous rankingData otherwise;
		/// the log prints the cached user ranking, not the reply.
		/// </summary>
		private int OnFinishleague_Top (HttpRecvData_league_Top recvData)
		{
				if (recvData.r == HttpRecvDataBase.RCode.Success) {
						rankingData = recvData.u_leagueMyRanking;
				}
				Debug.Log (JsonMapper.ToJson (KotodamaDataManager.getUser<u_LeagueMyRanking> ()));

				return 0;
		}

		/// <summary>
		/// The Top step component starts before the top reply is handled, which can come at once
		/// from cache or later after a request.
		/// </summary>
		public void TopStepStart ()
		{
				uiRootAnimCtrl.SetInteger (STEP_INT, 1);
				// ヘルプをセット // 50541101
				helpBar.SetText (HelpTextId (101));
				leagueMain.lTop.StartStep ();
				// Top画面に必要なサーバ情報を送る
				LeagueHttpAccessor.league_Top (OnFinishleague_Top);
		}

		public void TopStepEnd ()
		{
				leagueMain.lTop.EndStep ();
		}

		public void ListStepStart ()
		{
				uiRootAnimCtrl.SetInteger (STEP_INT, 2);
				// タイトルの変更 // 54010002
				subTitleLabel.SetTextId (54010002);
				// ヘルプをセット // 50541201
				helpBar.SetText (HelpTextId (201));
				leagueMain.lMatchList.StartStep ();
		}

		public void ListStepEnd ()
		{
				leagueMain.lMatchList.EndStep ();
		}

		public void CheckStepStart ()
		{
				uiRootAnimCtrl.SetInteger (STEP_INT, 3);
				// タイトルの変更 // 54010003
				subTitleLabel.SetTextId (54010003);
				// ヘルプをセット // 50541301
				helpBar.SetText (HelpTextId (301));
				leagueMain.lMatchCheck.StartStep ();
		}

		public void CheckStepEnd ()
		{
				leagueMain.lMatchCheck.EndStep ();
		}

		public void PrizeStepStart ()
		{
				// stepIntの変更
				uiRootAnimCtrl.SetInteger (STEP_INT, 4);
				// タイトルの変更
				subTitleLabel.SetTextId (54010004);

				// Takes the point value from the first league user record and the normal ranking
				// from rankingData, so both must be loaded before this step starts.
				u_League u_league = KotodamaDataManager.getUser<u_League> ().FirstOrDefault ();
				rankPrize.SetNormal(u_league.pointW,rankingData.showRankingNormal);

				// ヘルプをセット
				helpBar.SetText (HelpTextId (401));

				leagueMain.lPrize.StartStep ();
		}

		public void PrizeStepEnd ()
		{
				leagueMain.lPrize.EndStep ();
		}

		public void RankingStepStart ()
		{
				// stepIntの変更
				uiRootAnimCtrl.SetInteger (STEP_INT, 5);
				// タイトルの変更
				subTitleLabel.SetTextId (54010005);

				u_League u_league = KotodamaDataManager.getUser<u_League> ().FirstOrDefault ();
				rankRanking.SetNormal(u_league.pointW,rankingData.showRankingNormal);

				// ヘルプをセット
				helpBar.SetText (HelpTextId (501));

				leagueMain.lRanking.StartStep ();
		}

		public void RankingStepEnd ()
		{
				leagueMain.lRanking.EndStep ();
		}


		// Update is called once per frame
		void Update ()
	{
	
		}
}
