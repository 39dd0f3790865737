/*
 * SetReward works out where the gauge stood before the reward and where it should stop. UpdateExp
 * is then called once a frame to fill the gauge and raise one of two flags. The flags stay set
 * until Init, which SetReward calls.
 */
using UnityEngine;
using System.Linq;
using Kotodama;

/// <summary>
/// 報酬演出: 人気(経験値)アップ。獲得前の人気からゲージを伸ばし、ランクを越えたら expUp_Flg、止まったら endFlg
/// </summary>
public class RewardExpUp : MonoBehaviour
{
	public UISprite expGauge;
	public UiLabelTextId levelLabel;	//獲得前のランク
	public UiLabelTextId fanLabel;		//獲得した人気
	public float up_rate = 0.005f;		//1フレームで伸びる割合

	public bool expUp_Flg;
	public bool endFlg;

	float now_rate;
	float aft_rate;
	bool seLoop;

	public void SetReward(u_Chara u_chara)
	{
		Init();
		Seiyu seiyu = KotodamaCommon.myStatus.GetSeiyu();
		// u_chara は獲得分 (lv: 上がったランク数, fan: 増えた人気)
		int baseLv = seiyu.charaLv - u_chara.lv;
		int bottom = FanNum(baseLv - 1);
		// The start fill is the share of the rank span reached before the reward. If the previous
		// rank total is 100, the next total is 300 and the fans before the reward were 200, the
		// gauge starts at 0.5.
		now_rate = Rate(seiyu.totalFan - u_chara.fan - bottom, FanNum(baseLv) - bottom);
		// ランクが上がるなら満タンまで (続きはレベルアップ演出)
		aft_rate = (u_chara.lv > 0) ? 1f : Rate(seiyu.nowFan, seiyu.nextFanNum);
		levelLabel.LabelReplaceP1ReWrite(baseLv);
		fanLabel.LabelReplaceP1ReWrite(u_chara.fan);
		expGauge.fillAmount = now_rate;
	}

	public void Init()
	{
		expUp_Flg = false;
		endFlg = false;
	}

	/// <summary>1フレーム分ゲージを伸ばす</summary>
	public void UpdateExp()
	{
		if (expUp_Flg || endFlg) return;
		if (now_rate < aft_rate)
		{
			if (!seLoop)
			{
				seLoop = true;
				KotodamaSound.PlaySELoop(KotodamaSound.SeLoopList.BtlScoreChange);
			}
			// The step never passes aft_rate; with up_rate 0.005, filling a whole gauge takes 200
			// calls.
			now_rate = System.Math.Min(now_rate + up_rate, aft_rate);
			expGauge.fillAmount = now_rate;
			if (now_rate < aft_rate) return;
		}
		// A target of 1 raises expUp_Flg and anything lower raises endFlg. Either flag stops
		// further calls, and the looping sound keeps playing until StopSeLoop.
		if (aft_rate >= 1f) expUp_Flg = true;
		else endFlg = true;
	}

	/// <summary>ゲージを最後まで進める (判定は次の UpdateExp)</summary>
	public void EndExp()
	{
		now_rate = aft_rate;
		expGauge.fillAmount = now_rate;
	}

	public void StopSeLoop()
	{
		if (!seLoop) return;
		seLoop = false;
		KotodamaSound.StopSELoop();
	}

	// そのランクまでの累計人気 (無いランクは0)
	static int FanNum(int lv)
	{
		m_CharaLv mst = KotodamaDataManager.getMst<m_CharaLv>().Where(p => p.id == lv).FirstOrDefault();
		return (mst == null) ? 0 : mst.nextFunNum;
	}

	// 最大ランク (次が無い) は満タン
	static float Rate(int now, int next)
	{
		// A next value of 0 or less gives a full gauge instead of a division by zero.
		return (next <= 0) ? 1f : (float)now / next;
	}
}
