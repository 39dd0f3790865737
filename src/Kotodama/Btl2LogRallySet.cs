/*
 * Holds per-round logs, per-state icon data and the field boost totals that rally logs use. A
 * round is either the first one or built from the previous round, which picks the next starting
 * player and carries the last rally in as the new round's first entry. PlayCard chains each new
 * rally onto the last entry, while TestPlayCard builds one without storing or linking it.
 * Btl2SystemLogFieldTurnParam accumulates one state's total parameter and turn span across cards,
 * and FieldEffectParam sums boost values from field skills.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Kotodama;

namespace Kotodama
{

    //  ラウンドごとのログ
    public class Btl2LogRound
    {
        //何ラウンド目なのか
        public int roundCount;
        //ラウンド開始プレイヤー
        public Btl2Player firstPlayer;
        //ラウンド勝者
        public Btl2Player roundWinner;
        //開始時の場の札
        public Card firstCard;

        //  ラリー情報をリストにして持つ
        public List<Btl2LogRally> rallyLog = new List<Btl2LogRally>();

        public Btl2LogRound(Btl2Player first_player)
        {
            roundCount = 1;
            firstPlayer = first_player;
        }

        public Btl2LogRound(Btl2LogRound old_round)
        {
            roundCount = old_round.roundCount + 1;

            // A winner of Other means no winner was decided, so the previous starter keeps the
            // lead.
            if (old_round.roundWinner == Btl2Player.Other)
            {
                //  開始ラウンドのままの場合は親受け継ぎ
                firstPlayer = old_round.firstPlayer;
            }
            else
            {
                //  勝敗がついていた場合は勝者へ
                firstPlayer = old_round.roundWinner;
            }

            //直前のラウンドの情報を加える
            if (old_round.lastRallyLog != null)
            {
                firstCard = old_round.lastRallyLog.card;
                // The carried-over rally becomes lastRallyLog, so the first new rally compares
                // against its card and links to it; rally numbering still restarts, because the
                // round number differs.
                rallyLog.Add(old_round.lastRallyLog);
            }
            else
            {
                firstCard = null;
            }
        }

        //  最後のラリー記録
        public Btl2LogRally lastRallyLog
        {
            get
            {
                if(rallyLog.Count == 0)
                {
                    return null;
                }

                return rallyLog.Last();
            }
        }

        //計算停止で普通に進める用
        public Btl2LogRally PlayCard(Btl2Player card_player, Card play_card)
        {
            Btl2LogRally new_rally = new Btl2LogRally(roundCount, card_player, play_card, lastRallyLog, false);
            rallyLog.Add(new_rally);
            return new_rally;
        }

        //  前のログから見た次の反映先か
        public Btl2LogRally TestPlayCard(Btl2Player card_player, Card play_card)
        {
            // With test_flag true, the previous entry's afterRally is left untouched, and the
            // result is not added to rallyLog.
            Btl2LogRally new_rally = new Btl2LogRally(roundCount, card_player, play_card, lastRallyLog, true);
            return new_rally;
        }
    }


    //ログの共有格納用
    public class Btl2SystemLogFieldTurnParam
    {
        //名前情報
        private bool checkTotalParam;
        public CardSkill cardSkill;
        public int totalParam;
        public int minTurn;
        public int maxTurn;
        private string iconName;
        public int priority;

        public string IconName
        {
            get
            {
                // The icon name is resolved with the total only once some added skill has had a
                // non-zero display rate.
                if (checkTotalParam)
                {
                    return cardSkill.StateIcon2NameParam(iconName, totalParam);
                }
                else
                {
                    return iconName;
                }

            }
        }
        public string IconText
        {
            get
            {
                // The replaced name must parse as an integer, since int.Parse throws a
                // FormatException otherwise.
                string text = IconName.Replace("StateIcon", "5110");

                text = AllCsvList.instance.GetText(int.Parse(text), 1);

                text = text.Replace("@eftParam@", totalParam.ToString());
                return text;
            }
        }


        public Btl2SystemLogFieldTurnParam(string icon_name, CardSkill card_skill, int turn)
        {
            iconName = icon_name;
            cardSkill = card_skill;
            // 999 and 0 are starting bounds, so the first AddParam sets both to its turn.
            minTurn = 999;
            maxTurn = 0;
            AddParam(card_skill, turn);
        }

        public void AddParam(CardSkill card_skill, int turn)
        {
            //挙動の設定をきめて、エフェクトパラメータの取り扱い（プラス表記するか）判定
            int param_rate = card_skill.EftDispStateInfoParamRate();
            // A zero display rate leaves the total unchanged; e.g. eftParam 20 at rate -1 adds
            // -20.
            if (param_rate != 0)
            {
                totalParam += card_skill.eftParam * param_rate;
                checkTotalParam = true;
            }

            if (minTurn > turn)
                minTurn = turn;

            if (maxTurn < turn)
                maxTurn = turn;

        }

    }

    
    public class FieldEffectParam
    {
        public int attrBoost;
        public int typeBoost;
        public int chainBoost;
        public bool attrReverse;
        
        
        /// <summary>
        /// Each Boost and Down pair adds into one sum, so the direction comes from the sign of
        /// eftParam; attrReverse stays set once any reverse skill is seen.
        /// </summary>
        public void UpdateParam(CardSkill skill, Card play_check_card)
        
       {
            switch (skill.eftType)
            {
                case CardSkill.EftType.StateAttrReverse:
                    attrReverse = true;
                    break;
                case CardSkill.EftType.StateAttrBoost:
                case CardSkill.EftType.StateAttrDown:
                    attrBoost += skill.eftParam;
                    break;
                case CardSkill.EftType.StateTypeBoost:
                case CardSkill.EftType.StateTypeDown:
                    typeBoost += skill.eftParam;
                    break;
                case CardSkill.EftType.StateChainBoost:
                case CardSkill.EftType.StateChainDown:
                    chainBoost += skill.eftParam;
                    break;
            }
        }
    }
}
