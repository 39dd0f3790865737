/*
 * Fills the shop purchase-detail panel for one lineup entry. It shows one scroll row per prize in
 * the entry's prize set, with the amount held before and after, plus the entry's icon and name and
 * the balance of the paying currency before and after paying. PurchaseInfomation is the public
 * entry point: it clears the icon area with Init, caches the set's first prize through
 * SetPrizeData, then reads master and user data through KotodamaDataManager to fill each part. The
 * price comes from ShopPrizeSetting.GetPrizeVol, so any level-based price bonus is already in the
 * after value.
 */
using Kotodama;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 情報表示
/// </summary>
public class ShopInfomation2 : MonoBehaviour
{
    /// <summary>
    /// Used in PurchaseInfomation as the caption text id of the cost area for the Coin case; the
    /// crystal id below serves the Crystal case.
    /// </summary>
    const int COIN_TEXT = 50100001;              //！スクリプトで参照しているので注意
    const int CRYSTAL_TEXT = 50100003;           //！スクリプトで参照しているので注意

    const int INFO_TEXT = 50359010;
    const int EVENT_ID = 24000000;

    /// <summary>
    /// 内容スクロールビュー
    /// </summary>
    public ScrollViewItemControll scrollView;

    /// <summary>
    /// アイテム購入数エリア
    /// </summary>
    public GameObject itemIcon;
    /// <summary>
    /// Shows the lineup's name; for Item purchases its P1 and P2 placeholders are then replaced
    /// from CSV text.
    /// </summary>
    public UiLabelTextId itemNameText;

    /// <summary>
    /// 衣装
    /// </summary>
    public RoomComponentIcon dressIcon;

    /// <summary>
    /// 購入詳細エリア
    /// </summary>
    public GameObject costIcon;
    /// <summary>
    /// These three are filled only for Coin, Crystal and Other purchases; the other kinds leave
    /// them as an earlier call set them.
    /// </summary>
    public UiLabelTextId costNameText;
    public UiLabelTextId costBeforeText;
    public UiLabelTextId costAfterText;

    /// <summary>
    /// 形態
    /// </summary>
    private enum States
    {
        Top,

        StellaShop,
        CrystalShop,
        DressProgram,
        DressShop,

        EventsShop,
    }

    /// <summary>
    /// 商品データ
    /// </summary>
    private m_Prize mPrize;

    /// <summary>
    /// 初期化
    /// </summary>
    private void Init()
    {
        if (itemIcon == null) return;

        // Removes the previous lineup's texture and child objects so the icon set later in
        // PurchaseInfomation starts from an empty slot.
        UITexture t1 = itemIcon.GetComponent<UITexture>();
        t1.mainTexture = null;

        //子要素の削除
        foreach (var it in itemIcon.GetChildren(true))
        {
            // Unity destroys objects at the end of the frame, so these children still exist while
            // the rest of this call runs.
            Destroy(it);
        }
    }

    /// <summary>
    /// 種類に応じて変数を変える
    /// </summary>
    /// <param name="_mShopLineup"></param>
    private void SetKindNum(m_ShopLineup _mShopLineup)
    {
        int nowKind = _mShopLineup.resourceKind;
        bool itemFlg = false;

        if (_mShopLineup.shopCateId == 3) //おまけ          Shopカテゴリ
        {
            itemFlg = true;
        } 

        if (itemFlg)                                        //アイテム
        {
            nowKind = 5;
        }
        else if (nowKind == 1)                              //コイン
        {
            nowKind = (int)ShopMain.KindPurchase.Coin;
        }
        else if (nowKind == 3)                              //クリスタル
        {
            nowKind = (int)ShopMain.KindPurchase.Crystal;
        }
        else if (nowKind >= 200)                            //その他
        {
            nowKind = (int)ShopMain.KindPurchase.Other;
        }
        else                                                //アイテム
        {
            nowKind = 5;
        }
    }

    /// <summary>
    /// 受け取り賞品データを設定
    /// </summary>
    private void SetPrizeData(m_ShopLineup _mShopLineup)
    {
        //賞品セットマスタと賞品マスタを参照して受け取る賞品を設定
        List<m_PrizeSet> mPrizeSet = KotodamaDataManager.getMst<m_PrizeSet>().FindAll(p => p.no == _mShopLineup.prizeSetId);
        // Only the set's first prize is cached; when the set is empty or its prize id is missing
        // from the prize master, the field keeps whatever an earlier call stored.
        if (mPrizeSet != null && mPrizeSet.Count > 0)
        {
            m_Prize prizeData = KotodamaDataManager.getMst<m_Prize>().Where(p => p.id == mPrizeSet[0].prizeId).FirstOrDefault();
            if (prizeData == null) return;
            mPrize = prizeData;
        }
    }

    /// <summary>
    /// 購入表示
    /// </summary>
    public void PurchaseInfomation(m_ShopLineup _mShopLineup, int _num)
    {
        Init();

        SetKindNum(_mShopLineup);
        // Must run before the icon step further down, which reads the cached first prize when the
        // lineup has no image of its own.
        SetPrizeData(_mShopLineup);

        //賞品セットマスタの参照IDが一致するパラメータを配列に格納
        List<m_PrizeSet> mPrizeSet = KotodamaDataManager.getMst<m_PrizeSet>().FindAll(p => p.no == _mShopLineup.prizeSetId);

        //受け取る賞品が一つ以上ある場合
        if (mPrizeSet != null)
        {
            Debug.Log("受け取る種類の数 = " + mPrizeSet.Count);

            // One scroll row is requested per prize-set entry, and rows are matched to entries by
            // index: row i shows mPrizeSet[i].
            scrollView.CreateScrollViewItem( mPrizeSet.Count );
            scrollView.ItemIn();
            List<GameObject> itemList = scrollView.ItemList;

            for (int i = 0; i < itemList.Count; i++)
            {
                GameObject item = itemList[i];
                ShopComponent2 shopComponent = item.GetComponent<ShopComponent2>();
                // A row without ShopComponent2 ends the whole method, so later rows, the icon, the
                // name and the cost area are left as they were.
                if (shopComponent == null) return;

                //受け取る賞品に応じた処理を行う
                m_Prize mPrize = KotodamaDataManager.getMst<m_Prize>()
                           .Where(p => p.id == mPrizeSet[i].prizeId)
                           .FirstOrDefault();
                // Same early exit when a prize id is not found in the prize master.
                if (mPrize == null) return;

                // For kind 8, prm1 is an m_Item id and prm2 the amount granted; before is the
                // user's held count, or 0 when no u_Item record exists. Example: holding 3 with
                // prm2 = 2 shows 3 and 5.
                if (mPrize.kind == 8)   //アイテム
                {
                    //アイテムIDに紐づくアイコンを設定
                    m_Item mItem = KotodamaDataManager
                               .getMst<m_Item>()
                               .Where(p => p.id == mPrize.prm1)
                               .FirstOrDefault();
                    KotodamaIconKind.IconSet(shopComponent.posseIcon, KotodamaCommon.IconName(mItem.imgId));

                    //アイテム名を設定
                    shopComponent.posseNameText.SetTextId(mItem.textId);

                    shopComponent.posseMark.SetActive(true);

                    //アイテム入手前と後の数と比較
                    int nowHasNumBefore = 0;
                    int nowHasNumAfter  = 0;

                    u_Item itemList_1 = KotodamaDataManager.getUser<u_Item>().Where(p => p.itemId == mItem.id).FirstOrDefault();

                    if (itemList_1 != null) nowHasNumBefore = itemList_1.num;

                    nowHasNumAfter = nowHasNumBefore + mPrize.prm2;

                    shopComponent.posseBeforeText.gameObject.SetActive(true);
                    shopComponent.posseAfterText.gameObject.SetActive(true);
                    shopComponent.posseBeforeText.LabelReplaceP1ReWrite( nowHasNumBefore );
                    shopComponent.posseAfterText.LabelReplaceP1ReWrite( nowHasNumAfter );
                }
                else
                {
                    //購入アイコンを設定
                    KotodamaPrizeData.SetPrizeIcon(shopComponent.posseIcon, mPrize);

                    //パラメータ種類の名前を設定
                    KotodamaPrizeData.SetPrizeText(shopComponent.posseNameText, mPrize);

                    //数を比較する
                    int nowVolBefore = 0;
                    int nowVolAfter  = 0;

                    // Dress rows compare levels rather than counts: before is the owned dress
                    // level or 0, and after adds prm2.
                    if (mPrize.kind == 6) //衣装
                    {
                        shopComponent.posseMark.SetActive(true);

                        u_Dress dress = KotodamaDataManager.getUser<u_Dress>().Where(p => p.dressId == mPrize.prm1).FirstOrDefault();
                        if (dress == null) nowVolBefore = 0;
                        else nowVolBefore = dress.lv;

                        nowVolAfter = nowVolBefore + mPrize.prm2;

                        shopComponent.posseBeforeText.gameObject.SetActive(true);
                        shopComponent.posseAfterText.gameObject.SetActive(true);
                        shopComponent.posseBeforeText.LabelReplaceP1ReWrite( nowVolBefore );
                        shopComponent.posseAfterText.LabelReplaceP1ReWrite( nowVolAfter );
                    }
                    else if (mPrize.kind == 5) //セリフ
                    {
                        u_Serif serif = KotodamaDataManager.getUser<u_Serif>().Where(p => p.serifId == mPrize.prm1).FirstOrDefault();
                        // An unowned serif hides the mark and the before label and shows only the
                        // resulting level, so prm2 = 1 shows just 1.
                        if (serif == null)
                        {
                            nowVolBefore = 0;

                            shopComponent.posseMark.SetActive(false);
                            shopComponent.posseBeforeText.gameObject.SetActive(false);

                        }
                        else
                        {
                            nowVolBefore = serif.lv;

                            shopComponent.posseBeforeText.gameObject.SetActive(true);
                            shopComponent.posseBeforeText.LabelReplaceP1ReWrite( nowVolBefore );
                        }

                        nowVolAfter = nowVolBefore + mPrize.prm2;

                        shopComponent.posseAfterText.gameObject.SetActive(true);
                        shopComponent.posseAfterText.LabelReplaceP1ReWrite( nowVolAfter );
                    }
                    else
                    {
                        // Any other prize kind shows only the granted amount prm2, with no before
                        // value and no mark.
                        shopComponent.posseMark.SetActive(false);

                        nowVolAfter = mPrize.prm2;

                        shopComponent.posseBeforeText.gameObject.SetActive(false);
                        shopComponent.posseAfterText.gameObject.SetActive(true);
                        shopComponent.posseAfterText.LabelReplaceP1ReWrite( nowVolAfter );
                    }
                }
            }
        }

        //—————　ここから　アイテムアイコン～合計数　—————

        if (_mShopLineup.imgId <= 0) //アイコン設定されていない時
        {
            // this.mPrize is used here, not the loop-local mPrize: the set's first prize, from
            // SetPrizeData above.
            KotodamaPrizeData.SetPrizeIcon(itemIcon, this.mPrize);
        }
        else //アイテムマスタの参照IDと一致するアイコンを設定
        {
            // A positive lineup imgId overrides the prize icon.
            KotodamaIconKind.IconSet( itemIcon, KotodamaCommon.IconName(_mShopLineup.imgId) );
        }

        // _num is compared with ShopMain.KindPurchase values; Dress adds nothing here and gets its
        // name from the check after this switch.
        switch (_num)
        {
            //衣装の場合
            case (int)ShopMain.KindPurchase.Dress:
                break;

            //アイテムの場合
            case (int)ShopMain.KindPurchase.Item:
                //アイテム名を設定
                itemNameText.SetTextId(_mShopLineup.textId);

                //CSV解析
                string _s = SingletonMonoBehaviour<AllCsvList>.instance.GetText(_mShopLineup.textId, (int)TextType.NOTE);
                int iTmp;

                // The NOTE cell holds a text id as a number; when it parses, that id's VIEW text
                // replaces P1 in the name label, and a non-numeric cell leaves P1 as SetTextId
                // left it.
                if (int.TryParse(_s, out iTmp))
                {
                    itemNameText.LabelReplaceP1ReWrite( SingletonMonoBehaviour<AllCsvList>.instance.GetText(iTmp, (int)TextType.VIEW) );
                }

                _s = SingletonMonoBehaviour<AllCsvList>.instance.GetText(_mShopLineup.textId, (int)TextType.NUM);
                if (int.TryParse(_s, out iTmp))
                {
                    // The NUM cell parsed as n selects the KIND text at id 17000000 + n for the P2
                    // placeholder; for example, n = 2 reads id 17000002.
                    itemNameText.LabelReplaceP2( SingletonMonoBehaviour<AllCsvList>.instance.GetText(17000000 + iTmp, (int)TextType.KIND) );
                }
                break;
        }

        //アイテムの場合　以外
        if (_num != (int)ShopMain.KindPurchase.Item)
        {
            //アイテム名を設定
            itemNameText.SetTextId(_mShopLineup.textId);
        }


        int nowHasNum = 0;  //　所持数
        int afterNum  = 0;  //　使用後の数
        // GetPrizeVol already adds any level bonus from the price revision master, so consume is
        // the full price.
        int consume = ShopPrizeSetting.GetPrizeVol(_mShopLineup);

        //衣装の場合は何もしない
        switch (_num)
        {
            //コインの場合
            case (int)ShopMain.KindPurchase.Coin:

                //アイコンを設定
                KotodamaIconKind.IconSet( costIcon, KotodamaIconKind.IconName((int)ShopMain.CurrrentMoney.Coin, 0, 0) );

                //現在のコイン(赤字で表示するテキスト)を設定
                costNameText.SetTextId(COIN_TEXT);

                nowHasNum = KotodamaDataManager.coin;
                // afterNum is not clamped: holding 100 coins against a price of 300 shows -200.
                afterNum  = nowHasNum - consume;

                //所持数に応じてコインの数を表示(使用前)
                costBeforeText.LabelReplaceP1ReWrite(nowHasNum);

                //使用後のコイン数を表示
                costAfterText.LabelReplaceP1ReWrite(afterNum);
                break;

            //クリスタルの場合
            case (int)ShopMain.KindPurchase.Crystal:

                //アイコンを設定
                KotodamaIconKind.IconSet( costIcon, KotodamaIconKind.IconName((int)ShopMain.CurrrentMoney.Crystal, 0, 0) );

                //現在のクリスタル(赤字で表示するテキスト)を設定
                costNameText.SetTextId(CRYSTAL_TEXT);

                //所持数に応じてクリスタルの数を表示(使用前)
                nowHasNum = KotodamaDataManager.crystal;
                afterNum  = nowHasNum - consume;

                costBeforeText.LabelReplaceP1ReWrite(nowHasNum);

                //使用後のクリスタル数を表示
                costAfterText.LabelReplaceP1ReWrite(afterNum);
                break;

            //その他の場合(マスタから探す)
            case (int)ShopMain.KindPurchase.Other:

                //アイコンを設定
                KotodamaIconKind.IconSet(costIcon, KotodamaIconKind.IconName(_mShopLineup.resourceKind, 0, 0));

                //現在のポイント(赤字で表示するテキスト)を設定
                costNameText.SetLabelText(KotodamaIconKind.Text(_mShopLineup.resourceKind, 0, 0));

                //ポイントのタイプと合致する所持数を参照して、表示(使用前)
                u_Point point = KotodamaDataManager.getUser<u_Point>().Where(p => p.kind == _mShopLineup.resourceKind).FirstOrDefault();
                // With no u_Point record for that kind the holding counts as 0, so the after value
                // is the negated price.
                nowHasNum = (point != null) ? point.vol : 0;
                afterNum  = nowHasNum - consume;

                costBeforeText.LabelReplaceP1ReWrite(nowHasNum);

                //使用後の数を表示
                costAfterText.LabelReplaceP1ReWrite(afterNum);
                break;

            // Dress and Item purchases leave the cost area untouched.
            default:
                break;
        }
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
