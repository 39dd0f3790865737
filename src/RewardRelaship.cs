/*
 * Animates a heart gauge from a relationship-experience value before a reward to the value after
 * it, possibly across several level-ups. SetReward starts a same-level run, and SetRewardUp starts
 * a multi-level run. Both initialise the rates, and SetGauge keeps the sprite fill and a marker
 * object's height in step. UpExp sets upExpFlg, after which Update steps the gauge every frame
 * until isGauge becomes true. EndGauge jumps the fill straight to the target.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class RewardRelaship : MonoBehaviour
{
	/// <summary>
	/// SetGauge maps a rate of 0 to 1 onto a marker y from -170 up to 120.
	/// </summary>
	const float HEART_GAUGE_MAX = 290;
	const float HEART_GAUGE_Y = -170;

	u_Chara uChara;

	public UISprite heartGauge;
	public UiLabelTextId levelBeforeLabel;
	int bef_lv;
	float before_exp;
	float bef_rate;
	public UiLabelTextId levelAfterLabel;
	int aft_lv;
	float after_exp;
	float aft_rate;

	float now_rate;
	float next_exp;
	float end_exp;
	int count;
	/// <summary>
	/// Added once per frame with no time scaling. At 0.005, a full bar takes 200 frames.
	/// </summary>
	public float up_rate = 0.005f;
	/// <summary>
	/// Holds one row for each level crossed. Each row's exp is the full-bar size for that level's
	/// pass.
	/// </summary>
	List<m_RerashipLv> mRerashipList = new List<m_RerashipLv> ();

	public GameObject heartGaugeObj;
	float gauge_y;

	public bool isGauge;
	public bool upExpFlg;
	public bool lvUp_Flg;

	public void SetReward (u_Chara _uChara)
	{
		uChara = _uChara;
		Init ();
	}

	public void SetRewardUp (u_Chara _uChara)
	{
		uChara = _uChara;
		Init (uChara.relashipLv);
	}

	void Init ()
	{
		Kotodama.Seiyu seiyu = Kotodama.KotodamaCommon.myStatus.GetSeiyu ();

		isGauge = false;
		gauge_y = 0;

		mRerashipList.Clear ();
		count = 0;
		lvUp_Flg = false;
		// Rates are fractions of nextRelashipExp. With 80 now, 30 gained and 100 needed, the gauge
		// runs from 0.5 to 0.8.
		before_exp = seiyu.nowRelashipExp - uChara.relashipExp;
		after_exp = seiyu.nowRelashipExp;
		next_exp = seiyu.nextRelashipExp;
		bef_rate = before_exp / next_exp;
		aft_rate = after_exp / next_exp;
		now_rate = bef_rate;
		heartGauge.fillAmount = now_rate;
		SetGauge ();
	}

	void Init (int _upLv)
	{
		Kotodama.Seiyu seiyu = Kotodama.KotodamaCommon.myStatus.GetSeiyu ();
		u_Chara charaBase = KotodamaDataManager.u_chara;

		isGauge = false;
		mRerashipList.Clear ();
		count = 0;
		gauge_y = 0;
		lvUp_Flg = true;
		// _upLv is the number of levels gained. SetRewardUp passes the reward record's relashipLv.
		bef_lv = charaBase.relashipLv - _upLv;
		aft_lv = charaBase.relashipLv;
		// Collects the rows for bef_lv through aft_lv - 1. Indexing entry count just below needs
		// at least one row, so _upLv must be 1 or more.
		for (int lv = bef_lv; lv < aft_lv; lv++) {
			m_RerashipLv Temp = KotodamaDataManager.getMst<m_RerashipLv> ().Where (p => p.id == lv).FirstOrDefault ();
			mRerashipList.Add (Temp);
		}
		before_exp = charaBase.relashipExp - uChara.relashipExp;
		after_exp = seiyu.nowRelashipExp;
		next_exp = mRerashipList [count].exp;
		end_exp = seiyu.nextRelashipExp;
		Debug.Log (before_exp);
		Debug.Log (after_exp);
		bef_rate = before_exp / next_exp;
		// Each level pass fills to a full bar. The final partial target is set in UpdateGauge once
		// every listed level has been passed.
		aft_rate = 1f;
		now_rate = bef_rate;
		Debug.Log (bef_rate);
		heartGauge.fillAmount = now_rate;
		SetGauge ();
		levelBeforeLabel.LabelReplaceP1ReWrite (bef_lv);
		m_RerashipLv nextLevel = KotodamaDataManager.getMst<m_RerashipLv> ().Where (p => p.id == aft_lv).FirstOrDefault ();
		// A missing row keeps the label's current text. A row with exp of zero or less switches it
		// to text id 50200028 before the level is written.
		if (nextLevel != null) {
			if (nextLevel.exp <= 0) {
				levelAfterLabel.SetTextId (50200028);
			}
		}
		levelAfterLabel.LabelReplaceP1ReWrite (aft_lv);
	}

	public void UpExp ()
	{
		upExpFlg = true;
	}

	void UpdateGauge ()
	{
		now_rate += up_rate;
		if (mRerashipList.Count > 0) {
			// Passing the target moves on to the next level and restarts from an empty bar. After
			// the last listed level, the target becomes after_exp / end_exp and the list is
			// cleared, so the next frames run the final branch. Two levels gained means two full
			// fills, then a partial one.
			if (now_rate > aft_rate) {
				count++;
				now_rate = 0f;

				if (mRerashipList.Count <= count) {
					aft_rate = after_exp / end_exp;
					mRerashipList.Clear ();
				}
			}
		} else {
			// The rate is clamped to the target, then stepping stops and isGauge reports
			// completion.
			if (now_rate > aft_rate) {
				now_rate = aft_rate;
				upExpFlg = false;
				isGauge = true;
			}
		}
		heartGauge.fillAmount = now_rate;
		SetGauge ();
	}

	void SetGauge ()
	{
		gauge_y = HEART_GAUGE_Y + now_rate * HEART_GAUGE_MAX;
		Vector3 temp = new Vector3 ();
		temp.y = gauge_y;
		heartGaugeObj.transform.localPosition = temp;
	}

	public void EndGauge ()
	{
		// Only the fill is set here. The marker position and upExpFlg keep their current state.
		now_rate = aft_rate;
		heartGauge.fillAmount = now_rate;
	}

	// Use this for initialization
	void Start ()
	{
	}

	void Update ()
	{
		if (upExpFlg) {
			UpdateGauge ();
		}
	}
}
