/*
 * Fills one shop lineup row's UI from m_ShopLineup master data and the player's purchase records.
 * SetValue sets the title, description, resource icon, price, item icon and New/Limit marks, and
 * calls UpdateMarket to write the remaining-purchase label. Only the first nonzero purchase limit
 * applies, checked in the order lifetime, month, day. Monthly and daily counts count as reset when
 * the u_Shop latestTime falls in an earlier month or day than KotodamaDataManager.nowTime.
 * IsSoldOutFlg applies the same rules without touching the UI, and child objects are found by the
 * name constants below.
 */
using UnityEngine;
using System.Collections.Generic;
using Kotodama;
using System;
using UniLinq;

public class ShopProgress : MonoBehaviour
{
    private const string LABEL_TITLE = "LabelTitle";
    private const string LABEL_INFO = "LabelInfo";
    private const string LABEL_PRICE = "LabelPrice";
    private const string LABEL_SALES = "LabelSales";
    private const string OBJECT_ICON = "ItemIconYard";
    private const string NEW_ICON = "NewIcon";
    private const string LIMIT_ICON = "LimitIcon";
    private const string RESOURCES_ICON = "ResourcesIcon";
    private const int SALES_TEXTID = 59000030;
    /// <summary>
    /// Codes stored in u_ShopBuyNum.term; each purchase-count lookup filters by the code of the
    /// active limit.
    /// </summary>
    private const int TERM_TODAY = 20;
    private const int TERM_MONTH = 40;
    private const int TERM_FOEVER = 99;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// _obj is the row root holding the named children, _num picks the resource icon (1, 2, 4 or 5;
    /// any other value leaves it as is) and _newList holds lineup ids to mark New. A null _obj or
    /// _mShop returns without changes.
    /// </summary>
    public void SetValue(GameObject _obj, m_ShopLineup _mShop, int _num, List<int> _newList = null, bool _dressFlg = false) {
        if( _obj == null ) {
            return;
        }
        if( _mShop == null ) {
            return;
        }
        UiLabelTextId l = _obj.transform.FindChild(LABEL_TITLE).GetComponent<UiLabelTextId>();
        l.SetTextId( _mShop.textId );
        
        // ガチャチケット
        if( _mShop.resourceKind >= 200) {
            string work = SingletonMonoBehaviour<AllCsvList>.instance.GetText( _mShop.textId, 4 );
            int p1textid;
            if (int.TryParse(work, out p1textid))
            {
                l.LabelReplaceP1ReWrite(SingletonMonoBehaviour<AllCsvList>.instance.GetText(p1textid, 1));
            }
            work = SingletonMonoBehaviour<AllCsvList>.instance.GetText(_mShop.textId, 5);
            int myStorytextId;
            if (int.TryParse(work, out myStorytextId))
            {
                // The parsed id is offset by 17000000 before column 14 of that row is read.
                l.LabelReplaceP2(SingletonMonoBehaviour<AllCsvList>.instance.GetText(myStorytextId + 17000000, 14));
            }
        }
        l = _obj.transform.FindChild( LABEL_INFO ).GetComponent<UiLabelTextId>();
        l.SetTextId( _mShop.textId );
        l.SetTextNo( 2 );
        GameObject gm = _obj.transform.FindChild(RESOURCES_ICON).gameObject;
        switch ( _num ) {
            case 1 : // フレーム
            KotodamaIconKind.IconSet( gm, KotodamaIconKind.IconName( 1, 0, 0 ) );
                break;
            case 2: //スタンプ
                KotodamaIconKind.IconSet(gm, KotodamaIconKind.IconName(3, 0, 0));
                break;
            case 4://通貨系
                KotodamaIconKind.IconSet(gm, KotodamaIconKind.IconName(_mShop.shopCateId, 0, 0));
                break;
            case 5:
                KotodamaIconKind.IconSet(gm, KotodamaIconKind.IconName(_mShop.resourceKind, 0, 0));
                break;
        }

        // 値段
        int price = ShopPrizeSetting.GetPrizeVol(_mShop);
        l = _obj.transform.FindChild( LABEL_PRICE ).GetComponent<UiLabelTextId>();
        l.SetLabelText(price.ToString());


        // 販売個数
        bool limited = UpdateMarket( _obj, _mShop );
        GameObject img = _obj.transform.FindChild( OBJECT_ICON ).gameObject;
        // With no imgId the icon comes from the m_Prize named by the first m_PrizeSet row with
        // this prizeSetId; an empty set leaves the icon unchanged.
        if (_mShop.imgId <= 0)
        { // アイコンが入っていない

            var prizeSetList = KotodamaDataManager.getMst<m_PrizeSet>().FindAll(p => p.no == _mShop.prizeSetId);
            if (prizeSetList != null && prizeSetList.Count > 0)
            {
                var prize = KotodamaDataManager.getMst<m_Prize>().Where(p => p.id == prizeSetList[0].prizeId).FirstOrDefault();
                if (prize == null)
                {
                    // When no prize row matches, the method returns here, so the New and Limit
                    // marks keep their previous state.
                    return;
                }
                KotodamaPrizeData.SetPrizeIcon(
                    img,
                    prize);
            }
        } else {
            KotodamaIconKind.IconSet( img,
                                    KotodamaCommon.IconName( _mShop.imgId ) );
        }
        // Both marks are hidden first, so at most one is shown when the method finishes.
        GameObject marigamgr = _obj.transform.FindChild( NEW_ICON ).gameObject;
        marigamgr.SetActive( false );
        marigamgr = _obj.transform.FindChild( LIMIT_ICON ).gameObject;
        marigamgr.SetActive( false );
        
        // マークON/OFF
        if( _newList == null ) {
            return;
        }
        // New takes precedence: a listed id shows only the New mark, even when the item is
        // limited.
        if( _newList.IndexOf( _mShop.id ) != -1 ) {
            marigamgr = _obj.transform.FindChild( NEW_ICON ).gameObject;
            marigamgr.SetActive( true );
        } else if( limited == true ) {
            marigamgr = _obj.transform.FindChild( LIMIT_ICON ).gameObject;
            marigamgr.SetActive( true );
        }
    }
    
    /// <summary>
    /// Hides the New mark and, if the Limit mark is hidden, shows it when any of the three limits
    /// is nonzero. This is the same condition that makes UpdateMarket return true.
    /// </summary>
    public void HiddenNewIcon( GameObject _obj , m_ShopLineup _mShop) {
        GameObject marigamgr = _obj.transform.FindChild( NEW_ICON ).gameObject;
        marigamgr.SetActive( false );

        // 限定ショップ
        marigamgr = _obj.transform.FindChild( LIMIT_ICON ).gameObject;
        if( marigamgr.activeSelf == false ) {
            bool isShow = true;
            if( _mShop.maxInLifetime != 0 || _mShop.maxInMonth != 0 || _mShop.maxInDay != 0 ) {
                Debug.Log( "期間が設定されています" );
            } else {
                isShow = false;
            }
            if( isShow == true ) {
                marigamgr.SetActive( true );
            }
        }
    }

    /// <summary>
    /// Sets LABEL_SALES to one text per limit type and puts the purchases left into its P1
    /// placeholder, then rewrites the price label. Returns false only when all three limits are
    /// zero.
    /// </summary>
    public bool UpdateMarket(GameObject _obj, m_ShopLineup _mShop)
    {
        bool isBool = true;
        UiLabelTextId l = _obj.transform.FindChild(LABEL_SALES).GetComponent<UiLabelTextId>();
        u_ShopBuyNum mShopBuynum = KotodamaDataManager.getUser<u_ShopBuyNum>().Where(p => p.shopLineupId == _mShop.id).FirstOrDefault();
        u_Shop mShop = KotodamaDataManager.getUser<u_Shop>().Where(p => p.shopLineupId == _mShop.id).FirstOrDefault();
        DateTime nowTime = CommonUtil.ut2dt(KotodamaDataManager.nowTime);

        // Without a u_Shop record, preTime stays at DateTime's default of year 1. The month and
        // day checks below then always see a new period and show the full limit.
        DateTime preTime = new DateTime();
        if (mShop != null)
        {
            preTime = CommonUtil.ut2dt(mShop.latestTime);
        }
        // A row with both a lifetime and a monthly limit shows only the lifetime count.
        if (_mShop.maxInLifetime != 0)
        {
            l.SetTextId(59000034);
            mShopBuynum = KotodamaDataManager.getUser<u_ShopBuyNum>().Where(p => p.shopLineupId == _mShop.id && p.term == TERM_FOEVER).FirstOrDefault();
            if (mShopBuynum != null)
            {
                // Lifetime purchases never reset. Example: maxInLifetime 3 with num 1 shows 2,
                // while num 3 switches to text 59000035 instead of a count.
                if (_mShop.maxInLifetime - mShopBuynum.num > 0)
                {
                    l.LabelReplaceP1ReWrite(_mShop.maxInLifetime - mShopBuynum.num);
                }
                else
                {
                    l.SetTextId(59000035);
                }
            }
            else
            {
                l.LabelReplaceP1ReWrite(_mShop.maxInLifetime);

            }
        }
        else if (_mShop.maxInMonth != 0)
        {
            l.SetTextId(59000033);
            mShopBuynum = KotodamaDataManager.getUser<u_ShopBuyNum>().Where(p => p.shopLineupId == _mShop.id && p.term == TERM_MONTH).FirstOrDefault();
            if (mShopBuynum != null)
            {
                // A last purchase in another month counts as a reset and shows the full
                // maxInMonth. Example: maxInMonth 5 with num 3 shows 2 if the last purchase was
                // this month, and 5 if it was last month.
                if ((preTime.Year != nowTime.Year || preTime.Month != nowTime.Month) || _mShop.maxInMonth - mShopBuynum.num > 0)
                {
                    if (preTime.Year != nowTime.Year || preTime.Month != nowTime.Month)
                    {
                        l.LabelReplaceP1ReWrite(_mShop.maxInMonth);
                    }
                    else
                    {
                        l.LabelReplaceP1ReWrite(_mShop.maxInMonth - mShopBuynum.num);
                    }
                }
                else
                {
                    l.SetTextId(59000035);
                }
            }
            else
            {
                l.LabelReplaceP1ReWrite(_mShop.maxInMonth);
            }
        }
        else if (_mShop.maxInDay != 0)
        {
            l.SetTextId(59000032);
            mShopBuynum = KotodamaDataManager.getUser<u_ShopBuyNum>().Where(p => p.shopLineupId == _mShop.id && p.term == TERM_TODAY).FirstOrDefault();
            if (mShopBuynum != null)
            {
                // Works like the monthly branch, but any other calendar day also resets, so num is
                // subtracted only when the last purchase was today.
                if (preTime.Year != nowTime.Year || preTime.Month != nowTime.Month || preTime.Day != nowTime.Day || _mShop.maxInDay - mShopBuynum.num > 0)
                {
                    if (preTime.Year != nowTime.Year || preTime.Month != nowTime.Month || preTime.Day != nowTime.Day)
                    {
                        l.LabelReplaceP1ReWrite(_mShop.maxInDay);
                    }
                    else
                    {
                        l.LabelReplaceP1ReWrite(_mShop.maxInDay - mShopBuynum.num);
                    }
                }
                else
                {
                    l.SetTextId(59000035);
                }
            }
            else
            {
                l.LabelReplaceP1ReWrite(_mShop.maxInDay);
            }
        }
        else
        {
            // With no limit the method returns false, which keeps the Limit mark off in SetValue.
            isBool = false;
            l.SetTextId(59000036);
        }
        // 値段
        int price = ShopPrizeSetting.GetPrizeVol(_mShop);
        l = _obj.transform.FindChild(LABEL_PRICE).GetComponent<UiLabelTextId>();
        l.SetLabelText(price.ToString());


        return isBool;
    }

    /// <summary>
    /// True when the active limit's count has reached its maximum within the current period.
    /// Example: maxInDay 3 with num 3 is sold out if latestTime is today, but not if it was
    /// yesterday. A missing purchase record or no limit at all gives false.
    /// </summary>
    public bool IsSoldOutFlg(m_ShopLineup _mShop) {
        bool isBool = false;
        u_ShopBuyNum mShopBuynum = KotodamaDataManager.getUser<u_ShopBuyNum>().Where( p => p.shopLineupId == _mShop.id ).FirstOrDefault();
        u_Shop mShop = KotodamaDataManager.getUser<u_Shop>().Where( p => p.shopLineupId == _mShop.id ).FirstOrDefault();
        DateTime nowTime = CommonUtil.ut2dt( KotodamaDataManager.nowTime );
        DateTime preTime = new DateTime();
        if( mShop != null ) {
            preTime = CommonUtil.ut2dt( mShop.latestTime );
        }
        if( _mShop.maxInLifetime != 0 ) {
            mShopBuynum = KotodamaDataManager.getUser<u_ShopBuyNum>().Where( p => p.shopLineupId == _mShop.id && p.term == TERM_FOEVER ).FirstOrDefault();
            if( mShopBuynum != null ) {
                if( _mShop.maxInLifetime - mShopBuynum.num <= 0 ) {
                    isBool = true;
                }
            }
        } else if( _mShop.maxInMonth != 0 ) {
            mShopBuynum = KotodamaDataManager.getUser<u_ShopBuyNum>().Where( p => p.shopLineupId == _mShop.id && p.term == TERM_MONTH ).FirstOrDefault();
            if( mShopBuynum != null ) {
                if( nowTime.Year == preTime.Year && nowTime.Month == preTime.Month && _mShop.maxInMonth - mShopBuynum.num <= 0 ) {
                    isBool = true;
                }
            }
        } else if( _mShop.maxInDay != 0 ) {
            mShopBuynum = KotodamaDataManager.getUser<u_ShopBuyNum>().Where( p => p.shopLineupId == _mShop.id && p.term == TERM_TODAY ).FirstOrDefault();
            if( mShopBuynum != null ) {
                if( nowTime.Year == preTime.Year && nowTime.Month == preTime.Month && nowTime.Day == preTime.Day && _mShop.maxInDay - mShopBuynum.num <= 0 ) {
                    isBool = true;
                }
            }
        }
        return isBool;
    }
}
