namespace Kotodama
{
	/// <summary>
	/// アイドルタイプ（m_Serif.type、CharaTypeParamの添字）
	/// </summary>
	public enum CharaType
	{
		None,
		Happy,   // ハッピー
		Angry,   // いかり
		Sorry,   //	かなしみ
		Funny,   //	たのしさ
		Love,    //	すき
		Hate,    //	きらい
		Desire,  //	つよさ
		Brave,   //	がんばる
	}
}
