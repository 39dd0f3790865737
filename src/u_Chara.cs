/// <summary>
/// u_Chara テーブルの構造体
/// </summary>
public class u_Chara
{
	/// <summary>
	/// 現在のスタミナ
	/// </summary>
	public int stamina {
		get{

			// Reads the current time and the first m_GeneralSetting row from KotodamaDataManager,
			// so that master data must be loaded before this property is read.
			int t = KotodamaDataManager.nowTime;
			int param = KotodamaDataManager.getMst<m_GeneralSetting>()[0].staminaRecoverTime;

			// Once staminaMaxTime is reached, the result is maxStamina plus staminaOverVol. Before
			// that, each started recover interval still to come takes one point off. Example:
			// maxStamina 100, recover time 300 and 700 units left gives Ceiling(700/300) = 3, so
			// stamina is 97.
			if( staminaMaxTime <= t ){
				return maxStamina + staminaOverVol;
			}else{
				return maxStamina - (int)System.Math.Ceiling((double)((double)(staminaMaxTime - t) / param));
			}
		}
	}

	/// <summary>
	/// 現在のBP(リーグ本ゲーム)
	/// </summary>
	public int bp {
		get{

			m_GeneralSetting gs = KotodamaDataManager.getMst<m_GeneralSetting>()[0];

			int t = KotodamaDataManager.nowTime;

			if( bpMaxTime <= t ){
				return gs.bpMax;
			}else{
				// Uses the same ceiling rule as stamina but has no overflow term. Example: bpMax
				// 5, bpRecoverTime 600 and 900 units left gives 5 - Ceiling(1.5) = 3.
				return gs.bpMax - (int)System.Math.Ceiling((double)(bpMaxTime - t) / gs.bpRecoverTime);
			}
		}
	}

	/// <summary>
	/// 現在のBP(リーグ本ゲーム)
	/// </summary>
	public int pvpBp {
		get{

			m_GeneralSetting gs = KotodamaDataManager.getMst<m_GeneralSetting>()[0];

			int t = KotodamaDataManager.nowTime;

			if( pvpBpMaxTime <= t ){
				return gs.pvpBpMax;
			}else{
				// Same rule as bp, using pvpBpMaxTime and the pvpBp settings.
				return gs.pvpBpMax - (int)System.Math.Ceiling((double)(pvpBpMaxTime - t) / gs.pvpBpRecoverTime);
			}
		}
	}

	public int charaId;
	public int lv;
	public int fan;
	public int relashipLv;
	public int relashipExp;
	public int maxStamina;
	/// <summary>
	/// The time at which stamina is full again. The stamina getter works out the current value from
	/// it rather than storing a count.
	/// </summary>
	public int staminaMaxTime;
	public int staminaOverVol;
	public int bpMaxTime;
	public int pvpBpMaxTime;
	public int defCoordiNo;
	public int defDeckNo;
	public int statusPoint;
	public int happy;
	public int angry;
	public int sorry;
	public int funny;
	public int love;
	public int hate;
	public int desire;
	public int brave;
	public int wHappy;
	public int wAngry;
	public int wSorry;
	public int wFunny;
	public int wLove;
	public int wHate;
	public int wDesire;
	public int wBrave;
	public int regTime;
	public int lastPlayTime;

}
