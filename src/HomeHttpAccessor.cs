/*
 * Sends the home regular request as an empty HttpSendData_home_Regular and hands the reply to
 * onFinish.
 */
using System;

/// <summary>
/// ホーム画面のサーバAPI呼び出し
/// </summary>
public static class HomeHttpAccessor
{
	/// <summary>定期通信 (ログインボーナス・レポート件数など)</summary>
	public static void home_Regular(Func<HttpRecvData_home_Regular, int> onFinish)
	{
		KotodamaHttpAccessor.Post(new HttpSendData_home_Regular(), onFinish);
	}
}
