/*
 * Builds and refreshes a scrolling grid of card slots and tracks which cards the player has chosen
 * in it. A rebuild is only queued by ListUpdate and runs on the next Update that is not inside a
 * sort-window transition. ListCreate takes the card list from the sort filter or from
 * NonFilterSortList, skips the work when the cards match what is shown, sizes the rows, and starts
 * the lc coroutine that fills one row per frame. Slot clicks go to whichever delegate a SetOnClick
 * mode installed. The default BaseOnClickAction keeps choiceList in selection order, numbers the
 * choice icons and reports each change through ChoiceUpdateAction.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Kotodama;

public class CardViewControll : MonoBehaviour {
    public ScrollViewItemControll ScrViewContrll;
    public CardSortFilter SortFilterScript;
    public UIButton SortFilterOpenBtn;
    public UiLabelTextId SortFilterOpenLabel;
    public UIButtonOnOff extraFilterOnOff;
    public UiLabelTextId CardNumLabel;
    public KotodamaSound.SeList ChoiceSE = KotodamaSound.SeList.Select;
    public KotodamaSound.SeList ChoiceCancelSE = KotodamaSound.SeList.Cancel;
    public KotodamaSound.SeList ChoiceErrorSE = KotodamaSound.SeList.Error;
    public CardSortFilterSetting.ExtraFilterMode extraFilter = CardSortFilterSetting.ExtraFilterMode.NowDeck;
    public CardYard.YardIconBusyMode BusyMode = CardYard.YardIconBusyMode.All;
    [HideInInspector]
    public string ScrollViewDictName = string.Empty;
    
    /// <summary>
    /// dispList is a copy of the cards the last lc run placed, and ListUpdateCheck compares against
    /// it. cdList is the list to display next and stays null until a sort filter or
    /// NonFilterSortList supplies it.
    /// </summary>
    List<Card> cdList, dispList = new List<Card>();
    
    /// <summary>
    /// When set, every slot built afterwards gets a UIDragScrollView aimed at this view, so
    /// dragging on a card scrolls it.
    /// </summary>
    UIScrollView ExtraScrView;
    
    /// <summary>
    /// Empty until LoadSettingFile stores a name; Awake passes this value when it loads settings
    /// itself.
    /// </summary>
    string SaveSettingFileName = string.Empty;

    //ソートフィルタを使わない場合のリスト設定
    public void NonFilterSortList(List<Card> cd_list) { cdList = cd_list; }
    //ドラッグスクロールビュー動作用のスクロールビュー設定
    public void ExtraScrollView(UIScrollView ex_scr_view) { ExtraScrView = ex_scr_view; }
    //次回のリスト作成を必ず実施する
    public void FirstCreate() { FirstCreateFlag = false; }

    //リスト作成動作
    System.Action ListUpdateAction;
    //表示リストのみ作成実施
    private bool ListMakeFlag {get; set;}

    //リスト作成動作
    public void ListUpdate() { ListUpdate(ListUpdateAction); }
    //リスト作成動作
    public void ListUpdate(System.Action list_update_action) { ListMakeFlag = true; ListUpdateAction = list_update_action; }
    

    /// <summary>
    /// Returns true when new_list holds the same card ids in the same order as dispList, meaning
    /// the grid would not change. Order matters: the same three cards sorted differently give false
    /// and force a rebuild. An empty list matches only an empty display.
    /// </summary>
    bool ListUpdateCheck(List<Card> new_list) {
        if (dispList.Count != new_list.Count)
            return false;

        for (int a = 0; a < new_list.Count; a++) {
            if (new_list[a].CardId != dispList[a].CardId)
                return false;
        }
        return true;
    }

    //描画リスト作り終わった
    bool FirstCreateFlag = false;

    /// <summary>
    /// Fills the rows that CreateScrollViewItem produced, one row per frame, taking cards from
    /// cdList in order and hiding slots past the end. With 10 cards and three rows of four, the
    /// third row shows two cards and hides two. lc_start marks the run so ListCreate can stop it
    /// before starting another.
    /// </summary>
    IEnumerator lc() {
        //リスト作ってる途中はUpdateで動作するやつは動かないようにする
        lc_start = true;
        //描画出力リスト
        List<GameObject> cd_general_list = ScrViewContrll.ItemList;
        //遅延処理の
        int idx = 0;
        //ループカウント
        int loop = cd_general_list.Count;
        //リストクリア
        dispList.Clear();
        //リスト登録
        foreach (Card cd in cdList)
            dispList.Add(cd);
        //カードのロードがかぶるので、１フレーム待つ
        yield return 0;
        //横ループ
        for (int j = 0; j < loop; j++) {
            //シーン移行中は待機する
            while (CardModelMain.IsSceneDisp)
                yield return 0;
            //カードの一列枚数用のオブジェクト取り出し（便宜上一つなんだが流用していくため複数扱いにしている）
            GameObject cd_general_obj = cd_general_list[j];
            CardGeneralWindowList cgwl = cd_general_obj.GetComponent<CardGeneralWindowList>();
            //一列の作成
            cgwl.Init();
            //１列にあるカードの枚数
            int num_yards = cgwl.cardYardList.Count;
            //１列のカードの枚数のループ動作
            for (int i = 0; i < num_yards; i++) {
                //処理終わったか？
                if (idx < cdList.Count) {
                    // idx counts cards placed across all rows, so it indexes cdList, while i only
                    // walks the current row.
                    CardYard cdy = cgwl.cardYardList[i];
                    //カード絵を読み込まないフレームを設定
                    cdy.SetCardRequestWait = 5;
                    //最初だけチュートリアル
                    if (tutoBtnSetMode) {
                        // In tutorial mode only the very first card gets the click and press
                        // delegates plus a TutorialButtonSet named tutoBtnName. Every other card
                        // gets no delegates and is sealed as not selectable.
                        if (idx == 0 && i == 0) {
                            cdy.Init(cdList[idx], OnClickAction, OnPressAction, BusyMode);
                            TutorialButtonSet tutoBtn = cdy.gameObject.AddComponent<TutorialButtonSet>();
                            tutoBtn.BtnName = tutoBtnName;
                        } else {
                            cdy.Init(cdList[idx], null, null, BusyMode);
                            cdy.YardSetNotSel(true);
						}
                    } else {
                        cdy.Init(cdList[idx], OnClickAction, OnPressAction, BusyMode);
					}
                    //表示カードに追加
                    cardYardList.Add(cdy);
                    //ドラッグスクロールビュー動作用のスクロールビューを登録しておく
                    if (ExtraScrView != null)
                        cdy.AddExtraScrollView(ExtraScrView);
                    //お気に入りオブジェクトを付与
                    if (favoritePrefab != null && idx == 0 && i == 0) {
                        // The favorite marker goes only under the first card's slot.
                        GameObject obj = Instantiate(favoritePrefab) as GameObject;
                        obj.SetParent(cdy.gameObject.transform);
					}
                    // The score display follows the mode chosen by the last SetOnClickChoiceMode
                    // call.
                    cdy.cardPrefab2.SetScoreMode(CardScoreMode);
                    idx++;
                } else {
                    //終わったら非表示にする
                    cgwl.cardYardList[i].gameObject.SetActive(false);
                }
            }
            Debug.Log("idx=" + idx);
            yield return 0;
        }
        lc_start = false;
    }

    /// <summary>
    /// Runs from Update when a rebuild was queued. Without a sort filter, cdList must already have
    /// been given through NonFilterSortList. The sort button label's text id is a base id plus the
    /// current sort enum value. The row count (cdList.Count+3)/4 rounds up, so 9 cards give 3 rows
    /// and 0 cards none. An empty ScrollViewDictName picks the overload without a name.
    /// </summary>
    void ListCreate() {
        //非デッキ操作画面
        if (SortFilterOpenBtn && SortFilterOpenLabel)
            SortFilterOpenLabel.SetTextId(50025011 + (int)SortFilterScript.csfSetting.GetSort());
        //親がスクロールビュー　→　子がユニットリスト　→　子が横並びのカード4枚分で初期化していく
        if (SortFilterScript)
            cdList = SortFilterScript.csfSetting.GetCardList();
        //カードリスト作成するが、表示リストが変化していなかったら動作しない
        if (FirstCreateFlag && ListUpdateCheck(cdList)) {
            // Even on this early return, Update still runs ListUpdateAction afterwards, and the
            // current choices and slots are left untouched.
            return;
        }
        //リスト作ってる途中だったら止める
        if (lc_start) {
            // The flag is cleared here because the stopped coroutine never reaches its own reset.
            // StopCoroutine by name only stops runs started with the string overload, which is how
            // lc is started below.
            lc_start = false;
            StopCoroutine("lc");
        }
        // lc refills cardYardList as it assigns slots, so until lc finishes it holds only the rows
        // built so far. Clearing the choices also sends ChoiceUpdateAction an empty list.
        cardYardList.Clear();
        //選択リストクリア
        ChoiceAllClear();
        //４枚一列のユニットリストの枚数分カードリスト作成
        if (ScrollViewDictName.CompareTo(string.Empty) == 0)
            ScrViewContrll.CreateScrollViewItem((cdList.Count+3)/4);
        else
            ScrViewContrll.CreateScrollViewItem(ScrollViewDictName, (cdList.Count + 3) / 4);
        //表示出力動作開始
        StartCoroutine("lc");
        //スクロールビューを上にする
        ScrViewContrll.ItemIn();
        //枚数の表示
        if (CardNumLabel) {
            CardNumLabel.LabelReplaceP1ReWrite(cdList.Count);
            // P1 is the number of cards in the current list; P2 counts m_Serif master rows whose
            // rarity is not 99.
            int wrote = KotodamaDataManager.getMst<m_Serif>().Where(p => p.rarity != 99).ToList().Count;            
            CardNumLabel.LabelReplaceP2(wrote);
        }        

        // From here on, a rebuild with an unchanged list is skipped.
        FirstCreateFlag = true;
    }

    bool isLoadCsf = false;
    /// <summary>
    /// Loads settings with the stored, initially empty, file name only if LoadSettingFile has not
    /// already run. It then wires the open button to the sort window and primes the extra-filter
    /// toggle with the setting's current state. Both of these use SortFilterScript, so it must be
    /// assigned when either control is present.
    /// </summary>
    void Awake() {
        if (SortFilterScript && !isLoadCsf)
            LoadSettingFile(SaveSettingFileName, extraFilter);
        if (SortFilterOpenBtn)
            EventDelegate.Add(SortFilterOpenBtn.onClick, SortFilterScript.Open);
        if (extraFilterOnOff)
            extraFilterOnOff.SetAction(extraFilterOnOffAction, SortFilterScript.csfSetting.IsExtraFilter(extraFilter));

    }

    //ソートファイルの読み込み
    public void LoadSettingFile(string filename, CardSortFilterSetting.ExtraFilterMode extra_filter) {
        // Switches the sort filter to the named settings file and applies the extra filter. With a
        // toggle present, the toggle action decides from the loaded setting whether the filter is
        // on. Without one, any filter other than None is forced on. Either path queues a rebuild,
        // except None without a toggle, which queues nothing.
        extraFilter = extra_filter;
        SaveSettingFileName = filename;
        SortFilterScript.ChangeCardSortFilterSetting(SaveSettingFileName);
        if (extraFilterOnOff) {
            extraFilterOnOffAction(SortFilterScript.csfSetting.IsExtraFilter(extraFilter));
        } else {
            if (extra_filter != CardSortFilterSetting.ExtraFilterMode.None) {
                SortFilterScript.csfSetting.ChangeExtraFilter(extra_filter);
                this.ListUpdate();
            }
        }
        isLoadCsf = true;
    }
    public void SaveSettingFile() { SortFilterScript.SaveCardSortFilterSetting(); }

    /// <summary>
    /// Toggle callback: on applies extraFilter, off sets None, and either way a rebuild is queued
    /// for the next Update.
    /// </summary>
    public void extraFilterOnOffAction(bool flag) {
        if (flag)
            SortFilterScript.ChangeExtraFilter(extraFilter);
        else
            SortFilterScript.ChangeExtraFilter(CardSortFilterSetting.ExtraFilterMode.None);
        this.ListUpdate();
    }

    void Start() { }

    //セッターとゲッターでくくって使う変数郡
    public int ChoiceLimit { get; private set; }
    public int ChoiceNum { get { return choiceList.Count; } }
    /// <summary>
    /// Cards in selection order, built anew on every read.
    /// </summary>
    public List<Card> ChoiceCardList { get { return choiceList.Select(p=>p.card).ToList(); } }

    //内部ゲッターで使うカードリスト
    List<CardYard> cardYardList = new List<CardYard>();
    /// <summary>
    /// Slots in the order the player chose them; each slot's position gives the number shown on its
    /// choice icon.
    /// </summary>
    List<CardYard> choiceList = new List<CardYard>();

    //選択肢が選ばれた後に動作するデリゲート
    System.Action<List<Card>> ChoiceUpdateAction;

    //AbilityChoiceMode 選択中は他のカードを動作しなくする
    private bool AbilityChoiceMode;

    //カードクリック動作（デリゲートにしてChoice動作以外にカード情報表示も扱う）
    System.Action<CardYard> OnClickAction;
    //長押しでカード情報表示
    System.Action<CardYard> OnPressAction;
    //タッチしたパネルを報告する
    private Action<CardYard> choiceTouchAction;
    //クリックしたタッチのデリゲートを切り替え
    void Update() {
        // While the sort window changes state, only the grid animation is handled: it slides out
        // on close if the list will change, and a rebuild is queued once it has closed.
        if (SortFilterScript && SortFilterScript.WindowStateChangeTrg) {
            if (SortFilterScript.windowState == WindowController.WindowState.ClosePlay)
                if (!ListUpdateCheck(SortFilterScript.csfSetting.GetCardList()))
                    ScrViewContrll.ItemOut();
            if (SortFilterScript.windowState == WindowController.WindowState.None)
                ListUpdate();
            return;
        } else {
            //リストを作る動作
            if (ListMakeFlag) {
                // The flag is cleared before ListCreate runs, so a ListUpdate call made inside
                // ListCreate or the action queues another rebuild instead of being lost.
                ListMakeFlag = false;
                ListCreate();
                if (ListUpdateAction != null)
                    ListUpdateAction();
            }
        }
        // Hides the whole scroll view while CardModelMain.IsSceneDisp is true and shows it again
        // afterwards, acting only when the value changes.
        if (isCardDetail != CardModelMain.IsSceneDisp) {
            isCardDetail = CardModelMain.IsSceneDisp;
            ScrViewContrll.gameObject.SetActive(!isCardDetail);
        }
    }

    public bool isCardDetail;

    //リスト作成コルーチン実行中か
    bool lc_start = false;

    /// <summary>
    /// When true, locked or busy cards cannot be chosen, nor can cards worth zero in the Money or
    /// Crystal score modes.
    /// </summary>
    public bool ChoiceRestrict = false;

    CardPrefab2.ScoreMode CardScoreMode = CardPrefab2.ScoreMode.Normal;

    /// <summary>
    /// Preselects the given cards silently by replaying a click on the first slot whose card id
    /// matches each one, so the limit, lock and rarity rules of BaseOnClickAction still apply. Only
    /// slots that lc has already filled can match, so this should run after the grid is built.
    /// </summary>
    public void ChoiceSetting(List<Card> choice_card_list) {
        choiceList.Clear();
        foreach(Card cd in choice_card_list) {
            foreach(CardYard cdy in cardYardList) {
                if(cd.CardId == cdy.card.CardId) {
                    BaseOnClickAction(cdy, false);
                    break;
                }
            }
        }
    }

    //chioce動作のためのものをクリアしておく
    public void ChoiceAllClear() {
        foreach(CardYard cdy in choiceList)
            cdy.YardIconChoiceSet(false, 0);
        choiceList.Clear();
        // Listeners get an empty list here.
        if (ChoiceUpdateAction != null)
            ChoiceUpdateAction(ChoiceCardList);
        //選択リストをすべてNotSelにしとく
        if(AbilityChoiceMode)
            foreach (CardYard cy in cardYardList)
                cy.YardSetNotSel(false);

    }

    /// <summary>
    /// Money and Crystal modes differ only in the score display and in which zero value blocks a
    /// choice. Crystal also reports every touched slot to choice_touch_action.
    /// </summary>
    public void SetOnClickChoiceModeMoney(int choice_limit, Action<List<Card>> choice_action) {
        CardScoreMode = CardPrefab2.ScoreMode.Money;
        SetOnClickChoiceMode(choice_limit, choice_action, null);
    }
    public void SetOnClickChoiceModeCrystal(int choice_limit, Action<List<Card>> choice_action, Action<CardYard> choice_touch_action) {
        CardScoreMode = CardPrefab2.ScoreMode.Crystal;
        SetOnClickChoiceMode(choice_limit, choice_action, choice_touch_action);
    }
    //単独処理はこれ
    private void SetOnClickChoiceMode(int choice_limit, Action<List<Card>> choice_action, Action<CardYard> choice_touch_action) {
        // lc reads these delegates when it initializes each slot, and a slot keeps its first
        // delegates, so a mode has to be chosen before the list is built.
        ChoiceLimit = choice_limit;
        ChoiceRestrict = true;
        OnClickAction = BaseOnClickAction;
        ChoiceUpdateAction = choice_action;
        this.choiceTouchAction = choice_touch_action;
    }
    //能力合成用動作　選んだカードと同じレアのみタッチ可能にする
    public void SetOnClickChoiceModeAbility(int choice_limit, Action<List<Card>> choice_action) {
        // Ability mode also seals slots of other rarities after a choice and checks each candidate
        // set with AbilityEstimate.Validity. It leaves choiceTouchAction as it was.
        CardScoreMode = CardPrefab2.ScoreMode.Normal;
        ChoiceLimit = choice_limit;
        ChoiceRestrict = true;
        AbilityChoiceMode = true;
        ChoiceUpdateAction = choice_action;
        OnClickAction = BaseOnClickAction;
    }

    //デッキ用クリックモード決定選択動作 キャンセルが２度押しので頭の一文字目もキャンセルになっている
    public void SetOnClickChoiceModeDeck(Action<List<Card>> choice_action, Action cancel_2_action) {
        // Deck mode allows one card without lock or busy checks. Clicking the chosen card again
        // runs cancel_2_action instead of deselecting it.
        CardScoreMode = CardPrefab2.ScoreMode.Normal;
        ChoiceLimit = 1;
        ChoiceRestrict = false;
        ChoiceUpdateAction = choice_action;
        OnClickAction = BaseOnClickAction;
        this.Cancel2SelectAction = cancel_2_action;
    }

    System.Action Cancel2SelectAction;

    /// <summary>
    /// Long-pressing a slot then opens its card information scene.
    /// </summary>
    public void SetOnPressInfomationMode() {
        OnPressAction = BaseOnPressAction;
    }

    public void SetOnClickAction(Action<CardYard> action) { OnClickAction = action; }
    public void SetOnPressAction(Action<CardYard> action) { OnPressAction = action; }

    //ユーザーがセットしていない場合は、下記のデフォルトデリゲートが動作する
    private void BaseOnClickAction(CardYard cd_yard) { BaseOnClickAction(cd_yard, true); }

    /// <summary>
    /// Toggles a slot in choiceList, and choiceTouchAction hears every click, even ones rejected
    /// below. Adding is refused with the error sound when the limit is full, when ChoiceRestrict
    /// blocks the slot, or when the combined set is invalid in ability mode. With a limit of 1 the
    /// old choice is cleared first, so a new click replaces it. After any change the icons are
    /// renumbered and ChoiceUpdateAction receives the cards; se_flag false mutes every sound.
    /// </summary>
    private void BaseOnClickAction(CardYard cd_yard, bool se_flag) {
        //タッチした場合の動作
        if (choiceTouchAction != null)
            choiceTouchAction(cd_yard);
        //何か選択されているか
        if (choiceList.Contains(cd_yard)) {
            //デッキユニットモード時はキャンセルで戻る
            if (Cancel2SelectAction != null) {
                // This return skips the renumbering and the ChoiceUpdateAction call, so the choice
                // stays as it was.
                Cancel2SelectAction();
                return;
            }
            //選択を外す動作
            cd_yard.YardIconChoiceSet(false, 0);
            choiceList.Remove(cd_yard);
            if (se_flag)
                KotodamaSound.PlaySE(ChoiceCancelSE);
            //アビリティ用画面上無効になっているカードを有効状態に戻す 選択中は１枚目
            if (AbilityChoiceMode && choiceList.Count == 0)
                foreach (CardYard cy in cardYardList)
                    cy.YardSetNotSel(false);
        } else {
            //選択上限が1枚の時は登録している項目を消す
            if (ChoiceLimit == 1)
                ChoiceAllClear();
            //選ばれていないならチェックだが、すでに選ばれているならこのチェックより後の選択も解除のチャンスがあったほうがいいから
            if (ChoiceNum >= ChoiceLimit) {
                // With a limit of 3 and three cards chosen, a fourth click only plays the error
                // sound.
                if (se_flag)
                    KotodamaSound.PlaySE(ChoiceErrorSE);
                return;
            }
            //鍵がかかっているor出撃済みは選択できないようにする
            if (ChoiceRestrict) {
                if (cd_yard.YardIconGetFlag(CardYard.YardList.Lock) || cd_yard.YardIconGetFlag(CardYard.YardList.Busy)) {
                    if (se_flag)
                        KotodamaSound.PlaySE(ChoiceErrorSE);
                    return;
                }
                // Money mode rejects cards with a price of 0; Crystal mode below rejects cards
                // whose ToCrystal is 0.
                if (CardScoreMode == CardPrefab2.ScoreMode.Money && cd_yard.card.Price == 0) {
                    if (se_flag)
                        KotodamaSound.PlaySE(ChoiceErrorSE);
                    return;
                }
                if (CardScoreMode == CardPrefab2.ScoreMode.Crystal && cd_yard.card.ToCrystal == 0) {
                    if (se_flag)
                        KotodamaSound.PlaySE(ChoiceErrorSE);
                    return;
                }
            }
            //能力合成時対応外のレアは選択禁止
            if (AbilityChoiceMode) {
                // Validity is checked on the current choices plus the candidate, before anything
                // changes.
                List<Card> tmp_cl = new List<Card>();
                tmp_cl.AddRange(ChoiceCardList);
                tmp_cl.Add(cd_yard.card);
                if (!AbilityEstimate.Validity(tmp_cl)) {
                    if (se_flag)
                        KotodamaSound.PlaySE(ChoiceErrorSE);
                    return;
                }
                // Every slot whose rarity differs from the card just added is sealed, and slots of
                // equal rarity are unsealed.
                foreach (CardYard cy in cardYardList) {
                    if (cy.card.Rare == cd_yard.card.Rare)
                        cy.YardSetNotSel(false);
                    else
                        cy.YardSetNotSel(true);
                }
            }
            //リストに追加する
            choiceList.Add(cd_yard);
            if (se_flag)
                KotodamaSound.PlaySE(ChoiceSE);
        }
        //登録されているアイコンの表示更新処理
        int tmp_cc = 1;
        // Numbers run from 1 in selection order. After choosing A, B and C and removing B, A shows
        // 1 and C shows 2.
        foreach (CardYard cdy in choiceList)
            cdy.YardIconChoiceSet(true, tmp_cc++);

        //表示も動かす
        if (ChoiceUpdateAction != null)
            ChoiceUpdateAction(ChoiceCardList);
    }

    void BaseOnPressAction(CardYard cd_yard) { cd_yard.CardInfomation();  }

    /// <summary>
    /// Must be called before the list is built, because lc reads these fields while filling slots.
    /// </summary>
    public void TutorialFirstCardSelectMode(string str) { tutoBtnSetMode = true; tutoBtnName = str; }
    bool tutoBtnSetMode = false;
    string tutoBtnName = string.Empty;
    //フェイバリット
    GameObject favoritePrefab;
    /// <summary>
    /// Each lc run places a copy of this prefab under the first card's slot; null disables it.
    /// </summary>
    public void SetFavorite(GameObject prefab) {
        favoritePrefab = prefab;
    }
}
