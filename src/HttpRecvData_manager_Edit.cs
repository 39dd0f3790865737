using System.Security;

/// <summary>
/// PCの名前変更　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_manager_Edit : HttpRecvDataBase
{

	/// <summary>
	/// True when the server rejected the name or the introduction.
	/// </summary>
	public bool ngName;
	public bool ngIntroduction;
	/// <summary>
	/// Values as stored by the server.
	/// </summary>
	public string name;
	public string introduction;
}
