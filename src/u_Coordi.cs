/// <summary>
/// u_Coordi テーブルの構造体
/// </summary>
public class u_Coordi {

	public int charaId;
	public int no;
	/// <summary>
	/// Nine dress id slots, from hair to leg accessory. copy2existingObj copies all nine along with
	/// no.
	/// </summary>
	public int hairDressId;
	public int clotheDressId;
	public int handDressId;
	public int legDressId;
	public int acceHeadDressId;
	public int acceFaceDressId;
	public int acceBodyDressId;
	public int acceHandDressId;
	public int acceLegDressId;

	/// <summary>
	/// 既存リストに対してコピーする(リファレンスを奪わない)
	/// WithUIから独立性を保証するために必要。
	/// キャラが服を脱ぎ着するような演出がなく、着替えた瞬間にモデルの見た目が
	/// 切り替わることを前提に設計する場合は呼び出し不要ともいえそうだが、
	/// 将来的なフレキシビリティを考慮してこうしておきます
	/// </summary>
	public void copy2existingObj( u_Coordi target ){

		// Copies every field except charaId into target, so target keeps its own character id and
		// any references already held to target stay valid.
		target.no = this.no;
		target.hairDressId = this.hairDressId;
		target.clotheDressId = this.clotheDressId;
		target.handDressId = this.handDressId;
		target.legDressId = this.legDressId;
		target.acceHeadDressId = this.acceHeadDressId;
		target.acceFaceDressId = this.acceFaceDressId;
		target.acceBodyDressId = this.acceBodyDressId;
		target.acceHandDressId = this.acceHandDressId;
		target.acceLegDressId = this.acceLegDressId;
	}
}
