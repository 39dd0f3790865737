/// <summary>
/// ホーム　HTTP通信(定期)　送信データ
/// </summary>
public class HttpSendData_home_Regular : HttpSendDataBase
{
}
