/// <summary>
/// u_Lesson テーブルの構造体
/// </summary>
public class u_Lesson {

	public int lessonId;
	public int num;

	/// <summary>
	/// 既存リストに対してコピーする(リファレンスを奪わない)
	/// WithUIから独立性を保証するために必要。
	/// キャラが服を脱ぎ着するような演出がなく、着替えた瞬間にモデルの見た目が
	/// 切り替わることを前提に設計する場合は呼び出し不要ともいえそうだが、
	/// 将来的なフレキシビリティを考慮してこうしておきます
	/// </summary>
	public void copy2existingObj( u_Lesson target ){

		// Both fields are copied field by field, so the target object identity held elsewhere is
		// preserved.
		target.lessonId = this.lessonId;
		target.num = this.num;
	}
}
