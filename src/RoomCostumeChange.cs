/*
 * Runs a two-step costume screen: a category list, then a list of dresses for the chosen category
 * that can be dragged onto the character model. Edits go into a working dress set copied from the
 * current one. Each applied change passes through CostumeChangeAction, which fades the background
 * out, redresses the model, plays a reaction and fades back in. Saving copies the working set into
 * the current set and sends it to the server before leaving, while leaving without saving asks
 * first and restores the model. While a model change or server save is pending, the category,
 * dress-selection and button handlers ignore input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Kotodama;

public class RoomCostumeChange : SceneChildControll
{
    /// <summary>
    /// Which list is showing; BackCategoryDelegate only acts in Dress.
    /// </summary>
    private enum SceneStep
    {
        None,
        Category,
        Dress,
    }
    /// <summary>
    /// RoomTextId adds an offset to this base; for example 4002 gives 50574002.
    /// </summary>
    private const Int32 BASE_TEXT_ID = 50570000;
    /// <summary>
    /// Marks that no dress item is open in the information panel.
    /// </summary>
    private const Int32 NOT_DRESS_SELECT_IDX = -1;

    public KotodamaSound.SeList SelectSE = KotodamaSound.SeList.Select;
    public KotodamaSound.SeList DropSE = KotodamaSound.SeList.Ok;
    public KotodamaSound.SeList SaveLoadSE = KotodamaSound.SeList.FixOk;
    public KotodamaSound.SeList BackSE = KotodamaSound.SeList.Select;

    /// <summary>
    /// The first two dress entries are fixed extras, index 0 the finish dress and index 1 the
    /// initial dress; owned dresses start at SELECT_DRESS_EXTRA_NUM.
    /// </summary>
    const Int32 SELECT_DRESS_EXTRA_FINISH = 0;
    const Int32 SELECT_DRESS_EXTRA_DROP = 1;
    const Int32 SELECT_DRESS_EXTRA_NUM = 2;
    /// <summary>
    /// Parameter names passed to SetInteger, SetBool and GetBool.
    /// </summary>
    const String STEP_INT = "Step_int";
    const String WINDOW_BOOL = "Window_bool";

    private SceneStep NowSceneStep;
    [HideInInspector]
    public Action endSceneAction;

    public CardModelView cdModelView;
    public KotodamaBG kotodamaBG;
    public RoomDressInfomation dressInfomation;
    public WindowController dressSetWindowCtrl;
    public RoomDressSetWindow dressSetWindow;
    public SystemWindowController systemWindowCtrl;

    public UIButton DressListBtn;
    public UIButton SaveBtn;
    public UIButton NotSaveBtn;
    public UIButton BackCategoryBtn;
    public ScrollViewItemControll Step1ScrView;
    public ScrollViewItemControll Step2ScrView;
    public UiLabelScroll scrollLabel;
    
    private List<DressBase.DressCategory> CategoryList = new List<DressBase.DressCategory>();
    private DressBase.DressCategory SelectCategory;

    private List<RoomComponentIcon> iconList02 = new List<RoomComponentIcon>();
    private List<Dress> categoryDressList = new List<Dress>();
    private Int32 NowSelectStep2Idx = NOT_DRESS_SELECT_IDX;
    /// <summary>
    /// DressSetWork holds unsaved edits; DressSetFinish and DressSetSeiyuInit supply the two extra
    /// entries.
    /// </summary>
    private DressSet DressSetWork = new DressSet(Classification.User);
    private DressSet DressSetFinish = new DressSet(Classification.User);
    private DressSet DressSetSeiyuInit = new DressSet(Classification.User);

    private Boolean isInitCategory = false;
    private Boolean isCotumeChange = false;
    private Boolean isSendHttp = false;

    private Int32 RoomTextId(Int32 ex_id)
    {
        return BASE_TEXT_ID + ex_id;
    }

    private DressSet DressSetNow
    {
        get { return KotodamaCommon.myDressSetList.NowDressSet; }
    }
    private Dress EquipCategoryDress
    {
        get { return DressSetWork.GetDress(SelectCategory); }
    }
    private Boolean IsActiveRoomCostumeChange
    {
        get
        {
            if (isCotumeChange || isSendHttp)
            {
                return true;
            }
            return false;
        }
    }

    void Awake()
    {
        InitSceneChildControll();
        // This order is the category item order; CategorySelectDelegate maps a selected index back
        // through this list.
        CategoryList.Add(DressBase.DressCategory.Hair);
        CategoryList.Add(DressBase.DressCategory.Body);
        CategoryList.Add(DressBase.DressCategory.Hand);
        CategoryList.Add(DressBase.DressCategory.Shoes);
        CategoryList.Add(DressBase.DressCategory.AccessoriesHead);
        CategoryList.Add(DressBase.DressCategory.AccessoriesFace);
        CategoryList.Add(DressBase.DressCategory.AccessoriesBody);
        CategoryList.Add(DressBase.DressCategory.AccessoriesHand);
        EventDelegate.Add(DressListBtn.onClick, this.DressListDelegate);
        EventDelegate.Add(SaveBtn.onClick, this.SaveDelegate);
        EventDelegate.Add(NotSaveBtn.onClick, this.NotSaveDelegate);
        EventDelegate.Add(BackCategoryBtn.onClick, this.BackCategoryDelegate);
        dressInfomation.AbilityCreateDelAction = this.AbilityCreateDelAction;
    }
    /// <summary>
    /// Builds category items only once. Each gets text id 50030000 plus the category value, a badge
    /// with the owned count for that category, and the busy yard shown when none are owned; the
    /// yard is toggled directly, so no busy prefab is instantiated here.
    /// </summary>
    private void InitCategory()
    {
        if (isInitCategory)
        {
            return;
        }
        isInitCategory = true;
        //カテゴリー作成
        Step1ScrView.CreateScrollViewItemAction("RoomCostumeChange_Step1", CategoryList.Count, CategorySelectDelegate);
        List<GameObject> i_list = Step1ScrView.ItemList;
        for (Int32 i = 0; i < i_list.Count; i++)
        {
            GameObject item = i_list[i];
            RoomComponentIcon rci = item.GetComponent<RoomComponentIcon>();
            rci.SetIcon((Int32)CategoryList[i] + 50030000, KotodamaCommon.DressCategoryIconFileName((Int32)CategoryList[i]));
            Int32 cat_all_num = KotodamaCommon.myDressSetList.MyDressCategoryList(CategoryList[i]).Count;
            rci.NumIconSetting(cat_all_num,true);
            rci.BusyIconYard.SetActive((cat_all_num != 0) ? false : true);
            }
    }

    /// <summary>
    /// Scene-child updates only run after the categories exist and while no change or save is
    /// pending.
    /// </summary>
    void Update()
    {
        if (!isInitCategory)
        {
            return;
        }
        if (IsActiveRoomCostumeChange)
        {
            return;
        }
        base.UpdateSceneChild();
        if (kotodamaBG.IsActive)
        {
            return;
        }
    }

    /// <summary>
    /// The working set starts as a copy of the current set, and the finish set is derived after it.
    /// </summary>
    public override void StartSceneChild()
    {
        base.StartSceneChild();
        this.InitCategory();
        Step1ScrView.ItemIn();
        NowSceneStep = SceneStep.Category;

        DressSetWork.DressSetCopy(DressSetNow);
        DressSetSeiyuInit = new DressSet(Classification.User, KotodamaCommon.myStatus.GetSeiyu().InitDressSetId);
        SetFinishDressSet();
    }
    /// <summary>
    /// If the working set yields a finish card for the current character, the finish set is the
    /// current set with that card's dress set applied; otherwise it is an empty set.
    /// </summary>
    private void SetFinishDressSet()
    {
        Kotodama.Card cd = DressSetWork.FinishCard(KotodamaCommon.NowCharaNo);
        DressSetFinish = null;
        if(cd != null){
            DressSetFinish = new DressSet(Classification.User);
            DressSetFinish.DressSetCopy(DressSetNow);
            DressSetFinish.FinishDressSetList(cd.DressSetId);
        }else{
            DressSetFinish = new DressSet(Classification.User);
        }
    }
    private void CategorySelectDelegate(Int32 select_no)
    {
        if (IsActiveRoomCostumeChange)
        {
            return;
        }
        // A category with no owned dresses only plays the error sound.
        if (KotodamaCommon.myDressSetList.MyDressCategoryList(CategoryList[select_no]).Count == 0)
        {
            KotodamaSound.PlaySE(KotodamaSound.SeList.Error);
            return;
        }
        KotodamaSound.PlaySE(SelectSE);
        KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.RoomDressSelect);
        Debug.Log("categorySelectDelegate:" + select_no);
        SelectCategory = CategoryList[select_no];
        NowSceneStep = SceneStep.Dress;
        this.SetInteger(STEP_INT, 2);
        scrollLabel.SetText(RoomTextId(4002));
        iconList02.Clear();
		categoryDressList.Clear();
        // categoryDressList follows item order: finish dress, initial dress (looked up only for
        // category values below 6), then owned dresses; missing extras become Dress(0), keeping
        // indexes aligned with the items.
        Dress fin_dress = DressSetFinish.GetDress(SelectCategory);
        if (fin_dress == null)
        {
            fin_dress = new Dress(0);
        }
        Dress se_seiyu_dress = null;
        if ((Int32)SelectCategory < 6)
        {
            se_seiyu_dress = DressSetSeiyuInit.GetDress(SelectCategory);
        }
        if (se_seiyu_dress == null)
        {
            se_seiyu_dress = new Dress(0);
        }
        this.DressInfomationInit();
        categoryDressList.Add(fin_dress);
        categoryDressList.Add(se_seiyu_dress);
        categoryDressList.AddRange(KotodamaCommon.myDressSetList.MyDressCategoryList(SelectCategory));
        Step2ScrView.CreateScrollViewItemAction("RoomCostumeChange_Step2_" + SelectCategory, categoryDressList.Count, null);
        List<GameObject> i_list = Step2ScrView.ItemList;
        for (Int32 i = 0; i < i_list.Count; i++)
        {
            GameObject item = i_list[i];
            RoomComponentIcon rci = item.GetComponent<RoomComponentIcon>();
            // Each item passes its magicNo to the drop and select callbacks, which index
            // categoryDressList and iconList02 with it, so that number must equal the item's
            // position.
            rci.PressedControllOn(96, DressDropAction, DressSelectDelegate);
            if (i == 0)
            {
                rci.SetIcon(50030098, KotodamaCommon.DressCategoryIconFileName(98));
                rci.NumIconSetting(0, false);
           }
           else if (i == 1)
            {
                rci.SetIcon(50030099, KotodamaCommon.DressCategoryIconFileName(99));
                rci.NumIconSetting(0, false);
            }
            else
            {
                Dress dr = categoryDressList[i];
                rci.SetIcon(0, KotodamaCommon.DressIconFileName(dr.IconId));
                rci.NumIconSetting(0, false);
                // Owned dresses already worn in the working set start with the busy overlay.
                if (DressSetWork.DressInDressSet(dr.DressId))
                {
                    rci.BusyIcon(true);
                }
            }
            iconList02.Add(rci);
        }
        Step2ScrView.ItemIn();
    }
    /// <summary>
    /// Applies the dropped entry to a copy of the working set and hands the copy to
    /// CostumeChangeAction with a reaction.
    /// </summary>
    private void DressDropAction(Int32 select_no)
    {
        DressSet ds_work = new DressSet(Classification.User);

        ds_work.DressSetCopy(DressSetWork);
        // The finish entry in the Body category replaces the whole set with the finish set; in
        // other cases the entry acts as a single dress.
        if (select_no == 0 && SelectCategory == DressBase.DressCategory.Body)
        {
            Debug.Log("DressDropAction:" + select_no + "/フルモデルチェンジ");
            ds_work.DressSetCopy(DressSetFinish);
        }
        else
        {
            Dress dr = categoryDressList[select_no];
            Debug.Log("DressDropAction:" + select_no + "/name=" + dr.DressName);
            // An entry with DressId 0 removes the dress in the selected category rather than
            // changing to one.
            if (dr.DressId == 0)
            {
                ds_work.DressDrop(SelectCategory);
            }
            else
            {
                ds_work.DressChange(dr.DressId);
            }
        }
        // When the set changes, busy overlays are recomputed: only the owned entry matching the
        // candidate's dress in this category can stay busy, and the extras are cleared. Example:
        // dropping item 3 marks item 3 busy and clears the rest.
        if (DressSetWork.CompareTo(ds_work) == false)
        {
            Dress e_dr = ds_work.GetDress(SelectCategory);
            for (Int32 i = 0; i < iconList02.Count; i++)
            {
                Dress dr = categoryDressList[i];
                RoomComponentIcon rci = iconList02[i];
                if (i >= SELECT_DRESS_EXTRA_NUM && e_dr != null && dr.DressId == e_dr.DressId)
                {
                    rci.BusyIcon(ds_work.DressInDressSet(e_dr.DressId));
                }
                else
                {
                    rci.BusyIcon(false);
                }
            }
        }
        KotodamaSound.PlaySE(DropSE);
        CostumeChangeAction(ds_work, true);
    }
    private void DressSelectDelegate(Int32 select_no)
    {
        if (IsActiveRoomCostumeChange)
        {
            return;
        }
        Debug.Log("DressSelectDelegate:" + select_no + "/name=" + categoryDressList[select_no].DressName + "/filename=" + categoryDressList[select_no].ModelFileName());
        // The two extra entries never open the information panel.
        if (select_no < SELECT_DRESS_EXTRA_NUM)
        {
            return;
        }
        // Selecting the open item again closes the panel; any other item moves the highlight and
        // refreshes the panel.
        if (NowSelectStep2Idx != select_no)
        {
            DressInfomationOpen(select_no);
            DressInfomationUpdate();
        }
        else
        {
            DressInfomationClose();
        }
        KotodamaSound.PlaySE(SelectSE);
    }
    private void DressInfomationInit()
    {
        NowSelectStep2Idx = NOT_DRESS_SELECT_IDX;
        this.SetBool(WINDOW_BOOL, false);
    }
    private void DressInfomationOpen(Int32 select_no)
    {
        if (NowSelectStep2Idx != NOT_DRESS_SELECT_IDX)
        {
            iconList02[NowSelectStep2Idx].SelectIcon(false);
        }
        NowSelectStep2Idx = select_no;
        iconList02[NowSelectStep2Idx].SelectIcon(true);
        this.SetBool(WINDOW_BOOL, true);
    }
    private void DressInfomationClose()
    {
        if (NowSelectStep2Idx != NOT_DRESS_SELECT_IDX)
        {
            iconList02[NowSelectStep2Idx].SelectIcon(false);
            NowSelectStep2Idx = NOT_DRESS_SELECT_IDX;
        }
        this.SetBool(WINDOW_BOOL, false);
    }
    /// <summary>
    /// Refreshes only while an item is open, comparing it with the dress the working set has in
    /// this category.
    /// </summary>
    private void DressInfomationUpdate()
    {
        if (NowSelectStep2Idx != NOT_DRESS_SELECT_IDX && GetBool(WINDOW_BOOL))
        {
            dressInfomation.UpdateInfomation(categoryDressList[NowSelectStep2Idx], EquipCategoryDress);
        }
    }

    private void SaveDelegate()
    {
        if (IsActiveRoomCostumeChange)
        {
            return;
        }

        SaveDressExit();
    }
    private void NotSaveDelegate()
    {
        if (IsActiveRoomCostumeChange)
        {
            return;
        }

        // With no unsaved change the scene closes without asking.
        if (DressSetNow.CompareTo(DressSetWork))
        {
            BackScene();
            return;
        }
        systemWindowCtrl.SystemWindowOpen(50357000, NotSaveBackSceneAction);
    }
    private void NotSaveBackSceneAction(Int32 sel)
    {
        // A choice of 0 keeps the user in the scene; any other answer reverts the model to the
        // current set without a reaction and leaves.
        if (sel == 0)
        {
            return;
        }
        CostumeChangeAction(DressSetNow, false);
        BackScene();
    }
    /// <summary>
    /// Hides both lists, resets the step and notifies the owner through endSceneAction.
    /// </summary>
    private void BackScene()
    {
        Step1ScrView.ItemOut();
        Step2ScrView.ItemOut();
        NowSceneStep = SceneStep.None;
        this.SetInteger(STEP_INT, 1);
        if (endSceneAction != null)
        {
            endSceneAction();
        }
    }
    private void BackCategoryDelegate()
    {
        if (IsActiveRoomCostumeChange)
        {
            return;
        }
        if (NowSceneStep == SceneStep.Dress)
        {
            Step2ScrView.ItemOut();
            NowSceneStep = SceneStep.Category;
            this.SetInteger(STEP_INT, 1);
            scrollLabel.SetText(RoomTextId(4001));
            this.DressInfomationClose();
            KotodamaSound.PlaySE(BackSE);
        }
    }

    private void DressListDelegate()
    {
        if (IsActiveRoomCostumeChange)
        {
            return;
        }
        dressSetWindow.Init();
        dressSetWindow.LoadAction = this.CostumeLoadAction;
        dressSetWindow.SaveAction = this.CostumeSaveAction;
        dressSetWindowCtrl.Open();
    }
    /// <summary>
    /// Called from the information panel; it needs an open item because NowSelectStep2Idx is used
    /// as an index, and shows that dress's ability count on its badge.
    /// </summary>
    private void AbilityCreateDelAction()
    {
        Dress dr = categoryDressList[NowSelectStep2Idx];
        RoomComponentIcon rci = iconList02[NowSelectStep2Idx];
        rci.NumIconSetting(KotodamaCommon.myAbility.GetDressAbility(dr).Count, true);
    }
    /// <summary>
    /// Returns false and does nothing when the set equals the working set; otherwise the working
    /// and finish sets update at once and the model is redressed while faded out.
    /// </summary>
    private Boolean CostumeChangeAction(DressSet drs_set, Boolean reaction_flag = true)
    {
        if (DressSetWork.CompareTo(drs_set))
        {
            return false;
        }
        // The reaction comes from the difference between old and new set; reaction_flag false
        // plays none.
        Int32 reactino_id = DressSetWork.SubReactionId(drs_set);
        if (reaction_flag == false)
        {
            reactino_id = 0;
        }
        isCotumeChange = true;
        DressSetWork.DressSetCopy(drs_set);
        this.SetFinishDressSet();
        kotodamaBG.FadeOut(
            delegate() {
                cdModelView.SetDressChange(DressSetWork);
                this.DressInfomationUpdate();
                cdModelView.LoadFinishOneAction(
                    () => {
                        cdModelView.ReactionSet(reactino_id);
                        kotodamaBG.FadeIn();
                    });
                // The change flag clears once the model load is requested, before the load-finish
                // callback sets the reaction and fades back in.
                isCotumeChange = false;
            }
        );
        Debug.Log("CostumeChangeAction");
        return true;
    }
    /// <summary>
    /// Returns whether the stored set differed from the working set and was applied.
    /// </summary>
    private Boolean CostumeLoadAction(Int32 select_idx)
    {
        Debug.Log("CostumeLoadAction" + select_idx);
        KotodamaSound.PlaySE(SaveLoadSE);
        return CostumeChangeAction(KotodamaCommon.myDressSetList.SelDressSet(select_idx));
    }
    private Boolean CostumeSaveAction(Int32 select_idx)
    {
        Debug.Log("CostumeSaveAction" + select_idx);
        KotodamaSound.PlaySE(SaveLoadSE);
        // The slot is overwritten locally before the request is sent; isSendHttp blocks input
        // until OnFinish_ChangeDress clears it.
        KotodamaCommon.myDressSetList.SelDressSet(select_idx).DressSetCopy(DressSetWork);
        isSendHttp = true;
        KotodamaCommon.myDressSetList.SaveServer(select_idx, OnFinish_ChangeDress);
        Debug.Log("CostumeSaveAction True");
        return true;
    }
    private Int32 OnFinish_ChangeDress(HttpRecvData_dress_ChangeDress recvData)
    {
        isSendHttp = false;
        Debug.Log("衣装作成送信終了:OnFinishdress_ChangeDress");
        return 0;
    }


    /// <summary>
    /// An unchanged set leaves directly; otherwise the current set is overwritten and sent, and the
    /// scene closes only in the response callback.
    /// </summary>
    private void SaveDressExit()
    {
        if (DressSetNow.CompareTo(DressSetWork))
        {
            BackScene();
            return;
        }
        KotodamaCommon.myDressSetList.NowDressSet.DressSetCopy(DressSetWork);
        isSendHttp = true;
        KotodamaCommon.myDressSetList.SaveServer(0, OnFinish_ChangeDressExit);
    }

    private Int32 OnFinish_ChangeDressExit(HttpRecvData_dress_ChangeDress recvData)
    {

            isSendHttp = false;
            Debug.Log("衣装作成送信終了 OnFinish_ChangeDressExit");
            BackScene();
            cdModelView.DressFixReactionSet();
            return 0;
    }
}
