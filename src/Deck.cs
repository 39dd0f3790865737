/*
 * Builds, saves and auto-composes a card deck held as a dictionary keyed by card id, so a card can
 * appear in a deck only once. A deck is loaded from the user's or enemy's saved u_Deck rows for a
 * chosen deck number; when no rows exist it falls back to the seiyu's base m_Deck master entry, a
 * ';'-separated list of id;level pairs. The auto-composition methods clear the deck and refill it
 * from sorted candidate lists until the deck reaches DECK_CARD_MAX or the candidates run out. The
 * Type3 variants use the nested TypeCountDict to spread the deck evenly across colour attributes
 * and up to three character types. The card order in the dictionary is what SaveServer sends and
 * what UserDeckCheck compares.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UniLinq;
using Kotodama;

public class Deck {
	/// <summary>
	/// Deck number used as the server slot and as the match key against u_Deck rows; 0 means
	/// SaveServer sends nothing.
	/// </summary>
	public int DeckNo;

	public Deck() {
		this.DeckNo = 0;
	}

	public static int DECK_CARD_MIN {					// デッキ最少枚数
		get {
			return 15;
		}
	}
	/// <summary>
	/// Read from the general master data on every access, so the cap follows that data rather than
	/// a constant.
	/// </summary>
	public static int DECK_CARD_MAX {					// デッキ最大枚数
		get {
			return KotodamaDataManager.m_general.deckMaxNum;
		}
	}
	/// <summary>
	/// Keyed by CardId, which is why CardAdd rejects a second card with the same id.
	/// </summary>
	private Dictionary<int, Card> CardDict = new Dictionary<int, Card>();		// カードリスト
	public int DeckCardNum { get { return this.CardDict.Count; } }	// デッキカード数
	/// <summary>
	/// Builds a new list on every access, in the dictionary's key order.
	/// </summary>
	public List<int> CardIds { get { return this.CardDict.Keys.ToList(); } }	// カードリスト
	public List<Card> CardList { get { return this.CardDict.Values.ToList(); } }	// カードリスト
	/// <summary>
	/// Each copy carries only the model character number, card id and level, passed to a fresh
	/// Card.
	/// </summary>
	public List<Card> CardListClone() {
		// コレクションのコピーを作成
		List<Card> new_list = new List<Card>();
		foreach(Card cd in this.CardList) {
			Card new_cd = new Card(cd.ModelCharaNo, cd.CardId, cd.Level);
			new_list.Add(new_cd);
		}
		return new_list;
	}

	/// <summary>
	/// Sends the deck number and the current id list; the callback is handed straight to the HTTP
	/// accessor.
	/// </summary>
	public void SaveServer(Func<HttpRecvData_serif_Deck,int> func) {
		if (this.DeckNo == 0) {
			return;
		}
		KotodamaHttpAccessor.serif_Deck(this.DeckNo, this.CardIds, func);
	}

	/// <summary>
	/// Both checks run before insertion, so a full deck reports false even for a card id that is
	/// not yet present.
	/// </summary>
	public bool CardAdd(Card cd) {
		// カード追加
		if (this.DeckCardNum >= DECK_CARD_MAX)
			return false;		// デッキ満杯
		if (this.CardDict.ContainsKey(cd.CardId))
			return false;		// 重複
		this.CardDict.Add(cd.CardId, cd);
		return true;
	}

	public bool CardSub(int card_id) {
		// カード削除
		if (!this.CardDict.ContainsKey(card_id))
			return false;		// 要素なし
		this.CardDict.Remove(card_id);
		return true;
	}

	public void CardClear() {
		// カードデッキクリア
		this.CardDict.Clear();
	}

	/// <summary>
	/// Clears the deck first, so cards from an earlier load never mix with the new one.
	/// </summary>
	private void DeckSetting(List<Card> all_card, int deck_no, Seiyu seiyu, List<u_Deck> ud_list) {
		// -------------------------------------------
		// ユーザーデッキ構築
		// -------------------------------------------
		DeckNo = deck_no;	// デッキ番号
		CardClear();		// デッキ情報クリア

		// Only rows for this seiyu's character and this deck number with a positive serifId count;
		// rows with serifId 0 or less are treated as empty slots.
		if (ud_list.Any(p => p.charaId == seiyu.CharaNo && p.no == this.DeckNo && p.serifId > 0)) {
			// ユーザーデッキ再構築
			var cd_list = ud_list.Where(p => p.charaId == seiyu.CharaNo && p.no == this.DeckNo && p.serifId > 0);
			foreach(var ud in cd_list) {
				Func<Card, bool> FUNC =
					(p) => {
						return p.CardId == ud.serifId;
					};
				// Looks the card up in the owned list rather than creating it, so the deck holds
				// the same Card objects the caller passed in.
				Card cd = all_card.Where(FUNC).FirstOrDefault();
				if (cd == null) {
					Debug.LogError("ユーザーデッキの再構築に失敗しました。DeckNo=" + this.DeckNo + "/該当カードなし・Card id=" + ud.serifId);
					continue;
				}
				// The result is not checked, so rows past DECK_CARD_MAX or repeated ids are
				// dropped without a log.
				this.CardAdd(cd);
			}
			Debug.Log("ユーザーデッキ構築しました。DeckNo="+this.DeckNo);
		}
		else {
			// ユーザーデッキの記録がない・初期構築
			this.SeiyuInitDeckSetting(all_card, seiyu);
			Debug.LogWarning("ユーザーデッキが存在せず初期情報で構築しました。DeckNo="+this.DeckNo);
		}
	}

	public void UserDeckSetting(List<Card> all_card, int deck_no, Seiyu seiyu) {
		// -------------------------------------------
		// ユーザーデッキ構築
		// -------------------------------------------
		this.DeckSetting(all_card, deck_no, seiyu, KotodamaDataManager.getUser<u_Deck>());
	}

	public void EnemyDeckSetting(List<Card> all_card, int deck_no, Seiyu seiyu) {
		// -------------------------------------------
		// 敵クイズデッキ構築
		// -------------------------------------------
		this.DeckSetting(all_card, deck_no, seiyu, KotodamaDataManager.getEnemy<u_Deck>());
	}

	/// <summary>
	/// Adds cards on top of whatever the deck holds; DeckSetting clears it before calling this.
	/// </summary>
	public void SeiyuInitDeckSetting(List<Card> all_card, Seiyu seiyu) {
		// -------------------------------------------
		// 声優ごとの定番デッキの設定
		//
		// デッキ初期化と構築
		// -------------------------------------------
		// m_DeckからIDを指定して所属カードを呼び出す
		m_Deck mstd = KotodamaDataManager.getMst<m_Deck>().Where(p => p.id == seiyu.BaseDeckId).FirstOrDefault();
		string[] ids;
		// An unknown BaseDeckId falls back to the first m_Deck row so the deck is not left empty.
		if (mstd == null) {
			Debug.LogError("致命的エラー・デッキIDが見つかりません！" + seiyu.BaseDeckId.ToString());
			mstd = KotodamaDataManager.getMst<m_Deck>().FirstOrDefault();		// 先頭を
			ids = mstd.serifDeck.Split(new char[] {';'});				// 声優IDが配列で+1でLvが配列で所属する
		}
		else {
			ids = mstd.serifDeck.Split(new char[] {';'});				// 声優IDが配列で+1でLvが配列で所属する
		}
		// Items alternate id then level, so the loop runs over pairs; with "101;1;102;2" it runs
		// twice, reading ids 101 and 102, and an odd trailing item is ignored.
		for(int i=0; i<ids.Length/2; i++) {
			if (ids.Length <= ((i*2)+1)) {
				Debug.LogError("デッキ情報不整合,IdとLvの数が合いません");
				break;
			}
			// Only the id is used here; the level comes from the owned Card found in all_card.
			int cd_id = int.Parse(ids[i*2]);
			Card cd = all_card.Where(p => p.CardId == cd_id).FirstOrDefault();
			if (cd == null) {
				Debug.LogError("ユーザーデッキの初期化に失敗しました。　初期デッキのカードを未所持です。Card id=" + cd_id);
				continue;
			}
			this.CardAdd(cd);
		}
	}


	/// <summary>
	/// Unlike SeiyuInitDeckSetting, this needs no owned card list: it creates new Card objects from
	/// the master ids and levels, and it applies no size limit.
	/// </summary>
	public static List<Card> mDeckCardList(Seiyu seiyu, int m_deck_id) {
		// m_Deckから指定のデッキ構築データリストを取得する
		List<Card> ret = new List<Card>();
		m_Deck mstd = KotodamaDataManager.getMst<m_Deck>().Where(p => p.id == m_deck_id).FirstOrDefault();
		string[] ids;
		if (mstd == null) {
			Debug.LogError("致命的エラー・デッキIDが見つかりません！" + m_deck_id.ToString());
			mstd = KotodamaDataManager.getMst<m_Deck>().FirstOrDefault();		// 先頭を
			ids = mstd.serifDeck.Split(new char[] {';'});				// 声優IDが配列で+1でLvが配列で所属する
		}
		else {
			ids = mstd.serifDeck.Split(new char[] {';'});				// 声優IDが配列で+1でLvが配列で所属する
		}
		for(int i=0; i<ids.Length/2; i++) {
			if (ids.Length <= ((i*2)+1)) {
				Debug.LogError("デッキ情報不整合,IdとLvの数が合いません");
				break;
			}
			int cd_id = int.Parse(ids[i*2]);
			// Id at the even index, level at the following odd index.
			Card cd = new Card(seiyu.ModelCharaId, cd_id, int.Parse(ids[i*2+1]));
			ret.Add(cd);
		}
		return ret;
	}

	// アイドルタイプの間は単純スコアソート
	public void AutoSetting(List<Card> all_card) {
		// -------------------------------------------
		// 単純なｽｺｱ総合値でのデッキ自動編成
		// -------------------------------------------
		Debug.Log("AutoSetting");
		// Each colour list is sorted by Score descending so every round takes the next-best card
		// of each colour.
		List<Card> red_list = all_card.Where(p => p.Attr == CardBase.Attribute.Red).OrderByDescending(p => p.Score).ToList();
		List<Card> gre_list = all_card.Where(p => p.Attr == CardBase.Attribute.Green).OrderByDescending(p => p.Score).ToList();
		List<Card> blu_list = all_card.Where(p => p.Attr == CardBase.Attribute.Blue).OrderByDescending(p => p.Score).ToList();
		int i=0;
		this.CardClear();
		// One card per colour per round, red then green then blue; a colour that runs out is
		// skipped. Example with 1 red, 3 green and 3 blue: round 0 adds R0, G0, B0; round 1 adds
		// G1, B1.
		do {
			// Stops when every owned card is already in the deck, which covers a collection
			// smaller than the deck cap, including an empty one.
			if (this.DeckCardNum == all_card.Count)
				break;						// 全カードをデッキに登録した
			if (red_list.Count > i) {
				this.CardAdd(red_list[i]);
			}
			if (gre_list.Count > i) {
				this.CardAdd(gre_list[i]);
			}
			if (blu_list.Count > i) {
				this.CardAdd(blu_list[i]);
			}
			i++;
		} while (this.DeckCardNum != Deck.DECK_CARD_MAX);
	}

	public enum DeckDirection {
		None,
		Score,
		Balance,
	}

	/// <summary>
	/// With DeckDirection.None neither branch runs and the deck is left unchanged.
	/// </summary>
	public void AutoSetting2(List<Card> all_card, DeckDirection deck_direction, CharaType type1, CharaType type2) {
		// -------------------------------------------
		// 属性ごとの「Cost-ScoreMAX」な自動編成
		// -------------------------------------------
		if (deck_direction == DeckDirection.Score) {
			this.AutoSettingScore(all_card, type1, type2);
		}
		if (deck_direction == DeckDirection.Balance) {
			this.AutoSettingBalance(all_card, type1, type2);
		}
	}

	/// <summary>
	/// Chosen types are added as sort keys ahead of power, so they order the cards first and power
	/// breaks ties.
	/// </summary>
	private void AutoSettingScore(List<Card> all_card, CharaType type1, CharaType type2) {
		Debug.Log("AutoSettingScore");
		CardSortFilterSetting csfs = new CardSortFilterSetting(false);
		if (type1 != CharaType.None) {
			csfs.AddSortModeType(type1, CardSortFilterSetting.SortOrder.Asc);
		}
		if (type2 != CharaType.None) {
			csfs.AddSortModeType(type2, CardSortFilterSetting.SortOrder.Asc);
		}
		csfs.AddSortMode(CardSortFilterSetting.SortMode.Power, CardSortFilterSetting.SortOrder.Desc);					// パワー順にソートで色分け固定
		// Uses the same round-robin fill as AutoSetting, but per-colour lists come from the
		// sort-filter setting.
		this.AutoSettingFix(csfs, all_card);
	}

	private void AutoSettingBalance(List<Card> all_card, CharaType type1, CharaType type2) {
		Debug.Log("AutoSettingBalance");
		CardSortFilterSetting csfs = new CardSortFilterSetting(false);
		if (type1 != CharaType.None) {
			csfs.AddSortModeType(type1, CardSortFilterSetting.SortOrder.Asc);
		}
		if (type2 != CharaType.None) {
			csfs.AddSortModeType(type2, CardSortFilterSetting.SortOrder.Asc);
		}
		csfs.AddSortMode(CardSortFilterSetting.SortMode.Power, CardSortFilterSetting.SortOrder.Desc);					// パワー順にソートで色分け固定
		csfs.AddSortModeChara();			// リストにキャラがなければなし
		// The same settings object is shared by the three calls; CostBalanceListMake clears it
		// before each use.
		List<Card> red_list = this.CostBalanceListMake(csfs, all_card, CardSortFilterSetting.FilterMode.AttrRed);
		List<Card> gre_list = this.CostBalanceListMake(csfs, all_card, CardSortFilterSetting.FilterMode.AttrGreen);
		List<Card> blu_list = this.CostBalanceListMake(csfs, all_card, CardSortFilterSetting.FilterMode.AttrBlue);

		// 各リストカウントプラスでデッキ編成　投下
		int i=0;
		this.CardClear();
		do {
			if (this.DeckCardNum == all_card.Count)
				break;						// 全カードをデッキに登録した
			if (red_list.Count > i) {
				this.CardAdd(red_list[i]);
			}
			if (gre_list.Count > i) {
				this.CardAdd(gre_list[i]);
			}
			if (blu_list.Count > i) {
				this.CardAdd(blu_list[i]);
			}
			i++;
		} while (this.DeckCardNum != Deck.DECK_CARD_MAX);
	}

	/// <summary>
	/// Returns the cards of one attribute, interleaved across cost groups so that high and low
	/// costs alternate instead of all high-cost cards coming first.
	/// </summary>
	private List<Card> CostBalanceListMake(CardSortFilterSetting csf_s, List<Card> all_card, CardSortFilterSetting.FilterMode attr) {
		List<Card> ret_list = new List<Card>();
		List<List<Card>> set_list = new List<List<Card>>();
		// 降順でコストグループを生成
		var a = all_card.OrderByDescending(p => p.Cost).ToList().GroupBy(p => p.Cost);
		foreach(var cost_list in a)
		{
			// Cleared before each group so the settings object starts from an empty list every
			// time.
			csf_s.ListClear();
			set_list.Add(csf_s.GetCardList2(attr, cost_list.ToList()));
		}
		// 1つずつリストに詰めて返す
		bool addable;
		// Takes the head of each cost group per pass until all groups are empty. Groups cost 9
		// [A,B], cost 5 [C], cost 2 [D,E] give A, C, D, B, E.
		do {
			addable = false;
			foreach(var c_list in set_list) {
				if (c_list.Count > 0) {
					ret_list.Add(c_list[0]);
					c_list.RemoveAt(0);
					addable = true;		// 追加した
				}
			}
		} while(addable);
		return ret_list;
	}

	/// <summary>
	/// Each colour is filtered from the full card list, with ListClear after every call so the next
	/// colour starts clean.
	/// </summary>
	private void AutoSettingFix(CardSortFilterSetting csf_s, List<Card> all_card) {
		// 色分け絞り込んでデッキ編成に
		List<Card> red_list = csf_s.GetCardList2(CardSortFilterSetting.FilterMode.AttrRed, all_card);
		csf_s.ListClear();		// クリアして次へ
		List<Card> gre_list = csf_s.GetCardList2(CardSortFilterSetting.FilterMode.AttrGreen, all_card);
		csf_s.ListClear();
		List<Card> blu_list = csf_s.GetCardList2(CardSortFilterSetting.FilterMode.AttrBlue, all_card);
		csf_s.ListClear();

		// 各リストカウントプラスでデッキ編成　投下
		int i=0;
		this.CardClear();
		do {
			if (this.DeckCardNum == all_card.Count)
				break;						// 全カードをデッキに登録した
			if (red_list.Count > i) {
				this.CardAdd(red_list[i]);
			}
			if (gre_list.Count > i) {
				this.CardAdd(gre_list[i]);
			}
			if (blu_list.Count > i) {
				this.CardAdd(blu_list[i]);
			}
			i++;
		} while (this.DeckCardNum != Deck.DECK_CARD_MAX);
	}

	public void AutoSettingType3(List<Card> all_card, DeckDirection deck_direction, CharaType type1, CharaType type2, CharaType type3) {
		// -------------------------------------------
		// 指定の３タイプを満たすようにデッキを構成する
		// -------------------------------------------
		all_card = all_card.Where(p => p.Rare != CardBase.Rarity.FinishRare).ToList();		// 終了カードは抜く

		// Quotas are computed from the cards left after the rarity filter, so removed cards do not
		// raise any attribute or type limit.
		TypeCountDict tc_dict = new TypeCountDict(all_card, type1, type2, type3);
		if (deck_direction == DeckDirection.Score) {
			this.AutoSettingScoreType3(all_card, tc_dict);
		}
		if (deck_direction == DeckDirection.Balance) {
			this.AutoSettingBalanceType3(all_card, tc_dict);
		}
	}

	/// <summary>
	/// Works on one power-sorted list and lets AutoSettingScoreType3_ATTR pick a card that still
	/// fits the quotas.
	/// </summary>
	private void AutoSettingScoreType3(List<Card> all_card, TypeCountDict tcd) {
		// -------------------------------------------
		// 条件に合わせて自動デッキ編成・単純パワーソートに従う
		// -------------------------------------------
		Debug.Log("AutoSettingScoreType3");
		CardSortFilterSetting csfs = new CardSortFilterSetting(false);
		csfs.AddSortMode(CardSortFilterSetting.SortMode.Power, CardSortFilterSetting.SortOrder.Desc);	// パワー順にソートで色分け固定
		csfs.AddSortModeChara();			// リストにキャラがなければなし
		List<Card> list = csfs.GetCardList2(CardSortFilterSetting.FilterMode.Terminate, all_card);
		csfs.ListClear();		// クリアして次へ

		// 各リストカウントプラスでデッキ編成　投下
		this.CardClear();
		// Each call removes at least one card from the list or empties it, so the loop always
		// ends.
		do {
			if (list.Count == 0)
				break;						// 全カードをデッキに登録した
			this.AutoSettingScoreType3_ATTR(ref list, tcd);
		} while (this.DeckCardNum != Deck.DECK_CARD_MAX);
	}

	// 引数のリストから一つ拾う
	private bool AutoSettingScoreType3_ATTR(ref List<Card> attr_list, TypeCountDict tcd) {
		// The list is changed in place: cards of colours that have reached their quota are dropped
		// for good, and the chosen card is removed.
		if (attr_list.Count > 0) {
			// An attribute with zero quota is already at its limit, so its cards are dropped from
			// the start.
			this.DropCardList(ref attr_list, CardBase.Attribute.Red, tcd);
			this.DropCardList(ref attr_list, CardBase.Attribute.Green, tcd);
			this.DropCardList(ref attr_list, CardBase.Attribute.Blue, tcd);
			// 条件に沿った属性のデッキフルでなければ採用する
			foreach(CharaType type in tcd.GetTargetTypeList()) {
				// Types are tried in quota order; the first listed card of a type still under its
				// quota wins, so list order decides between cards of the same type.
				if (type != CharaType.None) {
					Card cd = null;
					foreach(Card p in attr_list) {
						if (p.Ctype == type) {
							cd = p;
							break;
						}
					}
					if (cd != null) {
						this.AutoSetCardAdd(ref attr_list, cd, tcd);
						return true;
					}
				}
			}
			// ない・リストの上から拾う　ただしタイプMAXMINは無視してしまう　カード足りなくなるので
			if (attr_list.Count > 0) {
				// Fallback taken when no wanted type remains; the type quota is not enforced here,
				// only the colour quota applied by the drops above.
				this.AutoSetCardAdd(ref attr_list, attr_list[0], tcd);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Removes every card of the attribute once its counter reports the limit; below the limit the
	/// list is left as is.
	/// </summary>
	private void DropCardList(ref List<Card> attr_list, CardBase.Attribute attr, TypeCountDict tcd) {
		// 指定属性を属性リストから抜く
		if (tcd.IsAttrLimit(attr)) {
			Debug.Log("tcd.IsAttrLimit=" + attr);
			List<Card> r_list = attr_list.Where(p => p.Attr == attr).ToList();
			foreach(Card cd in r_list) {
				attr_list.Remove(cd);
			}
		}
	}
	/// <summary>
	/// The card is removed from the candidates and both counters are advanced in one step.
	/// </summary>
	private void AutoSetCardAdd(ref List<Card> attr_list, Card cd, TypeCountDict tcd) {
		// 自動構成カードの抜き出し
		Debug.LogWarning("card:attr=" + cd.Attr + "/type=" + cd.Ctype + "/cost=" + cd.Cost);
		// ・差し替え
		this.CardAdd(cd);
		attr_list.Remove(cd);	// リストから削除
		tcd.SetTargetType(cd.Ctype);	// 該当タイプを規定数に近づける
		tcd.SetTargetAttr(cd.Attr);		// 該当属性を規定数に近づける
	}

	/// <summary>
	/// Splits the ScoreCost-sorted cards into cost bands so the deck mixes expensive and cheap
	/// cards.
	/// </summary>
	private void AutoSettingBalanceType3(List<Card> all_card, TypeCountDict tcd) {
		// -------------------------------------------
		// 条件に合わせて自動デッキ編成・バランスソートに従う
		// -------------------------------------------
		Debug.Log("AutoSettingBalance");
		CardSortFilterSetting csfs = new CardSortFilterSetting(false);
		csfs.AddSortMode(CardSortFilterSetting.SortMode.ScoreCost, CardSortFilterSetting.SortOrder.Desc);	// ScoreCost順にソートで色分け固定
		csfs.AddSortModeChara();			// リストにキャラがなければなし
		List<Card> list = csfs.GetCardList2(CardSortFilterSetting.FilterMode.Terminate, all_card);
		csfs.ListClear();		// クリアして次へ

		List<Card> high_list = new List<Card>();
		List<Card> low_list = new List<Card>();
		List<Card> middle_list = new List<Card>();
		// Cost 7 or more is high, 3 or less is low, 4 to 6 is middle.
		foreach(Card p in list) {
			if (p.Cost >= 7){
				high_list.Add(p);
			}
			else if (p.Cost <= 3){
				low_list.Add(p);
			}
			else {
				middle_list.Add(p);
			}
		}

		// 各色リストカウントプラスでデッキ編成　投下
		this.CardClear();
		// Up to three picks from the high band; each pass counts even if the band empties.
		int h_count = 3;		// 7以上のカードを先に3枚突っ込む
		do {
			if (high_list.Count == 0)
				break;						// 全カードをデッキに登録した
			this.AutoSettingScoreType3_ATTR(ref high_list, tcd);
			h_count--;
		} while (h_count > 0);

		int l_count = 3;		// 3.以下のカードも先に3枚突っ込む
		do {
			if (low_list.Count == 0)
				break;						// 全カードをデッキに登録した
			this.AutoSettingScoreType3_ATTR(ref low_list, tcd);
			l_count--;
		} while (l_count > 0);

		// The middle band fills the deck until it is full or the band runs out.
		do {
			if (middle_list.Count == 0)
				break;						// 全カードをデッキに登録した
			this.AutoSettingScoreType3_ATTR(ref middle_list, tcd);
		} while (this.DeckCardNum != Deck.DECK_CARD_MAX);

		// Remaining high cards, followed by remaining low cards, fill any slots left.
		if (this.DeckCardNum != Deck.DECK_CARD_MAX) {
			// こせなかった半端なカードの処理
			high_list.AddRange(low_list);		// タイトに編成したいのでコストだけ高低で合わせる
			do {
				if (high_list.Count == 0)
					break;						// 全カードをデッキに登録した
				this.AutoSettingScoreType3_ATTR(ref high_list, tcd);
			} while (this.DeckCardNum != Deck.DECK_CARD_MAX);
		}
	}

	/// <summary>
	/// Reads the current seiyu from the shared status, so it checks against that character's saved
	/// deck rather than one passed in.
	/// </summary>
	public bool UserDeckCheck() {
		// -------------------------------------------
		// 保存済みユーザーデッキと現在のデッキが一致するか
		// -------------------------------------------
		Seiyu seiyu = KotodamaCommon.myStatus.GetSeiyu();
		// Same row filter as DeckSetting, keeping the two in agreement about which rows form a
		// saved deck.
		if (KotodamaDataManager.getUser<u_Deck>().Any(p => p.charaId == seiyu.CharaNo && p.no == this.DeckNo && p.serifId > 0)) {
			var ud_list = KotodamaDataManager.getUser<u_Deck>().Where(p => p.charaId == seiyu.CharaNo && p.no == this.DeckNo && p.serifId > 0);
			int idx = 0;
			foreach(var ud in ud_list) {
				// Compares in order against the dictionary key order, so the same cards added in a
				// different order count as a mismatch. Extra cards beyond the saved rows count as a
				// mismatch, and with no saved rows the result is always true.
				if (this.CardIds.Count <= idx)
					return false;		// 枚数不一致
				if (ud.serifId != this.CardIds[idx])
					return false;		// カード不一致
				idx++;
			}
			return this.CardIds.Count == idx;		// 枚数一致か
		}
		return true;
	}

	/// <summary>
	/// Per-attribute and per-type counters: a maximum share of DECK_CARD_MAX plus how many have
	/// been taken.
	/// </summary>
	private class TypeCountDict {
		private Dictionary<CharaType, NumCounter> typeDict = new Dictionary<CharaType, NumCounter>();
		private Dictionary<CardBase.Attribute, NumCounter> attrDict = new Dictionary<CardBase.Attribute, NumCounter>();
		public TypeCountDict(List<Card> all_card, CharaType type1, CharaType type2, CharaType type3) {
			// アイドルタイプ属性ごとのカウンター作成
			Dictionary<CardBase.Attribute, int> card_attr = new Dictionary<CardBase.Attribute, int>();
			card_attr.Add(CardBase.Attribute.Red, all_card.Where(p => p.Attr == CardBase.Attribute.Red).ToList().Count());
			card_attr.Add(CardBase.Attribute.Green, all_card.Where(p => p.Attr == CardBase.Attribute.Green).ToList().Count());
			card_attr.Add(CardBase.Attribute.Blue, all_card.Where(p => p.Attr == CardBase.Attribute.Blue).ToList().Count());
			// Attributes with the fewest owned cards are given their share first, so any shortfall
			// rolls over to the larger colours.
			List<CardBase.Attribute> attr_list = card_attr.OrderBy(p => p.Value).Select(p => p.Key).ToList();
			int num = Deck.DECK_CARD_MAX;
			int counter = attr_list.Count;
			Debug.Log("attr_list_num=" + counter);
			foreach(CardBase.Attribute attr in attr_list) {
				// カードの数で均等になるように
				int attr_max = (num + (counter-1)) / counter;		// 最高個数
				Debug.Log("max_choice=" + attr_max);
				if (!this.attrDict.ContainsKey(attr)) {
					int cd_card_max = card_attr[attr];
					NumCounter nc = new NumCounter(cd_card_max);
					this.attrDict.Add(attr, nc);
				}
				// The amount actually granted, which may be less than asked, is subtracted before
				// the next share is worked out.
				int add = this.attrDict[attr].MaxAdd(attr_max);
				num -= add;
				counter--;
				Debug.Log("TypeCountDict:attr=" + attr + "/add=" + add + "/残り=" + num);
			}

			// アイドルタイプのカウンター作成
			List<CharaType> type_list = new List<CharaType>();
			if (type1 != CharaType.None) {
				type_list.Add(type1);
			}
			if (type2 != CharaType.None) {
				type_list.Add(type2);
			}
			if (type3 != CharaType.None) {
				type_list.Add(type3);
			}
			if (type_list.Count == 0)
				return;		// タイプオールならこのまま
			// Types are not sorted by owned count; they take shares in the order passed, and a
			// repeated type gets a second share on the same counter.
			num = Deck.DECK_CARD_MAX;
			counter = type_list.Count;
			Debug.Log("type_list_num=" + counter);
			foreach(CharaType type in type_list) {
				// カードの数で均等になるように
				int type_max = (num + (counter-1)) / counter;		// 最高個数
				Debug.Log("max_choice=" + type_max);
				// A type's limit is capped at the number of owned cards of that type.
				if (!this.typeDict.ContainsKey(type)) {
					int cd_card_max = all_card.Where(p => p.Ctype == type).ToList().Count;
					NumCounter nc = new NumCounter(cd_card_max);
					this.typeDict.Add(type, nc);
				}
				int add = this.typeDict[type].MaxAdd(type_max);
				num -= add;
				counter--;
				Debug.Log("TypeCountDict:type=" + type + "/add=" + add + "/残り=" + num);
			}
		}
		/// <summary>
		/// Types listed in dictionary order, with types that reached their quota left out; empty
		/// when no type was given.
		/// </summary>
		public List<CharaType> GetTargetTypeList() {
			List<CharaType> type_list = new List<CharaType>();
			foreach(var type in this.typeDict) {
				if (!type.Value.IsLimit) {
					type_list.Add(type.Key);
				}
			}
			return type_list;
		}
		/// <summary>
		/// Returns false for an untracked type; callers in this class discard the result.
		/// </summary>
		public bool	SetTargetType(CharaType set_type) {
			return this.typeDict.ContainsKey(set_type) && this.typeDict[set_type].NowAdd();
		}
		public bool IsAttrLimit(CardBase.Attribute set_attr) {
			return this.attrDict.ContainsKey(set_attr) && this.attrDict[set_attr].IsLimit;
		}
		public bool	SetTargetAttr(CardBase.Attribute set_attr) {
			return this.attrDict.ContainsKey(set_attr) && this.attrDict[set_attr].NowAdd();
		}
		// ------------------
		private class NumCounter {
			// 個数制限
			private int nowNum;	// 現在個数
			private int maxNum;	// 最大個数
			private int cardMaxNum;		// 所持カードの最大数
			public NumCounter(int card_max) {
				this.cardMaxNum = card_max;
			}
			/// <summary>
			/// Both counts start at zero, so a counter whose maximum stays 0 is already at its
			/// limit.
			/// </summary>
			public bool	IsLimit { get { return this.nowNum == this.maxNum; } }	// もう追加できないか
			/// <summary>
			/// Raises the maximum by add without going over the owned card count and returns the
			/// amount applied; with 3 owned, a maximum of 0 and add 7, it returns 3.
			/// </summary>
			public int MaxAdd(int add) {
				// 最大追加・所持カードを切る場合は追加しない
				int ret_add = add;
				if (this.maxNum == this.cardMaxNum) {
					ret_add = 0;
				}
				else if (this.maxNum + add > this.cardMaxNum) {
					ret_add = this.cardMaxNum - this.maxNum;
				}
				else {
					ret_add = add;
				}
				this.maxNum += ret_add;
				return ret_add;
			}
			/// <summary>
			/// Counts one more only while below the maximum, so nowNum never exceeds maxNum.
			/// </summary>
			public bool NowAdd() {
				// 現在追加・戻り値は追加してもよいか
				if (!this.IsLimit)
					this.nowNum++;
				return this.IsLimit;		// trueで続投
			}
		}
	}
}
