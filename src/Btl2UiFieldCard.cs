/*
 * Keeps the row of card slots on the field. cardYardList holds the yards by slot order, and
 * putCount counts the placed cards. Hand2FieldCard slides a card from the hand into the slot at
 * putCount and then increments the count. When every slot is filled, FieldCardReload slides all
 * yards one slot width, moves the first yard to the end, and decrements the count. IsActive is
 * true while either animation runs, and Init must run first to record each yard's original parent
 * as a fixed slot anchor.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UniLinq;
using Kotodama;

public class Btl2UiFieldCard : MonoBehaviour {
    public List<CardYard> cardYardList = new List<CardYard>();
    /// <summary>
    /// Index i is the anchor for slot i. It stays fixed while yards rotate through cardYardList.
    /// </summary>
    private List<GameObject> cardYardParentList = new List<GameObject>();
    /// <summary>
    /// Number of slots already filled, from 0 up to the slot count; it indexes the next free slot.
    /// </summary>
    public int putCount;
    bool isFieldReload = false;
    bool isCardMove = false;
    bool isInit =false;
    System.Action MoveEndAction;
    //アニメ
    private string CARD_YARD_ANIM_INT = "CardState_int";
    public bool IsActive {
        get {
            if (isFieldReload) return true;
            if (isCardMove) return true;
            return false;
        }
    }
    public void Init() {
        if (isInit) return;
        foreach (CardYard cd_yard in cardYardList) cardYardParentList.Add(cd_yard.transform.parent.gameObject);
        isInit = true;
    }
    /// <summary>
    /// idx 0 is the newest card, idx 1 the one before it. With putCount 3, idx 0 gives slot 2. The
    /// check is on idx and on the computed slot; a slot out of range falls back to slot 0 with a
    /// warning.
    /// </summary>
    public CardYard GetOldYard(int idx) {
        int old_idx = putCount - idx -1;
        if (idx >= 0 && idx < cardYardList.Count && old_idx >= 0 && old_idx < cardYardList.Count) { return cardYardList[old_idx]; }
        Debug.LogWarning("GetOldYard idx error!" + idx);
        return cardYardList[0];
    }
    public void FieldCardReload() {
        // Only a full row reloads; with 5 slots, putCount must be at least 5.
        if (putCount < cardYardList.Count) return;
        StartCoroutine(FieldReloadUpdate());
    }
    IEnumerator FieldReloadUpdate() {
        isFieldReload = true;
        Vector3 org_parent_pos = cardYardParentList[0].transform.localPosition;
        // sub_x is the spacing between the first two anchors. With anchors at x 0 and 200 it is
        // -200, so each yard slides from local 0 to -200, one slot toward slot 0.
        float sub_x = org_parent_pos.x - cardYardParentList[1].transform.localPosition.x;
        ParamChange prm = new ParamChange(ParamChange.CalcMode.Timer, Btl2Main.Wait.CardReload_wait, 0f);
        Vector3 reset_pos = Vector3.zero;
        prm.ResetTarget(reset_pos);
        reset_pos.x = sub_x;
        prm.UpdateParam(reset_pos);
        do {
            // Without an argument, UpdateParam only advances toward the end point set earlier.
            prm.UpdateParam();
            foreach (CardYard cd_yard in cardYardList) {
                cd_yard.transform.localPosition = prm.NowParam;
            }
            yield return 0;
        } while (prm.IsActive);
        // Effects left on the oldest card are removed before its yard is reused.
        foreach (KotodamaEffect kef in cardYardList[0].GetComponentsInChildren<KotodamaEffect>())
        {
            kef.DeleteObject();
        }
        cardYardList[0].YardIconSetCardImage(false);
        // Rotates the oldest yard to the end of the list. It is then re-parented to the last
        // anchor and every yard is zeroed, which undoes the slide.
        cardYardList.Add(cardYardList[0]);
        cardYardList.RemoveAt(0);
        for (int idx = 0; idx < cardYardList.Count; idx++) {
            cardYardList[idx].gameObject.SetParent(cardYardParentList[idx].transform);
            cardYardList[idx].transform.localPosition = Vector3.zero;
        }
        // Frees the last slot, so the next Hand2FieldCard fills it.
        putCount--;
        isFieldReload = false;
    }
    public void Hand2FieldCard(Btl2Player player_no, CardYard cd_yard, System.Action<CardYard, bool> touch_action, System.Action move_end_action) {
        // Stored in a field and read when the coroutine ends, so a later call replaces it.
        MoveEndAction = move_end_action;
        StartCoroutine(Hand2FieldCardMove(player_no, cd_yard, touch_action));
    }
    IEnumerator Hand2FieldCardMove(Btl2Player player_no, CardYard cd_yard, System.Action<CardYard, bool> touch_action) {
        isCardMove = true;
        ParamChange move_param = new ParamChange(ParamChange.CalcMode.Timer, Btl2Main.Wait.CardMoveFrame_wait, 0f);
        // When the row is full, the last slot is used.
        CardYard tgt_yard = putCount >= cardYardList.Count ? cardYardList.Last() : cardYardList[putCount];

        Card cd = cd_yard.card;
        cd_yard.YardIconSetCardImage(false);
        tgt_yard.InitBattle(cd, touch_action);
        CardPrefab2 move_card = tgt_yard.cardPrefab2;
        move_card.HoverDepth();
        // Carries the hand card's added and extra base score over to the field card.
        move_card.AddScore(cd_yard.cardPrefab2.GetAddScore, cd_yard.cardPrefab2.GetExtraBaseScore);
        // Setting the world position to the hand card's turns the start into a local offset under
        // the target slot.
        move_card.transform.position = cd_yard.transform.position;

        // A start exactly at the local origin is changed to z = 1, so the move's start and end are
        // not the same point.
        if(move_card.transform.localPosition.x == 0 && move_card.transform.localPosition.y == 0 && move_card.transform.localPosition.z == 0) {
            move_card.transform.localPosition = new Vector3(0f, 0f, 1f);
        }

        move_param.ResetTarget(move_card.transform.localPosition);
        move_param.UpdateParam(Vector3.zero);
        while (move_param.IsActive) {
            move_param.UpdateParam();
            move_card.transform.localPosition = move_param.NowParam;
            yield return 0;
        }
        // Sets the slot's animator state to 3 for Player1 and to 4 for any other player.
        tgt_yard.btlanimCtrl.SetInteger(CARD_YARD_ANIM_INT, player_no == Btl2Player.Player1 ? 3 : 4);
        move_card.NoneDepth();
        putCount++;
        isCardMove = false;
        if (MoveEndAction != null)
            MoveEndAction();
    }
}
