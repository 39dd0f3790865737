/// <summary>
/// お仕事リストの枠の種類
/// </summary>
public enum WorkListMode
{
	Temp,	// 空き枠
	Lock,	// 未解放枠(購入で解放)
	Work,	// お仕事枠
}
