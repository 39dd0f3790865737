// Stand-in for the game's server: one handler per endpoint (the plain change each request names); Program fills in the records each reply declares.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using RCode = HttpRecvDataBase.RCode;

static class Handlers
{
	static int Now { get { return Program.Now; } }
	static List<T> Mst<T>() { return Program.Mst<T>(); }

	/// <summary>ok でなければ断る (SysErr、または code)</summary>
	static T Check<T>(T r, bool ok, RCode code = RCode.SysErr) where T : HttpRecvDataBase
	{
		if (!ok) r.r = code;
		return r;
	}

	/// <summary>日付 (JST) を format で</summary>
	static string Jst(int t, string format) { return DateTimeOffset.FromUnixTimeSeconds(t).ToOffset(TimeSpan.FromHours(9)).ToString(format); }

	#region start
	public static HttpRecvData_start_NameCheck start_NameCheck(Player p, HttpSendData_start_NameCheck q)
	{
		HttpRecvData_start_NameCheck r = new HttpRecvData_start_NameCheck { ngName = string.IsNullOrWhiteSpace(q.name),
			ngProductionName = string.IsNullOrWhiteSpace(q.productionName), duplicateProductionName = Player.Find(q.productionName) != null };
		return Check(r, !r.ngName && !r.ngProductionName && !r.duplicateProductionName);
	}
	public static HttpRecvData_start_Regist start_Regist(Player p, HttpSendData_start_Regist q)
	{
		HttpRecvData_start_NameCheck c = start_NameCheck(p, new HttpSendData_start_NameCheck { name = q.name, productionName = q.productionName });
		HttpRecvData_start_Regist r = new HttpRecvData_start_Regist { r = c.r, ngName = c.ngName, ngProductionName = c.ngProductionName, duplicateProductionName = c.duplicateProductionName };
		if (r.r != RCode.Success) return r;
		Player np = new Player(q.name, q.productionName, q.charaId);
		if (!string.IsNullOrEmpty(q.inviteCode)) start_Invite(np, new HttpSendData_start_Invite { code = q.inviteCode });
		r.u_user = np.user;
		return r;
	}
	static Player Inviter(string code) { return Player.byId.Values.FirstOrDefault(o => o.d.u_invite.code == code); }
	public static HttpRecvData_start_InviteCheck start_InviteCheck(Player p, HttpSendData_start_InviteCheck q)
	{
		return Check(new HttpRecvData_start_InviteCheck(), Inviter(q.code) != null);
	}
	public static HttpRecvData_start_Invite start_Invite(Player p, HttpSendData_start_Invite q)
	{
		Player o = Inviter(q.code);
		if (o == null || o == p || p.d.u_invite.used) return Check(new HttpRecvData_start_Invite(), false);
		o.d.u_invite.num++;
		p.d.u_invite.used = true;
		p.d.u_invite.usedCode = q.code;
		return new HttpRecvData_start_Invite();
	}
	public static HttpRecvData_start_ChangeChara start_ChangeChara(Player p, HttpSendData_start_ChangeChara q)
	{
		p.user.charaId = q.charaId;
		return new HttpRecvData_start_ChangeChara { charaId = q.charaId };
	}
	public static HttpRecvData_start_GetNewChara start_GetNewChara(Player p, HttpSendData_start_GetNewChara q)
	{
		u_Chara uc = p.d.u_charaArr.Find(c => c.charaId == q.charaId) ?? p.AddChara(q.charaId);
		return new HttpRecvData_start_GetNewChara { charaId = q.charaId, u_chara = uc };
	}
	#endregion

	#region account
	public static HttpRecvData_account_Regist account_Regist(Player p, HttpSendData_account_Regist q)
	{
		p.d.u_account = new u_Account { pw = q.pw, pwEnable = !string.IsNullOrEmpty(q.pw) };
		return new HttpRecvData_account_Regist();
	}
	/// <summary>事務所名とパスワードで引き継ぐ。鍵を新しくするので、前の端末は以後 "de" になる</summary>
	public static HttpRecvData_account_Restore account_Restore(Player p, HttpSendData_account_Restore q)
	{
		Player o = Player.Find(q.productionName);
		if (o == null || !o.d.u_account.pwEnable || o.d.u_account.pw != q.pw) return Check(new HttpRecvData_account_Restore(), false);
		o.user.ky = Guid.NewGuid().ToString("N");
		o.user.iv = Guid.NewGuid().ToString("N");
		return new HttpRecvData_account_Restore { u_user = o.user };
	}
	#endregion

	#region data
	public static HttpRecvData_data_GetMstData data_GetMstData(Player p, HttpSendData_data_GetMstData q)
	{
		return new HttpRecvData_data_GetMstData { mstList = Program.MstList(), mstTime = Program.MstTime };
	}
	public static HttpRecvData_data_GetNowTime data_GetNowTime(Player p, HttpSendDataBase q) { return new HttpRecvData_data_GetNowTime(); }
	public static HttpRecvData_data_GetUserData data_GetUserData(Player p, HttpSendData_data_GetUserData q)
	{
		// リーグの対戦相手の候補 (league_EnemyList と同じ)
		return new HttpRecvData_data_GetUserData { u_leagueEnemyMinUserDataSetArr = league_EnemyList(p, null).u_leagueEnemyMinUserDataSetArr };
	}
	public static HttpRecvData_data_UpdateTutoProgress data_UpdateTutoProgress(Player p, HttpSendData_data_UpdateTutoProgress q) { return new HttpRecvData_data_UpdateTutoProgress(); }
	public static HttpRecvData_data_GetEnemyData data_GetEnemyData(Player p, HttpSendData_data_GetEnemyData q)
	{
		Player o = Player.Find(q.userId);
		return Check(new HttpRecvData_data_GetEnemyData { userDataSet = o == null ? null : o.DataSet(p) }, o != null);
	}
	/// <summary>1:ストーリー全部をクリア済みに 2:オーディション全部をクリア済みに 3:衣装全部 4:カード全部 5:アイテム全部(10個) 6:スタミナ回復</summary>
	public static HttpRecvData_debug_DebugProcess debug_DebugProcess(Player p, HttpSendData_debug_DebugProcess q)
	{
		switch (q.ope) {
		case 1: foreach (m_Story s in Mst<m_Story>()) story_Clear(p, new HttpSendData_story_Clear { storyId = s.id }); break;
		case 2: foreach (m_Audition a in Mst<m_Audition>()) Audition(p, a.id).clearedTime = Now; break;
		case 3: foreach (m_Dress m in Mst<m_Dress>()) if (!p.d.u_dressArr.Exists(x => x.dressId == m.id)) p.Give((int)KotodamaIconKind.IconKind.Dress, m.id, 0); break;
		case 4: foreach (m_Serif m in Mst<m_Serif>()) if (!p.d.u_serifArr.Exists(x => x.serifId == m.id)) p.Give((int)KotodamaIconKind.IconKind.Serif, m.id, 1); break;
		case 5: foreach (m_Item m in Mst<m_Item>()) p.Item(m.id).num += 10; break;
		case 6: p.chara.staminaMaxTime = Now; break;
		}
		return new HttpRecvData_debug_DebugProcess();
	}
	#endregion

	#region chara
	public static HttpRecvData_chara_AllotStatus chara_AllotStatus(Player p, HttpSendData_chara_AllotStatus q)
	{
		u_Chara c = p.chara;
		int sum = q.happy + q.angry + q.sorry + q.funny + q.love + q.hate + q.desire + q.brave;
		if (sum > c.statusPoint) return Check(new HttpRecvData_chara_AllotStatus(), false);
		c.statusPoint -= sum;
		c.happy += q.happy; c.angry += q.angry; c.sorry += q.sorry; c.funny += q.funny;
		c.love += q.love; c.hate += q.hate; c.desire += q.desire; c.brave += q.brave;
		return new HttpRecvData_chara_AllotStatus();
	}
	static bool UseItem(Player p, int item_id)
	{
		u_Item it = p.Item(item_id);
		if (it.num <= 0) return false;
		it.num--;
		return true;
	}
	public static HttpRecvData_chara_PresentToChara chara_PresentToChara(Player p, HttpSendData_chara_PresentToChara q)
	{
		return Check(new HttpRecvData_chara_PresentToChara(), UseItem(p, q.itemId));
	}
	public static HttpRecvData_chara_StaminaRecover chara_StaminaRecover(Player p, HttpSendData_chara_StaminaRecover q)
	{
		if (!UseItem(p, q.itemId)) return Check(new HttpRecvData_chara_StaminaRecover(), false);
		p.chara.staminaMaxTime = Now;
		return new HttpRecvData_chara_StaminaRecover();
	}
	#endregion

	#region dress
	public static HttpRecvData_dress_ChangeDress dress_ChangeDress(Player p, HttpSendData_dress_ChangeDress q)
	{
		u_Coordi uc = p.d.u_coordiArr.Find(x => x.charaId == p.user.charaId && x.no == q.no);
		if (uc == null) p.d.u_coordiArr.Add(uc = new u_Coordi { charaId = p.user.charaId, no = q.no });
		FieldInfo[] fs = typeof(u_Coordi).GetFields().Where(f => f.Name.EndsWith("DressId")).ToArray();
		for (int i = 0; q.dressIdArr != null && i < fs.Length && i < q.dressIdArr.Count; i++) fs[i].SetValue(uc, q.dressIdArr[i]);
		p.chara.defCoordiNo = q.defNo;
		return new HttpRecvData_dress_ChangeDress { no = q.no, u_coordi = uc, defNo = q.defNo };
	}
	static u_Ability Ability(Player p, int dress_id, int ability_id)
	{
		u_Ability ua = p.d.u_abilityArr.Find(x => x.dressId == dress_id && x.abilityId == ability_id);
		if (ua == null) p.d.u_abilityArr.Add(ua = new u_Ability { dressId = dress_id, abilityId = ability_id });
		return ua;
	}
	static readonly Random rnd = new Random();
	/// <summary>率 (重み) で選んだ番号</summary>
	static int Pick(IList<int> rates)
	{
		int r = rnd.Next(rates.Sum()), i = 0;
		while (r >= rates[i]) r -= rates[i++];
		return i;
	}
	/// <summary>素材のカード (同じレア) のレベル合計で m_AbilityGeneRate を引き、クリスタルを取り、率でグループ (abilityRank) とアビリティを選んで付ける。カードは無くなる</summary>
	public static HttpRecvData_dress_SetAbility dress_SetAbility(Player p, HttpSendData_dress_SetAbility q)
	{
		List<u_Serif> cards = p.d.u_serifArr.FindAll(x => q.serifIdArr.Contains(x.serifId));
		int rarity = cards.Count == 0 ? 0 : Mst<m_Serif>().Find(x => x.id == cards[0].serifId).rarity, lv = cards.Sum(x => x.lv);
		m_AbilityGeneRate g = Mst<m_AbilityGeneRate>().Find(x => x.rarity == rarity && x.lvSumFrom <= lv && lv < x.lvSumTo);
		if (g == null || !p.Pay((int)KotodamaIconKind.IconKind.Crystal, g.crystal)) return Check(new HttpRecvData_dress_SetAbility(), false);
		int rank = Pick(new[] { g.rate1, g.rate2, g.rate3, g.rate4 });
		int no = new[] { g.abilityRateNo1, g.abilityRateNo2, g.abilityRateNo3, g.abilityRateNo4 }[rank];
		List<m_AbilityRate> ar = Mst<m_AbilityRate>().FindAll(x => x.no == no);
		u_Ability ua = Ability(p, q.dressId, ar[Pick(ar.Select(x => x.rate).ToList())].abilityId);
		ua.regTime = Now;
		ua.delTime = 0;
		p.d.u_serifArr.RemoveAll(x => q.serifIdArr.Contains(x.serifId));
		return new HttpRecvData_dress_SetAbility { abilityRank = rank + 1 };
	}
	public static HttpRecvData_dress_DeleteAbility dress_DeleteAbility(Player p, HttpSendData_dress_DeleteAbility q)
	{
		m_Ability ma = Mst<m_Ability>().Find(x => x.id == q.abilityId);
		if (!p.Pay((int)KotodamaIconKind.IconKind.Crystal, ma == null ? 0 : ma.delCrystal)) return Check(new HttpRecvData_dress_DeleteAbility(), false);
		Ability(p, q.dressId, q.abilityId).delTime = Now;
		return new HttpRecvData_dress_DeleteAbility();
	}
	#endregion

	#region audition
	public static HttpRecvData_audition_AssistUserList audition_AssistUserList(Player p, HttpSendData_audition_AssistUserList q)
	{
		return new HttpRecvData_audition_AssistUserList { u_assistMinUserDataSetArr = p.Others.Take(10)
			.Select(o => new u_AssistMinUserDataSet { u_user = o.Public, u_serif = o.Leader, isFriend = p.friends.Contains(o.user.id) }).ToList() };
	}
	static u_Audition Audition(Player p, int audition_id)
	{
		u_Audition ua = p.d.u_auditionArr.Find(x => x.auditionId == audition_id);
		if (ua == null) p.d.u_auditionArr.Add(ua = new u_Audition { auditionId = audition_id });
		return ua;
	}
	public static HttpRecvData_audition_Start audition_Start(Player p, HttpSendData_audition_Start q)
	{
		m_Audition ma = Mst<m_Audition>().Find(x => x.id == q.auditionId);
		if (ma == null || !p.Pay(ma.pointKind, ma.pointVol)) return Check(new HttpRecvData_audition_Start(), false);
		p.chara.defDeckNo = q.deckNo;
		p.chara.lastPlayTime = Now;
		return new HttpRecvData_audition_Start();
	}
	public static HttpRecvData_audition_Cancel audition_Cancel(Player p, HttpSendData_audition_Cancel q)
	{
		return new HttpRecvData_audition_Cancel { auditionId = q.auditionId };
	}
	/// <summary>
	/// 結果を記録し、初めて届いたスコア・チェインの目標 (C..S) の報酬 (m_AuditionPrize) を渡す。初クリアで難易度別のクリア数を数える
	/// </summary>
	public static HttpRecvData_audition_End audition_End(Player p, HttpSendData_audition_End q)
	{
		m_Audition ma = Mst<m_Audition>().Find(x => x.id == q.auditionId);
		m_AuditionPrize ap = Mst<m_AuditionPrize>().Find(x => x.auditionId == q.auditionId && x.charaId == p.user.charaId);
		u_Audition ua = Audition(p, q.auditionId);
		HttpRecvData_audition_End r = new HttpRecvData_audition_End { result = q.result, totalScore = q.totalScore, maxChain = q.maxChain,
			newMaxScore = q.totalScore > ua.maxScore, newMaxChain = q.maxChain > ua.maxChain, u_audition = ua };
		ua.maxScore = Math.Max(ua.maxScore, q.totalScore);
		ua.maxChain = Math.Max(ua.maxChain, q.maxChain);
		foreach (string t in new[] { "Score", "Chain" }) {
			FieldInfo best = typeof(u_Audition).GetField(t.ToLower() + "MaxRank");
			int old = (int)best.GetValue(ua), v = (t == "Score") ? q.totalScore : q.maxChain;
			for (int i = 0; i < 4; i++) {
				string k = "CBAS".Substring(i, 1);
				int need = (int)typeof(m_Audition).GetField(t.ToLower() + k).GetValue(ma), rank = (i + 1) * 10;
				if (need <= 0 || v < need) break;
				if (rank <= old) continue;
				best.SetValue(ua, rank);
				if (ap != null) typeof(HttpRecvData_audition_End).GetField("showPrize" + t + k).SetValue(r, p.GivePrize((int)typeof(m_AuditionPrize).GetField(t.ToLower() + "Prize" + k).GetValue(ap)));
			}
		}
		if (q.result == KotodamaSetting.BattleResult.Win && ua.clearedTime == 0) {
			ua.clearedTime = Now;
			FieldInfo f = typeof(u_AuditionStat).GetField("clearedNum" + new[] { "Easy", "Normal", "Hard", "Extra" }[Math.Clamp(ma.difficulty, 1, 4) - 1]);
			f.SetValue(p.d.u_auditionStat, (int)f.GetValue(p.d.u_auditionStat) + 1);
			// 初クリアで開くオーディションと、読めるようになる (並んでいる) ストーリー
			ShowPrize open = new ShowPrize { newAutidionIdArr = Mst<m_Audition>().Where(a => a.needAuditionId == ma.id).Select(a => a.id).ToList(),
				newReadableStoryIdArr = p.d.u_storyArr.Where(s => Mst<m_Story>().Exists(x => x.id == s.storyId && x.charaId == p.user.charaId && x.needAuditionId == ma.id)).Select(s => s.storyId).ToList() };
			if (open.newAutidionIdArr.Count + open.newReadableStoryIdArr.Count > 0) r.showPrizeAudition = new List<ShowPrize> { open };
		}
		// キャラの人気と絆は使ったスタミナ (m_Audition.pointVol) の分
		if (ma.pointKind == (int)KotodamaIconKind.IconKind.Stamina && ma.pointVol > 0) r.showPrizeCommon = new List<ShowPrize> { new ShowPrize { u_chara = p.Grow(ma.pointVol, ma.pointVol) } };
		// リーグ戦の結果はリーグの記録に
		if (ma.showCate == (int)m_Audition.ShowCate.Vs || ma.showCate == (int)m_Audition.ShowCate.VsEvent) LeagueResult(p, q.result);
		return r;
	}
	#endregion

	#region friend
	static List<UserDataSet> Sets(Player p, IEnumerable<Player> list) { return list.Select(o => o.DataSet(p)).ToList(); }
	public static HttpRecvData_friend_List friend_List(Player p, HttpSendData_friend_List q)
	{
		return new HttpRecvData_friend_List { userDataSetArr = Sets(p, p.friends.Select(Player.Find)) };
	}
	public static HttpRecvData_friend_OfferList friend_OfferList(Player p, HttpSendData_friend_OfferList q)
	{
		return new HttpRecvData_friend_OfferList { userDataSetArr = Sets(p, p.offers.Select(Player.Find)) };
	}
	public static HttpRecvData_friend_OfferedList friend_OfferedList(Player p, HttpSendData_friend_OfferedList q)
	{
		return new HttpRecvData_friend_OfferedList { userDataSetArr = Sets(p, p.Others.Where(o => o.offers.Contains(p.user.id))) };
	}
	public static HttpRecvData_friend_Search friend_Search(Player p, HttpSendData_friend_Search q)
	{
		return new HttpRecvData_friend_Search { userDataSetArr = Sets(p, p.Others.Where(o => o.user.productionName.Contains(q.productionName ?? ""))) };
	}
	public static HttpRecvData_friend_Offer friend_Offer(Player p, HttpSendData_friend_Offer q)
	{
		bool ok = Player.Find(q.userId) != null && !p.friends.Contains(q.userId) && p.friends.Count < p.d.u_friend.numMax;
		if (ok) p.offers.Add(q.userId);
		return Check(new HttpRecvData_friend_Offer(), ok);
	}
	public static HttpRecvData_friend_OfferCancel friend_OfferCancel(Player p, HttpSendData_friend_OfferCancel q)
	{
		p.offers.Remove(q.userId);
		return new HttpRecvData_friend_OfferCancel();
	}
	public static HttpRecvData_friend_Agree friend_Agree(Player p, HttpSendData_friend_Agree q)
	{
		Player o = Player.Find(q.userId);
		if (o == null || !o.offers.Remove(p.user.id)) return Check(new HttpRecvData_friend_Agree(), false);
		if (q.agree) {
			p.friends.Add(o.user.id);
			o.friends.Add(p.user.id);
		}
		return new HttpRecvData_friend_Agree();
	}
	public static HttpRecvData_friend_Break friend_Break(Player p, HttpSendData_friend_Break q)
	{
		p.friends.Remove(q.userId);
		Player o = Player.Find(q.userId);
		if (o != null) o.friends.Remove(p.user.id);
		return new HttpRecvData_friend_Break();
	}
	#endregion

	#region home
	/// <summary>ログインボーナス (JSTの日付が変わって最初の呼び出しで日数を進める。無ければ u_loginBonusArr は null) と未読数</summary>
	public static HttpRecvData_home_Regular home_Regular(Player p, HttpSendData_home_Regular q)
	{
		List<u_LoginBonus> got = new List<u_LoginBonus>();
		foreach (m_LoginBonus mb in Mst<m_LoginBonus>()) {
			u_LoginBonus ub = p.d.u_loginBonusArr.Find(x => x.loginBonusId == mb.id);
			if (ub == null) p.d.u_loginBonusArr.Add(ub = new u_LoginBonus { loginBonusId = mb.id });
			int days = Mst<m_LoginBonusPrize>().Count(x => x.loginBonusId == mb.id);
			if (days == 0 || (ub.time != 0 && Jst(ub.time, "yyyyMMdd") == Jst(Now, "yyyyMMdd"))) continue;
			ub.totalDay = ub.totalDay % days + 1;
			ub.time = Now;
			got.Add(ub);
		}
		HttpRecvData_home_Regular r = new HttpRecvData_home_Regular { u_loginBonusArr = got.Count == 0 ? null : got,
			friendOfferNum = p.Others.Count(o => o.offers.Contains(p.user.id)) };
		Counts(p, r);
		r.friendOfferNew = r.friendOfferNum > 0;
		r.u_homeParameterArr = new List<u_HomeParameter> { new u_HomeParameter { reportNew = r.reportNew, reportNum = r.reportNum, presentNum = r.presentNum,
			friendOfferNew = r.friendOfferNew, friendOfferNum = r.friendOfferNum } };
		return r;
	}
	#endregion

	#region league
	static u_LeagueRanking Ranking(Player o)
	{
		int n = Player.byId.Values.OrderByDescending(x => x.d.u_league.pointTotal).ToList().IndexOf(o) + 1;
		return new u_LeagueRanking { ranking = n, showRanking = n };
	}
	public static HttpRecvData_league_EnemyList league_EnemyList(Player p, HttpSendData_league_EnemyList q)
	{
		return new HttpRecvData_league_EnemyList { u_leagueEnemyMinUserDataSetArr = p.Others.Take(10)
			.Select(o => new u_LeagueEnemyMinUserDataSet { u_user = o.Public, u_chara = o.chara, u_serif = o.Leader, u_league = o.d.u_league }).ToList() };
	}
	public static HttpRecvData_league_BattleStart league_BattleStart(Player p, HttpSendData_league_BattleStart q)
	{
		p.chara.pvpBpMaxTime = Math.Max(p.chara.pvpBpMaxTime, Now) + Mst<m_GeneralSetting>()[0].pvpBpRecoverTime;
		return new HttpRecvData_league_BattleStart();
	}
	/// <summary>勝敗を数える (勝ちは1ポイント)</summary>
	static void LeagueResult(Player p, KotodamaSetting.BattleResult result)
	{
		u_League ul = p.d.u_league;
		int win = result == KotodamaSetting.BattleResult.Win ? 1 : 0;
		ul.winNumTotal += win;
		ul.loseNumTotal += 1 - win;
		ul.pointTotal += win; ul.pointWeek1 += win; ul.pointDay1 += win;
		ul.lastBattleTime = Now;
	}
	public static HttpRecvData_league_BattleEnd league_BattleEnd(Player p, HttpSendData_league_BattleEnd q)
	{
		LeagueResult(p, q.result);
		return new HttpRecvData_league_BattleEnd { result = q.result };
	}
	public static HttpRecvData_league_Ranking league_Ranking(Player p, HttpSendData_league_Ranking q)
	{
		List<u_LeagueRankingMinUserDataSet> all = Player.byId.Values.OrderByDescending(o => o.d.u_league.pointTotal)
			.Select(o => new u_LeagueRankingMinUserDataSet { u_user = o.Public, u_chara = o.chara, u_serif = o.Leader, u_league = o.d.u_league, u_leagueRanking = Ranking(o) }).ToList();
		int me = Ranking(p).ranking;
		HttpRecvData_league_Ranking r = new HttpRecvData_league_Ranking { forEvent = q.forEvent, u_leagueRankingTopMinUserDataSetArr = all.Take(10).ToList(),
			u_leagueRankingMeMinUserDataSetArr = all.Skip(Math.Max(0, me - 5)).Take(10).ToList(), rankingTime = Now, rankingTimeEvent = Now };
		r.u_leagueRankingMinUserDataSetArr = r.u_leagueRankingTopMinUserDataSetArr;
		p.d.u_leagueMyRanking.showRankingNormal = me;
		return r;
	}
	public static HttpRecvData_league_Top league_Top(Player p, HttpSendData_league_Top q)
	{
		p.d.u_leagueMyRanking.showRankingNormal = Ranking(p).ranking;
		return new HttpRecvData_league_Top { rankingTime = Now, rankingTimeEvent = Now };
	}
	#endregion

	#region lesson, manager, purchase
	public static HttpRecvData_lesson_Attend lesson_Attend(Player p, HttpSendData_lesson_Attend q)
	{
		u_Lesson ul = p.d.u_lessonArr.Find(x => x.lessonId == q.lessonId);
		if (ul == null) p.d.u_lessonArr.Add(ul = new u_Lesson { lessonId = q.lessonId });
		ul.num += q.num;
		return new HttpRecvData_lesson_Attend { resourceType = q.resourceType, u_lesson = ul };
	}
	public static HttpRecvData_manager_Edit manager_Edit(Player p, HttpSendData_manager_Edit q)
	{
		HttpRecvData_manager_Edit r = new HttpRecvData_manager_Edit { ngName = string.IsNullOrWhiteSpace(q.name), name = q.name, introduction = q.introduction };
		if (r.ngName) return Check(r, false);
		p.user.name = q.name;
		p.user.introduction = q.introduction;
		return r;
	}
	public static HttpRecvData_purchase_AgeSelect purchase_AgeSelect(Player p, HttpSendData_purchase_AgeSelect q)
	{
		p.user.age = q.age;
		return new HttpRecvData_purchase_AgeSelect { age = q.age };
	}
	// 課金: このサーバはストアの領収書を確かめられないので、いつも断る
	public static HttpRecvData_purchase_PurchaseAndroid purchase_PurchaseAndroid(Player p, HttpSendData_purchase_PurchaseAndroid q) { return Check(new HttpRecvData_purchase_PurchaseAndroid(), false); }
	#endregion

	#region report (レポート・プレゼントボックス)
	static List<u_Prize> Prizes(Player p, int cate) { return p.d.u_prizeArr.FindAll(x => x.cate == cate); }
	/// <summary>返信にある reportNew / reportNum / presentNum を入れる</summary>
	static void Counts(Player p, object r)
	{
		Func<int, int> open = cate => p.d.u_prizeArr.Count(x => x.cate == cate && x.state != (int)u_Prize.State.Received);
		Dictionary<string, object> v = new Dictionary<string, object> {
			{ "reportNew", p.d.u_prizeArr.Exists(x => x.cate == (int)u_Prize.Cate.Report && x.state == (int)u_Prize.State.Registerd) },
			{ "reportNum", open((int)u_Prize.Cate.Report) }, { "presentNum", open((int)u_Prize.Cate.Present) } };
		foreach (FieldInfo f in r.GetType().GetFields().Where(f => v.ContainsKey(f.Name))) f.SetValue(r, v[f.Name]);
	}
	public static HttpRecvData_report_List report_List(Player p, HttpSendData_report_List q)
	{
		HttpRecvData_report_List r = new HttpRecvData_report_List { u_prizeShowArr = Prizes(p, q.cate) };
		Counts(p, r);
		foreach (u_Prize up in r.u_prizeShowArr.Where(x => x.state == (int)u_Prize.State.Registerd)) up.state = (int)u_Prize.State.Looked;
		return r;
	}
	public static HttpRecvData_report_Receive report_Receive(Player p, HttpSendData_report_Receive q)
	{
		HttpRecvData_report_Receive r = new HttpRecvData_report_Receive { showPrizeArr = new List<ShowPrize>() };
		foreach (int id in q.u_prizeIdArr) {
			u_Prize up = Prizes(p, q.cate).Find(x => x.id == id && x.state != (int)u_Prize.State.Received);
			if (up == null) {
				r.notReceived = true;
				continue;
			}
			r.showPrizeArr.Add(p.Give(up.kind, up.prm1, up.prm2));
			up.state = (int)u_Prize.State.Received;
			up.getTime = Now;
		}
		Counts(p, r);
		return r;
	}
	public static HttpRecvData_report_Delete report_Delete(Player p, HttpSendData_report_Delete q)
	{
		p.d.u_prizeArr.RemoveAll(x => x.cate == q.cate && x.state == (int)u_Prize.State.Received);
		HttpRecvData_report_Delete r = new HttpRecvData_report_Delete { u_prizeShowArr = Prizes(p, q.cate) };
		Counts(p, r);
		return r;
	}
	#endregion

	#region serial
	/// <summary>
	/// シリアルコード (data/server.json) を使う: 止めたコードは SerialBlocking、知らないコードは SerialNotExist、使ったコードは SerialUsed、
	/// 同じキャンペーン (m_SerialCate) を別のコードで使っていれば SerialDuplicate
	/// </summary>
	public static HttpRecvData_serial_Use serial_Use(Player p, HttpSendData_serial_Use q)
	{
		int cate;
		if (ServerConf.conf.blockedSerialCodes.Contains(q.serialCode)) return Check(new HttpRecvData_serial_Use(), false, RCode.SerialBlocking);
		if (!ServerConf.conf.serialCodes.TryGetValue(q.serialCode ?? "", out cate)) return Check(new HttpRecvData_serial_Use(), false, RCode.SerialNotExist);
		if (p.serials.Contains(q.serialCode)) return Check(new HttpRecvData_serial_Use { serialCateId = cate }, false, RCode.SerialUsed);
		if (p.d.u_serialCodeArr.Exists(x => x.serialCateId == cate)) return Check(new HttpRecvData_serial_Use { serialCateId = cate }, false, RCode.SerialDuplicate);
		p.serials.Add(q.serialCode);
		u_SerialCode sc = new u_SerialCode { serialCateId = cate, regTime = Now };
		p.d.u_serialCodeArr.Add(sc);
		return new HttpRecvData_serial_Use { serialCateId = cate, u_serialCode = sc };
	}
	#endregion

	#region serif (カード)
	public static HttpRecvData_serif_Deck serif_Deck(Player p, HttpSendData_serif_Deck q)
	{
		Dictionary<string, List<int>> dict = q.serifIdListDict ?? new Dictionary<string, List<int>> { { q.deckNo.ToString(), q.serifIdList } };
		foreach (KeyValuePair<string, List<int>> dk in dict) {
			int no = int.Parse(dk.Key);
			p.d.u_deckArr.RemoveAll(x => x.charaId == p.user.charaId && x.no == no);
			p.d.u_deckArr.AddRange((dk.Value ?? new List<int>()).Select(id => new u_Deck { charaId = p.user.charaId, no = no, serifId = id }));
		}
		return new HttpRecvData_serif_Deck { deckNo = q.deckNo, serifIdList = q.serifIdList, serifIdListDict = q.serifIdListDict, defDeckNo = q.defDeckNo };
	}
	/// <summary>カードを手放してマネー (basePrice、レベルごとに serifDisposeMoneyCoef/1000 倍を加算) かクリスタル (m_SerifCrystalNum.num × レベル / 1000) に</summary>
	public static HttpRecvData_serif_Dispose serif_Dispose(Player p, HttpSendData_serif_Dispose q)
	{
		int coef = Mst<m_GeneralSetting>()[0].serifDisposeMoneyCoef, gain = 0;
		foreach (u_Serif us in p.d.u_serifArr.Where(x => q.serifIdList.Contains(x.serifId))) {
			m_Serif ms = Mst<m_Serif>().Find(x => x.id == us.serifId);
			m_SerifCrystalNum cn = Mst<m_SerifCrystalNum>().Find(x => x.rarity == ms.rarity);
			gain += (q.type == u_Serif.DisposeType.Money) ? ms.basePrice + ms.basePrice * coef * (us.lv - 1) / 1000 : (cn == null ? 0 : cn.num * us.lv / 1000);
		}
		p.d.u_serifArr.RemoveAll(x => q.serifIdList.Contains(x.serifId));
		p.Point((int)(q.type == u_Serif.DisposeType.Money ? KotodamaIconKind.IconKind.Money : KotodamaIconKind.IconKind.Crystal)).vol += gain;
		return new HttpRecvData_serif_Dispose { serifIdList = q.serifIdList, type = q.type };
	}
	#endregion

	#region shop
	/// <summary>
	/// 販売期間外・売り切れ (日・月・生涯の購入数)・アイテムの所持数上限・残高不足は断る。代金 (確認ウィンドウと同じ: resourceVol に、
	/// 賞品セット先頭のカード・衣装の所持レベルまでの m_ShopPriceReviDress.addVol) を取り、賞品セットを渡し、購入数を数える
	/// </summary>
	public static HttpRecvData_shop_Buy shop_Buy(Player p, HttpSendData_shop_Buy q)
	{
		m_ShopLineup ml = Mst<m_ShopLineup>().Find(x => x.id == q.shopLineupId);
		HttpRecvData_shop_Buy r = new HttpRecvData_shop_Buy { shopLineupId = q.shopLineupId, pointKind = ml.resourceKind };
		if ((ml.fromTime != 0 && Now < ml.fromTime) || (ml.toTime != 0 && ml.toTime <= Now)) return Check(r, false, RCode.OutOfPeriod);
		u_Shop us = p.d.u_shopArr.Find(x => x.shopLineupId == ml.id) ?? new u_Shop();
		List<u_ShopBuyNum> nums = new List<u_ShopBuyNum>();
		int[] max = { ml.maxInDay, ml.maxInMonth, ml.maxInLifetime };
		string[] period = { "yyyyMMdd", "yyyyMM", "'all'" };
		u_ShopBuyNum.Term[] terms = { u_ShopBuyNum.Term.Day, u_ShopBuyNum.Term.Month, u_ShopBuyNum.Term.Lifetime };
		for (int i = 0; i < 3; i++) {
			if (max[i] == 0) continue;
			u_ShopBuyNum bn = p.d.u_shopBuyNumArr.Find(x => x.shopLineupId == ml.id && x.term == (int)terms[i]);
			if (bn == null) p.d.u_shopBuyNumArr.Add(bn = new u_ShopBuyNum { shopLineupId = ml.id, term = (int)terms[i] });
			if (Jst(us.latestTime, period[i]) != Jst(Now, period[i])) bn.num = 0;
			if (bn.num >= max[i]) return Check(r, false);
			nums.Add(bn);
		}
		int cap = Mst<m_GeneralSetting>()[0].maxItemNum;
		if (Player.PrizeSet(ml.prizeSetId).Any(mp => mp.kind == (int)KotodamaIconKind.IconKind.Item && (p.d.u_itemArr.Find(x => x.itemId == mp.prm1)?.num ?? 0) + mp.prm2 > cap)) return Check(r, false);
		m_Prize first = Player.PrizeSet(ml.prizeSetId).FirstOrDefault();
		int lv = first == null ? 0 : first.kind == (int)KotodamaIconKind.IconKind.Serif ? (p.d.u_serifArr.Find(x => x.serifId == first.prm1)?.lv ?? 0)
			: first.kind == (int)KotodamaIconKind.IconKind.Dress ? (p.d.u_dressArr.Find(x => x.dressId == first.prm1)?.lv ?? 0) : 0;
		m_ShopPriceReviDress rv = ml.shopPriceReviNo > 0 ? Mst<m_ShopPriceReviDress>().LastOrDefault(x => x.no == ml.shopPriceReviNo && x.lv <= lv) : null;
		if (!p.Pay(ml.resourceKind, ml.resourceVol + (rv == null ? 0 : rv.addVol))) return Check(r, false);
		foreach (u_ShopBuyNum bn in nums) bn.num++;
		us = Shop(p, ml.id);
		us.latestTime = Now;
		r.u_shop = us;
		r.u_shopBuyNumArr = nums;
		r.showPrizeBuy = p.GiveSet(ml.prizeSetId);
		return r;
	}
	static u_Shop Shop(Player p, int id)
	{
		u_Shop us = p.d.u_shopArr.Find(x => x.shopLineupId == id);
		if (us == null) p.d.u_shopArr.Add(us = new u_Shop { shopLineupId = id });
		return us;
	}
	public static HttpRecvData_shop_Look shop_Look(Player p, HttpSendData_shop_Look q)
	{
		foreach (int id in q.shopLineupIdArr) Shop(p, id).isNew = false;
		return new HttpRecvData_shop_Look { shopLineupIdArr = q.shopLineupIdArr };
	}
	#endregion

	#region story
	public static HttpRecvData_story_Clear story_Clear(Player p, HttpSendData_story_Clear q)
	{
		u_Story st = p.d.u_storyArr.Find(x => x.storyId == q.storyId);
		if (st == null) p.d.u_storyArr.Add(st = new u_Story { storyId = q.storyId, showableTime = Now, readableTime = Now });
		HttpRecvData_story_Clear r = new HttpRecvData_story_Clear { storyId = q.storyId, u_story = st, u_workId = q.u_workId };
		if (st.clearedTime != 0) return r;
		st.clearedTime = Now;
		// このクリアで解放されるストーリーが未読で並ぶ
		p.ReleaseStories(s => s.needStoryId == q.storyId);
		return r;
	}
	public static HttpRecvData_story_ClearedList story_ClearedList(Player p, HttpSendData_story_ClearedList q)
	{
		Func<int, List<int>> of = c => p.d.u_storyArr.Where(x => x.clearedTime != 0 && Mst<m_Story>().Exists(s => s.id == x.storyId && s.charaId == c)).Select(x => x.storyId).ToList();
		return new HttpRecvData_story_ClearedList { chara1 = of(1), chara2 = of(2), chara3 = of(3) };
	}
	#endregion

	#region work (オシゴト: 所要秒数・報酬・休憩イベントは server.json の works)
	static u_Work Work(Player p, int id) { return p.d.u_workArr.Find(x => x.id == id); }
	static WorkConf Conf(int work_id) { return ServerConf.conf.works[work_id.ToString()]; }
	/// <summary>スタミナを使い、所要秒数の後を終了時刻に、始めた回数を数える</summary>
	public static HttpRecvData_work_Start work_Start(Player p, HttpSendData_work_Start q)
	{
		if (!p.Pay((int)KotodamaIconKind.IconKind.Stamina, Mst<m_Work>().Find(x => x.id == q.workId).stamina)) return Check(new HttpRecvData_work_Start(), false);
		u_Work w = new u_Work { id = Player.NewId, charaId = p.user.charaId, workId = q.workId, endTime = Now + Conf(q.workId).seconds, state = u_Work.State.Working };
		p.d.u_workArr.Add(w);
		u_WorkState ws = p.d.u_workStateArr.Find(x => x.charaId == w.charaId && x.workId == w.workId);
		if (ws == null) p.d.u_workStateArr.Add(ws = new u_WorkState { charaId = w.charaId, workId = w.workId });
		ws.startCount++;
		return new HttpRecvData_work_Start { resourceKind = (int)KotodamaIconKind.IconKind.Stamina, u_work = w, u_workState = ws };
	}
	/// <summary>終わったお仕事の報酬を渡す。休憩イベントのあるお仕事はそのストーリーへ、他は完了</summary>
	public static HttpRecvData_work_End work_End(Player p, HttpSendData_work_End q)
	{
		u_Work w = Work(p, q.u_workId);
		if (w == null) return Check(new HttpRecvData_work_End(), false);
		WorkConf wc = Conf(w.workId);
		w.storyId = wc.storyId;
		w.state = wc.storyId != 0 ? u_Work.State.DuringEvent : u_Work.State.AllEnd;
		return new HttpRecvData_work_End { u_work = w, showPrizeEndState1 = p.GiveSet(wc.prizeSet) };
	}
	public static HttpRecvData_work_Cancel work_Cancel(Player p, HttpSendData_work_Cancel q)
	{
		p.d.u_workArr.RemoveAll(x => x.id == q.u_workId);
		return new HttpRecvData_work_Cancel { u_workId = q.u_workId };
	}
	/// <summary>時短アイテムを1つ使い、選んでいるアイドルの作業中のお仕事をいま終わらせる</summary>
	public static HttpRecvData_work_TimeShortening work_TimeShortening(Player p, HttpSendData_work_TimeShortening q)
	{
		if (!UseItem(p, q.itemId)) return Check(new HttpRecvData_work_TimeShortening(), false);
		foreach (u_Work w in p.d.u_workArr.Where(x => x.charaId == p.user.charaId && x.state == u_Work.State.Working)) w.endTime = Math.Min(w.endTime, Now);
		return new HttpRecvData_work_TimeShortening();
	}
	public static HttpRecvData_work_UpScheduleLimit work_UpScheduleLimit(Player p, HttpSendData_work_UpScheduleLimit q)
	{
		if (!p.Pay((int)KotodamaIconKind.IconKind.Coin, Mst<m_GeneralSetting>()[0].scheduleLimitUpPrice)) return Check(new HttpRecvData_work_UpScheduleLimit(), false);
		return new HttpRecvData_work_UpScheduleLimit { newLimit = ++p.user.scheduleLimit };
	}
	/// <summary>ミニゲーム (m_Audition) のポイントを使う</summary>
	public static HttpRecvData_work_StartMiniGame work_StartMiniGame(Player p, HttpSendData_work_StartMiniGame q)
	{
		m_Audition ma = Mst<m_Audition>().Find(x => x.id == q.gameId);
		if (Work(p, q.u_workId) == null || ma == null || !p.Pay(ma.pointKind, ma.pointVol)) return Check(new HttpRecvData_work_StartMiniGame(), false);
		return new HttpRecvData_work_StartMiniGame { u_workId = q.u_workId, gameId = q.gameId, pointKind = ma.pointKind };
	}
	/// <summary>ミニゲームに失敗しなければ、お仕事の残り時間をなくす (短縮した秒数を返す)</summary>
	public static HttpRecvData_work_EndMiniGame work_EndMiniGame(Player p, HttpSendData_work_EndMiniGame q)
	{
		u_Work w = Work(p, q.u_workId);
		if (w == null) return Check(new HttpRecvData_work_EndMiniGame(), false);
		HttpRecvData_work_EndMiniGame r = new HttpRecvData_work_EndMiniGame { u_workId = q.u_workId, gameId = q.gameId, result = q.result, u_workArr = new List<u_Work> { w } };
		if (q.result != HttpSendData_work_EndMiniGame.Result.Failure && w.endTime > Now) {
			r.showPrizeWorkShortenTime = new List<ShowPrize> { new ShowPrize { workId = w.workId, workShortenTime = w.endTime - Now } };
			w.endTime = Now;
		}
		return r;
	}
	#endregion
}
