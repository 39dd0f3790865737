/*
 * Moves pages by shifting the ScrollView transform in whole pageWidth steps. The left and right
 * buttons are shown only when a page exists on that side.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 1枚ずつめくるバナー。bannerPrefab から枚数分の項目を ScrollView の下に横に並べ、
/// 表示ページ (NowBannerIdx) は左右のボタンか RequestPage で変える
/// </summary>
public class ScrollBanner : MonoBehaviour
{
	public UIScrollView ScrollView;
	public GameObject bannerPrefab;
	public UIButton leftButton;
	public UIButton rightButton;
	/// <summary>1ページの幅</summary>
	public float pageWidth = 640f;

	private List<GameObject> bannerList = new List<GameObject>();

	public int NowBannerIdx { get; private set; }

	void Awake()
	{
		EventDelegate.Add(leftButton.onClick, () => RequestPage(NowBannerIdx - 1));
		EventDelegate.Add(rightButton.onClick, () => RequestPage(NowBannerIdx + 1));
	}

	public void SetBannerList(int num)
	{
		// Only adds banners until there are num of them; existing banners are kept, each one
		// pageWidth further right than the last.
		while (bannerList.Count < num) {
			GameObject obj = Instantiate(bannerPrefab) as GameObject;
			obj.SetParent(ScrollView.transform);
			obj.transform.localPosition = new Vector3(pageWidth * bannerList.Count, 0f, 0f);
			obj.SetActive(true);
			bannerList.Add(obj);
		}
		RequestPage(NowBannerIdx);
	}

	public List<GameObject> GetBannerItemObjects()
	{
		return bannerList;
	}

	public void ClearBannerList()
	{
		// Destroys the instances and goes back to page 0; SetBannerList has to run again before
		// paging.
		foreach (GameObject obj in bannerList) Destroy(obj);
		bannerList.Clear();
		NowBannerIdx = 0;
	}

	/// <summary>idx のページを表示する (範囲外は端)</summary>
	public void RequestPage(int idx)
	{
		// Example: with 3 banners and a width of 640, RequestPage(5) clamps to 2, moves the view
		// to x = -1280 and hides the right button. With no banners the index is 0 and both buttons
		// hide.
		NowBannerIdx = Mathf.Clamp(idx, 0, Mathf.Max(bannerList.Count - 1, 0));
		ScrollView.transform.localPosition = new Vector3(-pageWidth * NowBannerIdx, 0f, 0f);
		leftButton.gameObject.SetActive(NowBannerIdx > 0);
		rightButton.gameObject.SetActive(NowBannerIdx < bannerList.Count - 1);
	}

	public void ResetPage()
	{
		RequestPage(0);
	}

	/// <summary>めくれなくする</summary>
	public void SviewOff()
	{
		ScrollView.enabled = false;
		leftButton.gameObject.SetActive(false);
		rightButton.gameObject.SetActive(false);
	}
}
