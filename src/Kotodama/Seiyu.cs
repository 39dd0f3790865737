/*
 * Builds a voice actor's character record from the m_Chara master row, the m_CharaLv and
 * m_RerashipLv level tables and, depending on Classification, the user's or the enemy's u_Chara.
 * SeiyuBase finds the master row once in its constructor, while most other values are read again
 * from KotodamaDataManager on each property access. Npc data comes from master values only, Enemy
 * reads the first enemy u_Chara, and User reads the player's own. Seiyu adds text fields and a
 * DressSet, and sums initial, user, dress and ability parameters into reused CharaTypeParam
 * objects.
 */
using UnityEngine;
using UniLinq;

//声優
namespace Kotodama
{
    //声優基盤クラス
    public class SeiyuBase
    {
        /// <summary>
        /// DataType must be set before the lookup, because many properties branch on it. With an
        /// unknown id mChara stays null, so properties that read it throw.
        /// </summary>
        public SeiyuBase(int seiyu_no, Classification data_type)
        {
            DataType = data_type;
            SetMasterChara(seiyu_no);
        }
        public SeiyuBase() {}

        bool notNPC { get { return (DataType != Classification.Npc); } }
        bool isUser { get { return (DataType == Classification.User); } }

        public int CharaNo { get { return mChara.id; } }
        public int TextId { get { return mChara.textId; } }
        public int InitDressSetId { get { return mChara.coordiId; } }
        /// <summary>
        /// Every non-NPC character gets 1; only NPCs take useFin from master data.
        /// </summary>
        public int useFinish { get { return (notNPC) ? 1 : mChara.useFin; } }
        public bool unableBurst { get { return mChara.unableBurst; } }


        /// <summary>
        /// Stamina values exist only for User data; Enemy and Npc get 0.
        /// </summary>
        public int maxStamina { get { return (isUser) ? uChara.maxStamina : 0; } } //最大スタミナ量
        public int staminaMaxTime { get { return (isUser) ? uChara.staminaMaxTime : 0; } } //最大時間
        public int staminaOverVol { get { return (isUser) ? uChara.staminaOverVol : 0; } } //スタミナ超えられるゾーン
        public int statusPoint { get { return (isUser) ? uChara.statusPoint : 0; } } //ステータスポイントです
        public int stamina { get { return (isUser) ? KotodamaDataManager.stamina : 0; } }

        public m_CharaLv mCharaLv { get { return KotodamaDataManager.getMst<m_CharaLv>().Where(p => p.id == charaLv).FirstOrDefault(); } }
        /// <summary>
        /// Npc levels come from master data; User and Enemy use their u_Chara record.
        /// </summary>
        public int charaLv { get { return (notNPC) ? uChara.lv : mChara.charaLv; } } //コネクトレベル
        public int totalFan { get { return (notNPC) ? uChara.fan : 0; } } //総人気数
        public int totalNextFanNum { get { return GetNextFunNum(charaLv); } } //全体人気人数
        /// <summary>
        /// Progress is counted from the previous level's nextFunNum. With thresholds of 100 at
        /// level 1 and 250 at level 2, a level-2 character with 180 fans gets nowFan 80 and
        /// nextFanNum 150. If the previous level has no row, the helper returns 0 and nowFan equals
        /// totalFan.
        /// </summary>
        public int nowFan { get { return totalFan - GetNextFunNum(charaLv - 1); } } //現在人気数
        public int nextFanNum { get { return GetNextFunNum(charaLv) - GetNextFunNum(charaLv - 1); } } //次のレベルまでの人気数

        public int relashipLv { get { return (notNPC) ? uChara.relashipLv : 0; } } //絆レベル
        public int totalRelashipExp { get { return (notNPC) ? uChara.relashipExp : 0; } } //絆ポイント
        public int totalNextRelashipExp { get { return GetRelashipNextExp(relashipLv); } } //全体の次の絆ポイント
        /// <summary>
        /// Uses the same scheme with m_RerashipLv exp: bond level 3, exp 500, and thresholds of 300
        /// at level 2 and 600 at level 3 give nowRelashipExp 200 and nextRelashipExp 300.
        /// </summary>
        public int nowRelashipExp { get { return totalRelashipExp - GetRelashipNextExp(relashipLv - 1); } } //現在の絆ポイント
        public int nextRelashipExp { get { return GetRelashipNextExp(relashipLv) - GetRelashipNextExp(relashipLv - 1); } } //次の絆ポイント
        /// <summary>
        /// The bond cap comes from the m_CharaLv row of the character level, as in IsRelashipLvMax.
        /// </summary>
        public int relashipMaxLv { get { return GetRelashipMaxLv(charaLv); } } //最大絆レベル

        /// <summary>
        /// A missing level row yields 0 instead of null, so the subtractions in the progress
        /// properties still produce a number.
        /// </summary>
        int GetNextFunNum(int tgt_lv)
        {
            m_CharaLv tLv = GetMasterCharaLv(tgt_lv);
            return (tLv == null) ? 0 : tLv.nextFunNum;
        }

        int GetRelashipMaxLv(int tgt_lv)
        {
            m_CharaLv tLv = GetMasterCharaLv(tgt_lv);
            return (tLv == null) ? 0 : tLv.maxRelashipLv;
        }

        m_CharaLv GetMasterCharaLv(int tgt_lv)
        {
            // Scans the whole table on each call, and the first row with a matching id wins.
            m_CharaLv tLv = KotodamaDataManager.getMst<m_CharaLv>().Where(p => p.id == tgt_lv).FirstOrDefault();
            return tLv;
        }
        int GetRelashipNextExp(int tgt_lv)
        {
            m_RerashipLv tLv = GetMasterRelashipLv(tgt_lv);
            return (tLv == null) ? 0 : tLv.exp;
        }

        m_RerashipLv GetMasterRelashipLv(int tgt_reraship_lv)
        {
            m_RerashipLv tLv = KotodamaDataManager.getMst<m_RerashipLv>().Where(p => p.id == tgt_reraship_lv).FirstOrDefault();
            return tLv;
        }
        public int ModelCharaId { get { return mChara.modelCharaId; } } //モデルキャラ
        public int AiPattern { get { return mChara.aiPattern; } } //AIパターン
        public int BaseDeckId { get { return mChara.deckId; } } //キャラ基本デッキ

        /// <summary>
        /// Built from the master row on first read and cached after that; mChara is only assigned
        /// during construction, so one instance serves every call.
        /// </summary>
        private CharaTypeParam _InitTypesParam;
        public CharaTypeParam InitTypesParam
        {
            get {
                //最初にパラメータを生成する場合それを使用
                if (_InitTypesParam == null)
                {
                    _InitTypesParam = new CharaTypeParam(mChara.happy, mChara.angry, mChara.sorry, mChara.funny, mChara.love, mChara.hate, mChara.desire, mChara.brave);
                }
                return _InitTypesParam; 
            }
        }

        /// <summary>
        /// A single instance is refilled on every read for User data, so a reference held by a
        /// caller changes under it. For Enemy and Npc it is never filled and is returned as
        /// constructed.
        /// </summary>
        private CharaTypeParam _ExtraTypesParam = new CharaTypeParam();

        public CharaTypeParam ExtraTypesParam
        {
            get
            {
                //パラメータのセットは必要がある時だけ
                if (DataType == Classification.User)
                {
                    _ExtraTypesParam.TypeParamSet(
                        uChara.happy, uChara.angry, uChara.sorry, uChara.funny, uChara.love, uChara.hate, uChara.desire, uChara.brave);
                }
                return _ExtraTypesParam;
            }
        }


        /// <summary>
        /// Enemy data always comes from the first entry of the enemy list, and Npc gets null, which
        /// is why the user-data properties check the classification before reading.
        /// </summary>
        u_Chara uChara
        {
            get
            {
                if (DataType == Classification.User)
                {
                    return KotodamaDataManager.u_chara;
                }
                else if (DataType == Classification.Enemy)
                {
                    return KotodamaDataManager.getEnemy<u_Chara>()[0];
                }
                return null;
            }
        }

        /// <summary>
        /// データ呼び出し
        /// </summary>
        bool SetMasterChara(int seiyu_no)
        {
            // On an unknown id this logs an error and returns false; the constructor does not look
            // at the result.
            mChara = KotodamaDataManager.getMst<m_Chara>().Where(p => p.id == seiyu_no).FirstOrDefault();
            if (mChara == null)
            {
                Debug.LogError("マスターデータ<m_Chara>に存在しない番号が指定されました。ID=" + seiyu_no);
                return false;
            }
            return true;
        }

        //キャラのマスターデータ
        m_Chara mChara;

        //呼び出すデータの種類。
        public Classification DataType;


    }

    //声優
    //初期パラメータは親クラス
    //衣装セットもきる
    public class Seiyu : SeiyuBase
    {
        /// <summary>
        /// Defaults to Npc. Init relies on the base constructor having found mChara, since it reads
        /// TextId and InitDressSetId.
        /// </summary>
        public Seiyu(int seiyu_no, Classification data_type = Classification.Npc) : base(seiyu_no, data_type)
        {
            Init();
        }
        public Seiyu() { }

        /// <summary>
        /// 名前のプロパティ
        /// </summary>
        public string Name { get; protected set; }
        /// <summary>
        /// 誕生日のプロパティ
        /// </summary>
        public string BirthDay { get; protected set; }
        /// <summary>
        /// プロフィールのプロパティ
        /// </summary>
        public string Profile { get; protected set; }
        /// <summary>
        /// DressSetのプロパティ
        /// </summary>
        public DressSet MyDressSet { get; private set; }

        /// <summary>
        /// 衣装のパラメータ
        /// </summary>
        public CharaTypeParam DressTypesParam { get { return MyDressSet.DressTypesParam; } }

        /// <summary>
        /// 決め手のパラメータ
        /// </summary>
        public CharaTypeParam FinishTypesParam { get { return MyDressSet.FinishTypesParam; } }

        /// <summary>
        /// アビリティのパラメータ
        /// </summary>
        public CharaTypeParam AbilityTypeParam { get { return this.MyDressAbility.TypeParam; } }

        /// <summary>
        /// アビリティのパラメータ
        /// </summary>
        public AbilityParam MyDressAbility
        {
            // User data reads the player's ability for this dress set. Enemy data reads the dress
            // set of KotodamaCommon.enemyStatus's Seiyu rather than this instance's. Npc gets a
            // new empty AbilityParam on every read.
            get {
                if (DataType == Classification.User)
                {
                    return KotodamaCommon.myAbility.GetDressSetParam(MyDressSet);
                }
                else if (DataType == Classification.Enemy)
                {
                    return KotodamaCommon.enemyStatus.MyAbility.GetDressSetParam(KotodamaCommon.enemyStatus.GetSeiyu().MyDressSet);
                }
                else
                {
                    return new AbilityParam();
                }
            }
        }

        /// <summary>
        /// 基本パラメータの合算
        /// </summary>
        CharaTypeParam _BaseTypesParam = new CharaTypeParam();
        /// <summary>
        /// Refilled on every read: cleared, then the initial and extra parameters are added.
        /// Callers always get the same object, so a held reference changes at the next read.
        /// </summary>
        public CharaTypeParam BaseTypesParam
        {
            get
            {
                _BaseTypesParam.TypeParamClear();
                _BaseTypesParam.TypeParamAdd(InitTypesParam);
                _BaseTypesParam.TypeParamAdd(ExtraTypesParam);
                return _BaseTypesParam;
            }
        }

        /// <summary>
        /// 合計ステータスの取得
        /// </summary>
        CharaTypeParam _TotalTypesParam = new CharaTypeParam();

        /// <summary>
        /// Sums base, dress and ability parameters into one shared object on each read; this also
        /// recomputes BaseTypesParam.
        /// </summary>
        public CharaTypeParam TotalTypesParam
        {
            get
            {
                _TotalTypesParam.TypeParamClear();
                _TotalTypesParam.TypeParamAdd(BaseTypesParam);
                _TotalTypesParam.TypeParamAdd(DressTypesParam);
                _TotalTypesParam.TypeParamAdd(AbilityTypeParam);
                return _TotalTypesParam;
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        void Init()
        {
            // Rows 1 to 3 of the character's TextId supply the name, birthday and profile.
            Name = SingletonMonoBehaviour<AllCsvList>.instance.GetText(TextId, 1);
            BirthDay = SingletonMonoBehaviour<AllCsvList>.instance.GetText(TextId, 2);
            Profile = SingletonMonoBehaviour<AllCsvList>.instance.GetText(TextId, 3);

            // Starts from the master coordinate set; DressSetChange replaces it later when
            // UserStatus connects its dress sets.
            MyDressSet = new DressSet(DataType, InitDressSetId);

        }

        /// <summary>
        /// 服データの変更
        /// </summary>
        public void DressSetChange(DressSet newSet) { this.MyDressSet = newSet; }

        /// <summary>
        /// 現在の服のモデル名
        /// </summary>
        public string MyDressModelName(DressBase.DressCategory categ)
        {
            // A category with no dress gives an empty string.
            Dress dress = this.MyDressSet.GetDress(categ);

            if (dress != null)
            {
                return dress.ModelFileName(CharaNo);
            }

            return string.Empty;
        }

        /// <summary>
        /// 使用する衣装情報を保護する(リザルト用)
        /// </summary>
        public void ResourceDressProtected()
        {
            // Marks the base model, the body and face animations and every dress model of the
            // current set with the ProtectDress cache level, all keyed by CharaNo.
            SingletonMonoBehaviour<ResourceLoader>.instance.SetResourceLevel(Dress.BaseModelFileName(CharaNo), CacheLevel.ProtectDress);
            SingletonMonoBehaviour<ResourceLoader>.instance.SetResourceLevel(KotodamaCommon.BaseAnimationNameBody(CharaNo), CacheLevel.ProtectDress);
            SingletonMonoBehaviour<ResourceLoader>.instance.SetResourceLevel(KotodamaCommon.BaseAnimationNameFace(CharaNo), CacheLevel.ProtectDress);
            foreach (var dress in MyDressSet.GetDressList())
            {
                SingletonMonoBehaviour<ResourceLoader>.instance.SetResourceLevel(dress.ModelFileName(CharaNo), CacheLevel.ProtectDress);
            }
        }

        /// <summary>
        /// ランクレベルがMaxかどうか
        /// </summary>
        public bool IsRankLvMax
        {
            get {
                return IsRankLvMaxCheck(charaLv);
            }
        }
        /// <summary>
        /// 絆レベルがMaxかどうか
        /// </summary>
        public bool IsRelashipLvMax
        {
            get
            {
                return IsRelashipLvMaxCheck(charaLv, relashipLv);
            }
        }

        /// <summary>
        /// A level counts as max when its nextFunNum is zero or less. An unknown level logs an
        /// error and reports false.
        /// </summary>
        public static bool IsRankLvMaxCheck(int now_lv)
        {
            m_CharaLv tCharaLvData = KotodamaDataManager.getMst<m_CharaLv>().Where(p => p.id == now_lv).FirstOrDefault();
            if (tCharaLvData == null) {
                Debug.LogError("IsRankLvMaxの対象レベルデータが存在しません:Lv=" + now_lv);
                return false;
            }
            return (tCharaLvData.nextFunNum <= 0);
        }

        public static bool IsRelashipLvMaxCheck(int now_lv, int relaship_lv)
        {
            // Both tables are searched by the character level, but only the m_CharaLv row decides
            // the result; the other row only has to exist. With maxRelashipLv 5, bond level 5
            // gives true and 4 gives false.
            m_RerashipLv tRelashipLvData = KotodamaDataManager.getMst<m_RerashipLv>().Where(p => p.id == now_lv).FirstOrDefault();
            m_CharaLv tCharaLvData = KotodamaDataManager.getMst<m_CharaLv>().Where(p => p.id == now_lv).FirstOrDefault();
            if (tRelashipLvData == null || tCharaLvData == null)
            {
                Debug.LogError("IsRelashipLvMaxの対象レベルデータが存在しません:Lv=" + now_lv);
                return false;
            }
            return (tCharaLvData.maxRelashipLv <= relaship_lv);
        }
        
    }
}
