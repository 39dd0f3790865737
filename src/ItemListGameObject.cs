/*
 * Builds the item list screen. It takes the user's items from ItemListProgress, drops those with a
 * count of zero or less, creates one scroll entry per remaining item and animates the list in.
 * Awake wires the back and home buttons to ItemListMain. IsActive reports the root animation so
 * clicks can be ignored while it plays.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ItemListGameObject : MonoBehaviour {

	public ItemListMain itemListMain;
	public AnimatorPlayController uiRootAnimCtrl;
	// 戻るボタン
	public UIButton backButton;
	// ホームボタン
	public UIButton homeButton;
	public ScrollViewItemControll itemListView;
	public UiLabelScroll scrollLabel;

	public GameObject userItemInfo;

	public List<u_Item> user_item_list;
	public List<m_Item> mst_item_list;

	/// <summary>アイテム一覧の管理情報</summary>
	[HideInInspector]
	private ItemListProgress itemListProgress;

	/// <summary>文章 </summary>
	private const int BASE_TEXT_ID = 50600000;

	/// <summary>
	/// Texts Id
	/// </summary>
	private int ItemTextId(int ex_id){
		return BASE_TEXT_ID + ex_id;
	}
	
	/// <summary>現在のアイテム一覧</summary>
	public List<GameObject> item_list;

	private void Awake(){
		itemListProgress = GetComponent<ItemListProgress>();
		EventDelegate.Add(backButton.onClick, itemListMain.BackButtonClick);
		EventDelegate.Add(homeButton.onClick, itemListMain.HomeButtonClick);
	}

	/// <summary>
	/// アイテム一覧を読み込んで表示する
	/// </summary>
	public void LoadItemList(){

		user_item_list = itemListProgress.GetUserItemList();

		// Null means the user has no item records, so the info object is shown and no list is
		// built.
		if(user_item_list == null){
			userItemInfo.SetActive(true);
			return;
		}

		//アイテム数が0なら表示しない
		for(int i = user_item_list.Count - 1; i >= 0; i--) {
			if(user_item_list[i].num <= 0){
				user_item_list.Remove(user_item_list[i]);
			}
		}
		
		// リストを作成
		itemListView.CreateScrollViewItem("ItemListsView", user_item_list.Count, null);
		item_list = itemListView.ItemList;
		
		// リストを実行
		for(int count = 0; count < user_item_list.Count; count++){
			// User items and scroll items are paired by index.
			KotodamaItem kotodamaItem = item_list[count].GetComponent(typeof(KotodamaItem)) as KotodamaItem;
			kotodamaItem.InitItemId(user_item_list[count].itemId, user_item_list[count].num);
		}

		itemListView.ItemIn();
	}

	private void OnDestroy(){
		Debug.Log("Destroy");
	}

	/// <summary>
	/// アイテム一覧画面のUIが有効かどうか
	/// </summary>
	public bool IsActive{
		get{
			if(uiRootAnimCtrl.IsActive){
				return true;
			}
			return false;
		}
	}

	// Use this for initialization
	void Start () {


		// Text ID 50601001, the base plus 1001.
		scrollLabel.SetText(ItemTextId(1001));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
