/*
 * Drives the card list screen. A coroutine pre-builds scroll rows for the whole deck,
 * StartSceneChild passes that cache to the card view and loads the saved sort and filter settings,
 * and EndSceneChild saves them. Tapping a card opens a window with a copy of the card and its
 * name, level, price and crystal value. The window's buttons toggle the card's lock or open the
 * card information.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Kotodama;

// 全投げ資料：カード一覧
public class CardGeneralCardList : SceneChildControll {
    public CardViewControll cvCtrl;
    public WindowController windowCtrl;
    public UIButton windowSafeBtn;
    public UIButton windowInfoBtn;
    public GameObject CardYardPrefab;
    public GameObject windowCardYard;
    public UiLabelTextId windowSafeBtnLabel;
    public UiLabelTextId windowInfo01, windowInfo02, windowInfo03, windowInfo04;

    CardYard selectCardYard;
    CardYard infoCardYard;

    public ScrollViewItemControll cvCtrlCache;

    void Start() {
        StartCoroutine(createlist());
    }

    IEnumerator createlist() {
        // There is one row per four cards, rounded up: 10 cards give (10+3)/4 = 3 rows. The loop
        // yields a frame before item 0 and then every 100 items.
        int count = (KotodamaCommon.myCardDeck.CardNum() + 3) / 4;
        for(int i = 0;i < count;i++) {
            if(i % 100 == 0) yield return 0;
            cvCtrlCache.ExtraCreateItem(i);
        }
        yield break;
    }

    void Awake() {
        // Without user status, this component removes itself before any wiring.
        if (Kotodama.KotodamaCommon.myStatus == null) {
            DestroyObject(this);
            return;
        }

        InitSceneChildControll();
        cvCtrl.SetOnClickAction(CardOnClickAction);
        cvCtrl.SetOnPressInfomationMode();

        EventDelegate.Add(windowSafeBtn.onClick, windowSafeDelegate);
        EventDelegate.Add(windowInfoBtn.onClick, windowInfoDelegate);
    }

    void Update() {
        UpdateSceneChild();
    }

    public override void StartSceneChild() {
        base.StartSceneChild();

        cvCtrl.ScrViewContrll.ExtraCache2Parent(cvCtrlCache);

        cvCtrl.FirstCreate();
        cvCtrl.LoadSettingFile("CardList", CardSortFilterSetting.ExtraFilterMode.AllDeck);
        cvCtrl.ListUpdate();
    }

    public override void EndSceneChild() {
        base.EndSceneChild();
        cvCtrl.SaveSettingFile();
    }

    void CardOnClickAction(CardYard card_yard) {
        selectCardYard = card_yard;

        // Clears the previous copy so that the window holds only the tapped card.
        windowCardYard.DestroyChildren(true);

        infoCardYard = CardYard.CardYardInit(
             CardYardPrefab,
             windowCardYard,
             card_yard.card,
             null, null,
             CardYard.YardIconBusyMode.All
            );

        // All icons on the copy are turned off, and then only the lock state is shown.
        infoCardYard.YardIconAllOff();
        infoCardYard.YardIconLockSet();

        windowInfo01.SetLabelText(infoCardYard.card.CardName);
        windowInfo02.LabelReplaceP1ReWrite(infoCardYard.card.Level);
        windowInfo03.LabelReplaceP1ReWrite(infoCardYard.card.Price);
        windowInfo04.LabelReplaceP1ReWrite(infoCardYard.card.ToCrystal);

        SafeBtnLabel();

        windowCtrl.Open();
    }

    /// <summary>
    /// Shows text 1 while the card is unlocked and text 2 while it is locked.
    /// </summary>
    void SafeBtnLabel() {
        if (KotodamaCommon.myCardDeck.GetLockCard(selectCardYard.card.CardId) == false) {
            windowSafeBtnLabel.SetTextNo(1);
        }
        else {
            windowSafeBtnLabel.SetTextNo(2);
        }
    }

    /// <summary>
    /// After the toggle, both the list entry and the window copy refresh their lock icon, and then
    /// the button text is updated.
    /// </summary>
    void windowSafeDelegate() {
        KotodamaCommon.myCardDeck.ChangeLockCard(selectCardYard.card.CardId);
        selectCardYard.YardIconLockSet();
        infoCardYard.YardIconLockSet();
        SafeBtnLabel();
        KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
    }

    void windowInfoDelegate() {
        selectCardYard.CardInfomation();
        KotodamaSound.PlaySE(KotodamaSound.SeList.Ok);
    }

}
