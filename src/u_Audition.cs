/// <summary>
/// u_Audition テーブルの構造体
/// </summary>
public class u_Audition {
	/// <summary>
	/// 最大ランク
	/// </summary>
	public enum MaxRankParam
	{
		/// <summary>
		/// Ranks step by 10, from None = 0 up to S = 40. scoreMaxRank and chainMaxRank hold these
		/// as ints, so a larger number means a higher rank.
		/// </summary>
		None = 0,
		C = 10,
		B = 20,
		A = 30,
		S = 40,
	}

	public int auditionId;
	public int clearedTime;
	public int maxScore;
	public int maxChain;
	public int scoreMaxRank;
	public int chainMaxRank;
	public int challSCleared;
	public int challACleared;
	public int challBCleared;
	public int challCCleared;
	public int npcId;
	public int serialCodeRegTime;

}
