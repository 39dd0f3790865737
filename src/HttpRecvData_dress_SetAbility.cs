/// <summary>
/// 衣装にアビリティ付与　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_dress_SetAbility : HttpRecvDataBase
{
	public int abilityRank;
	public System.Collections.Generic.List<u_Ability> u_abilityArr;
	public System.Collections.Generic.List<u_Point> u_pointArr;
}
