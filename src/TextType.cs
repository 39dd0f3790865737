/// <summary>
/// テキストテーブルの列番号
/// </summary>
public enum TextType
{
	VIEW = 1,	// 表示名
	NOTE = 4,	// 説明(@param1@付き)
	NUM = 5,	// 個数表記(@param2@付き)
	KIND = 14,	// 種類名
}
