/// <summary>
/// アシスト(フレンドカード)候補ユーザ
/// </summary>
public class u_AssistMinUserDataSet {
	public u_User u_user;
	public u_Serif u_serif;
	public bool isFriend;
}
