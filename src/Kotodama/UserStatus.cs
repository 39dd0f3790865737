/*
 * Holds the profile, Seiyu, card deck, dress sets and abilities of the player, an NPC or a matchup
 * enemy, plus static friend-card state shared by every instance. Each constructor picks the
 * Classification and creates the Seiyu. InitCardAndDeck or InitDressSet must run afterwards to
 * connect decks, dresses and abilities and to pass the current dress set into the Seiyu. Friend
 * cards are built lazily from the assist user list, cached for the current character, and dropped
 * after a successful refresh from the server.
 */
using UnityEngine;
using System.Collections.Generic;
using UniLinq;

namespace Kotodama
{
    //ユーザーの全ステータスパラメータ
    public class UserStatusParam
    {
        /// <summary>
        /// Set only by the Init*Seiyu methods; it is null until one of them runs.
        /// </summary>
        private Seiyu seiyu;
        public CardDeckSet MyCardDeckSet = new CardDeckSet(); //カードデッキ
        public DressSetList MyDressSetList = new DressSetList(); //衣装接続
        public UserAbility MyAbility = new UserAbility(); //アビリティ
        public UserStatusParam() { }

        public string Name { get; set; }
        public string OfficeName { get; set; }
        /// <summary>
        /// とどめカードの取得
        /// </summary>
        public Card FinishCard { get { return GetSeiyu().MyDressSet.FinishCard(GetSeiyu().ModelCharaId); } }
        /// <summary>
        /// 総合的な決めて以外のパラメータ
        /// </summary>
        public CharaTypeParam TypesParam { get { return GetSeiyu().TotalTypesParam; } }

        /// <summary>
        /// 声優を取得する
        /// </summary>
        /// <returns>声優</returns>
        public Seiyu GetSeiyu() { return seiyu; }

        /// <summary>
        /// 声優を初期化する
        /// </summary>
        public void InitSeiyu() { seiyu = new Seiyu(KotodamaDataManager.u_chara.charaId, Classification.User); }
        /// <summary>
        /// CPUの声優を作成する
        /// </summary>
        public void InitNpcSeiyu(int chara_id) { seiyu = SingletonMonoBehaviour<AllCsvList>.instance.GetSeiyu2Id(chara_id); }
        /// <summary>
        /// 対戦用声優を初期化する
        /// </summary>
        public void InitEnemySeiyu() { seiyu = new Seiyu(KotodamaDataManager.getEnemy<u_Chara>()[0].charaId,  Classification.Enemy); }
    }

    //ユーザーの総合システムクラス
    public class UserStatus : UserStatusParam
    {
        public Classification DataType;

        public UserStatus()
        {
            DataType = Classification.User;
            InitSeiyu();
            Name = KotodamaDataManager.u_user.name;
            OfficeName = KotodamaDataManager.u_user.productionName;
        }

        /// <summary>
        /// Builds an NPC status; an id of 0 is logged and replaced with 1. The office name is text
        /// row 2 of the character's TextId.
        /// </summary>
        public UserStatus(int chara_id)
        {
            if (chara_id == 0)
            {
                Debug.LogError("UserStatus!chara_id=0");
                chara_id = 1;
            }

            DataType = Classification.Npc;
            InitNpcSeiyu(chara_id);
            Name = GetSeiyu().Name;
            OfficeName = SingletonMonoBehaviour<AllCsvList>.instance.GetText(GetSeiyu().TextId, 2);
            Debug.Log("NPC UserStatus:Make=" + chara_id + "/Name=" + Name);
        }

        /// <summary>
        /// Builds the Enemy status from the first enemy u_User. When none is loaded it returns
        /// early, leaving the Seiyu and names unset.
        /// </summary>
        public UserStatus(Classification data_type)
        {
            if (KotodamaDataManager.getEnemy<u_User>().Count == 0) { return; }
            DataType = Classification.Enemy;
            InitEnemySeiyu();
            Name = KotodamaDataManager.getEnemy<u_User>()[0].name;
            OfficeName = KotodamaDataManager.getEnemy<u_User>()[0].productionName;
            Debug.Log("Enemy UserStatus:Make=" + OfficeName + "/Name=" + Name);
        }

        /// <summary>
        /// These are static, so the cached list and the selected index are shared by every
        /// UserStatus; -1 means no friend is selected.
        /// </summary>
        static int NOT_FRIND_SELECT = -1;
        static List<Card> friendCardList = null;
        static int selectFriendIndex = NOT_FRIND_SELECT;

        /// <summary>
        /// >総合的な内部データの初期化
        /// </summary>
        public void InitCardAndDeck()
        {
            // Order matters: the dress sets must be connected before NowDressSet is handed to the
            // Seiyu, and abilities are set last. Only User data also starts a friend-list fetch
            // when none is loaded; Npc data only gets a deck.
            if (this.DataType == Classification.User)
            {
                MyCardDeckSet.UserSet();    //カード接続
                MyDressSetList.UserSet(GetSeiyu());    //衣装接続
                GetSeiyu().DressSetChange(MyDressSetList.NowDressSet); //声優
                MyAbility.SetUserAbility(); //アビリティ
                CheckUpdateFriendCardList();
            }
            else if (this.DataType == Classification.Enemy)
            {
                MyCardDeckSet.EnemySet(); //カード接続
                MyDressSetList.EnemySet(GetSeiyu());    //衣装接続
                GetSeiyu().DressSetChange(MyDressSetList.NowDressSet); //声優
                MyAbility.SetEnemyAbility(); //アビリティ
            }
            else if (this.DataType == Classification.Npc)
            {
                MyCardDeckSet.NpcSet(GetSeiyu()); //カード接続
            }
        }

        /// <summary>
        /// 衣装データのみ初期化
        /// </summary>
        public void InitDressSet()
        {
            // Repeats the dress and ability steps of InitCardAndDeck without cards or friends; Npc
            // data is left unchanged.
            if (this.DataType == Classification.User)
            {
                MyDressSetList.UserSet(GetSeiyu());    //衣装接続
                GetSeiyu().DressSetChange(MyDressSetList.NowDressSet); //声優
                MyAbility.SetUserAbility(); //アビリティ
            }
            else if (this.DataType == Classification.Enemy)
            {
                MyDressSetList.EnemySet(GetSeiyu());    //衣装接続
                GetSeiyu().DressSetChange(MyDressSetList.NowDressSet); //声優
                MyAbility.SetEnemyAbility(); //アビリティ
            }
        }

        /// <summary>
        /// フレンドカードの検索
        /// </summary>
        public Card GetUserFriendCard()
        {
            // Non-User statuses get null. For User this is the shared selected friend card, or
            // null when nothing is selected.
            if (this.DataType != Classification.User) return null;
            return GetFriendCard;
        }

        /// <summary>
        /// フレンドカードのインデックスを設定
        /// </summary>
        public static void SetFriendCardIdx(int select_idx)
        {
            // Reading FriendCardList here may rebuild the list. An out-of-range index is logged
            // and the previous selection is kept.
            if (FriendCardList.Count <= select_idx || select_idx < 0)
            {
                Debug.Log("フレンドカードの指定が不正です。" + select_idx);
                return;
            }
            UserStatus.selectFriendIndex = select_idx;
        }

        /// <summary>
        /// フレンドカードリストのプロパティ
        /// </summary>
        public static List<Card> FriendCardList
        {
            get
            {
                // The cache is reused only while its first card belongs to the current character;
                // otherwise it is cleared and rebuilt. An empty cached list is always rebuilt.
                if (friendCardList != null && friendCardList.Count > 0)
                {
                    if (friendCardList[0].ModelCharaNo == KotodamaCommon.NowCharaNo)
                    {
                        return friendCardList;
                    }
                    else
                    {
                        friendCardList.Clear();
                        friendCardList = null;
                    }
                }

                //カードリスト作成
                friendCardList = new List<Card>();
                // Makes one card per assist user from that user's line id and level for the
                // current character, and marks it as a friend card.
                foreach (var assistDat in KotodamaDataManager.getUser<u_AssistMinUserDataSet>())
                {
                    {
                        Card tCard = new Card(KotodamaCommon.NowCharaNo, assistDat.u_serif.serifId, assistDat.u_serif.lv);
                        Debug.Log("フレンドカード設定：" + tCard.CardName + ":Lv=" + tCard.Level.ToString());
                        tCard.SetFriendCard();
                        friendCardList.Add(tCard);
                    }
                }
                KotodamaDataManager.getUser<u_Friend>();

                return friendCardList;
            }
        }
        
        /// <summary>
        /// 今設定されているフレンドカードの取得
        /// </summary>
        public static Card GetFriendCard
        {
            // Index -1 gives null; any other index reads FriendCardList, so the read may rebuild
            // the list first.
            get { return (selectFriendIndex == NOT_FRIND_SELECT) ? null : UserStatus.FriendCardList[UserStatus.selectFriendIndex]; }
        }

        public static int GetFriendCardUserId
        {
            // Gives 0 when no friend is selected or the index is outside the assist list.
            get { return (GetAssistMinUserDataSet == null) ? 0 : GetAssistMinUserDataSet.u_user.id; }
        }

        public static u_AssistMinUserDataSet GetAssistMinUserDataSet
        {
            get { return GetAssistMinUserDataSetIndex(selectFriendIndex); }
        }

        public static int GetAssistMinUserDataSetNum
        {
            get { return KotodamaDataManager.getUser<u_AssistMinUserDataSet>().Count; }
        }

        public static u_AssistMinUserDataSet GetAssistMinUserDataSetIndex(int idx)
        {
            Debug.Log("KotodamaDataManager.getUser<u_AssistMinUserDataSet> ().Count=" + KotodamaDataManager.getUser<u_AssistMinUserDataSet>().Count + "/idx=" + idx);
            // A negative or too-large index gives null, so the no-selection value -1 also maps to
            // null.
            return ((idx < 0) || (GetAssistMinUserDataSetNum <= idx)) ? null : KotodamaDataManager.getUser<u_AssistMinUserDataSet>()[idx];
        }

        public static void CheckUpdateFriendCardList()
        {
            // Requests the list from the server only when none is loaded; UpdateFriendCardList
            // always requests it.
            if (KotodamaDataManager.getUser<u_AssistMinUserDataSet>().Count == 0)
            {
                Debug.Log("CheckUpdateFriendCardList");
                KotodamaHttpAccessor.audition_AssistUserList(ListUpdateFunc);
            }
        }

        public static void UpdateFriendCardList()
        {
            KotodamaHttpAccessor.audition_AssistUserList(ListUpdateFunc);
        }

        private static int ListUpdateFunc(HttpRecvData_audition_AssistUserList recvData)
        {
            // A nonzero r is treated as an error, and the cache and selection are kept. On success
            // both are reset, so the next FriendCardList read rebuilds from the new data and a
            // friend must be selected again.
            if (recvData.r != 0)
            {
                Debug.LogError("ListUpdateFunc:Error");
                return 0;
            }

            friendCardList = null;
            selectFriendIndex = -1;

            return 1;
        }
    }
}
