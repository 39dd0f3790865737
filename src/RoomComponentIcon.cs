/*
 * Drives one icon in a scrollable list. It shows a label, a texture loaded in the background, a
 * count badge and busy and select overlays. Once pressed mode is switched on, it turns a press
 * into either list scrolling or a drag-and-drop. On press it clones its own GameObject as a child,
 * and Update then feeds small moves to ScrollViewItemMove, hides the clone after a large vertical
 * move, or switches to drag mode where the clone follows the touch. Releasing with the touch moved
 * right past the threshold, unless the move was ruled vertical, fires the drop callback with
 * magicNo.
 */
using UnityEngine;
using System;

public class RoomComponentIcon : MonoBehaviour {
    public GameObject BusyIconPrefab = null;
    /// <summary>
    /// Set once the busy prefab has been instantiated into BusyIconYard, so later calls only toggle
    /// the yard instead of stacking more copies.
    /// </summary>
    private Boolean prefabCreateFlag = false;
    public GameObject SelectIconPrefab = null;
    private Boolean prefabSelectCreateFlag = false;

    public UITexture IconTexture = null;
    public UiLabelTextId IconLabel = null;

    public GameObject BusyIconYard = null;
    public GameObject SelectIconYard = null;

    public GameObject NumIconObj = null;
    public UiLabelTextId NumIconLabel = null;

    private ScrollViewItemMove svItem;
    private Controller ctrl;
    private Boolean pressedMode = false;
    private Action<Int32> selectItemAction = null;
    private Action<Int32> dropItemAction = null;
    private Boolean pressedFlag = false;
    private GameObject CopyObject = null;
    private RoomComponentIcon CopyRCI = null;
    private Transform c_parent;
    private Vector3 InitIconPos;
    private Vector3 InitPos;
    /// <summary>
    /// Horizontal distance, in converted touch units, that a press must move rightward before the
    /// item counts as ready to drop; dragXpos reads this same value.
    /// </summary>
    private float selectXpos = Controller.TouchLengthConvert(128f);
    private float dragXpos
    {
        get { return this.selectXpos; }
    }
    /// <summary>
    /// Vertical distance, up or down, past which a press is treated as vertical movement and the
    /// drag for that press is abandoned.
    /// </summary>
    private float dragYpos = Controller.TouchLengthConvert(128f);
    public Int32 magicNo;
    private Camera worldCam;

    /// <summary>
    /// Set when a press moved vertically beyond dragYpos; it stops Update tracking and blocks the
    /// drop on release until the next press clears it.
    /// </summary>
    private Boolean notSelMode = false;
    private Vector3 InitIconPosLocal;
    /// <summary>
    /// Sets label and texture together and hides the count badge; a text id of 0 clears the label
    /// instead of looking up text.
    /// </summary>
    public void SetIcon(Int32 text_id, String icon_filename)
    {
        SetIconTextId(text_id);
        SetIconTexture(icon_filename);
        NumIconSetting(0, false);
    }
    private void SetIconTextId(Int32 text_id)
    {
        if (!IconLabel)
        {
            return;
        }
        if (text_id == 0)
        {
            IconLabel.SetLabelText(String.Empty);
        }
        else
        {
            IconLabel.SetTextId(text_id);
        }
    }
    private void SetIconTexture(String filename)
    {
        if (!IconTexture)
        {
            return;
        }
        SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(filename, this.TextureLoadDelegate);
    }
    private void TextureLoadDelegate(ResourceData res)
    {
        // The load completes later, so the icon may already be destroyed by then; Unity's null
        // check on this skips the assignment in that case.
        if (res.obj == null || !this)
        {
            return;
        }
        IconTexture.mainTexture = res.obj as Texture;
    }
    /// <summary>
    /// Does nothing unless both yard and prefab are assigned; the prefab is instantiated under the
    /// yard only on the first true call, and false just hides the yard.
    /// </summary>
    public void BusyIcon(Boolean flag)
    {
        if (!BusyIconYard || !BusyIconPrefab)
        {
            return;
        }

        BusyIconYard.SetActive(flag);
        if (flag && !prefabCreateFlag)
        {
            GameObject newObj;
            newObj = GameObject.Instantiate(BusyIconPrefab) as GameObject;
            NguiSupport.SetParent(newObj, BusyIconYard.transform);
            prefabCreateFlag = true;
        }
    }
    /// <summary>
    /// Same pattern as BusyIcon, applied to the selection highlight.
    /// </summary>
    public void SelectIcon(Boolean flag)
    {
        if (!SelectIconYard || !SelectIconPrefab)
        {
            return;
        }

        SelectIconYard.SetActive(flag);
        if (flag && !prefabSelectCreateFlag)
        {
            GameObject newObj;
            newObj = GameObject.Instantiate(SelectIconPrefab) as GameObject;
            NguiSupport.SetParent(newObj, SelectIconYard.transform);
            prefabSelectCreateFlag = true;
        }
    }
    /// <summary>
    /// The label text is updated even when flag hides the badge, so a later show reveals the last
    /// number set.
    /// </summary>
    public void NumIconSetting(Int32 num, Boolean flag = false)
    {
        if (!NumIconObj || !NumIconLabel)
        {
            return;
        }

        NumIconObj.SetActive(flag);
        NumIconLabel.SetLabelText(num.ToString());
    }
    /// <summary>
    /// Touch position projected through worldCam; it is only usable after the first press has
    /// looked the camera up.
    /// </summary>
    private Vector3 worldCamPos
    {
        get
        {
            return this.worldCam.ScreenToWorldPoint(ctrl.TouchPosition);
        }
    }
    /// <summary>
    /// Enables press handling and stores the callbacks; both receive magicNo.
    /// </summary>
    public void PressedControllOn(Int32 pos_x, Action<Int32> drop_action, Action<Int32> select_action)
    {
        selectXpos = pos_x;
        this.pressedMode = true;
        this.dropItemAction = drop_action;
        this.selectItemAction = select_action;
    }
    public void PressedControllOff()
    {
        this.pressedMode = false;
    }
    void OnPress(Boolean isDown)
    {
        if (!this.pressedMode)
        {
            return;
        }

        if (isDown)
        {
            // カメラを取得.
            if (this.worldCam == null)
            {
                this.worldCam = NGUITools.FindCameraForLayer(this.gameObject.layer);
            }
            // Both thresholds are recomputed on every press.
            selectXpos = Controller.TouchLengthConvert(128f);
            dragYpos = Controller.TouchLengthConvert(128f);
            // One clone per press, destroyed again on release: a copy of this item parented under
            // it, with its own press handling switched off so it cannot start a drag itself,
            // highlight cleared and badge hidden.
            if (CopyObject == null)
            {
                this.magicNo = this.gameObject.transform.GetComponent<ScrollViewItemMove>().MagicNumber;
                c_parent = transform;
                this.CopyObject = GameObject.Instantiate(this.gameObject) as GameObject;
                this.CopyRCI = CopyObject.GetComponent<RoomComponentIcon>();
                CopyRCI.SelectIcon(false);
                CopyRCI.PressedControllOff();
                CopyRCI.NumIconSetting(1, false);
                NguiSupport.SetParent(this.CopyObject, c_parent);
                Debug.Log("Cretate CopyObject");
            }
            notSelMode = false;
            InitIconPosLocal = this.transform.localPosition;
            InitIconPos = this.transform.position;
            // Start values for the gesture; Update and the release compare the current touch
            // against InitPos.
            InitPos = ctrl.TouchPosition;
            if (selectItemAction != null)
            {
                selectItemAction(magicNo);
            }
        }
        else
        {
            // Example: with a converted threshold of 128 and a touch moving from x=100 to x=250,
            // dx is 150, so the drop callback runs unless notSelMode was set.
            if ((ctrl.TouchPosition - InitPos).x > selectXpos)
            {
                if (!notSelMode)
                {
                    if (dropItemAction != null)
                    {
                        dropItemAction(magicNo);
                    }
                }
            }
            Destroy(this.CopyObject);
            this.CopyObject = null;
        }

        pressedFlag = isDown;
        // Every press and release returns the item to scroll mode; only Update switches scrolling
        // off, once a drag is recognised.
        svItem.IsScroll = true;
    }
    /// <summary>
    /// svItem and ctrl are cached here because OnPress and Update use them without null checks.
    /// </summary>
    void Awake()
    {
        ctrl = SingletonMonoBehaviour<Controller>.instance;
        svItem = GetComponent<ScrollViewItemMove>();
    }

    void OnDisable()
    {
        if (!this.pressedMode)
        {
            return;
        }
        if (!this.pressedFlag)
        {
            return;
        }
    }

    void Update()
    {
        if (!this.pressedMode)
        {
            return;
        }
        if (!this.pressedFlag)
        {
            return;
        }
        if (notSelMode)
        {
            return;
        }
        if (this.CopyObject != null)
        {
            // IsScroll false means drag mode: the clone follows the touch, and the highlight shows
            // whether the drop threshold is currently passed.
            if (!svItem.IsScroll)
            {
                this.CopyObject.transform.position = this.worldCamPos; // アイテムをカーソルに追従させる

                if ((ctrl.TouchPosition - InitPos).x > selectXpos)
                {
                    CopyRCI.SelectIcon(true);
                }
                else
                {
                    CopyRCI.SelectIcon(false);
                }
                return;
            }
            else
            {
                Vector3 v3;
                v3 = ctrl.TouchPosition - InitPos;
                Debug.Log("dragXpos=" + dragXpos +"/v3.x=" + v3.x +"/y=" + v3.y +"/Screen.height=" + Screen.height +"/Screen.width=" + Screen.width);
                // A vertical move beyond dragYpos either way ends this press: the clone is hidden
                // and notSelMode blocks both tracking and the drop.
                if ((v3.y > dragYpos) || (v3.y < -dragYpos))
                {
                    CopyObject.gameObject.SetActive(false);
                    notSelMode = true;
                    return;
                }
                else if (v3.x > dragXpos)
                {
                    CopyRCI.SelectIcon(true);
                    svItem.IsScroll = false;
                    return;
                }
                else
                {
                    // ローカル座標に変換する
                    v3 = this.CopyObject.transform.parent.parent.InverseTransformPoint(this.worldCamPos);
                    // The touch is now in the space of this icon's parent, the clone's
                    // grandparent; a negative x falls back to the icon's starting local x before
                    // the offset goes to the scroll item.
                    if (v3.x < 0)
                    {
                        v3.x = InitIconPosLocal.x;
                    }
                    v3.y = 0.0f;
                    svItem.ExtraAddPos(v3.x);
                    return;
                }
            }
        }
    }
}
