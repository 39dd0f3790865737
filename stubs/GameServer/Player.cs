// Stand-in for the game's server: one user's records, kept in memory for the process's life.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LitJson;

/// <summary>サーバだけの設定 (data/server.json)</summary>
class ServerConf
{
	public int newUserPrizeSet;		// 登録時に渡す m_PrizeSet.no
	public int newUserPresentSet;	// 登録時にプレゼントボックスへ入れる m_PrizeSet.no
	public int newUserReportSet;	// 登録時にレポートへ入れる m_PrizeSet.no
	public int newUserTutoProgress;	// 登録時のチュートリアル進行 (m_GeneralSetting.tutoEndProgNo なら案内の済んだユーザ)
	public int friendMax;
	public int newCharaStatusPoint;	// 新しいキャラが割り振れるステータスポイント
	public Dictionary<string, int> serialCodes;	// シリアルコード -> m_SerialCate.id
	public List<string> blockedSerialCodes;	// 止めたシリアルコード
	public string[] mainte;		// メンテナンス中ならそのお知らせ [0]:お知らせ [1]:メンテ時間 [2]:備考 (null: 受け付ける)
	public string minAppVer;	// これより古いアプリには OldVerApp
	public int mstTime;			// マスタの時刻 (0: data/m_*.json の一番新しい更新時刻)。これより古いマスタの端末には OldVerMst

	public Dictionary<string, WorkConf> works;	// m_Work.id -> お仕事の中身

	static ServerConf loaded;
	static DateTime loadedTime;
	/// <summary>ファイルが変わればその次の通信から読み直す (動いているサーバのスイッチ)</summary>
	public static ServerConf conf
	{
		get {
			string file = Path.Combine(AppContext.BaseDirectory, "data", "server.json");
			if (loaded == null || File.GetLastWriteTimeUtc(file) != loadedTime) {
				loadedTime = File.GetLastWriteTimeUtc(file);
				loaded = JsonMapper.ToObject<ServerConf>(File.ReadAllText(file));
			}
			return loaded;
		}
	}
}

/// <summary>お仕事の所要秒数、終わったときの報酬 (m_PrizeSet.no)、その後の休憩イベント (m_Story.id、0: なし)</summary>
class WorkConf
{
	public int seconds, prizeSet, storyId;
}

class Player
{
	public static readonly Dictionary<int, Player> byId = new Dictionary<int, Player>();
	static int seq;

	/// <summary>記録 (data_GetUserData と同じ形)</summary>
	public readonly HttpRecvData_data_GetUserData d = new HttpRecvData_data_GetUserData();
	public readonly HashSet<int> friends = new HashSet<int>(), offers = new HashSet<int>();	// offers: 自分から申請中
	public readonly HashSet<string> serials = new HashSet<string>();

	public u_User user { get { return d.u_user; } }
	public u_Chara chara { get { return d.u_charaArr.Find(c => c.charaId == user.charaId); } }
	public static int NewId { get { return ++seq; } }
	static m_GeneralSetting gs { get { return Program.Mst<m_GeneralSetting>()[0]; } }

	public Player(string name, string production_name, int chara_id)
	{
		foreach (FieldInfo f in typeof(HttpRecvData_data_GetUserData).GetFields()) {
			if (f.Name.StartsWith("u_") || f.Name.StartsWith("s_")) f.SetValue(d, Activator.CreateInstance(f.FieldType));
		}
		d.u_user = new u_User { id = 1000 + byId.Count, name = name, productionName = production_name, introduction = "", charaId = chara_id, scheduleLimit = 1, tutoProgress = ServerConf.conf.newUserTutoProgress,
			ky = Guid.NewGuid().ToString("N"), iv = Guid.NewGuid().ToString("N"), regTime = Program.Now };
		d.u_invite.code = Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper();
		d.u_friend.numMax = ServerConf.conf.friendMax;
		d.u_league.leagueClass = 1;
		d.s_leagueSwitch = new s_LeagueSwitch { daySwitchNo = 1, weekSwitchNo = 1 };
		byId[user.id] = this;
		AddChara(chara_id);
		GiveSet(ServerConf.conf.newUserPrizeSet);
		// プレゼントボックス (理由1: 登録のお祝い) とレポート (理由2)
		foreach (u_Prize.Cate cate in new[] { u_Prize.Cate.Present, u_Prize.Cate.Report }) {
			foreach (m_Prize mp in PrizeSet(cate == u_Prize.Cate.Present ? ServerConf.conf.newUserPresentSet : ServerConf.conf.newUserReportSet)) {
				d.u_prizeArr.Add(new u_Prize { prizeExist = true, id = NewId, cate = (int)cate, kind = mp.kind, prm1 = mp.prm1, prm2 = mp.prm2,
					prizeCauseId = cate == u_Prize.Cate.Present ? 1 : 2, state = (int)u_Prize.State.Registerd, regTime = Program.Now });
			}
		}
	}

	public static Player Find(string production_name) { return byId.Values.FirstOrDefault(o => o.user.productionName == production_name); }
	public static Player Find(int id) { Player o; return byId.TryGetValue(id, out o) ? o : null; }
	public IEnumerable<Player> Others { get { return byId.Values.Where(o => o != this).OrderBy(o => friends.Contains(o.user.id) ? 0 : 1); } }

	/// <summary>キャラを加える (レベル1、初期衣装の服と初期デッキのカードも)</summary>
	public u_Chara AddChara(int chara_id)
	{
		m_Chara mc = Program.Mst<m_Chara>().Find(c => c.id == chara_id);
		u_Chara uc = new u_Chara { charaId = chara_id, lv = 1, relashipLv = 1, maxStamina = Program.Mst<m_CharaLv>().Find(l => l.id == 1).maxStamina,
			staminaMaxTime = Program.Now, bpMaxTime = Program.Now, pvpBpMaxTime = Program.Now, regTime = Program.Now, lastPlayTime = Program.Now,
			statusPoint = ServerConf.conf.newCharaStatusPoint };
		d.u_charaArr.Add(uc);
		// 前提の無いストーリーは最初から未読で並ぶ
		ReleaseStories(s => s.charaId == chara_id && s.needStoryId == 0);
		m_Coordi co = Program.Mst<m_Coordi>().Find(c => c.id == mc.coordiId);
		foreach (FieldInfo f in typeof(m_Coordi).GetFields().Where(f => f.Name.EndsWith("DressId") && (int)f.GetValue(co) != 0)) {
			Give((int)KotodamaIconKind.IconKind.Dress, (int)f.GetValue(co), 0);
		}
		string[] deck = Program.Mst<m_Deck>().Find(x => x.id == mc.deckId).serifDeck.Split(';');
		for (int i = 0; i + 1 < deck.Length; i += 2) {
			Give((int)KotodamaIconKind.IconKind.Serif, int.Parse(deck[i]), int.Parse(deck[i + 1]));
			// 初期デッキはどのデッキ番号にも保存済み
			for (int no = 1; no <= gs.deckNum; no++) d.u_deckArr.Add(new u_Deck { charaId = chara_id, no = no, serifId = int.Parse(deck[i]) });
		}
		return uc;
	}

	/// <summary>合うストーリーで並んでいないものを未読で並べる</summary>
	public void ReleaseStories(Func<m_Story, bool> which)
	{
		d.u_storyArr.AddRange(Program.Mst<m_Story>().Where(s => which(s) && !d.u_storyArr.Exists(x => x.storyId == s.id))
			.Select(s => new u_Story { storyId = s.id, showableTime = Program.Now, readableTime = Program.Now }).ToList());
	}

	/// <summary>
	/// 選択中キャラに人気 (経験値) と絆を足し、累計の m_CharaLv.nextFunNum / m_RerashipLv.exp に届いたらレベルを上げる
	/// (絆はそのキャラレベルの maxRelashipLv まで)。返すのは変化した分 (報酬表示の u_chara)
	/// </summary>
	public u_Chara Grow(int fan, int bond)
	{
		u_Chara c = chara, up = new u_Chara { charaId = c.charaId, fan = fan, relashipExp = bond };
		List<m_CharaLv> lvs = Program.Mst<m_CharaLv>();
		List<m_RerashipLv> bonds = Program.Mst<m_RerashipLv>();
		c.fan += fan;
		c.relashipExp += bond;
		for (m_CharaLv l; (l = lvs.Find(x => x.id == c.lv)).nextFunNum > 0 && c.fan >= l.nextFunNum && lvs.Exists(x => x.id == c.lv + 1); up.lv++) c.lv++;
		m_CharaLv now = lvs.Find(x => x.id == c.lv);
		up.maxStamina = now.maxStamina - c.maxStamina;
		c.maxStamina = now.maxStamina;
		for (m_RerashipLv b; c.relashipLv < now.maxRelashipLv && (b = bonds.Find(x => x.id == c.relashipLv)) != null && b.exp > 0 && c.relashipExp >= b.exp; up.relashipLv++) c.relashipLv++;
		return up;
	}

	public u_Point Point(int kind)
	{
		u_Point pt = d.u_pointArr.Find(x => x.kind == kind);
		if (pt == null) d.u_pointArr.Add(pt = new u_Point { kind = kind });
		return pt;
	}

	public u_Item Item(int item_id)
	{
		u_Item it = d.u_itemArr.Find(x => x.itemId == item_id);
		if (it == null) d.u_itemArr.Add(it = new u_Item { itemId = item_id });
		return it;
	}

	/// <summary>支払い (足りなければ何もせず false)。スタミナ・BPは満タン時刻を延ばす</summary>
	public bool Pay(int kind, int vol)
	{
		switch ((KotodamaIconKind.IconKind)kind) {
		case KotodamaIconKind.IconKind.None:
			return true;
		case KotodamaIconKind.IconKind.Coin:
			if (user.freeCoin + user.payCoin < vol) return false;
			int free = Math.Min(user.freeCoin, vol);
			user.freeCoin -= free;
			user.payCoin -= vol - free;
			return true;
		case KotodamaIconKind.IconKind.Stamina:
			if (Held(chara.maxStamina, chara.staminaMaxTime, gs.staminaRecoverTime) < vol) return false;
			chara.staminaMaxTime = Math.Max(chara.staminaMaxTime, Program.Now) + vol * gs.staminaRecoverTime;
			return true;
		case KotodamaIconKind.IconKind.BPoint:
			if (Held(gs.bpMax, chara.bpMaxTime, gs.bpRecoverTime) < vol) return false;
			chara.bpMaxTime = Math.Max(chara.bpMaxTime, Program.Now) + vol * gs.bpRecoverTime;
			return true;
		}
		u_Point pt = Point(kind);
		if (pt.vol < vol) return false;
		pt.vol -= vol;
		return true;
	}

	/// <summary>満タン時刻から今の量 (u_Chara.stamina と同じ: 待つ回復1回ごとに1少ない)</summary>
	static int Held(int max, int full_time, int recover_time)
	{
		return max - (int)Math.Ceiling(Math.Max(full_time - Program.Now, 0) / (double)recover_time);
	}

	/// <summary>報酬を渡す (kind は KotodamaIconKind、prm1 は ID、prm2 は数・レベル)。返すのは獲得・変化した分</summary>
	public ShowPrize Give(int kind, int prm1, int prm2)
	{
		ShowPrize s = new ShowPrize();
		switch ((KotodamaIconKind.IconKind)kind) {
		case KotodamaIconKind.IconKind.Serif:
			u_Serif us = d.u_serifArr.Find(x => x.serifId == prm1);
			if (us == null) d.u_serifArr.Add(us = new u_Serif { serifId = prm1, lv = Math.Max(prm2, 1), regTime = Program.Now, isNew = true });
			us.num++;
			us.getNum++;
			if (us.num > 1) {
				// 持っているカードは枚数が m_SerifGrow.nextSerifNum に届くとレベルが上がる。成長表の最高レベルで届いた枚数は限界突破
				List<m_SerifGrow> grow = Program.Mst<m_SerifGrow>().FindAll(g => g.type == Program.Mst<m_Serif>().Find(x => x.id == prm1).serifGrowType);
				m_SerifGrow now = grow.Find(g => g.lv == us.lv);
				bool reached = now != null && us.num >= now.nextSerifNum;
				us.upLv = (reached && grow.Exists(g => g.lv == us.lv + 1)) ? 1 : 0;
				us.isBreak = (reached && us.upLv == 0) ? 1 : 0;
				us.lv += us.upLv;
			}
			s.u_serifArr = new List<u_Serif> { Copy(us) };
			break;
		case KotodamaIconKind.IconKind.Dress:
			u_Dress ud = d.u_dressArr.Find(x => x.dressId == prm1);
			int up = (ud == null) ? 0 : prm2;
			if (ud == null) d.u_dressArr.Add(ud = new u_Dress { dressId = prm1 });
			ud.lv += up;
			ud.upLv = up;
			s.u_dressArr = new List<u_Dress> { Copy(ud) };
			break;
		case KotodamaIconKind.IconKind.Exp:
			s.u_chara = Grow(prm2, 0);
			break;
		case KotodamaIconKind.IconKind.Item:
			Item(prm1).num += prm2;
			s.u_itemArr = new List<u_Item> { new u_Item { itemId = prm1, num = prm2 } };
			break;
		default:
			if (kind == (int)KotodamaIconKind.IconKind.Coin) user.freeCoin += prm2;
			else Point(kind).vol += prm2;
			s.u_pointArr = new List<u_Point> { new u_Point { kind = kind, vol = prm2 } };
			break;
		}
		return s;
	}

	public static IEnumerable<m_Prize> PrizeSet(int no)
	{
		return Program.Mst<m_PrizeSet>().Where(ps => ps.no == no).Select(ps => Program.Mst<m_Prize>().Find(x => x.id == ps.prizeId));
	}

	/// <summary>m_PrizeSet の報酬を渡す (無ければ null)</summary>
	public List<ShowPrize> GiveSet(int no)
	{
		List<ShowPrize> ret = PrizeSet(no).Select(mp => Give(mp.kind, mp.prm1, mp.prm2)).ToList();
		return ret.Count == 0 ? null : ret;
	}

	/// <summary>m_Prize 1件を渡す (0 は null)</summary>
	public List<ShowPrize> GivePrize(int prize_id)
	{
		m_Prize mp = Program.Mst<m_Prize>().Find(x => x.id == prize_id);
		return mp == null ? null : new List<ShowPrize> { Give(mp.kind, mp.prm1, mp.prm2) };
	}

	/// <summary>返信の u_xxx / u_xxxArr / s_xxx で空のものに今の記録を入れる (u_chara は選択中キャラ)</summary>
	public void Fill(object r)
	{
		d.u_friend.num = friends.Count;
		d.u_friend.offerNum = offers.Count;
		d.u_friend.offeredNum = byId.Values.Count(o => o.offers.Contains(user.id));
		// u_loginBonusArr は home_Regular が今日進んだ分だけ入れる (null ならログインボーナス画面に行かない)
		foreach (FieldInfo f in r.GetType().GetFields().Where(f => f.GetValue(r) == null && f.Name != "u_loginBonusArr")) {
			FieldInfo src = typeof(HttpRecvData_data_GetUserData).GetField(f.Name);
			if (src != null && src.FieldType == f.FieldType) f.SetValue(r, src.GetValue(d));
			else if (f.Name == "u_chara") f.SetValue(r, chara);
		}
	}

	/// <summary>記録の写し (報酬表示用、他人に見せる用)</summary>
	static T Copy<T>(T o) { return (T)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null); }

	/// <summary>他人に見せる u_User (鍵は除く)</summary>
	public u_User Public
	{
		get {
			u_User u = Copy(user);
			u.ky = u.iv = null;
			return u;
		}
	}

	/// <summary>代表カード (デッキ1の先頭、無ければ最初のカード)</summary>
	public u_Serif Leader
	{
		get {
			u_Deck dk = d.u_deckArr.Find(x => x.charaId == user.charaId && x.no == 1);
			return d.u_serifArr.Find(x => dk == null || x.serifId == dk.serifId) ?? d.u_serifArr.FirstOrDefault();
		}
	}

	/// <summary>me から見たこのユーザ (選択中キャラの分)</summary>
	public UserDataSet DataSet(Player me)
	{
		int cid = user.charaId;
		return new UserDataSet {
			u_user = Public, u_chara = chara, u_auditionStat = d.u_auditionStat, u_abilityArr = d.u_abilityArr, u_coordiArr = d.u_coordiArr.FindAll(x => x.charaId == cid),
			u_deckArr = d.u_deckArr.FindAll(x => x.charaId == cid), u_dressArr = d.u_dressArr, u_friend = d.u_friend, u_serifArr = d.u_serifArr,
			friendState = me.friends.Contains(user.id) ? UserDataSet.FriendState.FRIEND : me.offers.Contains(user.id) ? UserDataSet.FriendState.OFFER
				: offers.Contains(me.user.id) ? UserDataSet.FriendState.OFFERED : UserDataSet.FriendState.NO,
		};
	}
}
