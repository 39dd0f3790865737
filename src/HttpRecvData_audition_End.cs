/// <summary>
/// オーディション終了　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_audition_End : HttpRecvDataBase
{
	/// <summary>
	/// result, totalScore and maxChain share names and types with the fields sent in
	/// HttpSendData_audition_End.
	/// </summary>
	public KotodamaSetting.BattleResult result;
	public int totalScore;
	public int maxChain;
	/// <summary>
	/// 最高記録更新
	/// </summary>
	public bool newMaxScore;
	/// <summary>
	/// newMaxChain is the chain counterpart of newMaxScore.
	/// </summary>
	public bool newMaxChain;
	/// <summary>
	/// The showPrize lists form three groups of four (Score, Chain and Chall, each with a C, B, A
	/// and S list), followed by Audition, Guest and Common.
	/// </summary>
	public System.Collections.Generic.List<ShowPrize> showPrizeScoreC;
	public System.Collections.Generic.List<ShowPrize> showPrizeScoreB;
	public System.Collections.Generic.List<ShowPrize> showPrizeScoreA;
	public System.Collections.Generic.List<ShowPrize> showPrizeScoreS;
	public System.Collections.Generic.List<ShowPrize> showPrizeChainC;
	public System.Collections.Generic.List<ShowPrize> showPrizeChainB;
	public System.Collections.Generic.List<ShowPrize> showPrizeChainA;
	public System.Collections.Generic.List<ShowPrize> showPrizeChainS;
	public System.Collections.Generic.List<ShowPrize> showPrizeChallC;
	public System.Collections.Generic.List<ShowPrize> showPrizeChallB;
	public System.Collections.Generic.List<ShowPrize> showPrizeChallA;
	public System.Collections.Generic.List<ShowPrize> showPrizeChallS;
	public System.Collections.Generic.List<ShowPrize> showPrizeAudition;
	public System.Collections.Generic.List<ShowPrize> showPrizeGuest;
	public System.Collections.Generic.List<ShowPrize> showPrizeCommon;
	/// <summary>
	/// The u_ fields use the same record types as HttpRecvData_data_GetUserData, except that the
	/// audition comes back as a single u_audition instead of a list.
	/// </summary>
	public u_Audition u_audition;
	public u_AuditionStat u_auditionStat;
	public u_User u_user;
	public u_Chara u_chara;
	public u_Friend u_friend;
	public System.Collections.Generic.List<u_Point> u_pointArr;
	public System.Collections.Generic.List<u_Item> u_itemArr;
	public System.Collections.Generic.List<u_Serif> u_serifArr;
	public System.Collections.Generic.List<u_Dress> u_dressArr;
	public System.Collections.Generic.List<u_Prize> u_prizeArr;
}
