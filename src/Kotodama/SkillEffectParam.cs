/*
 * Carries the resolved outcome of one instant skill from its evaluation when a rally is created to
 * its application: who plays it and who receives it, the signed score, absorb and cost amounts,
 * the special-action flags, and the earlier rallies that matched.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Kotodama
{
    //  スキルで適用されるパラメータ確定値を保持しておくための臨時クラス
    public class SkillEffectParam
    {
        //スキル発動者
        public Btl2Player skillPlayer;
        //効果が及ぶプレイヤー
        public Btl2Player tgtPlayer;
        //効果有効フラグ
        public bool instantPlayFlag { get; set; }

        //スコア加算値
        public int score;
        /// <summary>
        /// Points moved away from the other player to the target, rather than newly created.
        /// </summary>
        public int scoreAbs;
        //コスト加算値
        public int cost;
        //盤面状態リセットフラグ
        public bool fieldReset;
        //ハンド交換フラグ
        public bool handChange;
        //ドロー操作フラグ
        public bool drawControll;
        //効果対象の検索成功数
        public int effectiveNum;
        //検索に成功した内容一覧を保持
        public List<Btl2LogRally> effectiveLog = new List<Btl2LogRally>();

    }


}
