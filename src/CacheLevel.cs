/// <summary>
/// リソースのキャッシュレベル。ResourceClear(lv) は lv 以上を消すので、残したいものほど前
/// </summary>
public enum CacheLevel
{
	MostImportant,
	ProtectDress,
	Normal,
	Negligible,
}
