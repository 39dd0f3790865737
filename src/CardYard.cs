/*
 * Drives a single card slot. It hosts a CardPrefab2 created under CardImgYard, toggles overlay
 * markers for busy, choice, lock, breakthrough and level-up, and forwards clicks and presses to
 * delegates. IsInit guards InitYard so setup runs once, and later Init calls only swap the card,
 * keeping the first delegates and busy mode until CancelInitFlag is called. SetCard shows the
 * card's reverse side at once and arms a countdown that Update decrements on active frames,
 * drawing the card graphic when it reaches zero. Battle slots keep their collider enabled only
 * while the card faces front.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Kotodama;

/// <summary>
/// カード下地を制御するクラス
/// </summary>
public class CardYard : MonoBehaviour {
    public GameObject CardPrefab;
    public GameObject CardImgYard;
    public GameObject BusyIcon;
    public GameObject BusyChara01Icon;
    public GameObject BusyChara02Icon;
    public GameObject BusyChara03Icon;
    public GameObject ChoiceIcon;
    public GameObject LockIcon;
    public GameObject Breakthrough;
    public GameObject LevelUp;
    public UiLabelTextId ChoiceLabelId;

    /// <summary>
    /// None hides the busy marker. Now shows it for cards in the current deck. All shows it for
    /// cards in any deck, plus one marker for each deck number from 1 to 3.
    /// </summary>
    public enum YardIconBusyMode {
        None,
        Now,
        All
    }
    public YardIconBusyMode BusyMode = YardIconBusyMode.All;

    /// <summary>
    /// Each value indexes objList, which InitYard fills in this same order, so the two have to stay
    /// aligned.
    /// </summary>
    public enum YardList {
        Img,
        Busy,
        Choice,
        Lock,
        Breakthrough,
        LevelUp
    }

    /// <summary>
    /// Empty until InitYard runs, so YardIconSet must not be called before initialization;
    /// YardIconGetFlag returns false instead.
    /// </summary>
    List<GameObject> objList = new List<GameObject>();

    //プレファブで生成したCardオブジェクトを動かすためのインスタンス
    CardPrefab2 cdPrefab2;

    //登録デリゲート
    Action<CardYard> clickDelegate;
    Action<CardYard> pressedDelegate;
    UiButtonPressed pressedBtn;
    Action<CardYard, bool> simplePresseDelegate;

    #region publicメソッド

    //静的メソッド、カードの登録動作を簡潔にするためのやつ
    public static CardYard CardYardInit(GameObject card_yard_prefab, GameObject tgt_obj, Card card, Action<CardYard> click_delegate, Action<CardYard> pressed_delegate, YardIconBusyMode busy_mode = YardIconBusyMode.All) {
        // Instantiates the slot prefab under tgt_obj and initializes it; the prefab must carry a
        // CardYard component.
        GameObject obj = Instantiate(card_yard_prefab) as GameObject;
        obj.SetParent(tgt_obj.transform);
        CardYard cy = obj.GetComponent<CardYard>();
        cy.Init(card, click_delegate, pressed_delegate, busy_mode);
        return cy;
    }

    //現在設定されているカード情報
    public Card card { get { return IsInit ? cdPrefab2.card : null; } }
    //カード情報のスクリプト　１カードで１つ生成するタイプの動作
    public CardPrefab2 cardPrefab2 { get { return IsInit ? cdPrefab2 : null; } }

    //初期化済みか
    bool IsInit { get; set; }

    //GameObjectの生成動作を簡潔にするためのメソッド
    public GameObject CreateObjYard(GameObject obj_prefab, GameObject parent_obj) {
        GameObject obj = Instantiate(obj_prefab) as GameObject;
        obj.SetParent(parent_obj.transform);
        return obj;
    }

    [HideInInspector]
    public int SetCardRequestWait = 1;
    /// <summary>
    /// Frames left before the card graphic is drawn; 0 means nothing is pending.
    /// </summary>
    private int SetCardRequest;

    bool IsBattleCollider = false;

    public Vector3 trfPosition;

    /// <summary>
    /// Inactive slots skip the countdown, so a hidden slot draws its graphic only after it is shown
    /// again. With SetCardRequestWait at 5, the graphic is set on the fifth active frame after
    /// SetCard. A wait of 0 never triggers it and leaves the reverse side showing.
    /// </summary>
    void Update() {
        //非アクティブ状態は動かさない
        if (!gameObject.activeSelf)
            return;
        //カードイメージを遅延読込するモード
        if (SetCardRequest > 0) {
            SetCardRequest--;
            if (SetCardRequest == 0) {
                cdPrefab2.GraphicSet(card);
            }
        }
        if (IsBattleCollider)
            btl_collider.enabled = cdPrefab2.isFront;
    }

    //カード情報の更新、Init時に行われている
    public void SetCard(Card cd) {
        // The wait is read here, so a new SetCardRequestWait takes effect from the next SetCard;
        // lc sets it before calling Init.
        SetCardRequest = SetCardRequestWait;
        cdPrefab2.SetCard(cd);
        //カードの絵を設定
        cdPrefab2.GraphicSetReverce();
    }

    //DeckFutteハマってたんで装飾なしはこれ
    public void Init(Card cd) {
        // No delegates and no busy marker; on an already initialized slot only the card changes.
        if (!InitYard(cd, null, null, YardIconBusyMode.None))
            SetCard(cd);
    }

    //バトル用
    public void InitBattle(Card cd, System.Action<CardYard, bool> presse_delegate) {
        // The animator controller is added only on the first initialization. The Img entry is
        // forced visible, and Update then makes the collider follow the card's facing.
        if (!InitYard(cd, null, null, YardIconBusyMode.None)) {
            SetCard(cd);
        } else {
            btlanimCtrl = gameObject.AddComponent<AnimatorPlayController>();
        }
        YardIconSet(YardList.Img, true);
        simplePresseDelegate = presse_delegate;
        IsBattleCollider = true;
    }

    //カード情報の更新、Init時に行われている
    public void Init(Card cd, Action<CardYard> click_delegate, Action<CardYard> pressed_delegate, YardIconBusyMode busy_mode = YardIconBusyMode.All) {
        if (!InitYard(cd, click_delegate, pressed_delegate, busy_mode))
            SetCard(cd);
    }
    BoxCollider _btl_collider;
    /// <summary>
    /// Cached on first use; Awake and InitYard rely on the slot having a BoxCollider.
    /// </summary>
    BoxCollider btl_collider {
        get {
            if (_btl_collider == null) {
                _btl_collider = GetComponent<BoxCollider>();
            }
            return _btl_collider;
        }
    }

    [HideInInspector]
    public AnimatorPlayController btlanimCtrl;

    bool YardNotSelect = false;

    /// <summary>
    /// Uninitialized slots start with their collider disabled so they take no touches; InitYard
    /// enables it.
    /// </summary>
    void Awake() {
        if (IsInit)
            return;
        btl_collider.enabled = false;
    }


    //初期化動作中心
    bool InitYard(Card cd, Action<CardYard> click_delegate, Action<CardYard> pressed_delegate, YardIconBusyMode busy_mode) {
        // Returns false without changing anything when already initialized, which tells the Init
        // overloads to call SetCard instead. Otherwise it creates the card prefab if needed and
        // records the card object and markers in YardList order. It sets the busy and lock markers
        // from deck data, hides the rest, and routes UiButtonPressed callbacks to this slot.
        if (IsInit)
            return false;
        btl_collider.enabled = true;
        
        //出撃済み表示を更新する動作
        BusyMode = busy_mode;

        //一枚目のカードだけ表示を後方へ
        if (cdPrefab2 == null) {
            GameObject cyp_obj = CreateObjYard(CardPrefab, CardImgYard);
            cdPrefab2 = cyp_obj.GetComponent<CardPrefab2>();
        }
        cdPrefab2.NoneDepth();
        //プレファブにカード情報を設定
        SetCard(cd);
        //オブジェクトリスト作成
        objList.Add(cdPrefab2.gameObject);
        objList.Add(BusyIcon);
        objList.Add(ChoiceIcon);
        objList.Add(LockIcon);
        objList.Add(Breakthrough);
        objList.Add(LevelUp);

        //ユニット出撃中？
        YardIconBusySet();
        //カードがロックされているか？
        YardIconLockSet();
        //表示しない
        YardIconSet(YardList.Choice, false);
        YardIconSet(YardList.Breakthrough, false);
        YardIconSet(YardList.LevelUp, false);

        //登録デリゲートを登録
        clickDelegate = click_delegate;
        pressedDelegate = pressed_delegate;

        //ボタンイベント登録
        pressedBtn = GetComponent<UiButtonPressed>();
        pressedBtn.clickAction = OnClickDelegate;
        pressedBtn.pressedAction = OnPressDelegate;

        IsInit = true;
        return true;
    }

    public void CancelInitFlag() { IsInit = false; }



    public void AddExtraScrollView(UIScrollView extraScrView) {
        //ドラッグスクロールビューを生成して、登録しているスクロールビューにくっつける
        UIDragScrollView ui_drag_scroll = gameObject.AddComponent<UIDragScrollView>();
        ui_drag_scroll.scrollView = extraScrView;
    }

    //オブジェクトON、OFF動作
    public void YardIconSet(YardList pos, bool flag) {
        objList[(int)pos].SetActive(flag);
    }

    public bool YardIconGetFlag(YardList pos) {
        if (objList.Count <= (int)pos)
            return false;
        return objList[(int)pos].activeSelf;
    }

    //選択時などにアイコンをすべて非表示にする
    public void YardIconAllOff() {
        // Starts at index 1 so the card image entry stays visible.
        for (int idx = 1; idx < objList.Count; idx++) objList[idx].SetActive(false);
    }

    public void YardIconLockSet() {
        // Shows the lock marker when the player's deck data reports this card id as locked.
        YardIconSet(YardList.Lock, KotodamaCommon.myCardDeck.GetLockCard(cdPrefab2.card.CardId));
    }

    public void YardIconBusySet() {
        switch (BusyMode) {
            case YardIconBusyMode.None:
                BusyChara01Icon.SetActive(false);
                BusyChara02Icon.SetActive(false);
                BusyChara03Icon.SetActive(false);
                YardIconSet(YardList.Busy, false);
                break;
            case YardIconBusyMode.Now:
                BusyChara01Icon.SetActive(false);
                BusyChara02Icon.SetActive(false);
                BusyChara03Icon.SetActive(false);
                YardIconSet(YardList.Busy, KotodamaCommon.myCardDeck.NowDeckCardCheck(cdPrefab2.card.CardId));
                break;
            case YardIconBusyMode.All:
                // The values 1, 2 and 3 in the result each switch on one chara marker; a result of
                // [1, 3] turns on 01 and 03.
                List<int> bzc = KotodamaCommon.myCardDeck.AllDeckCardCheck(cdPrefab2.card.CardId);
                if (bzc.Count == 0) {
                    YardIconSet(YardList.Busy, false);
                } else {
                    YardIconSet(YardList.Busy, true);
                    BusyChara01Icon.SetActive(bzc.Contains(1));
                    BusyChara02Icon.SetActive(bzc.Contains(2));
                    BusyChara03Icon.SetActive(bzc.Contains(3));
                }
                break;
        }
    }

    public void YardIconChoiceSet(bool flag, int idx) {
        YardIconSet(YardList.Choice, flag);
        if (flag) {
            // A label without a text id shows the bare number; otherwise the number fills the
            // first placeholder of its text.
            if (ChoiceLabelId.textId == 0)
                ChoiceLabelId.SetLabelText(idx.ToString());
            else
                ChoiceLabelId.LabelReplaceP1ReWrite(idx);
        }
    }


    public void CardInfomation() {
        // Opens the card detail scene for this card through the GameMain singleton.
        SingletonMonoBehaviour<GameMain>.instance.addCard.AddScene(cdPrefab2.card.CardId);
    }

    #endregion

    #region privateメソッド

    /// <summary>
    /// Clicks are ignored while that scene is changing.
    /// </summary>
    void OnClickDelegate() {
        //シーン変更中は、クリックさせない
        if (SingletonMonoBehaviour<GameMain>.instance.addCard.IsSceneChanged)
            return;
        //コールバックでカードクリック時に実施する処理
        if (clickDelegate != null)
            clickDelegate(this);
    }
    void OnPressDelegate() {
        //長押し時の処理
        if (pressedDelegate != null)
            pressedDelegate(this);
    }

    /// <summary>
    /// NGUI sends OnPress with true on touch down and false on release; battle slots forward both
    /// states.
    /// </summary>
    void OnPress(bool isDown) {
        if (simplePresseDelegate != null)
            simplePresseDelegate(this, isDown);
    }

    public void YardIconSetCardImage(bool flag) {
        YardIconSet(YardList.Img, flag);
    }
    public bool YardIconGetCardImage() {
        return YardIconGetFlag(YardList.Img);
    }

    public void YardSetNotSel(bool flag) {
        YardNotSelect = flag;
        cardPrefab2.DispNoSelectSealIcon(flag);
    }
    /// <summary>
    /// Returns the same flag YardSetNotSel stored, so true means the slot is sealed as not
    /// selectable.
    /// </summary>
    public bool YardGetSelect() {
        return YardNotSelect;
    }
    public void YardSetCostShortage(bool flag) {
        cardPrefab2.DispCostSealIcon(flag);
    }

    #endregion
}
