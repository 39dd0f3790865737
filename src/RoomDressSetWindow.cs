/*
 * Lets the player pick one of four dress-set slots on a scrolling banner and load or save it. Init
 * runs once, building the banner items and wiring both buttons. Update then keeps selectNo equal
 * to the current banner index plus one. Loading calls LoadAction directly, while saving first asks
 * for confirmation. Whenever a callback returns true, every set item redraws.
 */
using Kotodama;
using System;
using System.Collections.Generic;
using UnityEngine;

public class RoomDressSetWindow : MonoBehaviour
{
    public CardModelView cdModelView;
    public ScrollBanner scrBanner;

    public UIButton loadBtn;
    public UIButton saveBtn;

    public SystemWindowController systemWindowCtrl;

    List<RoomDressSetItem> dressSetItemList = new List<RoomDressSetItem>();

    public int selectNo = 0;

    /// <summary>
    /// Both callbacks receive the 1-based slot number and return true when the set icons should be
    /// redrawn.
    /// </summary>
    public Func<int,bool> LoadAction;
    public Func<int,bool> SaveAction;

    bool isInit;

    public void Init()
    {
        if(isInit)
        {
            return;
        }

        isInit = true;


        InitDressBanner();

        EventDelegate.Add(loadBtn.onClick, LoadBtnDelegate);
        EventDelegate.Add(saveBtn.onClick, SaveBtnDelegate);

    }
    void Update()
    {
        if(!isInit)
        {
            return;
        }

        // Banner index 0 gives selectNo 1, matching the SetDress(i + 1) numbering.
        selectNo = scrBanner.NowBannerIdx + 1;
    }

    public void InitDressBanner()
    {
        int DressNum = 4;
        scrBanner.ClearBannerList(); // バナーのデータを一旦消す
        scrBanner.SetBannerList(DressNum);

        var items = scrBanner.GetBannerItemObjects();

        for(int i = 0;i < items.Count;i++)
        {
            var item = items[i].GetComponent<RoomDressSetItem>();
            // Items get indexes 1 to 4, so none of them shows the default marker reserved for
            // index 0.
            item.SetDress(i + 1);

            dressSetItemList.Add(item);
        }

    }



    void LoadBtnDelegate()
    {
        if(LoadAction != null && LoadAction(selectNo))
        {
            DressSetItemListUpdate();
        }
    }

    void SaveBtnDelegate()
    {
        systemWindowCtrl.SystemWindowOpen(50357010,SaveFix);
    }

    void SaveFix(int sel)
    {
        // A choice of 0 cancels the save.
        if(sel == 0)
        {
            return;
        }

        if(SaveAction != null && SaveAction(selectNo))
        {
            DressSetItemListUpdate();
        }
    }

    void DressSetItemListUpdate()
    {
        foreach(var item in dressSetItemList)
        {
            item.UpdateDressList();
        }
    }
}
