/*
 * Shows one deck slot. SetDeck records the deck index, creates the DeckStatus view on first use
 * and numbers the label. UpdateDeckStatus fills that view from the saved deck and the seiyu's
 * parameters.
 */
using UnityEngine;
using Kotodama;

public class CardGeneralDeckItem : MonoBehaviour {
    int DeckIdx;

    public GameObject DeckStatusPrefab;
    public GameObject DeckSyatusYard;
    public UiLabelTextId DeckNameLabel;
    public UiLabelTextId skillName;
    public UiLabelTextId skillInfo;

    [HideInInspector]
    public DeckStatus deckStatusComponent;
    public GameObject workObj;
    public GameObject DontTouchColliderObj;

    public void SetDeck(int deck_idx) {
        DeckIdx = deck_idx;

        if (deckStatusComponent == null) {
            GameObject obj = Instantiate(DeckStatusPrefab) as GameObject;
            NguiSupport.SetParent(obj, DeckSyatusYard.transform);
            deckStatusComponent = obj.GetComponent<DeckStatus>();
        }

        // The label shows the index plus one, so deck 0 reads 1.
        DeckNameLabel.LabelReplaceP1(DeckIdx + 1);
    }

    public void UpdateDeckStatus() {
        // Does nothing until SetDeck has created the status view. When it runs, it also clears
        // both skill labels.
        if (deckStatusComponent == null) return;

        Debug.Log("UpdateDeckStatus:" + DeckIdx);

        deckStatusComponent.SetDeckParam(KotodamaCommon.myCardDeck.SelDeck(DeckIdx), KotodamaCommon.myStatus.GetSeiyu().TotalTypesParam, null);
        skillName.SetLabelText(string.Empty);
        skillInfo.SetLabelText(string.Empty);
    }

    public void WorkObjectSetActive(bool flag) {
        // Skipped when no work object is assigned.
        if (!workObj) return;
        workObj.SetActive(flag);
    }

    void Awake() {
    }

    void Start() {
    }

    void Update() {
    }
}
