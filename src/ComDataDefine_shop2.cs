using System.Collections.Generic;

/// <summary>
/// ショップ　HTTP通信　送信データ
/// </summary>
public class HttpSendData_shop_Look : HttpSendDataBase
{
	#region リクエスト定義

	/// <summary>
	/// ショップ商品IDリスト
	/// </summary>
	public List<int> shopLineupIdArr;

	#endregion
}

/// <summary>
/// ショップ　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_shop_Look : HttpRecvDataBase
{
	/// <summary>
	/// Echo of the ids marked as looked at.
	/// </summary>
	public List<int> shopLineupIdArr;
}
