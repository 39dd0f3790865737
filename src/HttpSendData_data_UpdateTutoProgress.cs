/// <summary>
/// チュートリアル進行更新　HTTP通信　送信データ
/// </summary>
public class HttpSendData_data_UpdateTutoProgress : HttpSendDataBase
{
}
