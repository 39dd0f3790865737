/// <summary>
/// 衣装のアビリティ削除　HTTP通信　送信データ
/// </summary>
public class HttpSendData_dress_DeleteAbility : HttpSendDataBase
{
	public int dressId;
	public int abilityId;
}
