/*
 * Holds one serif record and a method that copies its fields into an existing instance.
 * DisposeType lists the two dispose modes, Money and Crystal, that the dispose request uses.
 */
using UnityEngine;

/// <summary>
/// u_Serif テーブルの構造体
/// </summary>
public class u_Serif{

	public int serifId;
	public int lv;
	public int exp;
	public int num;
	public int spareNum;
	public int regTime;
	public int getNum;
	public int upLv;
	public int upExp;
	public int isBreak;
	public int isPrize;
	public bool isNew;

	/// <summary>
	/// 既存リストに対してコピーする(リファレンスを奪わない)
	/// WithUIから独立性を保証するために必要。
	/// キャラが服を脱ぎ着するような演出がなく、着替えた瞬間にモデルの見た目が
	/// 切り替わることを前提に設計する場合は呼び出し不要ともいえそうだが、
	/// 将来的なフレキシビリティを考慮してこうしておきます
	/// </summary>
	public void copy2existingObj( u_Serif target ){

		// Copies only serifId through regTime. getNum, upLv, upExp, isBreak, isPrize and isNew
		// keep the target's values.
		target.serifId = this.serifId;
		target.lv = this.lv;
		target.exp = this.exp;
		target.num = this.num;
		target.spareNum = this.spareNum;
		target.regTime = this.regTime;
	}

	// 破棄タイプ
	public enum DisposeType
	{
		Money = 1,
		Crystal = 2,
	}

}
