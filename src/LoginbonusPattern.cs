/*
 * Init must run before the next button is used, because it sets the stamps, starts the animation
 * and hooks End.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ログインボーナスの演出1枚: シートの日付 (Day01..) に受け取り済みのスタンプを押し、今日の分を演出して、タップで終わる
/// </summary>
public class LoginbonusPattern : MonoBehaviour
{
	const string DAY_INT = "Day_int";

	public AnimatorPlayController animCtrl;
	public UIButton nextButton;

	Action endAction;

	public void Init(m_LoginBonus m_login_bonus, List<m_LoginBonusPrize> m_lb_prize_list, int today, Action end_action)
	{
		endAction = end_action;
		foreach (m_LoginBonusPrize prize in m_lb_prize_list)
		{
			// Days are padded to two digits, so day 5 looks up "Day05/Stamp". Today's stamp is
			// shown as well.
			transform.FindChild("Day" + prize.day.ToString("00") + "/Stamp").gameObject.SetActive(prize.day <= today);
		}
		// 今日のスタンプの演出
		animCtrl.SetInteger(DAY_INT, today);
		EventDelegate.Add(nextButton.onClick, End);
	}

	void End()
	{
		// Ignores taps while the animation plays. endAction is cleared before the call, so it runs
		// only once.
		if (animCtrl.IsActive || endAction == null) return;
		Action action = endAction;
		endAction = null;
		action();
	}
}
