/// <summary>
/// ResourceData の読み込み方
/// </summary>
public enum LoadingMode
{
	None,
	Resource,
	ResourceAsync,
	AutoAsync,
	BundleAsync,
	BundleCacheOnly,
	CollectDependencies,
}
