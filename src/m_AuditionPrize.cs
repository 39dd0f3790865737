/// <summary>
/// m_AuditionPrize テーブルの構造体
/// </summary>
public class m_AuditionPrize {

	public int auditionId;
	public int charaId;
	/// <summary>
	/// Twelve prize columns in three groups (score, chain and challenge), each split into S, A, B
	/// and C. They match the score, chain and chall column groups of m_Audition.
	/// </summary>
	public int scorePrizeS;
	public int scorePrizeA;
	public int scorePrizeB;
	public int scorePrizeC;
	public int chainPrizeS;
	public int chainPrizeA;
	public int chainPrizeB;
	public int chainPrizeC;
	public int challPrizeS;
	public int challPrizeA;
	public int challPrizeB;
	public int challPrizeC;

}
