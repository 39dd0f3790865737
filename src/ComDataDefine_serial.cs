/// <summary>
/// シリアルコードを使用　HTTP通信　送信データ
/// </summary>
public class HttpSendData_serial_Use : HttpSendDataBase
{

	#region リクエスト定義

	public int serialCateId;
	public string serialCode;

	#endregion
}

/// <summary>
/// シリアルコードを使用　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_serial_Use : HttpRecvDataBase
{
	public int serialCateId;
	/// <summary>
	/// Record of the serial category just used.
	/// </summary>
	public u_SerialCode u_serialCode;
}
