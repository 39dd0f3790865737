/*
 * Refreshes the stamina gauge, the stamina numbers and the recovery countdown once per second,
 * from a coroutine that runs as long as the component does.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Kotodama;

public class HomeWorkInfo : MonoBehaviour {

	/// <summary>スタミナゲージ</summary>
	public UISprite gaugeLp;

	/// <summary>LpText</summary>
	public UiLabelTextId workStamina;

	/// <summary>LpText</summary>
	public UiLabelTextId workRecoverTime;

	/// <summary>
	/// 仕事情報を更新処理
	/// </summary>
	private void SetWorkData(){
		m_GeneralSetting general = KotodamaDataManager.m_general;
		Seiyu seiyu = KotodamaCommon.myStatus.GetSeiyu();
		int recover_time = 0;

		// [仕様変更015 #8171]スタミナ表示ロジック - スタミナ：回復サーバー時刻とスタミナ最大時刻の差分
		TimeSpan ts = new TimeSpan(0, 0, seiyu.staminaMaxTime - KotodamaDataManager.nowTime);
		if(ts.TotalSeconds > 0){
			// スタミナを回復するインターバル時間が0の場合の対応
			int recoverTime = general.staminaRecoverTime > 0 ? general.staminaRecoverTime : 1;
			// 残り秒数をインターバル時間で割った余り
			recover_time = (int)ts.TotalSeconds % recoverTime;
		}
		
		float gauge = (float)seiyu.stamina / (float)seiyu.maxStamina;
		gaugeLp.fillAmount = gauge;
		// recover time
		workRecoverTime.SetTextMode(UiLabelTextId.TextMode.TimeSpan);
		workRecoverTime.SetLabel ();
		workRecoverTime.LabelDateTime(recover_time);
		// Limit Lp
		workStamina.LabelReplaceP1ReWrite(seiyu.stamina);
		workStamina.LabelReplaceP2(seiyu.maxStamina);
	}

	// Use this for initialization
	IEnumerator Start () {
		bool loop = true;
		while(loop){
			SetWorkData();
			yield return new WaitForSeconds(1.0f);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}


}
