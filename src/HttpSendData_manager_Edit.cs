using System.Security;

/// <summary>
/// PCの名前変更　HTTP通信　送信データ
/// </summary>
public class HttpSendData_manager_Edit : HttpSendDataBase
{

	/// <summary>
	/// Requested name and introduction.
	/// </summary>
	public string name;
	public string introduction;
}
