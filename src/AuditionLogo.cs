/*
 * Clears a logo slot and loads the prefab named by the audition's logoId asynchronously, placing
 * an instance under the slot when the load finishes.
 */
using UnityEngine;
using Kotodama;

/// <summary>
/// オーディションのロゴ（m_Audition.logoId のプレハブ）を置き場に出す
/// </summary>
public static class AuditionLogo
{
	public static void LogoSetting(GameObject logo_yard, m_Audition ma)
	{
		// The old logo is removed at once, so the slot shows nothing until the new load completes.
		logo_yard.DestroyChildren(true);
		SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(KotodamaCommon.AuditionLogoName(ma.logoId), (ResourceData res_data) => {
			// 読み込み中に置き場が消えていれば何もしない
			if (res_data.obj == null || !logo_yard) return;
			GameObject obj = Object.Instantiate(res_data.obj) as GameObject;
			obj.SetParent(logo_yard.transform);
		}, CacheLevel.Normal);
	}
}
