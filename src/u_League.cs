/// <summary>
/// u_League テーブルの構造体
/// </summary>
public class u_League {
	public int pointT{
		get{
			return pointTotal;
		}
	}
	public int pointW{
		get{
			// pointW and pointD each pick one of two stored counters using a switch number on
			// KotodamaDataManager. A value of 1 selects the ...1 field, and any other value
			// selects the ...2 field.
			if( KotodamaDataManager.leagueWeekSwitchNo == 1 ){
				return pointWeek1;
			}else{
				return pointWeek2;
			}
		}
	}
	public int pointD{
		get{
			if( KotodamaDataManager.leagueDaySwitchNo == 1 ){
				return pointDay1;
			}else{
				return pointDay2;
			}
		}
	}

	public int leagueClass;
	public int rank;
	public int pointTotal;
	public int pointWeek1;
	public int pointWeek2;
	public int pointDay1;
	public int pointDay2;
	public int pointEvent;
	public int winNumTotal;
	public int loseNumTotal;
	public int lastBattleTime;

}
