/// <summary>
/// m_GeneralSetting テーブルの構造体
/// </summary>
public class m_GeneralSetting {
	/// <summary>
	/// Unlike most tables here it has no id; stamina, bp and pvpBp each have a recover time, the
	/// last two also a max.
	/// </summary>
	public int staminaRecoverTime;
	public int bpMax;
	public int bpRecoverTime;
	public int pvpBpMax;
	public int pvpBpRecoverTime;
	public int deckNum;
	public int deckMaxNum;
	public int friendScoreRevise;
	public int serifDisposeMoneyCoef;
	public int maxItemNum;
	public int scheduleLimitUpPrice;
	public int leagueEnable;
	public int legalVer;
	public int tutoLessonId;
	public int tutoEndProgNo;
	public int chainPlusRate;
	public int chainMinusRate;
	public int chainBonus;
	public int chainBonusCountLimit;
	public int burstScoreRate;
	public int burstSameCharaRevise;
	/// <summary>
	/// Each of bgm, se, env and voice has a Base and a Max volume.
	/// </summary>
	public int bgmVolBase;
	public int bgmVolMax;
	public int seVolBase;
	public int seVolMax;
	public int envVolBase;
	public int envVolMax;
	public int voiceVolBase;
	public int voiceVolMax;
	public int textSpeedSlow;
	public int textSpeedMedium;
	public int textSpeedFast;
	/// <summary>
	/// The test fields hold three ints, three voice strings and a text id.
	/// </summary>
	public int testBgm;
	public int testSe;
	public int testEs;
	public string testVoice1;
	public string testVoice2;
	public string testVoice3;
	public int testTextId;
}
