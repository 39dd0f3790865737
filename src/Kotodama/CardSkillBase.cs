/*
 * Reads one m_Skill master-data row and exposes its raw integer columns as typed enums describing
 * when a card skill triggers, which player and area it checks, and what effect it applies with
 * what strength. A skill is made either from an id, looked up once in the constructor, or empty
 * through the parameterless constructor. Each property reads the stored row on access.
 */
namespace Kotodama
{
    using System;
    using UniLinq;
    using UnityEngine;

    /// <summary>
    /// スキル効果の基本クラス
    /// </summary>
    public class CardSkillBase
    {
        #region Enums
        public enum TrgTiming
        {
            None,
            Instant,
            Field
        }

        public enum TgtPlayer
        {
            None,
            My,
            Enemy,
            All,
        }

        public enum TgtRange
        {
            None,
            Hand,
            Table,
            All
        }

        /// <summary>
        /// The integers set here must match the EffectKind values in master data: 12 is skipped,
        /// StateTypeBoost is 14, StateChainDown 21 and BurstGaugeSub 24.
        /// </summary>
        public enum EftType
        {
            None,
            ScoreAdd,
            ScoreSub,
            ScoreAbsorb,

            CostRecovery,
            CostDamage,

            HandChange,
            DrawControll,
            StateReset,

            StateAttrBoost = 10,
            StateAttrDown,
            StateAttrReverse = 13,

            StateTypeBoost,
            StateTypeDown,

            StateChainBoost = 20,
            StateChainDown,

            BurstGaugeAdd = 23,
            BurstGaugeSub,
        }

        public enum TgtExtra
        {
            None,
            Attr,
            Type,
            Cost,
            CardName,
            CharacterName,
            Programs,
            RoundSub,           //次のラウンドまでデッキに戻らない
            CharaNo,
            CardTotalScore,
            Chain,
        }

        public enum EftRate
        {
            None,
            Single,
            Multi,
            Chain
        }
        #endregion


        /// <summary>
        /// The single row every property reads; it stays null when the id lookup fails.
        /// </summary>
        private m_Skill mSkill;

        public CardSkillBase(int skill_id)
        {
            // Takes the first row with a matching id; rows after it with the same id are ignored.
            mSkill = KotodamaDataManager.getMst<m_Skill>().Where(p => p.id == skill_id).FirstOrDefault();
            if(mSkill == null){
                // Only logs; mSkill stays null, and every property dereferences it, so properties
                // must not be read from a skill built with an unknown id.
                Debug.LogError("マスターデータ<m_Skill>に存在しないカードIDが指定されました。ID=" + skill_id);
            }
        }
        /// <summary>
        /// 何もしない
        /// </summary>
        public CardSkillBase()
        {
            // Uses a default m_Skill instead of a lookup, so the properties read whatever values
            // that instance holds.
            mSkill = new m_Skill();
        }

        public int skillId { get { return mSkill.id; } }
        public int textId { get { return mSkill.textId; } }
        
        public int conditionTextId { get { return mSkill.conditionTextId; } }

        /// <summary>
        /// The cast does not check the range, so a stored value with no named member comes back as
        /// an unnamed enum value instead of failing.
        /// </summary>
        public TrgTiming trgTiming { get { return (TrgTiming)mSkill.timing; } }                                         // いつ起動するのか
        public int trgTimingParam { get { return mSkill.timingPrm; } }                                  // いつ起動するのか 発動回数
        public TgtPlayer trgPlayer { get { return (TgtPlayer)mSkill.checkUser; } }      // いつ使うか 発動条件 対象プレイヤー
        public TgtRange trgRange { get { return (TgtRange)mSkill.checkRange; } }        // いつ使うか 発動条件 場所
        public TgtExtra trgExtra { get { return (TgtExtra)mSkill.special; } }           // いつ使うか 発動条件 タイトル・属性
        public int trgExtraParam { get { return mSkill.specialPrm; } }                  // いつ使うか 発動条件 タイトル・属性

        public TgtPlayer eftPlayer { get { return (TgtPlayer)mSkill.EffectUser; } }     // どちらに影響するか 成功時になにをするか 対象プレイヤー
        public EftRate eftRate { get { return (EftRate)mSkill.EffectPowerType; } }      // どれに作用するか 成功時なにをするか 作用対象
        public EftType eftType { get { return (EftType)mSkill.EffectKind; } }           // なにに影響するか 成功時なにをするか 作用スキル
        public int eftParam { get { return mSkill.EffectVol; } }                        // どのくらい影響するか 成功時なにをするか 作用値
    }
}
