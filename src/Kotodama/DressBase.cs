/*
 * Wraps one m_Dress row found by id. Id 0 or an unknown id leaves the row null, and every property
 * then returns 0, so the object acts as the empty dress.
 */
namespace Kotodama
{
	/// <summary>
	/// 衣装の基礎データ（m_Dress）。ID 0 は空の衣装
	/// </summary>
	public class DressBase
	{
		/// <summary>
		/// 衣装カテゴリ。値はモデルファイル名・アイコン名の番号で、u_Coordiの並び順
		/// </summary>
		public enum DressCategory
		{
			/// <summary>
			/// Numbering starts at 1, leaving 0 for no category, which Category returns for the
			/// empty dress.
			/// </summary>
			Hair = 1,
			Body,
			Hand,
			Shoes,
			AccessoriesHead,
			AccessoriesFace,
			AccessoriesBody,
			AccessoriesHand,
			AccessoriesFoot,
		}

		protected m_Dress mDress;

		public DressBase(int dress_id)
		{
			if (dress_id == 0) return;
			mDress = KotodamaDataManager.getMst<m_Dress>().Find(p => p.id == dress_id);
			// An unknown id logs an error but does not throw.
			if (mDress == null) {
				Debug.LogError("マスターデータ<m_Dress>に存在しない衣装IDが指定されました。ID=" + dress_id);
			}
		}

		public int DressId { get { return mDress == null ? 0 : mDress.id; } }
		public DressCategory Category { get { return mDress == null ? 0 : (DressCategory)mDress.category; } }
		public int CharaNo { get { return mDress == null ? 0 : mDress.charaId; } }
		public int TextId { get { return mDress == null ? 0 : mDress.textId; } }
		public int IconId { get { return mDress == null ? 0 : mDress.imgId; } }
		/// <summary>
		/// モデル番号（同じ番号の衣装は同一グループ）
		/// </summary>
		public int ModelId { get { return mDress == null ? 0 : mDress.modelId; } }
		public int ReactionId { get { return mDress == null ? 0 : mDress.reactionId; } }
		public int AbilitySlotNum { get { return mDress == null ? 0 : mDress.abilitySlotNum; } }
	}
}
