/// <summary>
/// m_TutorialButtonControl テーブルの構造体
/// </summary>
public class m_TutorialButtonControl {
	public string btnName;
	public int tutorialStep;
	public int subStep;
	/// <summary>
	/// The target is stored as three ints, X, Y and Z, plus an angle.
	/// </summary>
	public int targetPosX;
	public int targetPosY;
	public int targetPosZ;
	public int targetAngle;
}
