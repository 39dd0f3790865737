/*
 * Reads audition settings from the m_Audition master data and turns them into display text and
 * prize ids. Each text is fetched from AllCsvList as a base id plus a kind, and its @param@
 * placeholders are replaced with the row's values. For target ranks, RankPick selects the S, A, B
 * or C column, and the rank type chooses among the score, chain and challenge columns.
 */
using Kotodama;

/// <summary>
/// オーディションのマスターデータから読む値と文言、目標ランク（スコア／チェイン／チャレンジ × S～C）の文言と報酬
/// </summary>
public static class AuditionCalc
{
	const int TEXT_ID_DIFFICULTY = 50000040;	// +難易度
	const int TEXT_ID_JUDGE_KIND = 50000050;	// +ジャッジ種類（@param1@ = judgePrm）
	const int TEXT_ID_RANK_SCORE = 50000031;	// @param1@ = 目標スコア
	const int TEXT_ID_RANK_CHAIN = 50000032;	// @param1@ = 目標チェイン
	const int TEXT_ID_CHALLENGE = 50000070;		// +チャレンジ種類（@param1@ @param2@）

	//  対戦相手のNPC（m_Chara.id）
	public static int mAuditionNpcId(m_Audition ma)
	{
		return ma.npcListNo;
	}

	public static m_Audition mAudition2Id(int audition_id)
	{
		// List.Find returns null when no row has this id.
		return KotodamaDataManager.getMst<m_Audition>().Find(p => p.id == audition_id);
	}

	public static string DifficultyText(m_Audition ma)
	{
		// The difficulty is added to the base id, so difficulty 2 reads text 50000042.
		return AllCsvList.instance.GetText(TEXT_ID_DIFFICULTY + ma.difficulty, 1);
	}

	//  クリア条件の文言
	public static string JudgeKindText(m_Audition ma)
	{
		// judgeKind 3, for example, reads text 50000053, and judgePrm replaces @param1@.
		return AllCsvList.instance.GetText(TEXT_ID_JUDGE_KIND + ma.judgeKind, 1).Replace("@param1@", ma.judgePrm.ToString());
	}

	//  審査員の見る目（タイプごとの加点）
	public static CharaTypeParam AuditionTypeParam(m_Audition ma)
	{
		return new CharaTypeParam(ma.happySign, ma.angrySign, ma.sorrySign, ma.funnySign, ma.loveSign, ma.hateSign, ma.desireSign, ma.braveSign);
	}

	/// <summary>
	/// Any level other than S, A or B, C included, returns c.
	/// </summary>
	static int RankPick(AuditionRankComponent.RankLevel r_level, int s, int a, int b, int c)
	{
		switch (r_level)
		{
		case AuditionRankComponent.RankLevel.S: return s;
		case AuditionRankComponent.RankLevel.A: return a;
		case AuditionRankComponent.RankLevel.B: return b;
		}
		return c;
	}

	public static string GetChallengeText(AuditionRankComponent.RankType r_type, AuditionRankComponent.RankLevel r_level, m_Audition ma)
	{
		switch (r_type)
		{
		case AuditionRankComponent.RankType.Score:
			return AllCsvList.instance.GetText(TEXT_ID_RANK_SCORE, 1).Replace("@param1@", RankPick(r_level, ma.scoreS, ma.scoreA, ma.scoreB, ma.scoreC).ToString());
		case AuditionRankComponent.RankType.Chain:
			return AllCsvList.instance.GetText(TEXT_ID_RANK_CHAIN, 1).Replace("@param1@", RankPick(r_level, ma.chainS, ma.chainA, ma.chainB, ma.chainC).ToString());
		}
		// Any rank type other than Score or Chain is treated as a challenge. Kind, prm1 and prm2
		// are all taken from the same rank's columns, and kind 2, for example, reads text
		// 50000072.
		int kind = RankPick(r_level, ma.challSKind, ma.challAKind, ma.challBKind, ma.challCKind);
		int prm1 = RankPick(r_level, ma.challSPrm1, ma.challAPrm1, ma.challBPrm1, ma.challCPrm1);
		int prm2 = RankPick(r_level, ma.challSPrm2, ma.challAPrm2, ma.challBPrm2, ma.challCPrm2);
		return AllCsvList.instance.GetText(TEXT_ID_CHALLENGE + kind, 1).Replace("@param1@", prm1.ToString()).Replace("@param2@", prm2.ToString());
	}

	//  今のキャラのその目標の報酬（m_Prize.id、なければ0）
	public static int GetPrizeId(AuditionRankComponent.RankType r_type, AuditionRankComponent.RankLevel r_level, m_Audition ma)
	{
		int chara_id = Kotodama.KotodamaCommon.NowCharaNo;
		// The prize row must match both the audition and the current character. The first match is
		// used, and no match returns 0.
		m_AuditionPrize prize = KotodamaDataManager.getMst<m_AuditionPrize>().Find(p => p.auditionId == ma.id && p.charaId == chara_id);
		if (prize == null) return 0;
		switch (r_type)
		{
		case AuditionRankComponent.RankType.Score:
			return RankPick(r_level, prize.scorePrizeS, prize.scorePrizeA, prize.scorePrizeB, prize.scorePrizeC);
		case AuditionRankComponent.RankType.Chain:
			return RankPick(r_level, prize.chainPrizeS, prize.chainPrizeA, prize.chainPrizeB, prize.chainPrizeC);
		}
		return RankPick(r_level, prize.challPrizeS, prize.challPrizeA, prize.challPrizeB, prize.challPrizeC);
	}
}
