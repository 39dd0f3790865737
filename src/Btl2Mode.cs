/// <summary>
/// 対戦相手の種類（VsCom:端末内のCPU / VsNet:通信対戦）
/// </summary>
public enum Btl2Mode
{
	VsCom,
	VsNet,
}
