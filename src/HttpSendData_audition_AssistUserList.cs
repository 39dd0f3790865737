/// <summary>
/// アシストユーザ一覧　HTTP通信　送信データ
/// </summary>
public class HttpSendData_audition_AssistUserList : HttpSendDataBase
{
}
