/// <summary>
/// オーディション終了　HTTP通信　送信データ
/// </summary>
public class HttpSendData_audition_End : HttpSendDataBase
{
	/// <summary>
	/// auditionId is the same id sent in HttpSendData_audition_Start and
	/// HttpSendData_audition_Cancel.
	/// </summary>
	public int auditionId;
	public string battleLog;
	public int totalScore;
	public int maxCardScore;
	public int maxChain;
	/// <summary>
	/// 1:最後までプレイ
	/// </summary>
	public int isFinishPlay;
	public int judgeClearNum;
	public int friendUserId;
	public int friendCardId;
	public int totalLifeDamage;
	/// <summary>
	/// result uses KotodamaSetting.BattleResult, the same type the matching reply returns.
	/// </summary>
	public KotodamaSetting.BattleResult result;
}
