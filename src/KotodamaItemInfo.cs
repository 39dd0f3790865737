/*
 * Looks up an item's master row and held count and shows them on optional NGUI labels and an icon
 * holder. ItemWork pairs an m_Item with a count, which comes from the player's items or from the
 * caller, and it also lists master or held items by kind1. KotodamaItem builds an ItemWork and
 * fills its widgets from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kotodama;
using UnityEngine;

public class ItemWork{
    public m_Item tgtItem;
    public int itemNum;

    List<m_Item> ItemMasterData { get { return KotodamaDataManager.getMst<m_Item>( ); } }
    List<u_Item> ItemUserData { get { return KotodamaDataManager.getUser<u_Item>( ); } }

    /// <summary>
    /// A player with no row for the item gets a count of 0.
    /// </summary>
    public void InitItemId( int item_id ) {
        tgtItem = GetMstItem( item_id );

        u_Item uit = GetUserItem( item_id );

        if( uit == null ) {
            itemNum = 0;
        } else {
            itemNum = uit.num;
        }
    }
    public void InitItemId( int item_id, int item_num ) {
        tgtItem = GetMstItem( item_id );

        itemNum = item_num;
    }

    public m_Item GetMstItem( int item_id ) {
        return ItemMasterData.Where( p => p.id == item_id ).FirstOrDefault( );
    }

    public u_Item GetUserItem( int item_id ) {
        return ItemUserData.Where( p => p.itemId == item_id ).FirstOrDefault( );
    }

    /// <summary>
    /// Throws when tgtItem is null, i.e. when the id had no master row; KotodamaItem.Init checks
    /// for that first.
    /// </summary>
    public string GetIconName {
        get {
            return KotodamaCommon.IconName( tgtItem.imgId );
        }
    }

    /// <summary>
    /// Returns the text id, not the text; the name label reads it with index 1 and the info label
    /// with index 2.
    /// </summary>
    public int GetItemName {
        get {
            return tgtItem.textId;
        }
    }



    public static List<m_Item> GetMstItemKindList( int kind ) {

        return KotodamaDataManager.getMst<m_Item>( ).Where( p => p.kind1 == kind ).ToList( );
    }

    /// <summary>
    /// Keeps held items whose item id belongs to a master item of the given kind1.
    /// </summary>
    public static List<u_Item> GetUserItemKindList( int kind ) {

        List<int> id_list = GetMstItemKindList( kind ).Select( p => p.id ).ToList( );

        return KotodamaDataManager.getUser<u_Item>( ).Where( p => id_list.Contains( p.itemId ) ).ToList( );
    }
}

public class KotodamaItem : MonoBehaviour {
    public ItemWork itemWork;

    public GameObject iconBaseObj;
    public UiLabelTextId itemNameLabel;
    public UiLabelTextId itemInfoLabel;
    public UiLabelTextId itemNumLabel;

    public void InitItemId( int item_id ) {
        Debug.Log( "item_id=" + item_id );
        itemWork = new ItemWork();
        itemWork.InitItemId( item_id );
        Init();
    }

    public void InitItemId( int item_id, int item_num ) {
        Debug.Log( "item_id=" + item_id );
        Debug.Log( "item_num=" + item_num );
        itemWork = new ItemWork();
        itemWork.InitItemId( item_id, item_num );
        Init();
    }

    /// <summary>
    /// Does nothing when the id had no master row, and skips each widget left unset in the
    /// inspector.
    /// </summary>
    private void Init() {
        if( itemWork == null ) {
            return;
        }

        if( itemWork.tgtItem == null ) {
            return;
        }

        if( iconBaseObj ) {
            KotodamaIconKind.IconSet( iconBaseObj, itemWork.GetIconName );
            Debug.Log( itemWork.GetIconName );
        }

        if( itemNameLabel ) {
            itemNameLabel.SetText( itemWork.GetItemName, 1 );
        }

        if( itemInfoLabel ) {
            itemInfoLabel.SetText( itemWork.GetItemName, 2 );
        }

        if( itemNumLabel ) {
            itemNumLabel.LabelReplaceP1ReWrite( itemWork.itemNum );
        }
    }

    void Start() {
    
    }
	
    // Update is called once per frame
    void Update() {
    }
}
