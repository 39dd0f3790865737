/// <summary>
/// m_TutorialWindowControl テーブルの構造体
/// </summary>
public class m_TutorialWindowControl {
	public int sceneStep;
	public int tutorialStep;
	public int subStep;
	public int textId;
}
