/// <summary>
/// 衣装にアビリティ付与　HTTP通信　送信データ
/// </summary>
public class HttpSendData_dress_SetAbility : HttpSendDataBase
{
	public int dressId;
	public System.Collections.Generic.List<int> serifIdArr;	// 素材にするカード
}
