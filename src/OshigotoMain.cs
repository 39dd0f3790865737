/*
 * Shows the current character's schedule rows, built by SetWorkList from the local u_Work list and
 * the schedule limit. WorkClick routes each press by row mode and work state to a server request,
 * a story, a mini game or a dialog. An empty row opens a second list that first shows categories
 * and then the works of one category; selectStep records which of these is shown, so BackClick can
 * step back. Successful server replies rebuild the rows with SetWorkList.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Kotodama;

/// <summary>
/// お仕事画面: 選んでいるアイドルのスケジュール枠 (お仕事、空き枠を上限まで、未解放枠1つ) を並べ、押された枠を種類と状態で進める
/// </summary>
public class OshigotoMain : MonoBehaviour
{
	const string WORK_TOP_PREFAB = "WorkTopComponent";
	const string CATEGORY_PREFAB = "WorkCategoryItem";
	const string WORK_PREFAB = "WorkSelectItem";

	const int TEXT_SHORTENING = 56001050;	// 時短アイテムを使うか
	const int TEXT_NO_TIME_ITEM = 56001051;	// 時短アイテムが無い: ショップへ行くか
	const int TEXT_CANCEL = 56001052;		// お仕事をやめるか
	const int TEXT_NO_COIN = 56001053;		// 枠を増やすコインが足りない
	const int TEXT_NO_STAMINA = 56001054;	// お仕事のスタミナが足りない: ショップへ行くか

	enum SelectStep { None, Category, Work }

	/// <summary>スケジュール枠 (項目は WorkTopComponent)</summary>
	public ScrollViewItemControll workScrollView;
	/// <summary>空き枠に入れるお仕事: カテゴリ (WorkCategoryItem)、次にそのカテゴリのお仕事</summary>
	public ScrollViewItemControll selectScrollView;
	public SystemWindowController systemWindowCtrl;
	public RewardWindowController2 rewardWindow;
	public UIButton backButton;

	SelectStep selectStep;
	/// <summary>選択肢 (カテゴリごとの先頭のお仕事、またはカテゴリのお仕事)</summary>
	List<m_Work> selectList;

	GameMain gameMain { get { return SingletonMonoBehaviour<GameMain>.instance; } }

	void Awake()
	{
		EventDelegate.Add(backButton.onClick, BackClick);
	}

	void Start()
	{
		KotodamaSound.PlayBGM(KotodamaSound.BgmList.BGM0001);
		SetWorkList();
	}

	/// <summary>スケジュール枠: 選んでいるアイドルの完了していないお仕事、空き枠を上限まで、未解放枠1つ</summary>
	void SetWorkList()
	{
		// Only AllEnd works are left out, and only the current character's works are kept.
		List<u_Work> works = KotodamaDataManager.getUser<u_Work>().Where(p => p.charaId == KotodamaCommon.NowCharaNo && p.state != u_Work.State.AllEnd).ToList();
		// Free rows fill up to scheduleLimit. With a limit of 3 and 1 open work, temp is 2 and 4
		// rows are made (1 Work, 2 Temp, 1 Lock); when works already reach the limit, temp stays
		// 0.
		int temp = Mathf.Max(KotodamaDataManager.u_user.scheduleLimit - works.Count, 0);
		workScrollView.CreateScrollViewItem(WORK_TOP_PREFAB, works.Count + temp + 1);
		for (int i = 0; i < workScrollView.ItemList.Count; i++) {
			WorkTopComponent slot = workScrollView.ItemList[i].GetComponent<WorkTopComponent>();
			// 使い回した枠の前のパネルは閉じる
			foreach (GameObject panel in new[] { slot.PanelEnd, slot.PanelNow, slot.PanelWait, slot.PanelTemp, slot.PanelLock }) panel.SetActive(false);
			if (i < works.Count) {
				slot.Init(WorkListMode.Work, works[i], Master(works[i]), WorkClick, null);
			} else {
				slot.Init(i < works.Count + temp ? WorkListMode.Temp : WorkListMode.Lock, null, null, WorkClick, null);
			}
		}
	}

	m_Work Master(u_Work uw)
	{
		return KotodamaDataManager.getMst<m_Work>().Find(p => p.id == uw.workId);
	}

	void WorkClick(WorkListMode mode, u_Work uw)
	{
		// Presses are ignored while a system dialog or the reward window is showing, so dialogs
		// never stack.
		if (systemWindowCtrl.IsActive || rewardWindow.IsOpen) return;
		switch (mode) {
		case WorkListMode.Temp:
			OpenCategory();
			break;
		case WorkListMode.Lock:
			// The coin check is local; the limit request is only sent when it passes, and
			// OnFinishwork rebuilds the rows on success.
			if (!KotodamaIconKind.CheckCoin(KotodamaDataManager.m_general.scheduleLimitUpPrice)) {
				systemWindowCtrl.SystemWindowOpen(TEXT_NO_COIN);
			} else {
				KotodamaHttpAccessor.work_UpScheduleLimit(OnFinishwork);
			}
			break;
		case WorkListMode.Work:
			switch (WorkCalc.GetState(uw)) {
			case WorkCalc.State.End:
				KotodamaHttpAccessor.work_End(uw.id, OnFinishwork_End);
				break;
			case WorkCalc.State.Story:
				gameMain.toAdv.Work2Adv(uw, KotodamaDataManager.nowTime);
				break;
			case WorkCalc.State.Now:
				NowClick(uw);
				break;
			}
			break;
		}
	}

	/// <summary>作業中: ミニゲームのあるお仕事はミニゲームへ (払えなければショップへ行くかを聞く)。他は時短アイテムを使うか (無ければショップへ行くか)、使わなければやめるかを聞く</summary>
	void NowClick(u_Work uw)
	{
		m_Work mw = Master(uw);
		m_Audition game = AuditionCalc.mAudition2Id(mw.gameId);
		// A null result means the work has no mini game, so it falls through to the time-short
		// dialog.
		if (game != null) {
			if (!KotodamaIconKind.CheckIconItem(game.pointKind, 0, game.pointVol)) {
				OfferShop(mw);
				return;
			}
			KotodamaHttpAccessor.work_StartMiniGame(uw.id, game.id, (HttpRecvData_work_StartMiniGame recv) => {
				// The scene only changes on a Success reply.
				if (recv.r == HttpRecvDataBase.RCode.Success) gameMain.toMiniGame.MiniGameAudition(uw, game);
				return 0;
			});
			return;
		}
		// Only a time-short item with a positive count counts as held, and its itemId is what the
		// shortening request sends.
		u_Item item = ItemWork.GetUserItemKindList((int)KotodamaIconKind.IconKind.TimeShort).FirstOrDefault(p => p.num > 0);
		systemWindowCtrl.SystemWindowOpen(item != null ? TEXT_SHORTENING : TEXT_NO_TIME_ITEM, (int sel) => {
			// Choice 0 in either dialog leads to the cancel confirmation, where choice 1 cancels.
			// Any other choice uses the item when one is held and otherwise opens the shop.
			if (sel == 0) {
				systemWindowCtrl.SystemWindowOpen(TEXT_CANCEL, (int cancel) => { if (cancel == 1) KotodamaHttpAccessor.work_Cancel(uw.id, OnFinishwork_Cancel); });
			} else if (item != null) {
				KotodamaHttpAccessor.work_TimeShortening(item.itemId, OnFinishwork);
			} else {
				gameMain.toShop.Work2ShopTimeItem();
			}
		});
	}

	/// <summary>カテゴリの一覧 (まだ始めたことのないお仕事があるカテゴリは New)</summary>
	void OpenCategory()
	{
		selectStep = SelectStep.Category;
		// Each category is represented by its first work in master order, and SelectCategory reads
		// only its cate.
		selectList = KotodamaDataManager.getMst<m_Work>().GroupBy(p => p.cate).Select(g => g.First()).ToList();
		selectScrollView.CreateScrollViewItem(CATEGORY_PREFAB, selectList.Count, SelectCategory);
		for (int i = 0; i < selectList.Count; i++) {
			// A category is New when any of its works has no u_WorkState for this character with
			// startCount above 0.
			bool new_flag = CategoryWorks(selectList[i].cate).Any(mw => !KotodamaDataManager.getUser<u_WorkState>().Any(p => p.charaId == KotodamaCommon.NowCharaNo && p.workId == mw.id && p.startCount > 0));
			selectScrollView.ItemList[i].GetComponent<WorkCategoryItem>().SetCategory(selectList[i], new_flag);
		}
	}

	List<m_Work> CategoryWorks(int cate)
	{
		return KotodamaDataManager.getMst<m_Work>().Where(p => p.cate == cate).ToList();
	}

	bool SelectCategory(GameObject obj)
	{
		selectStep = SelectStep.Work;
		// MagicNumber is the row index, so it indexes the old category list before selectList is
		// replaced by that category's works.
		selectList = CategoryWorks(selectList[obj.GetComponent<ScrollViewItemMove>().MagicNumber].cate);
		selectScrollView.CreateScrollViewItem(WORK_PREFAB, selectList.Count, SelectWork);
		for (int i = 0; i < selectList.Count; i++) selectScrollView.ItemList[i].GetComponent<UiLabelTextId>().SetTextId(selectList[i].textId);
		return true;
	}

	/// <summary>選んだお仕事を始める (スタミナが足りなければショップへ行くかを聞く)</summary>
	bool SelectWork(GameObject obj)
	{
		m_Work mw = selectList[obj.GetComponent<ScrollViewItemMove>().MagicNumber];
		if (!KotodamaIconKind.CheckStamina(mw.stamina)) {
			OfferShop(mw);
			return true;
		}
		KotodamaHttpAccessor.work_Start(mw.id, (HttpRecvData_work_Start recv) => {
			// On success the tutorial step is checked, the selection closes, and the rows are
			// rebuilt so that the new work appears.
			if (recv.r != HttpRecvDataBase.RCode.Success) return 0;
			TutorialSystem.TutorialStepUpdateCheck(GameScene.oshigoto);
			CloseSelect();
			SetWorkList();
			return 0;
		});
		return true;
	}

	/// <summary>スタミナが足りない: ショップへ行くかを聞く</summary>
	void OfferShop(m_Work mw)
	{
		systemWindowCtrl.SystemWindowOpen(TEXT_NO_STAMINA, (int sel) => { if (sel == 1) gameMain.toShop.Work2Shop(mw); });
	}

	void CloseSelect()
	{
		selectStep = SelectStep.None;
		// Zero items under the empty prefab name hides the list, and the change of name also
		// destroys the pooled select items.
		selectScrollView.CreateScrollViewItem(0);
	}

	void BackClick()
	{
		// Back walks up one level: works to categories, categories to closed, and from the rows to
		// the home scene.
		switch (selectStep) {
		case SelectStep.Work: OpenCategory(); break;
		case SelectStep.Category: CloseSelect(); break;
		default: gameMain.CallScene(GameScene.home); break;
		}
	}

	/// <summary>枠の数・お仕事が変わった (枠の追加、時間短縮)</summary>
	int OnFinishwork<T>(T recv) where T : HttpRecvDataBase
	{
		// Shared by the limit raise and time shortening; a failed reply leaves the rows unchanged.
		if (recv.r == HttpRecvDataBase.RCode.Success) SetWorkList();
		return 0;
	}

	/// <summary>やめたお仕事は保存しているお仕事からも消す</summary>
	int OnFinishwork_Cancel(HttpRecvData_work_Cancel recv)
	{
		if (recv.r != HttpRecvDataBase.RCode.Success) return 0;
		// SetWorkList reads the local u_Work list, so the cancelled record has to be removed there
		// first or its row would stay.
		KotodamaDataManager.getUser<u_Work>().RemoveAll(p => p.id == recv.u_workId);
		SetWorkList();
		return 0;
	}

	/// <summary>終了の報酬 (結果・追加分・ストーリー) を報酬ウィンドウで見せる</summary>
	int OnFinishwork_End(HttpRecvData_work_End recv)
	{
		if (recv.r != HttpRecvDataBase.RCode.Success) return 0;
		SetWorkList();
		rewardWindow.Open();
		// The three end-state prize lists are joined in order, and any that are null are skipped.
		rewardWindow.SetPrizeList(new[] { recv.showPrizeEndState1, recv.showPrizeEndState2, recv.showPrizeEndState3 }.Where(p => p != null).SelectMany(p => p).ToList(), systemWindowCtrl);
		return 0;
	}
}
