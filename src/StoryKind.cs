/// <summary>
/// ストーリーの種類 (m_Story.kind)
/// </summary>
public enum StoryKind
{
	Main = 1,	// メイン
	Sub = 2,	// サブ
	Event = 3,	// イベント
}
