/// <summary>
/// s_LeagueSwitch リーグの日・週ポイントの使用中スロット (1 or 2)
/// </summary>
public class s_LeagueSwitch {
	public int daySwitchNo;
	public int weekSwitchNo;
}
