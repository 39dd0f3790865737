/*
 * Holds one int per CharaType in a 9-slot array indexed by the enum value, with slot 0 for None.
 * Add, Sub and the nonzero check walk only slots 1 to 8, while the single-type setters and getters
 * index directly, so slot 0 can hold a value that those sums ignore.
 */
namespace Kotodama
{
	/// <summary>
	/// タイプ別パラメータ。添字はCharaTypeの値（1～8）、0(None)は合算しない
	/// </summary>
	public class CharaTypeParam
	{
		const int TYPE_NUM = 8;
		int[] param = new int[TYPE_NUM + 1];

		public CharaTypeParam() { }
		public CharaTypeParam(int happy, int angry, int sorry, int funny, int love, int hate, int desire, int brave)
		{
			TypeParamSet(happy, angry, sorry, funny, love, hate, desire, brave);
		}

		public void TypeParamSet(CharaType type, int vol) { param[(int)type] = vol; }
		public void TypeParamSet(int happy, int angry, int sorry, int funny, int love, int hate, int desire, int brave)
		{
			param[(int)CharaType.Happy] = happy;
			param[(int)CharaType.Angry] = angry;
			param[(int)CharaType.Sorry] = sorry;
			param[(int)CharaType.Funny] = funny;
			param[(int)CharaType.Love] = love;
			param[(int)CharaType.Hate] = hate;
			param[(int)CharaType.Desire] = desire;
			param[(int)CharaType.Brave] = brave;
		}

		public void TypeParamAdd(CharaTypeParam add)
		{
			// Example: Happy 3 plus Happy 4 gives Happy 7 here; the argument is left unchanged.
			for (int i = 1; i <= TYPE_NUM; i++) param[i] += add.param[i];
		}
		public void TypeParamSub(CharaTypeParam sub)
		{
			for (int i = 1; i <= TYPE_NUM; i++) param[i] -= sub.param[i];
		}
		/// <summary>
		/// Clears all 9 slots, slot 0 included.
		/// </summary>
		public void TypeParamClear() { System.Array.Clear(param, 0, param.Length); }

		public int TypeParamGet(CharaType type) { return param[(int)type]; }
		/// <summary>
		/// Any int outside 0 to 8 throws IndexOutOfRangeException.
		/// </summary>
		public int TypeParamGet(int type) { return param[type]; }
		/// <summary>
		/// 全タイプのコピー（[0]は未使用、[1]～[8]）
		/// </summary>
		public int[] TypeParamGet() { return (int[])param.Clone(); }

		/// <summary>
		/// 0以外のパラメータがあればtrue
		/// </summary>
		public bool TypeParamZeroCheck()
		{
			for (int i = 1; i <= TYPE_NUM; i++) {
				if (param[i] != 0) return true;
			}
			return false;
		}
	}
}
