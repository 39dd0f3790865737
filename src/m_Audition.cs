/// <summary>
/// m_Audition テーブルの構造体
/// </summary>
public class m_Audition {

	/// <summary>
	/// 難易度
	/// </summary>
	public enum Difficult
	{
		/// <summary>
		/// These values match the int difficulty column. None = 0 is also what an unset int field
		/// holds.
		/// </summary>
		None = 0,
		Easy = 1,
		Normal = 2,
		Hard = 3,
		ExHard = 4
	}
	/// <summary>
	/// バトル種類
	/// </summary>
	public enum BattleKind
	{
		/// <summary>
		/// Stored in the int battleKind column, so comparisons need a cast: (int)BattleKind.Pc is
		/// 2.
		/// </summary>
		Npc = 1,
		Pc = 2,
		Solo = 3,
		Tutorial = 4,
		Work = 5,
	}

	/// <summary>
	/// ジャッジ種類
	/// </summary>
	public enum JudgeKind
	{
		/// <summary>
		/// Stored in the int judgeKind column. judgePrm is a separate int field next to it.
		/// </summary>
		WinSetNum = 1,
		WinTotalScore = 2,
		ReacheTotalScore = 3,
		JudgeClearNum = 4
	}

	/// <summary>
	/// 表示カテゴリ
	/// </summary>
	public enum ShowCate
	{
		/// <summary>
		/// Stored in showCate. Its numbers differ from BattleKind: Work is 6 here but 5 in
		/// BattleKind, so the two enums must not be mixed up.
		/// </summary>
		Solo = 1,
		Vs = 2,
		SoloEvent = 3,
		VsEvent = 4,
		Tutorial = 5,
		Work = 6,
		SoloBattle = 7,
	}

	// NOTICE: kotodama_DataBaseからDumpしたCSVにはヘッダは不要です
	// (ヘッダ付にしてDumpしてしまうと、kotodama_Database側では該当コマンド実行時に
	// DBの各フィールドのTypeと各CSVカラムのTypeの整合性チェック不整合でエラー発生)

	public int id;
	public int no;
	public int difficulty;
	public int textId;
	public int imgId;
	public int logoId;
	public int bgmId;
	public int npcListNo;
	public int deckId;
	public int battleKind;
	public int attackSecond;
	public int showCate;
	public int judgeKind;
	public int judgePrm;
	public int ruleKind;
	public int rulePrm;
	public int roundCost;
	public int roundSerifNum;
	public int honban;
	public int pvpWaitTime;
	public int life;
	public int pointKind;
	public int pointVol;
	public int judgeId;
	public int serialCateId;
	public int needStoryId;
	public int needConditionFlagNo;
	public int enable;
	public int startTime;
	public int endTime;
	public int dayOfWeek;
	public int fromHms;
	public int toHms;
	public int needAuditionId;
	/// <summary>
	/// The eight sign columns follow the same order as the eight emotion fields on u_Chara: happy,
	/// angry, sorry, funny, love, hate, desire, brave.
	/// </summary>
	public int happySign;
	public int angrySign;
	public int sorrySign;
	public int funnySign;
	public int loveSign;
	public int hateSign;
	public int desireSign;
	public int braveSign;
	/// <summary>
	/// Score and chain thresholds come in S, A, B, C groups. u_Audition.MaxRankParam stores these
	/// ranks as 40, 30, 20 and 10.
	/// </summary>
	public int scoreS;
	public int scoreA;
	public int scoreB;
	public int scoreC;
	public int chainS;
	public int chainA;
	public int chainB;
	public int chainC;
	/// <summary>
	/// Each challenge rank has one kind and two parameters, laid out as challXKind, challXPrm1 and
	/// challXPrm2 for X in S, A, B and C.
	/// </summary>
	public int challSKind;
	public int challSPrm1;
	public int challSPrm2;
	public int challAKind;
	public int challAPrm1;
	public int challAPrm2;
	public int challBKind;
	public int challBPrm1;
	public int challBPrm2;
	public int challCKind;
	public int challCPrm1;
	public int challCPrm2;

}
