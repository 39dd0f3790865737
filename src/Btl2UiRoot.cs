/*
 * Holds battle step numbers and string constants, each string equal to its field name.
 */
using UnityEngine;

class Btl2UiRoot {
    /// <summary>
    /// With no initializer this is 0. The values group by side: waits 10 and 11, user steps 20 to
    /// 22, enemy steps 30 to 32, round wins 18 and 19.
    /// </summary>
    public static int STEP_INT_NONE;
	public static int STEP_INT_INITIALIZE = 1;
	public static int STEP_INT_USER_WAIT = 10;
	public static int STEP_INT_USER_SELECT = 20;
	public static int STEP_INT_USER_PLAY = 21;
	public static int STEP_INT_USER_BURST = 22;
	public static int STEP_INT_ENEMY_WAIT = 11;
	public static int STEP_INT_ENEMY_SELECT = 30;
	public static int STEP_INT_ENEMY_PLAY = 31;
	public static int STEP_INT_ENEMY_BURST = 32;
	public static int STEP_INT_ROUND_USER_WIN = 18; /* ユーザーがラウンドを取ったときに発行 */
	public static int STEP_INT_ROUND_ENEMY_WIN = 19; /* エネミーがラウンドを取ったときに発行 */

	/* シングル演出か？ */
	public static string SinglePlay_bool = "SinglePlay_bool";
	/* 今が何回戦か？ */
	public static string BattleCount_int = "BattleCount_int";
	/* 終了したか？ */
	public static string End_bool = "End_bool";
	public static string Step_int = "Step_int";
	/* switchControl Btn位置情報 */
	public static string ChangeBtn_int = "ChangeBtn_int";
	public static string FieldColor_int = "FieldColor_int";
	/* VierModeUI表示にして消し忘れないように */
	public static string ViewClear_bool = "ViewClear_bool";
}
