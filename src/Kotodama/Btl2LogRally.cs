/*
 * Records one card play (a rally) and computes everything that follows from it. The constructor
 * links the entry to the previous rally, numbers it within the round and the game, takes the
 * previous field state, resolves the attribute result against the previous card, updates the chain
 * and evaluates the card's skill into skillParam. Scores are recomputed on demand from these
 * stored values and from the shared Btl2System set by GameStart. UpdateStatusScore writes card
 * score, cost and draw into the owner's status, and UpdateStatusSkill applies the skill's effects.
 * GameStart must come before any entry is built, because the constructor reads the owner's status
 * through that system.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Kotodama;

namespace Kotodama
{

    //  ラリーごとのログ
    public class Btl2LogRally
    {

        #region プロパティ
        //何ラウンド目か
        public int playRoundNum { get; private set; }
        //そのラウンドの何回目のラリーか
        public int playRallyNum { get; private set; }
        //ゲーム内の何回目のラリーか
        public int totalPlayRallyNum { get; private set; }

        //この勝負を行ったプレイヤー
        public Btl2Player CardPlayerNo { get; private set; }
        #endregion

        //使用札
        public Card card;
        //札の属性の勝ち負け、あいこ
        public AttrResult result;
        //現在のチェイン数
        //(現在の札の勝ち負け結果によってカウントを増減させています。
        public int nowChain;
        //プレイヤーはバーストしたか
        private bool ownerBurst;
        //スキルが効果を及ぼしたか
        public bool skillActive;
        //前回ラリー
        public Btl2LogRally beforeRally;
        //次回ラリー
        public Btl2LogRally afterRally;
        //フィールドの効果量（実数値
        public FieldEffectParam fieldParam;
        //バトル状態の反映
        public Btl2LogRallyFieldState fieldState;
        //スキルの効果パラメータの確定値
        //  スキルパラメータの確定値はログごとにおいて再計算のみ
        //　スコア加算などはUpdateStatusScore時に行う

        public SkillEffectParam skillParam = new SkillEffectParam();

        //  システムへの参照
        private static Btl2System _battleSystem;

        //全体設定の参照
        private m_GeneralSetting general
        {
            get
            {
                return KotodamaDataManager.m_general;
            }
        }

        //ゲームスタート時のみに参照を受け取る
        public static void GameStart(Btl2System _battle_system)
        {
            // The reference is static, so every rally log shares one system; ownerStatus and
            // rivalStatus read through it, including during construction.
            _battleSystem = _battle_system;
        }

        //  コンストラクタ
        public Btl2LogRally(int play_round, Btl2Player card_player, Card play_card, Btl2LogRally before_log, bool test_flag)
        {
            // Test entries (test_flag true) keep a back link but do not set the previous entry's
            // afterRally, so they can be evaluated without joining the forward chain.
            beforeRally = before_log;

            //  計算用オブジェクトでない場合、直前カードに参照指定
            if ((test_flag == false) && (beforeRally != null))
                beforeRally.afterRally = this;

            if (beforeRally != null)
            {
                playRoundNum = play_round;
                // Rally numbering restarts at 1 when the round number changes, while the game-wide
                // count always continues from the previous entry.
                if (playRoundNum == beforeRally.playRoundNum)
                    playRallyNum = beforeRally.playRallyNum + 1;
                else
                    playRallyNum = 1;

                totalPlayRallyNum = beforeRally.totalPlayRallyNum + 1;
                // Starts from the previous entry's field state via StateCopy; a game's first entry
                // gets a new, empty state.
                fieldState = beforeRally.fieldState.StateCopy();
            }
            else
            {
                playRoundNum = play_round;
                playRallyNum = 1;
                totalPlayRallyNum = 1;
                fieldState = new Btl2LogRallyFieldState();
            }

            CardPlayerNo = card_player;
            card = play_card;
            // The burst flag is captured at construction, so later changes to the owner's status
            // do not change this entry's burst scoring.
            ownerBurst = ownerStatus.BurstMaxFlag;
            // Field parameters are taken before SkillPlay updates the field state; attrReverse
            // from them decides whether the attribute comparison is inverted.
            fieldParam = fieldState.GetFieldParam(card);

            // A game's first entry has no card to compare against and is marked First.
            if (beforeRally == null)
                result = AttrResult.First;
            else
                result = play_card.CheckAttrResult(beforeRally.card ,fieldParam.attrReverse);

            // The chain must be set before SkillPlay, because chain-rate skills read nowChain.
            SetChainCount(result);

            SkillPlay(card);
        }


        //  チェインのカウントを更新
        private void SetChainCount(AttrResult result)
        {

            // Win extends the same player's last chain by one, Draw keeps it, and Lost and First
            // reset it; e.g. a previous chain of 2 becomes 3 on Win and 0 on Lost.
            switch (result)
            {
                case AttrResult.Win:
                    nowChain = BeforeChainCount() + 1;
                    break;

                case AttrResult.Draw:
                    nowChain = BeforeChainCount();
                    break;

                case AttrResult.Lost:
                    nowChain = 0;
                    break;

                case AttrResult.First:
                    nowChain = 0;
                    break;
            }

        }

        //直前の同プレイヤーの連続賞品チェイン数
        private int BeforeChainCount()
        {

            // Walks back past the rival's entries to the nearest entry by the same player and uses
            // its chain as the base; the result is 0 if that player has no earlier entry.
            for (Btl2LogRally before_log = beforeRally; before_log != null; before_log = before_log.beforeRally)
            {
                if (before_log.CardPlayerNo == CardPlayerNo)
                    return before_log.nowChain;
            }

            return 0;
        }

        //=============================================================
        //  スキル処理
        //=============================================================

        //使用者プレイヤー情報の参照プロパティ
        private Btl2SystemStatus ownerStatus 
        { get { return _battleSystem.GetStatus(CardPlayerNo); } }

        //相手プレイヤー情報の参照プロパティ
        private Btl2SystemStatus rivalStatus 
        { get { return _battleSystem.GetEnemyStatus(CardPlayerNo); } }

        //衣装変更を行うか
        public bool ownerCosChange
        {
            // Characters that cannot burst never change costume; otherwise a burst at play time or
            // a finish-rare card triggers the change.
            get
            {
                //バースト不可のキャラは変更しない
                if (ownerStatus.playerStatus.GetSeiyu().unableBurst)
                    return false;

                if (ownerBurst)
                    return true;

                if (card.Rare == CardBase.Rarity.FinishRare)
                    return true;

                return false;
            }
        }

        //バーストしていないフィニッシュ札か
        public bool ownerFinishNotBurst
        {
            // True only for finish-rare cards played while the owner was not bursting.
            get
            {
                if (ownerBurst)
                    return false;

                if (card.Rare == CardBase.Rarity.FinishRare)
                    return true;

                return false;
            }
        }

        //スキル処理分岐
        private void SkillPlay(Card play_card)
        {
            CardSkill card_skill = play_card.CardSkillInfo;

            //スキルを持たないカードは何もしない
            if (card_skill == null)
                return;

            // Instant skills are resolved now into skillParam, while field skills only update the
            // field state; for any other timing, skillActive stays false.
            switch (card_skill.trgTiming)
            {
                //即発動スキル
                case CardSkill.TrgTiming.Instant:
                    //内部でparamを作成
                    skillParam = SkillPlayInstant(CardPlayerNo, play_card);
                    if (skillParam.instantPlayFlag)
                    {
                        skillActive = true;
                    }

                    if (skillParam.fieldReset)
                    {
                        // A field reset overrides the instant flag: skillActive becomes whatever
                        // StateClearAll returns.
                        skillActive = fieldState.StateClearAll();
                    }
                    break;

                //継続効果スキル
                case CardSkill.TrgTiming.Field:
                    skillActive = fieldState.StateUpdate(play_card);
                    break;
            }
        }

        //即発動スキル処理
        private SkillEffectParam SkillPlayInstant(Btl2Player card_player, Card play_card)
        {
            // A new param starts with instantPlayFlag false, so every early return leaves the
            // skill unapplied.
            SkillEffectParam skl_param = new SkillEffectParam();

            CardSkill card_skill = play_card.CardSkillInfo;
            int targetRange = card_skill.trgTimingParam;
            CardSkill.EftType eftType = card_skill.eftType;
            CardSkill.EftRate eftRate = card_skill.eftRate;
            int eftParam = card_skill.eftParam;

            int targetNum = 0;

            // Three ways to get the target count: a round-score comparison that only gates and
            // leaves targetNum at 0, a skill with no trigger condition that counts as 1, or a
            // count of matching earlier rallies on the field.
            if (card_skill.IsExtraRoundSub == true)
            {
                if (card_skill.SkillPlayCardChecRoundSub(ownerStatus.RoundScore, rivalStatus.RoundScore) == false)
                    return skl_param;
            }
            //対象条件がなければ単発扱い
            else if (card_skill.SkillTrgCheckNone())
            {
                targetNum = 1;
            }
            else
            {
                //一致した物だけリストに積む
                skl_param.effectiveLog = TrigLogListPlayerAndRangeTable(card_player, play_card);

                //一致数が足りなければリターン
                if(skl_param.effectiveLog.Count < targetRange)
                {
                    // Too few matches: the count is recorded for display, but the skill fails.
                    skl_param.effectiveNum = skl_param.effectiveLog.Count;
                    return skl_param;
                }

                targetNum = skl_param.effectiveLog.Count;
            }

            //対象数の確定
            skl_param.effectiveNum = targetNum;

            /*計算ここから*/
            switch (eftRate)
            {
                // None and Single apply the effect once whatever the count, Multi multiplies it by
                // the count, and Chain multiplies it by the current chain and fails at chain 0.
                // E.g. eftParam 50 with 3 matches gives 50 for Single and 150 for Multi, while a
                // round-score skill under Multi gives 0.
                case CardSkill.EftRate.None:
                case CardSkill.EftRate.Single:
                    //----------------------------------------
                    //対象数が0以上なら単発として扱う
                    //----------------------------------------
                    targetNum = 1;
                    break;
                case CardSkill.EftRate.Multi:
                    //----------------------------------------
                    //対象数の分を効果に掛け算する
                    //----------------------------------------
                    //今回は特になし。
                    break;
                case CardSkill.EftRate.Chain:
                    //----------------------------------------
                    //現在のチェイン数をかける
                    targetNum = nowChain;
                    skl_param.effectiveNum = targetNum;
                    //----------------------------------------
                    //チェインになっていない場合は無効にする
                    if (targetNum == 0)
                    {
                        //失敗
                        return skl_param;
                    }
                    break;
            }

            skl_param.skillPlayer = card_player;
            // CheckTarget decides who receives the effect, relative to the card's player.
            skl_param.tgtPlayer = card_skill.CheckTarget(card_player);

            switch (eftType)
            {
                case CardSkill.EftType.None:
                    break;
                case CardSkill.EftType.ScoreAdd:
                    skl_param.score = eftParam * targetNum;
                    break;
                case CardSkill.EftType.ScoreSub:
                    // Sub and Damage store negated values, so SkillScoreAdd can add score and
                    // subtract cost in the same way for every type.
                    skl_param.score = -1 * eftParam * targetNum;
                    break;
                case CardSkill.EftType.ScoreAbsorb:
                    // Absorb is kept apart from score because SkillScoreAdd moves it from one
                    // player to the other.
                    skl_param.scoreAbs = eftParam * targetNum;
                    break;
                case CardSkill.EftType.CostRecovery:
                    skl_param.cost = eftParam * targetNum;
                    break;
                case CardSkill.EftType.CostDamage:
                    skl_param.cost = -1 * eftParam * targetNum;
                    break;
                case CardSkill.EftType.StateReset:
                    // This only sets the flag; SkillPlay clears the field after this method
                    // returns.
                    skl_param.fieldReset = true;
                    break;
                // Hand change fails when the hand is empty, and draw control fails when
                // DrawControllCheck returns null; both returns leave the skill unapplied.
                case CardSkill.EftType.HandChange:
                    //総入れ替えでは捨てない。入れ替えを実行しないと効果なし
                    if (ownerStatus.HandCardNum == 0)
                    {
                        //失敗
                        skl_param.instantPlayFlag = false;
                        return skl_param;
                    }
                    skl_param.handChange = true;
                    break;
                case CardSkill.EftType.DrawControll:
                    if (ownerStatus.DrawControllCheck(card.CardSkillInfo) == null)
                    {
                        //失敗
                        skl_param.instantPlayFlag = false;
                        return skl_param;
                    }
                    skl_param.drawControll = true;
                    break;
            }
            //計算成立
            skl_param.instantPlayFlag = true;
            return skl_param;
        }

        //  条件に合致したカードをリストに格納する
        private List<Btl2LogRally> TrigLogListPlayerAndRangeTable(Btl2Player card_player, Card play_card)
        {
            CardSkill card_skill = play_card.CardSkillInfo;
            CardSkill.TgtRange targetRange = card_skill.trgRange;
            CardSkill.TgtExtra targetExtra = card_skill.trgExtra;

            //プレイヤー条件による抽出
            List<Btl2LogRally> select_log_line = new List<Btl2LogRally>();

            // Only the Table and All ranges collect earlier rallies; any other range yields an
            // empty list and so a match count of 0.
            if ((targetRange == CardSkill.TgtRange.Table) || (targetRange == CardSkill.TgtRange.All))
            {
                // Walks back from the previous entry while it is still on the field. With
                // FIELD_CARD_NUM of 5 at game rally 10, entries 9 down to 5 are checked and the
                // walk stops at 4, giving five earlier cards and not this one.
                for (Btl2LogRally before_log = this.beforeRally; before_log != null; before_log = before_log.beforeRally)
                {
                    //  場に残っている範囲で対象を選定
                    if ((totalPlayRallyNum - Btl2System.FIELD_CARD_NUM) <= before_log.totalPlayRallyNum)
                    {
                        // SkillPlayUserCheckTrg filters entries by which player played the earlier
                        // card.
                        if (card_skill.SkillPlayUserCheckTrg(card_player, before_log.CardPlayerNo))
                        {
                            select_log_line.Add(before_log);
                        }
                    }
                    else
                    {
                        Debug.Log("5ラリー以上前なのでチェック終了" + totalPlayRallyNum + "/" + before_log.totalPlayRallyNum);
                        break;
                    }
                }
            }

            //  カード属性による抽出
            if (targetExtra != CardSkill.TgtExtra.None)
            {
                //  条件にあったカードのリストを生成
                List<Btl2LogRally> select_card_line = new List<Btl2LogRally>();
                // With a target extra set, only entries whose card passes SkillPlayCardCheck
                // remain.
                foreach (Btl2LogRally log in select_log_line)
                {

                    if (card_skill.SkillPlayCardCheck(log.card))
                    {
                        select_card_line.Add(log);
                    }
                }

                return select_card_line;
            }

            //カードチェックをしない場合はそのまま返す
            return select_log_line;
        }


        //現在場に残っているカードを取得する
        public List<Card> FieldCardList(Btl2Player card_player)
        {
            List<Card> field_card = new List<Card>();

            // Unlike the skill search, the walk starts at this entry: with FIELD_CARD_NUM of 5 at
            // game rally 10, entries 10 down to 6 are scanned, and the loop stops at 5.
            for (Btl2LogRally before_card_log = this; before_card_log != null; before_card_log = before_card_log.beforeRally )
            {
                //  5枚以上前なら終了
                if ((totalPlayRallyNum - Btl2System.FIELD_CARD_NUM) >= before_card_log.totalPlayRallyNum)
                {
                    Debug.Log("5ラリー以上前なのでチェック終了");
                    break;
                }

                //  該当プレイヤーの指定カードのみ集計する
                if (before_card_log.CardPlayerNo == card_player)
                {
                    field_card.Add(before_card_log.card);
                }
            }

            return field_card;
        }

        //イベントカードのコスト値を取得
        public int GetCardCost()
        {
            return card.Cost;
        }

        //カードの基本スコア値を取得

        public int GetCardScore()
        {
            // Win and Lost scale the base score by a rate over BaseCalcRate, while Draw and First
            // keep it. The finish bonus is added after that, and the attribute boost is a share of
            // that running total, with integer division truncating. E.g. if BaseCalcRate were 100,
            // a score of 100 on a win with chainPlusRate 120 and attrBoost 10 gives 120 + 12 =
            // 132.
            int result_score = card.Score;

            //勝ち負けによるスコア計算
            if (result == AttrResult.Win)
            {
                result_score = result_score * general.chainPlusRate / KotodamaCommon.BaseCalcRate;
            }
            else if (result == AttrResult.Lost)
            {
                result_score = result_score * general.chainMinusRate / KotodamaCommon.BaseCalcRate;
            }

            //  フィニッシュ時は値が変わるように
            if (card.IsFinishCard)
            {
                result_score += ownerStatus.playerAbility.FinishUp;
            }

            //属性効果分
            int add_score = result_score * fieldParam.attrBoost / KotodamaCommon.BaseCalcRate;

            result_score += add_score;

            return result_score;
        }

        //チェイン数ボーナスを取得
        public int GetCardChainScore()
        {
            // Chain 0 gives nothing; otherwise chainBonus is paid per link, capped at
            // chainBonusCountLimit links, and then raised by chainBoost. E.g. a bonus of 10, a
            // limit of 5 and a chain of 7 give 50 before the boost.
            int chainC = nowChain;

            //1以上の連続からスコアを加算する
            if (chainC > 0)
            {
                if (chainC > general.chainBonusCountLimit)
                    chainC = general.chainBonusCountLimit;
                int result_score = general.chainBonus * chainC;

                int add_score = result_score * fieldParam.chainBoost / KotodamaCommon.BaseCalcRate;

                result_score += add_score;

                return result_score;
            }
            return 0;
        }

        //適正ボーナスを取得
        public int GetCardCompatibilityScore()
        {
            //カード単体の相性スペックを取得
            int result_score = card.GetCompatibilityScore(ownerStatus.playerTypeParam);

            //カードスペック相性が掛け算に割り込んできた場合はここに
            int rate = card.TypeCostRate;
            // Type compatibility is scaled by the card's rate, then the audition's per-type value
            // is added, and the field type boost applies to that sum.
            result_score = result_score * rate / KotodamaCommon.BaseCalcRate;

            //審査員の見る目で足算に割り込んできた場合はここに
            int judge_add = _battleSystem.mAuditionTypeParam.TypeParamGet(card.Ctype);
            result_score += judge_add;

            int add_score = result_score * fieldParam.typeBoost / KotodamaCommon.BaseCalcRate;

            result_score += add_score;

            return result_score;
        }

        //バースト状態のスコア加算
        private int BurstScoreAdd(int base_score)
        {
            //  バースト状態にしばるかいどうか
            if (ownerBurst)
            {
                //バースト時の効果分（１００なら２倍！）
                int rate = general.burstScoreRate;

                //キャラが被っていたら更に修正
                if (card.ModelCharaNo == card.CardCharaNo)
                {
                    rate += general.burstSameCharaRevise;
                }
                rate += ownerStatus.playerAbility.BurstScoreUp;
                // The rate is burstScoreRate plus the same-character revise and the player's
                // ability bonus, applied as score * rate / BaseCalcRate; without a burst at play
                // time, the input is returned unchanged.
                base_score = base_score * rate / KotodamaCommon.BaseCalcRate;
            }
            return base_score;
        }

        //スキルの効果があたる相手がプレイヤーだった場合の効果の値を返すよ
        public int GetCardSkillScore()
        {
            //スキル未設定時は０
            if (card.CardSkillInfo == null)
                return 0;

            //このプレイヤーの加算量か相手量か側かの場合は対象として表示する
            if (skillParam.tgtPlayer == CardPlayerNo
             || skillParam.tgtPlayer == Btl2Player.Other)
                return skillParam.score + skillParam.scoreAbs;
            else
                return 0;
        }

        //札スコア算出
        public int ResultScore()
        {

            //スコア計算を全て足す
            int score = GetCardScore() + GetCardChainScore() + GetCardCompatibilityScore() + GetCardSkillScore();

            //バースト修正のみ
            score = BurstScoreAdd(score);

            // Burst applies once to the total here, whereas UpdateStatusScore applies it to each
            // part separately and leaves the skill part to UpdateStatusSkill, so truncation can
            // make the two totals differ slightly.
            return score;
        }

        //減算されたスコア算出
        public int ResultAddScore()
        {
            //スコア計算を全て足す
            int score = ResultScore();

            // The difference from the card's printed score; e.g. a total of 132 on a 100-point
            // card gives 32, shown as (+32).
            return score - card.Score;
        }

        //ボーナス計算
        public int ResultBaseAddScore()
        {
            //カード単体の相性スペックを取得
            int result_score = card.GetCompatibilityScore(ownerStatus.playerTypeParam);

            //カードスペック相性が掛け算に割り込んできた場合はここに
            int rate = card.TypeCostRate;
            // The same steps as GetCardCompatibilityScore, without the field type boost.
            result_score = result_score * rate / KotodamaCommon.BaseCalcRate;

            //審査員の見る目で足算に割り込んできた場合はここに
            int judge_add = _battleSystem.mAuditionTypeParam.TypeParamGet(card.Ctype);
            result_score += judge_add;
            return result_score;
        }


        //結果表示用スコア算出
        public string ResultAddScoreStr()
        {
            int score = ResultAddScore();

            // Zero shows nothing, and negative values already carry their minus sign.
            if (score > 0)
                return "(+" + score + ")";
            else if (score < 0)
                return "(" + score + ")";
            else
                return string.Empty;

        }

        //実際にカードの効果をシステム全体に流す
        public void UpdateStatusScore()
        {
            //自分の最大スコア計算用
            if (ownerStatus.MaxCardScore < ResultScore())
            {
                // Tracks the owner's highest single-card ResultScore.
                ownerStatus.MaxCardScore = ResultScore();
            }
            ownerStatus.CardPlayBurstGaugeUpdate(card, result, nowChain);

            ownerStatus.CardPlayFinishTypeScoreUpdate(card);

            //  コスト加算処理
            ownerStatus.RoundCost += GetCardCost();

            //  スコア加算処理
            //  基礎部分はあくまでベーススコアなのでバーストの影響がなく
            //  それ以下のチェインボーナスからスコア・コスト加算式が変わる

            //基礎スコアの加算
            ownerStatus.RoundScore += BurstScoreAdd(GetCardScore());

            //チェインスコアの加算
            ownerStatus.RoundScore += BurstScoreAdd(GetCardChainScore());

            //適正スコアの加算
            ownerStatus.RoundScore += BurstScoreAdd(GetCardCompatibilityScore());

            //札の使用判定
            if(skillParam.handChange)
            {
                //１度配布状態に戻してシャッフルする
                ownerStatus.ShuffleAndDrawCard();
            }
            else if(skillParam.drawControll == true)
            {
                // Hand change takes precedence over draw control, and when neither flag is set a
                // normal draw follows every card.
                ownerStatus.DrawControll(card.CardSkillInfo);
            }
            else
            {
                //くじ引きを行う
                ownerStatus.DrawCard();
            }
        }

        //スキル関係のスコア効果とかもこっち
        public void UpdateStatusSkill()
        {
                // Field skills can set skillActive too, but their skillParam keeps instantPlayFlag
                // false, so SkillScoreAdd changes nothing for them.
                if (skillActive)
                {
                    SkillScoreAdd(skillParam, ownerBurst);
                }
        }


        //スキルの実行部分
        private void SkillScoreAdd(SkillEffectParam skl_param, bool burst_flag)
        {
            Debug.Log("SkillScoreAdd+" + skl_param.instantPlayFlag);

            if (skl_param.instantPlayFlag == true)
            {
                int cost = skl_param.cost;
                int score = skl_param.score;
                int scoreAbs = skl_param.scoreAbs;

                // Burst scales score and absorb but not cost, using the burst flag stored at play
                // time.
                if (burst_flag)
                {
                    score = BurstScoreAdd(score);
                    scoreAbs = BurstScoreAdd(scoreAbs);
                }

                string str;

                // Builds a before-and-after log line only; it does not affect any result.
                str = "!!!!!is_player=" + skl_param.skillPlayer;
                str += "/before score=" + ownerStatus.RoundScore;
                str += "/before cost=" + ownerStatus.RoundCost;

                str += "/rival_status score=" + rivalStatus.RoundScore;
                str += "/rival_status cost=" + rivalStatus.RoundCost;


                // A target of Other runs both branches, so score and cost apply to both players
                // and the absorb amounts cancel out, with the owner gaining and then losing the
                // same amount.
                if (skl_param.tgtPlayer == ownerStatus.PlayerNo
                     || skl_param.tgtPlayer == Btl2Player.Other)
                {
                    ownerStatus.RoundScore += score;
                    ownerStatus.RoundCost -= cost;

                    //吸収分の移動
                    ownerStatus.RoundScore += scoreAbs;
                    rivalStatus.RoundScore -= scoreAbs;
                }
                if (skl_param.tgtPlayer == rivalStatus.PlayerNo
                    || skl_param.tgtPlayer == Btl2Player.Other)
                {
                    rivalStatus.RoundScore += score;
                    rivalStatus.RoundCost -= cost;

                    //吸収分の移動
                    rivalStatus.RoundScore += scoreAbs;
                    ownerStatus.RoundScore -= scoreAbs;
                }

                str += "/after score=" + ownerStatus.RoundScore;
                str += "/after cost=" + ownerStatus.RoundCost;

                str += "/rival_status score=" + rivalStatus.RoundScore;
                str += "/rival_status cost=" + rivalStatus.RoundCost;

                str += "/skillPlayer=" + skl_param.skillPlayer;
                str += "/tgtPlayer=" + skl_param.tgtPlayer;
                str += "/score=" + skl_param.score;
                str += "/scoreAbs=" + skl_param.scoreAbs;
                str += "/cost=" + skl_param.cost;
                str += "/fieldReset=" + skl_param.fieldReset;
                Debug.Log(str);

            }
        }
    }

}
