/// <summary>
/// 衣装のアビリティ削除　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_dress_DeleteAbility : HttpRecvDataBase
{
	public System.Collections.Generic.List<u_Ability> u_abilityArr;
	public System.Collections.Generic.List<u_Point> u_pointArr;
}
