/// <summary>
/// m_RoomBg テーブルの構造体
/// </summary>
public class m_RoomBg {
	public int charaId;
	public int reactionId;
}
