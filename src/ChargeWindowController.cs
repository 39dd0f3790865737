/// <summary>
/// ステラ(コイン)チャージウィンドウ: 不足時にショップから開かれる
/// </summary>
public class ChargeWindowController : WindowController
{
	public void OpenChargeWindow()
	{
		InitWindowController();
		OpenSingle();
	}
}
