/*
 * Builds and holds one player's owned cards and their decks, for the local user, an enemy or an
 * NPC, and keeps per-card lock and NEW flags in a file. One of UserSet, EnemySet or NpcSet must
 * run first: each clears and refills _CardList and _DeckList, and the deck and option methods then
 * work on those lists. UserSet makes USER_DECK_MAX decks, while NpcSet makes one deck and sets
 * CardOption to null. CardOptionManager keeps options in a dictionary keyed by card id and copies
 * it into optionList just before each write. Decks go to the server through SaveServerAllDeck.
 */
using UnityEngine;
using System.Collections.Generic;
using UniLinq;

/// <summary>
/// カードデッキセットクラス
/// </summary>
public class CardDeckSet{

    /// <summary>
    /// Set from the seiyu in every setup method; EnemySet passes it to each enemy card it creates.
    /// </summary>
    private int ModelCharaNo;
    /// <summary>
    /// Every setup method clears this list, and NpcSet then swaps in a different list object, so
    /// callers should not hold on to an old MyCardList reference across a setup.
    /// </summary>
    private List<Kotodama.Card> _CardList = new List<Kotodama.Card>();
    private List<Deck> _DeckList = new List<Deck>();
    public CardOptionManager CardOption;
    /// <summary>
    /// The deck card a NEW card may replace; set through DeckMakeChangeCard and read by
    /// DeckMakeSwap and DeckMakeCancel.
    /// </summary>
    private Kotodama.Card deckMakeChangeCard;
    /// <summary>
    /// The card that DeckMakeSwap put into the current deck in place of deckMakeChangeCard; null
    /// when no swap is in effect, which DeckMakeCancel uses to tell whether there is anything to
    /// undo.
    /// </summary>
    private Kotodama.Card deckMakeSwapCard;
    
    /// <summary>
    /// Read from master data on every access; UserSet, EnemySet and SaveServerAllDeck loop over
    /// this many decks.
    /// </summary>
    public static int USER_DECK_MAX { get { return KotodamaDataManager.m_general.deckNum; } }

    public List<Kotodama.Card> MyCardList { get { return _CardList; } }
    /// <summary>
    /// Indexes _DeckList directly, so after NpcSet, which builds one deck, only NowDeckIdx 0 is
    /// valid.
    /// </summary>
    public Deck NowDeck { get { return _DeckList[NowDeckIdx]; } }
    public Deck SelDeck(int idx) { return _DeckList[idx];}
    public int NowDeckIdx { get; private set; }
    public void ChangeDeckIdx(int idx) { NowDeckIdx = idx;}
    
    /// <summary>
    /// Always the first deck in the list, whatever NowDeckIdx holds.
    /// </summary>
    public Deck WorkDeck{ get { return _DeckList[0]; } }
    
    public int NowDeckNo { get { return DeckNo(NowDeckIdx); } }

    /// <summary>
    /// Deck numbers are 1-based: index 0 is deck 1, index 2 is deck 3.
    /// </summary>
    public int DeckNo(int idx) { return idx+1; }

    /// <summary>
    /// Clearing the swap card starts a new pairing but does not undo a swap already applied to the
    /// deck; call DeckMakeCancel first for that.
    /// </summary>
    public Kotodama.Card DeckMakeChangeCard { set { deckMakeChangeCard = value; deckMakeSwapCard = null; }}
    

    /// <summary>
    /// サーバ上のデッキを更新する
    /// </summary>
    public bool SaveServerAllDeck(System.Func<HttpRecvData_serif_Deck,int> func)
    {
        // Keyed by 1-based deck number; for example, if only the deck at index 2 fails its check,
        // the map holds one entry, 3 → that deck's CardIds.
        Dictionary<int, List<int>> deck_card_list = new Dictionary<int,List<int>>();
        for(int i = 0 ; i < USER_DECK_MAX ; i++){
            Deck deck = _DeckList[i];
            // Only decks whose UserDeckCheck returns false are put in the map; the continue has no
            // effect because it is the loop's last statement.
            if(!deck.UserDeckCheck()){
                deck_card_list.Add(i+1,deck.CardIds);
                continue;
            }
        }

        // The server reply goes to func; the method returns true whatever that request does.
        KotodamaHttpAccessor.serif_DeckMulti(deck_card_list,func);
        return true;
    }


    /// <summary>
    /// この端末のプレイヤーデータを設定する
    /// </summary>
    public void UserSet()
    {
        Kotodama.Seiyu seiyu = Kotodama.KotodamaCommon.myStatus.GetSeiyu();
        ModelCharaNo = seiyu.ModelCharaId;

        _CardList.Clear();
        _DeckList.Clear();
        
        // Options must be loaded before the card loop, because AddOption writes into the loaded
        // dictionary.
        CardOption = CardOptionManager.CreateOrLoadManager();
        
        //カードリストを作成
        
        List<int> cl = new List<int>();
        foreach(u_Serif us in KotodamaDataManager.getUser<u_Serif>())
        {
            // A repeated serifId is logged and skipped, so each id yields one Card and one option
            // entry.
            if(cl.Contains(us.serifId)){
                Debug.LogError("u_Serifに同じＩＤのカードが存在します "+ us.serifId);
                continue;
            }
            cl.Add(us.serifId);
            Kotodama.Card cd = new Kotodama.Card(us.serifId);
            _CardList.Add(cd);
            CardOption.AddOption(us.serifId);
        }
        
        // The decks are built from the finished card list, so each deck sees every owned card.
        for(int i = 0 ; i < USER_DECK_MAX ; i++){
            Deck d = new Deck();
            d.UserDeckSetting(_CardList,DeckNo(i),seiyu);
            _DeckList.Add(d);
        }

    }


    /// <summary>
    /// 敵データを設定する
    /// </summary>
    public void EnemySet()
    {
        Kotodama.Seiyu seiyu = Kotodama.KotodamaCommon.enemyStatus.GetSeiyu();
        ModelCharaNo = seiyu.ModelCharaId;

        _CardList.Clear();
        _DeckList.Clear();

        //カードリストを作成
        List<int> cl = new List<int>();
        foreach(u_Serif us in KotodamaDataManager.getEnemy<u_Serif>())
        {
            if(cl.Contains(us.serifId)){
                Debug.LogError("u_Serifに同じＩＤのカードが存在します "+ us.serifId);
                continue;
            }else if(!KotodamaDataManager.getMst<m_Serif>().Any(p => p.id == us.serifId)){
                Debug.LogError("m_Serifにカードが存在しません "+ us.serifId);
                continue;
            }
            cl.Add(us.serifId);
            // Unlike user cards, enemy cards are built with the model chara number and the row's
            // level.
            Kotodama.Card cat = new Kotodama.Card(ModelCharaNo,us.serifId,us.lv);
            _CardList.Add(cat);
       }
        
        for(int i = 0 ; i < USER_DECK_MAX ; i++){
            Deck d = new Deck();
            d.EnemyDeckSetting(_CardList,DeckNo(i),seiyu);
            _DeckList.Add(d);
        }

    }


    /// <summary>
    /// NPC　データを設定する
    /// </summary>
    public void NpcSet(Kotodama.Seiyu npc_seiyu)
    {
        ModelCharaNo = npc_seiyu.ModelCharaId;

        _CardList.Clear();
        _DeckList.Clear();

        // The card list comes from the seiyu's base deck rather than from user rows.
        _CardList = Deck.mDeckCardList(npc_seiyu,npc_seiyu.BaseDeckId);

        // With no options manager, the lock and NEW flag wrappers below cannot be used after
        // NpcSet.
        CardOption = null;
       
        Deck d = new Deck();
        d.SeiyuInitDeckSetting(_CardList,npc_seiyu);
        _DeckList.Add(d);
        // Only NpcSet resets the index, since it leaves a single deck at index 0.
        NowDeckIdx = 0;
    }

    public int CardNum()
    {
        return MyCardList.Count;
    }
   
    /// <summary>
    /// カードＩＤに対応するカードを取得する
    /// </summary>
    public Kotodama.Card GetCard2Id(int card_id)
    {
        // Returns null when no owned card has the id; with duplicates the first in list order
        // wins.
        return MyCardList.Where(p => p.CardId == card_id).FirstOrDefault();
    }
    
    #region カードオプション
    /// <summary>
    /// カードのロックを取得する
    /// </summary>
    /// <param name="card_id">カードＩＤ</param>
    /// <returns>ロックの状態（true:ロック / false:アンロック）</returns>
    public bool GetLockCard(int card_id)
    {
        // Requires CardOption from UserSet; the card option wrappers below all forward to it.
        return CardOption.GetLockCard(card_id);
    }
    
    /// <summary>
    /// カードのロックの設定する
    /// </summary>
    /// <param name="card_id">カードＩＤ</param>
    /// <param name="flag">ロックの状態（true:ロック / false:アンロック）</param>
    /// <returns>ロックの状態（true:ロック / false:アンロック）</returns>
    public bool SetLockCard(int card_id,bool flag)
    {
        return CardOption.SetLockCard(card_id,flag);
    }
    
    /// <summary>
    /// カードのロックを切り替える
    /// </summary>
    /// <param name="card_id">カードＩＤ</param>
    /// <returns>ロックの状態（true:ロック / false:アンロック）</returns>
    public bool ChangeLockCard(int card_id)
    {
        // Flips the stored lock; for an id with no option entry the result is false and nothing is
        // saved.
        return CardOption.ChangeLockCard(card_id);
    }
    /// <summary>
    /// カードのＮＥＷフラグを取得する
    /// </summary>
    /// <param name="card_id">カードＩＤ</param>
    /// <returns>Ｎｅｗフラグの状態（true:ＮＥＷ / false:ノーマル）</returns>
    public bool GetNewFlagCard(int card_id)
    {
        return CardOption.GetNewFlagCard(card_id);
    }
    /// <summary>
    /// カードのＮＥＷフラグを消す
    /// </summary>
    /// <param name="card_id">カードＩＤ</param>
    public void ClearNewFlagCard(int card_id)
    {
        CardOption.ClearNewFlagCard(card_id);
    }
    #endregion


    #region デッキ関連
    /// <summary>
    /// 現在のデッキのカードリストを取得する
    /// </summary>
    public List<Kotodama.Card> NowDeckCardList()
    {
        return NowDeck.CardList;
    }

    /// <summary>
    /// 指定したデッキのカードリストを取得する
    /// </summary>
    public List<Kotodama.Card> SelectDeckCardList(int idx)
    {
        // An index past the end gives a new empty list instead of throwing.
        if(_DeckList.Count > idx){
            return _DeckList[idx].CardList;
        }else{
            return new List<Kotodama.Card>();
        }        
    }

    /// <summary>
    /// 全てのデッキに含まれたカードリストを取得する
    /// </summary>
    public List<Kotodama.Card> AllDeckCardList()
    {
        // Membership comes from stored u_Deck rows, not from the Deck objects in _DeckList; ids
        // are deduplicated before filtering owned cards.
        var id_list = KotodamaDataManager.getUser<u_Deck>().Select(p => p.serifId).Distinct().ToList();
        return MyCardList.Where(p => id_list.Contains(p.CardId)).ToList();
    }

    /// <summary>
    /// 全てのデッキに含まれていないカードリストを取得する
    /// </summary>
    public List<Kotodama.Card> OtherDeckCardList()
    {
        var id_list = KotodamaDataManager.getUser<u_Deck>().Select(p => p.serifId).Distinct().ToList();
        return MyCardList.Where(p => !id_list.Contains(p.CardId)).ToList();
    }
    
    /// <summary>
    /// 現在のデッキに含まれていないカードリストを取得する
    /// </summary>
    public List<Kotodama.Card> OtherNowDeckCardList()
    {
        // Unlike OtherDeckCardList, this compares against the in-memory current deck.
        var id_list = NowDeckCardList().Select(p => p.CardId).Distinct().ToList();
        return MyCardList.Where(p => !id_list.Contains(p.CardId)).ToList();
    }
    
    /// <summary>
    /// 指定したカードが現在のデッキに含まれているのか調べる
    /// </summary>
    /// <param name="card_id">カードＩＤ</param>
    public bool NowDeckCardCheck(int card_id)
    {
        var flag = NowDeckCardList().Where(p => p.CardId == card_id).Any();
        return flag;
    }
    
    /// <summary>
    /// 指定したカードが何個のデッキに含まれているのか調べる
    /// </summary>
    /// <param name="card_id">カードＩＤ</param>
    public List<int> AllDeckCardCheck(int card_id)
    {
        // Returns the distinct charaId values of u_Deck rows holding this card, not a number; take
        // Count for how many.
        var deck_list = KotodamaDataManager.getUser<u_Deck>().Where(p => p.serifId == card_id).Select(p => p.charaId).Distinct().ToList();
        return deck_list;
    }

    
    /// <summary>
    /// 指定したデッキを自動で作成する
    /// </summary>
    public void AutoMakeDeck(int idx,Deck.DeckDirection deck_direction,Kotodama.CharaType type1,Kotodama.CharaType type2)
    {
        // Out-of-range indexes are ignored silently, as in AutoMakeDeckType3 and ClearDeck.
        if(_DeckList.Count > idx){
            _DeckList[idx].AutoSetting2(MyCardList,deck_direction,type1,type2);
        }
    }
    
    /// <summary>
    /// 指定したデッキを自動で作成する
    /// </summary>
    public void AutoMakeDeckType3(int idx,Deck.DeckDirection deck_direction,Kotodama.CharaType type1,Kotodama.CharaType type2,Kotodama.CharaType type3)
    {
        if(_DeckList.Count > idx){
            _DeckList[idx].AutoSettingType3(MyCardList,deck_direction,type1,type2,type3);
        }
    }
    
    /// <summary>
    /// 指定したデッキをクリアする
    /// </summary>
    public void ClearDeck(int idx)
    {
        if(_DeckList.Count > idx){
            _DeckList[idx].CardClear();
        }
    }
    
    /// <summary>
    /// Ｎｅｗカードをデッキに入れる
    /// </summary>
    public void DeckMakeSwap(Kotodama.Card cd)
    {
        // Without a chosen change card there is nothing to replace, so the call does nothing.
        if(deckMakeChangeCard == null){
            return;
        }

        // Undoes any earlier swap first, so the deck holds the change card again before it is
        // replaced. Example: change card A, swap B makes the deck lose A and gain B; a later swap
        // C first puts A back in place of B, then puts C in place of A.
        DeckMakeCancel();

        deckMakeSwapCard = cd;
        
        this.NowDeck.CardSub(deckMakeChangeCard.CardId);
        this.NowDeck.CardAdd(deckMakeSwapCard);
    }
    
    /// <summary>
    /// ｎｅｗカードをすてる
    /// </summary>
    public void DeckMakeCancel()
    {
        if(deckMakeSwapCard == null){
            return;
        }
        // Reverses DeckMakeSwap: takes the swapped-in card out and puts the change card back; the
        // change card stays selected.
        this.NowDeck.CardSub(deckMakeSwapCard.CardId);
        this.NowDeck.CardAdd(deckMakeChangeCard);

        deckMakeSwapCard = null;
    }

    /// <summary>
    /// 全デッキの状況を取得
    /// </summary>
    public bool UserDeckCheck()
    {
        // True only when every deck passes; an empty deck list also gives true.
        foreach(Deck d in _DeckList){
            if(!d.UserDeckCheck())
            {
                return false;
            }
        }

        return true;
    }
    
    #endregion

    public static List<int> Card2IdList(List<Kotodama.Card> cd_list)
    {
        // Keeps order and duplicates of the input list.
        return cd_list.Select(p => p.CardId).ToList();
    }

}


/// <summary>
///  カードオプションクラス
/// </summary>
public class CardOption {
    /// <summary>
    /// Key used by CardOptionManager's dictionary; duplicate ids in a saved file make ToDictionary
    /// throw on load.
    /// </summary>
    public int cardId;
    public bool newFlag;
    public bool lockFlag;

    /// <summary>
    /// Leaves every field at its default value.
    /// </summary>
    public CardOption(){}
    
    public CardOption(int card_id)
    {
        cardId = card_id;
        // A newly seen card starts with NEW set and unlocked.
        newFlag = true;
    }
}

/// <summary>
///  カードオプションマネージャークラス
/// </summary>
public class CardOptionManager {
    /// <summary>
    /// Persisted form of the options; it is only refreshed from optionDict inside SaveFile.
    /// </summary>
    public List<CardOption> optionList;
    /// <summary>
    /// Working store for all lookups; it is not written directly, so it is rebuilt from optionList
    /// after a load.
    /// </summary>
    private Dictionary<int,CardOption> optionDict;


    private static CardOptionManager LoadFile()
    {
        return KotodamaFileManager.readEncFile<CardOptionManager>("data", KotodamaFilePath.CARD_OPTION);
    }

    private void SaveFile()
    {
        Debug.Log("CardOption.save:");
        // Copies the dictionary into the list so the written file holds the current flags.
        optionList = optionDict.Values.ToList();
        KotodamaFileManager.writeEncFile(this, "data", KotodamaFilePath.CARD_OPTION);
    }

    /// <summary>
    /// カードオプションマネージャーを作成 or ロードする
    /// </summary>
    public static CardOptionManager CreateOrLoadManager()
    {
        //先にロード
        CardOptionManager com = LoadFile();
        // A null result from the read means no saved options, and an empty manager is created
        // instead.
        if(com != null){
            Debug.Log("CardOption.load");
            //ディクショナリを復元
            com.optionDict = com.optionList.ToDictionary( option => option.cardId );
            return com;
        }

        
        Debug.Log("CardOption.not found");
        CardOptionManager manager = new CardOptionManager();
        // The new manager is not written until a lock or NEW flag change calls SaveFile.
        manager.optionDict = new Dictionary<int, CardOption>();

        return manager;
    }

    public void AddOption(int card_id)
    {
        // Existing entries keep their saved flags, so a card seen again is not marked NEW again;
        // new entries are not saved until a later flag change.
        if(optionDict.ContainsKey(card_id)){
            //すでに存在していれば終了
            return;
        }
        optionDict.Add(card_id, new CardOption(card_id));
    }

    /// <summary>
    /// カードのロックを取得する
    /// </summary>
    /// <param name="card_id">カードＩＤ</param>
    /// <returns>ロックの状態（true:ロック / false:アンロック）</returns>
    public bool GetLockCard(int card_id)
    {
        // Unknown ids read as unlocked rather than throwing.
        if(!optionDict.ContainsKey(card_id)){
            return false;
        }
        return optionDict[card_id].lockFlag;
    }

    /// <summary>
    /// カードのロックの設定する
    /// </summary>
    /// <param name="card_id">カードＩＤ</param>
    /// <param name="flag">ロックの状態（true:ロック / false:アンロック）</param>
    /// <returns>ロックの状態（true:ロック / false:アンロック）</returns>
    public bool SetLockCard(int card_id,bool flag)
    {
        if(!optionDict.ContainsKey(card_id)){
            return false;
        }

        // Writing the value already stored is skipped, so no file write happens.
        if(optionDict[card_id].lockFlag == flag){
            return flag;
        }

        optionDict[card_id].lockFlag = flag;
                
        // Each real change rewrites the whole option file.
        SaveFile();

        return optionDict[card_id].lockFlag;
    }

    /// <summary>
    /// カードのロックを切り替える
    /// </summary>
    /// <param name="card_id">カードＩＤ</param>
    /// <returns>ロックの状態（true:ロック / false:アンロック）</returns>
    public bool ChangeLockCard(int card_id)
    {
        // An unknown id reads false, asks for true, and SetLockCard then returns false without
        // creating an entry.
        return SetLockCard(card_id, !GetLockCard(card_id));
    }

    /// <summary>
    /// カードのＮＥＷフラグを取得する
    /// </summary>
    /// <param name="card_id">カードＩＤ</param>
    /// <returns>Ｎｅｗフラグの状態（true:ＮＥＷ / false:ノーマル）</returns>
    public bool GetNewFlagCard(int card_id)
    {
        if(!optionDict.ContainsKey(card_id)){
            return false;
        }
        return optionDict[card_id].newFlag;
    }

    /// <summary>
    /// カードのＮＥＷフラグを消す
    /// </summary>
    /// <param name="card_id">カードＩＤ</param>
    public void ClearNewFlagCard(int card_id)
    {
        if(!optionDict.ContainsKey(card_id)){
            return;
        }
        // Only a set flag leads to a save, so repeated clears cost no file writes.
        if(!optionDict[card_id].newFlag){
            return;
        }

        optionDict[card_id].newFlag = false;
                
        SaveFile();
    }
}
