/*
 * Keeps three in-memory stores keyed by record type: master lists, user records and enemy records.
 * Master lists are read lazily from the data directory as JSON. User and enemy records are filled
 * by reflection from received response objects. store matches each field to a record type by name.
 * It then either replaces that type's whole list or, when KEYS lists a primary key, replaces only
 * records with equal key values and appends the rest. The clock turns the last server time into a
 * running time using a Stopwatch offset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using LitJson;

/// <summary>
/// マスタ・ユーザ・敵ユーザデータの保持とサーバ時刻
/// </summary>
public static class KotodamaDataManager
{
	// レコード型 -> List<レコード型>
	private static Dictionary<Type, IList> mst = new Dictionary<Type, IList>();
	private static Dictionary<Type, IList> user = new Dictionary<Type, IList>();
	private static Dictionary<Type, IList> enemy = new Dictionary<Type, IList>();

	// レコード型ごとの主キー。同じキーの保存済みレコードは受信したもので置き換える (ここに無い型は受信のたびに全置換)
	private static readonly Dictionary<Type, string[]> KEYS = new Dictionary<Type, string[]> {
		{ typeof(u_User), new[] { "id" } },
		{ typeof(u_Chara), new[] { "charaId" } },
		{ typeof(u_Ability), new[] { "dressId", "abilityId" } },
		{ typeof(u_Audition), new[] { "auditionId" } },
		{ typeof(u_ConditionFlag), new[] { "no" } },
		{ typeof(u_Coordi), new[] { "charaId", "no" } },
		{ typeof(u_Deck), new[] { "charaId", "no" } },
		{ typeof(u_Dress), new[] { "dressId" } },
		{ typeof(u_Item), new[] { "itemId" } },
		{ typeof(u_Lesson), new[] { "lessonId" } },
		{ typeof(u_LoginBonus), new[] { "loginBonusId" } },
		{ typeof(u_Point), new[] { "kind" } },
		{ typeof(u_Prize), new[] { "id" } },
		{ typeof(u_SerialCode), new[] { "serialCateId", "regTime" } },
		{ typeof(u_Serif), new[] { "serifId" } },
		{ typeof(u_Shop), new[] { "shopLineupId" } },
		{ typeof(u_ShopBuyNum), new[] { "shopLineupId", "term" } },
		{ typeof(u_Story), new[] { "storyId" } },
		{ typeof(u_Work), new[] { "id" } },
		{ typeof(u_WorkState), new[] { "charaId", "workId" } },
	};

	#region 時刻

	/// <summary>
	/// 0 means no server time has been received yet, and nowTime then falls back to the device
	/// time.
	/// </summary>
	private static int serverTime;
	private static long setTimestamp = Stopwatch.GetTimestamp();

	/// <summary>
	/// サーバ時刻(UNIX時間)。最後に受けたサーバ時刻 + その後の経過秒
	/// </summary>
	public static int nowTime {
		get {
			if (serverTime == 0) return CommonUtil.deviceTime;
			// Example: server time 1000 is set, then 5.7 s of timestamps pass. Integer division by
			// Frequency gives 5, so nowTime is 1005.
			return serverTime + (int)((Stopwatch.GetTimestamp() - setTimestamp) / Stopwatch.Frequency);
		}
		set {
			serverTime = value;
			setTimestamp = Stopwatch.GetTimestamp();
		}
	}

	/// <summary>サーバ時刻を取り直す</summary>
	public static void updateNowTime(Action onFinish)
	{
		SingletonMonoBehaviour<KotodamaHttpServer>.instance.PostWWWTextEmpty<HttpRecvData_data_GetNowTime>(r => { onFinish(); return 0; });
	}

	/// <summary>from &lt;= 現在 &lt; to (0 は制限なし)</summary>
	public static bool CheckNowTime(int from, int to)
	{
		int t = nowTime;
		// Example: from 100, to 0 and now 150 gives true. With to 150 it gives false, because the
		// end is exclusive.
		return (from == 0 || from <= t) && (to == 0 || t < to);
	}

	/// <summary>今日(JST)の0時からの秒数</summary>
	private static int ToDaySec { get { return (int)Kotodama.KotodamaCommon.NowDateTime().TimeOfDay.TotalSeconds; } }

	/// <summary>
	/// 曜日と時間帯の判定。day_of_week は曜日のビット (1:日 2:月 4:火 ... 64:土、0:毎日)、
	/// from_sec/to_sec は JST の0時からの秒 (to_sec 0 は24時)
	/// </summary>
	public static bool CheckToDaySecAndDayOfWeek(int day_of_week, int from_sec, int to_sec)
	{
		// DayOfWeek runs from 0 for Sunday to 6 for Saturday, so Monday tests bit 1 << 1 = 2.
		if (day_of_week != 0 && (day_of_week & (1 << (int)Kotodama.KotodamaCommon.NowDateTime().DayOfWeek)) == 0) return false;
		int sec = ToDaySec;
		// Example: from 3600, to 0 and sec 80000 gives true, because to 0 means the 86400 end of
		// day.
		return from_sec <= sec && sec < (to_sec == 0 ? 86400 : to_sec);
	}

	/// <summary>今日の時間帯の終了時刻(UNIX時間)。曜日も時間帯も制限なしなら0</summary>
	public static int GetTodaySecAndDayOfWeekEndTime(int day_of_week, int from_sec, int to_sec)
	{
		if (day_of_week == 0 && to_sec == 0) return 0;
		// Subtracting seconds since midnight from nowTime gives today's midnight, and the end
		// offset is added to that. Only the both-zero case looks at day_of_week.
		return nowTime - ToDaySec + (to_sec == 0 ? 86400 : to_sec);
	}

	#endregion

	#region マスタ

	/// <summary>
	/// マスタ (data/クラス名 : 行のJSON配列 UTF-8、KotodamaVersionUpが保存)。無ければ空
	/// </summary>
	public static List<T> getMst<T>()
	{
		IList list;
		if (!mst.TryGetValue(typeof(T), out list)) {
			// A null read becomes an empty list that is cached as well, so data written later is
			// seen only after ClearMst.
			byte[] bin = KotodamaFileManager.readBinFile("data", typeof(T).Name);
			// Byte-order mark characters are trimmed from both ends before JSON parsing.
			list = (bin == null) ? new List<T>() : JsonMapper.ToObject<List<T>>(CommonEncoder.bin2utf(bin).Trim('\uFEFF'));
			mst[typeof(T)] = list;
		}
		return (List<T>)list;
	}

	/// <summary>マスタファイル更新時にキャッシュを捨てる</summary>
	public static void ClearMst()
	{
		mst.Clear();
	}

	public static m_GeneralSetting m_general { get { return getMst<m_GeneralSetting>().FirstOrDefault(); } }

	/// <summary>リソース名から (未登録なら bundlePath null の空レコード)</summary>
	public static m_AbVer getAbVer(string asset_path)
	{
		return getMst<m_AbVer>().Where(p => p.assetPath == asset_path).FirstOrDefault() ?? new m_AbVer { assetPath = asset_path };
	}

	/// <summary>バンドルパスから (未登録なら ver 0 の空レコード)</summary>
	public static m_AbVer getAbVerByBundlePath(string bundle_path)
	{
		return getMst<m_AbVer>().Where(p => p.bundlePath == bundle_path).FirstOrDefault() ?? new m_AbVer { bundlePath = bundle_path };
	}

	/// <summary>バンドルパス -> m_AbVer (バンドルごとに1件)</summary>
	public static Dictionary<string, m_AbVer> getBAbVerDict()
	{
		Dictionary<string, m_AbVer> dict = new Dictionary<string, m_AbVer>();
		foreach (m_AbVer ab in getMst<m_AbVer>()) {
			// Records with an empty bundle path are skipped, and a later record with the same path
			// overwrites an earlier one.
			if (!string.IsNullOrEmpty(ab.bundlePath)) dict[ab.bundlePath] = ab;
		}
		return dict;
	}

	#endregion

	#region ユーザ

	public static List<T> getUser<T>() { return get<T>(user); }
	public static List<T> getUserNow<T>() { return get<T>(user); }
	public static List<T> getEnemy<T>() { return get<T>(enemy); }

	private static List<T> get<T>(Dictionary<Type, IList> store)
	{
		IList list;
		if (!store.TryGetValue(typeof(T), out list)) {
			// A type never stored gets an empty list that is kept, so items added to the returned
			// list are seen by later calls.
			store[typeof(T)] = list = new List<T>();
		}
		return (List<T>)list;
	}

	public static u_User u_user { get { return getUser<u_User>().FirstOrDefault(); } }

	/// <summary>選択中キャラ</summary>
	public static u_Chara u_chara { get { return (u_user == null) ? null : getUser<u_Chara>().Where(p => p.charaId == u_user.charaId).FirstOrDefault(); } }

	public static int coin { get { return (u_user == null) ? 0 : u_user.freeCoin + u_user.payCoin; } }
	public static int money { get { return pointVol((int)KotodamaIconKind.IconKind.Money); } }
	public static int crystal { get { return pointVol((int)KotodamaIconKind.IconKind.Crystal); } }
	public static int stamina { get { return (u_chara == null) ? 0 : u_chara.stamina; } }
	public static int bp { get { return (u_chara == null) ? 0 : u_chara.bp; } }
	public static int pvpBp { get { return (u_chara == null) ? 0 : u_chara.pvpBp; } }

	private static int pointVol(int kind)
	{
		u_Point p = getUser<u_Point>().Where(q => q.kind == kind).FirstOrDefault();
		return (p == null) ? 0 : p.vol;
	}

	/// <summary>リーグの日・週ポイントの使用中スロット (1 or 2)</summary>
	public static int leagueDaySwitchNo { get { s_LeagueSwitch s = getUser<s_LeagueSwitch>().FirstOrDefault(); return (s == null) ? 0 : s.daySwitchNo; } }
	public static int leagueWeekSwitchNo { get { s_LeagueSwitch s = getUser<s_LeagueSwitch>().FirstOrDefault(); return (s == null) ? 0 : s.weekSwitchNo; } }

	/// <summary>ユーザデータを取り直す (data_GetUserData)</summary>
	public static void InitForce(Func<HttpRecvData_data_GetUserData, int> onFinish)
	{
		KotodamaHttpAccessor.data_GetUserData(onFinish);
	}

	public static void ClearUser()
	{
		user.Clear();
	}

	/// <summary>
	/// 受信データのうち、名前がレコード型に合うフィールド (u_xxx / u_xxxArr / s_xxx) を型ごとに保存する (KEYS 参照)
	/// </summary>
	public static void SetRecvData(object recv)
	{
		store(recv, user);
	}

	public static void SetEnemyData(UserDataSet data)
	{
		enemy.Clear();
		store(data, enemy);
		// Appended after store, into an enemy store that the Clear above has just emptied.
		getEnemy<UserDataSet.FriendState>().Add(data.friendState);
	}

	private static void store(object src, Dictionary<Type, IList> dst)
	{
		foreach (FieldInfo f in src.GetType().GetFields()) {
			object v = f.GetValue(src);
			// A field counts as a list when its type is generic and implements IList. Its element
			// type is then the record type.
			bool arr = f.FieldType.IsGenericType && typeof(IList).IsAssignableFrom(f.FieldType);
			Type t = arr ? f.FieldType.GetGenericArguments()[0] : f.FieldType;
			// Name rule example: type u_Coordi expects a field named u_coordi, or u_coordiArr for
			// a list, because the third character is lowered. Null values and type names shorter
			// than three characters are skipped.
			if (v == null || t.Name.Length < 3 || f.Name != t.Name.Substring(0, 2) + char.ToLower(t.Name[2]) + t.Name.Substring(3) + (arr ? "Arr" : "")) continue;

			IList cur;
			if (!dst.TryGetValue(t, out cur)) {
				dst[t] = cur = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(t));
			}
			IList add = arr ? (IList)v : new object[] { v };
			// Without keys the stored list is emptied, so the received records become the whole
			// set for that type.
			if (!KEYS.ContainsKey(t)) {
				cur.Clear();
			} else {
				FieldInfo[] key = KEYS[t].Select(k => t.GetField(k)).ToArray();
				foreach (object a in add) {
					for (int i = cur.Count - 1; i >= 0; i--) {
						// Example for u_Coordi: a stored record with charaId 3 and no 1 is removed
						// when a received record has the same values, and the received one is
						// appended below. Values are compared with object.Equals, so boxed ints
						// compare by value.
						if (key.All(k => Equals(k.GetValue(cur[i]), k.GetValue(a)))) cur.RemoveAt(i);
					}
				}
			}
			foreach (object a in add) {
				cur.Add(a);
			}
		}
	}

	#endregion
}
