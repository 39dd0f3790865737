/// <summary>
/// u_User テーブルの構造体
/// </summary>
public class u_User {
	/// <summary>
	/// 年齢区分
	/// </summary>
	public enum Age
	{		
		/// <summary>
		/// Unselected is 0, so an Age never set from data reads as Unselected.
		/// </summary>
		Unselected = 0,
		Under16 = 1,
		Under19 = 2,
		Adult = 3,
			
	}

	public int id;
	public string name;
	public string productionName;
	private string _introduction;
	public string introduction {
		get {
			// An empty introduction is replaced by text read from AllCsvList. A null value does
			// not equal string.Empty, so null is returned as is. The setter stores the value as
			// given.
			if ( _introduction == string.Empty ) {
				return SingletonMonoBehaviour<AllCsvList>.instance.GetText( 50901100, 1 );
			}
			return _introduction;
		} set {
			_introduction = value;
		}
	}
	public int charaId;
	public int freeCoin;
	public int payCoin;
	public int scheduleLimit;
	public Age age;
	public int rmLastUsedDate;
	public int rmAmountInMonth;
	public int tutoProgress;
	public string ky;
	public string iv;
	public int regTime;
}
