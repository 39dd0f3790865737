using UnityEngine;
using System.Collections.Generic;
using Kotodama;
using UniLinq;

/// <summary>
/// アイテム一覧情報管理クラス
/// </summary>
public class ItemListProgress : MonoBehaviour
{
	
	/// <summary> クラス生成 </summary>
	public ItemListProgress() {
		
	}
	
	/// <summary> ユーザのリストを取得する </summary>
	private List<u_Item> ItemUserData 
	{
		get 
		{
			return KotodamaDataManager.getUser<u_Item>();
		}
	}

	/// <summary> マスターのリストを取得する </summary>
	private List<m_Item> ItemMasterData 
	{
		get 
		{
			return KotodamaDataManager.getMst<m_Item>();
		}
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// ユーザのアイテム情報リストを取得する
	/// </summary>
	/// <returns>ユーザのアイテム情報リスト</returns>
	public List<u_Item> GetUserItemList()
	{
		// An empty list is reported as null, not as an empty list.
		if(ItemUserData.Count == 0){
			return null;
		}
		return ItemUserData;
	}

	/// <summary>
	/// マスターのアイテム情報リストを取得する
	/// </summary>
	/// <returns>マスターのアイテム情報リスト</returns>
	public List<m_Item> GetMstItemList()
	{
		// Returns null when the master has no rows.
		if(ItemMasterData.Count == 0){
			return null;
		}
		return ItemMasterData;
	}

	/// <summary>
	/// マスターのアイテム情報を1つ取得する
	/// </summary>
	/// <returns>マスターのアイテム情報</returns>
	public m_Item GetMstItem(int item_id)
	{
		// Returns null when no master row has this id. If several match, the first is returned.
		m_Item result = ItemMasterData.Where<m_Item>(p=>p.id == item_id).FirstOrDefault();
		return result;
	}
}
