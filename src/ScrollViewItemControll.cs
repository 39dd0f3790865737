/*
 * Item pool for one scroll view. Create reuses instances made from the current prefab name, adds
 * more when a larger count is asked for, hides the rest, and fills ItemList in index order. Each
 * shown item's ScrollViewItemMove gets its index, its select callback and its slide settings, and
 * then starts sliding in. Other code finds the row of a pressed item through MagicNumber.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// スクロールビューの項目を並べる。項目はプレハブ (名前なしは itemPrefab、名前ありは Resources) から作って使い回し、
/// 各項目の ScrollViewItemMove (番号 MagicNumber・選択時の処理・出入りの動き) を設定する
/// </summary>
[RequireComponent(typeof(UIScrollView))]
public class ScrollViewItemControll : MonoBehaviour
{
	public GameObject itemPrefab;
	/// <summary>項目ごとのずれ</summary>
	public Vector3 itemSpace = new Vector3(0f, -100f, 0f);
	/// <summary>出入りの時間と横移動量</summary>
	public float moveTime = 0.5f, startPosX = 320f, endPosX = -320f;

	/// <summary>表示中の項目 (番号順)</summary>
	public List<GameObject> ItemList { get; private set; } = new List<GameObject>();

	/// <summary>作った項目 (非表示のものも含む)</summary>
	private List<GameObject> pool = new List<GameObject>();
	private string poolPrefabName = string.Empty;

	/// <summary>項目が出入りの途中か</summary>
	public bool IsActive
	{
		// True while any shown item is still sliding in or out.
		get { return ItemList.Exists(p => p.GetComponent<ScrollViewItemMove>().IsActive); }
	}

	public void CreateScrollViewItem(int num, Func<GameObject, bool> select_delegate = null)
	{
		Create(string.Empty, num, select_delegate, null);
	}

	public void CreateScrollViewItem(string prefab_name, int num, Func<GameObject, bool> select_delegate = null)
	{
		Create(prefab_name, num, select_delegate, null);
	}

	/// <summary>選択時に項目番号を渡す</summary>
	public void CreateScrollViewItemAction(string prefab_name, int num, Action<int> select_action)
	{
		Create(prefab_name, num, null, select_action);
	}

	/// <summary>num 個を表示する。足りない分だけ作り、余りは隠す</summary>
	void Create(string prefab_name, int num, Func<GameObject, bool> select_delegate, Action<int> select_action)
	{
		// A different prefab name, including the empty one, destroys the whole pool, so item types
		// never mix.
		if (prefab_name != poolPrefabName) {
			foreach (GameObject obj in pool) Destroy(obj);
			pool.Clear();
			poolPrefabName = prefab_name;
		}
		while (pool.Count < num) ExtraCreateItem(pool.Count);
		ItemList.Clear();
		for (int i = 0; i < pool.Count; i++) {
			GameObject obj = pool[i];
			obj.SetActive(i < num);
			if (i >= num) continue;
			// Item i sits at itemSpace × i, so with the default spacing item 2 is at y = -200.
			obj.transform.localPosition = itemSpace * i;
			ScrollViewItemMove mov = obj.GetComponent<ScrollViewItemMove>() ?? obj.AddComponent<ScrollViewItemMove>();
			mov.MagicNumber = i;
			mov.selectDelegate = select_delegate;
			mov.selectIntDelegate = select_action;
			mov.SetInitPosition(this, moveTime, startPosX, endPosX);
			mov.StartTarget();
			ItemList.Add(obj);
		}
	}

	/// <summary>前もって項目を1つ作っておく (表示は CreateScrollViewItem で)</summary>
	public void ExtraCreateItem(int idx)
	{
		// An empty name uses the inspector prefab; any other name loads the prefab from resources.
		GameObject prefab = (poolPrefabName.Length == 0) ? itemPrefab
			: SingletonMonoBehaviour<ResourceLoader>.instance.LoadResource(poolPrefabName) as GameObject;
		GameObject obj = Instantiate(prefab) as GameObject;
		obj.SetParent(transform);
		obj.transform.localPosition = itemSpace * idx;
		obj.SetActive(false);
		pool.Add(obj);
	}

	/// <summary>別の (キャッシュ用の) 一覧で作っておいた項目をこちらに移す</summary>
	public void ExtraCache2Parent(ScrollViewItemControll cache)
	{
		// The moved items join the end of this pool, and the cache's pool is emptied so it can't
		// destroy them later.
		foreach (GameObject obj in cache.pool) {
			obj.SetParent(transform);
			pool.Add(obj);
		}
		cache.pool.Clear();
	}

	public void ItemIn()
	{
		foreach (GameObject obj in ItemList) obj.GetComponent<ScrollViewItemMove>().StartTarget();
	}

	public void ItemOut()
	{
		foreach (GameObject obj in ItemList) obj.GetComponent<ScrollViewItemMove>().EndTarget();
	}

	/// <summary>idx の項目だけを横にずらす (他の項目のずれは戻す)</summary>
	public void ExtraPositionMove(int idx, float add_x)
	{
		foreach (GameObject obj in ItemList) {
			ScrollViewItemMove mov = obj.GetComponent<ScrollViewItemMove>();
			if (mov.MagicNumber != idx) mov.extra_add_x = 0f;
		}
	}
}
