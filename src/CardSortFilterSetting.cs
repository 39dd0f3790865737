/*
 * Holds a saved sort mode, sort order, extra deck filter and attribute filters, plus extra sort
 * keys that are not saved. GetCardList starts from the owned cards picked by the extra filter and
 * sorts by the saved mode and order first, then by keys added with the AddSortMode methods.
 * GetCardList2 applies a filter to a given list and sorts it by the added keys only. Both go
 * through SortFilter, which keeps cards matching any selected attribute and chains LINQ orderings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kotodama;
using SortKey = System.Collections.Generic.KeyValuePair<System.Func<Kotodama.Card, int>, CardSortFilterSetting.SortOrder>;

/// <summary>
/// カードの並べ替え・絞り込み設定。画面ごとの設定は名前を付けて保存する
/// </summary>
public class CardSortFilterSetting
{
	public enum SortMode { Power, ScoreCost }
	public enum SortOrder { Asc, Desc }
	public enum FilterMode { AttrRed, AttrGreen, AttrBlue, Terminate }
	/// <summary>
	/// デッキによる絞り込み（全デッキのカード/今のデッキのカード/デッキにないカード/今のデッキにないカード）
	/// </summary>
	public enum ExtraFilterMode { None, AllDeck, NowDeck, OtherDeck, OtherNowDeck }

	const string FILE_HEAD = "csf_";

	// 保存する設定
	public int sortMode;
	public int sortOrder = (int)SortOrder.Desc;
	public int extraFilter;
	public List<int> filterList = new List<int>();		// 絞り込み中のFilterMode（属性はどれかに合えば残す）

	string settingName;
	bool isUserCard;
	List<SortKey> sortList = new List<SortKey>();

	public CardSortFilterSetting() : this(true) { }
	/// <param name="user_card">trueなら自分の所持カードを対象にする（GetCardList）</param>
	public CardSortFilterSetting(bool user_card) { isUserCard = user_card; }

	/// <summary>
	/// 名前の設定を読み込む（なければ初期設定）
	/// </summary>
	public static CardSortFilterSetting Load(string name)
	{
		// A missing file gives null, which falls back to the defaults; the name is set afterwards
		// so Save writes back to the same file.
		CardSortFilterSetting csfs = KotodamaFileManager.readEncFile<CardSortFilterSetting>("data", FILE_HEAD + name);
		if (csfs == null) csfs = new CardSortFilterSetting(true);
		csfs.settingName = name;
		return csfs;
	}
	public void Save() { KotodamaFileManager.writeEncFile(this, "data", FILE_HEAD + settingName); }

	public SortMode GetSort() { return (SortMode)sortMode; }

	public bool IsExtraFilter(ExtraFilterMode mode) { return extraFilter == (int)mode; }
	public void ChangeExtraFilter(ExtraFilterMode mode) { extraFilter = (int)mode; }

	/// <summary>
	/// 並べ替えの条件を追加する（先に追加したものが優先）
	/// </summary>
	public void AddSortMode(SortMode mode, SortOrder order) { sortList.Add(new SortKey(SortValue(mode), order)); }
	/// <summary>
	/// 指定タイプのカードを Asc で前、Desc で後ろにする
	/// </summary>
	public void AddSortModeType(CharaType type, SortOrder order) { sortList.Add(new SortKey(p => p.Ctype == type ? 0 : 1, order)); }
	/// <summary>
	/// 声優本人のカード（バースト時の同キャラ補正）を前にする
	/// </summary>
	public void AddSortModeChara() { sortList.Add(new SortKey(p => p.CardCharaNo == p.ModelCharaNo ? 0 : 1, SortOrder.Asc)); }

	static Func<Card, int> SortValue(SortMode mode)
	{
		if (mode == SortMode.ScoreCost) return p => p.ScoreCost;
		// Power mode sorts by Score.
		return p => p.Score;
	}

	/// <summary>
	/// 絞り込みを解除する
	/// </summary>
	public void ListClear() { filterList.Clear(); }

	/// <summary>
	/// 絞り込みを追加して、指定リストを絞り込み・並べ替えしたものを返す（Terminateは追加なし）
	/// </summary>
	public List<Card> GetCardList2(FilterMode filter, List<Card> card_list)
	{
		// The filter stays in filterList after the call, so it also applies to later lists until
		// ListClear.
		if (filter != FilterMode.Terminate && !filterList.Contains((int)filter)) filterList.Add((int)filter);
		return SortFilter(card_list, sortList);
	}

	/// <summary>
	/// 所持カードを設定どおりに絞り込み・並べ替えしたもの
	/// </summary>
	public List<Card> GetCardList()
	{
		List<SortKey> keys = new List<SortKey>();
		keys.Add(new SortKey(SortValue(GetSort()), (SortOrder)sortOrder));
		keys.AddRange(sortList);
		// With isUserCard false the result is always empty.
		return SortFilter(isUserCard ? ExtraFilterList() : new List<Card>(), keys);
	}

	List<Card> ExtraFilterList()
	{
		CardDeckSet cds = KotodamaCommon.myCardDeck;
		switch ((ExtraFilterMode)extraFilter) {
		case ExtraFilterMode.AllDeck: return cds.AllDeckCardList();
		case ExtraFilterMode.NowDeck: return cds.NowDeckCardList();
		case ExtraFilterMode.OtherDeck: return cds.OtherDeckCardList();
		case ExtraFilterMode.OtherNowDeck: return cds.OtherNowDeckCardList();
		}
		// None, and any value outside the listed modes, returns every owned card.
		return cds.MyCardList;
	}

	List<Card> SortFilter(List<Card> card_list, List<SortKey> keys)
	{
		IEnumerable<Card> list = card_list;
		List<CardBase.Attribute> attrs = new List<CardBase.Attribute>();
		foreach (int f in filterList) {
			// Filter modes up to AttrBlue map to attributes by their offset from Red; other values
			// add no attribute.
			if (f <= (int)FilterMode.AttrBlue) attrs.Add(CardBase.Attribute.Red + f);
		}
		// Selected attributes are combined with OR; with none selected, no card is dropped.
		if (attrs.Count > 0) list = list.Where(p => attrs.Contains(p.Attr));
		if (keys.Count == 0) return list.ToList();
		IOrderedEnumerable<Card> sorted = null;
		foreach (var key in keys) {
			// The first key sets the main order and each later key only breaks ties, for example
			// score descending, then type ascending.
			if (sorted == null) sorted = (key.Value == SortOrder.Asc) ? list.OrderBy(key.Key) : list.OrderByDescending(key.Key);
			else sorted = (key.Value == SortOrder.Asc) ? sorted.ThenBy(key.Key) : sorted.ThenByDescending(key.Key);
		}
		return sorted.ToList();
	}
}
