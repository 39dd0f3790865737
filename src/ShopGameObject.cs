/*
 * Runs a shop screen. It builds the top menu, the dress program list and the product list from
 * master data, shows a confirmation window for a tapped product, and sends purchase and
 * viewed-item requests. Step methods such as StellaStepStart set nowStates, whose number is also
 * the shop category used to filter lineups, and fill mShopLineUp, whose order must match the
 * scroll view items that SelectItem indexes. SelectItem calls PurchaseConfirm, which stores mShop
 * and chargeFlg; SelectCheck then either opens the charge window or sends the buy request, and the
 * reply refreshes the message, the resource label and the tapped item. New-item ids start in
 * newList, move to updateNewList once viewed, and are reported by SceneEnd.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LitJson;

/// <summary> 
/// Shopゲーム本体.
/// </summary>
public class ShopGameObject : MonoBehaviour
{
    /// <summary> ゲームの状態.</summary>
    public enum States
    {
        /// <summary> TOP.</summary> 
        Top,		
        /// <summary> ステラshop.</summary> 
        StellaShop,	
        /// <summary> クリスタル価格shop.</summary> 
        CrystalShop,
        /// <summary> 衣装ショッププログラム.</summary>
        DressProgram,
        /// <summary> 衣装ショップ.</summary> 
        DressShop,	
        /// <summary> イベントショップ.</summary> 
        EventsShop,	
    }
    /// <summary> Shopの状態を取得.</summary>
    private int nowStatesI
    {
        // Gives the state's position in the enum: StellaShop is 1, CrystalShop 2, DressShop 4 and
        // EventsShop 5. These numbers are compared with shopCateId and added to the index text id.
        get{ return (int)nowStates; }
    }
    /// <summary> リソースID.</summary> 
    private const int RESOURCE_ID = 50110000;
    /// <summary> インデックスID.</summary> 
    private const int MAIN_INDEX_ID = 55001007;
    /// <summary> インデックスID.</summary> 
    private const int INDEX_ID	  = 59000010;
    /// <summary> インフォメーションID.</summary> 
    private const int HELP_TEXT_ID   = 50590000;

    // ヘルプバーからテキストIDに変換
    private int HelpTextId(int ex_id)
    {
        // Adds the help offset to the base id; for example, 1001 gives 50590000 + 1001 = 50591001.
        return HELP_TEXT_ID + ex_id;
    }

    // アニメーションパラメータ
    /// <summary> ステップ変更アニメーションパラメータ.</summary>
    private static string STEP_INT = "Step_int";
    /// <summary> 商品情報アニメーションパラメータ.</summary>
    private static string OPEN_FLG = "Open_bool";
    /// <summary> ボタンの変更アニメーション.</summary>
    private static string BUTTON_INT = "ButtonVisible_int";
    /// <summary> ショップ区分アニメーション.</summary>
    private static string TYPE_INT = "ItemType_int";

    // スクリプトのコンポーネント
    /// <summary> Main管理スクリプト.</summary>
    private ShopMain shopMain;
    /// <summary> Progress管理スクリプト.</summary>
    private ShopProgress shopProgress;
    /// <summary> Information管理スクリプト.</summary>
    private ShopInfomation shopInfo;
    /// <summary> Information2管理スクリプト.</summary>
    private ShopInfomation2 shopInfo2;

    // Unityコンポーネント
    /// <summary> uiルートのアニメーションコントローラ.</summary>
    public AnimatorPlayController uiRootAnimCtrl;
    /// <summary> システムウィンドウ.</summary>
    public SystemWindowController systemWindow;
    /// <summary> 戻るボタン.</summary>
    public UIButton backButton;
    /// <summary> ホームボタン.</summary>
    public UIButton homeButton;
    /// <summary> 特別商取引法ボタン.</summary>
    public UIButton SpecButton;
    /// <summary> ステラ・クリスタルチャージのアニメーションコントローラ.</summary>
    public AnimatorPlayController chargeAnimCtrl;
    /// <summary> ステラ・クリスタルチャージウィンドウ.</summary>
    public ChargeWindowController chargeWinCtrl;
    /// <summary> チャージボタン.</summary>
    public UIButton ChargeButton;	
    /// <summary> リソースアイコン.</summary>
    public GameObject resourceIcon;
    /// <summary> リソーステキスト.</summary> 
    public UiLabelTextId resourceText;
    /// <summary> ショップTOPのリスト.</summary>
    public ScrollViewItemControll shopTopList;
    /// <summary> 衣装ショッププログラムのリスト.</summary>
    public ScrollViewItemControll shopProgramList;
    /// <summary> リストビュー.</summary>
    public ScrollViewItemControll shopListView;		
    /// <summary> インフォメーションウィンドウのアニメーションコントローラ.</summary>
    public AnimatorPlayController checkAnimCtrl;
    /// <summary> 一つボタンモード.</summary>
    public UIButton checkButton;
    /// <summary> 二つボタンモード.</summary>
    public UIButton checkButton2;
    /// <summary> 報酬獲得ウィンドウ.</summary>
    public RewardWindowController2 rewardCtrl2;
    /// <summary> ショッププログラムID.</summary>
    public int programId;
    /// <summary> インデックスラベル.</summary>
    public UiLabelTextId mainIndexText;
    /// <summary> インデックスラベル.</summary>
    public UiLabelTextId indexText;
    /// <summary> 所持品ラベル.</summary> 
    public UiLabelTextId possessText;
    /// <summary> ヒントバー.</summary> 
    public UiLabelScroll helpBar;
    /// <summary> ウェブビュー.</summary>
    public KotodamaWebViewer webViewer;

    /// <summary> 今のゲームの状態.</summary>
    private States nowStates;
    /// <summary> 今表示中のリスト.</summary>
    private List<m_ShopLineup> mShopLineUp;
    /// <summary> 今選択中のm_マスターデータ.</summary>
    private m_ShopLineup mShop;
    /// <summary> 今選択中のアイテム.</summary>
    private GameObject selectObj;
    /// <summary> ステラクリスタルチャージフラグ.</summary>
    private bool chargeFlg;
    /// <summary> イベント用のリソース.</summary>
    private int eventKind;

    /// <summary> new表示(末尾)のリスト.</summary>
    public List<int> newList = new List<int>();
    /// <summary> new表示(末尾)の削除用リスト.</summary>
    public List<int> updateNewList = new List<int>();
    /// <summary> Topのnew流用用リスト.</summary>
    private List<bool> topNewList = new List<bool>();
    /// <summary> ショッププログラムリスト.</summary>
    private List<int> programList = new List<int>();
    
    /// <summary> Shopの状態を確認する.</summary>
    public bool IsActive
    {
        // Returns true while any of the seven listed UI parts is active, and false only when all
        // of them are idle. SelectItem uses this to ignore taps while anything is still active.
        get
        {
            if( uiRootAnimCtrl.IsActive ){ return true; }
            if( systemWindow.IsActive ){ return true; }
            if( shopTopList.IsActive ){ return true; }
            if( shopProgramList.IsActive ){ return true; }
            if( shopListView.IsActive ){ return true; }
            if( chargeAnimCtrl.IsActive ){ return true; }
            if( checkAnimCtrl.IsActive ){ return true; }
            return false;	
        }
    }

    /// <summary> Awake処理.</summary> 
    private void Awake()
    {
        // スクリプトのコンポーネント取得
        shopMain = GetComponent<ShopMain>();
        // All four controllers are looked up on this same GameObject, so the click handlers wired
        // below need a ShopMain component attached next to this one.
        shopProgress = GetComponent<ShopProgress>();
        shopInfo    = GetComponent<ShopInfomation>();
        shopInfo2    = GetComponent<ShopInfomation2>();	

        // ボタンクリック
        EventDelegate.Add( backButton.onClick, shopMain.BackButtonClick );
        EventDelegate.Add( homeButton.onClick, shopMain.HomeButtonClick );
        EventDelegate.Add( SpecButton.onClick, shopMain.SpecButtonClick );
        EventDelegate.Add( checkButton.onClick, shopMain.CheckButtonClick );
        // The one-button and two-button confirm layouts both route to the same ShopMain handler.
        EventDelegate.Add( checkButton2.onClick, shopMain.CheckButtonClick );
    }
    
    /// <summary> Destroy処理.</summary>
    private void OnDestroy()
    {
        Debug.Log( "Destroy" );
    }
    
    /// <summary> Start処理.</summary>
    private void Start()
    {
        KotodamaSound.PlayVoice( KotodamaSound.VoiceList.Scene016 );

        // newList is built from every shop lineup in master data, not just the visible ones, so
        // CheckNewList can flag any category or program.
        newList = new List<int>();
        List<m_ShopLineup> ms_list = KotodamaDataManager.getMst<m_ShopLineup>().ToList();
        List<int> list = CreateNewItem( ms_list );
        newList.AddRange( list );

        // TOP画面情報の更新
        UpdateTop();

        // TOPから生成された場合は処理を終了
        if( nowStates != States.Top ){ return; }

        // nowStates starts as Top, the enum's default value, so the inventory query runs unless a
        // step method changed the state before Start. Its reply is handled by onFinishInventory.
        SingletonMonoBehaviour<KotodamaPurchaseManager>.instance.inventory( onFinishInventory );
    }
    
    /// <summary> Update処理.</summary>
    private void Update()
    {
    }
    
    /// <summary> シーンを終了する.</summary>
    public void SceneEnd()
    {
        // Only ids the player opened during this visit are reported, and LookNewIcon sends nothing
        // when the list is empty.
        LookNewIcon( updateNewList );
    }

    /// <summary> リストビューのアイテムを初期化.</summary>
    public void SetScrollItem( ScrollViewItemControll _scrView, List<m_ShopLineup> _mShopList, bool _dressFlg = false )
    {
        // リストビューの生成済みのアイテムリスト
        List<GameObject> itemList = _scrView.ItemList;
        // Each created list item is paired with the lineup at the same index, so _mShopList must
        // hold at least as many entries as the view has items, in display order.
        for( int i = 0; i < itemList.Count; i ++ )
        {
            // アイテムのコンポネントを取得
            GameObject obj = itemList[i];
            ShopComponent shopComp = obj.GetComponent<ShopComponent>();
            // Every item reports its taps back to SelectItem.
            shopComp.Init( SelectItem );
            shopProgress.SetValue( obj, _mShopList[i], nowStatesI, newList, _dressFlg );
        }
    }

    /// <summary> ショップアイテムを選択した時の処理.</summary>
    private void SelectItem( GameObject _obj )
    {
        // ウィンドウが展開中は反応しない
        if( IsActive ){ return; }
        // Taps are also ignored while ShopMain is at its Top step.
        if( shopMain.CheckStep( ShopMain.ShopStep.Top ) ){ return; }
        KotodamaSound.PlaySE(KotodamaSound.SeList.Ok);

        // 今アイテムを保存
        selectObj = _obj;

        // リストビューのアイテムリスト
        List<GameObject> itemList = new List<GameObject>();
        itemList = shopListView.ItemList;
        // The item's position in the list view is used as the index into mShopLineUp. This works
        // because SettingScroll or SetEventScroll built the view and mShopLineUp from the same
        // list.
        int index = itemList.IndexOf( _obj );
        if( newList.IndexOf( mShopLineUp[index].id ) != -1 )
        {
            // On the first view of a new product, its id leaves newList and joins updateNewList.
            // This keeps the new icon off in later checks and lets SceneEnd report the id.
            newList.Remove( mShopLineUp[index].id );
            updateNewList.Add( mShopLineUp[index].id );
            shopProgress.HiddenNewIcon( _obj, mShopLineUp[index] );		
        }

        // リソースの更新
        UpdateEventKind( mShopLineUp[index] );

        // リストビューからm_マスターデータを持ってきて
        // インフォメーションウィンドウを開く
        PurchaseConfirm( _obj, mShopLineUp[index] );
        // PurchaseConfirm has already set the layout and button integers on the animator, so the
        // window opens in the right mode.
        checkAnimCtrl.SetBool( OPEN_FLG, true );
        Debug.Log( "PUSH" );
    }

    /// <summary> 閲覧済み通知の受信完了後に呼ばれる</summary>
    /// <param name="recvData">HttpRecvData_shop_Look</param>
    /// <returns>r値</returns>
    private int OnFinishshop_Look(HttpRecvData_shop_Look recvData)
    {
        Debug.Log("SHOW");
        // The reply content is not read; the callback only logs and returns 0.
        return 0;
    }

    /// <summary> 購入の確認.</summary>
    private void PurchaseConfirm( GameObject _obj, m_ShopLineup _mShopLineup )
    {
        // Cleared first so that only the resource-kind-1 shortage branch below switches the
        // confirm button to charging.
        chargeFlg = false;
        // m_マスターデータを保存
        mShop = _mShopLineup;		

        // 所持品を持ってくる
        int kind = mShop.resourceKind;
        // Looked up for every kind but used only by the default case. Kinds 1, 2 and 3 read the
        // data manager's own counters instead, and a missing point record leaves the value at 0.
        u_Point  up = KotodamaDataManager.getUser<u_Point>().Where( p => p.kind == kind).FirstOrDefault();
        int value = 0;
        switch( kind )
        {
            case( 1 ): value = KotodamaDataManager.coin; break;
            case( 2 ): value = KotodamaDataManager.money; break;
            case( 3 ): value = KotodamaDataManager.crystal; break;

            default:
                if( up != null ){ value = up.vol; }
                break;
        }

        // リソースを取得
        int price = ShopPrizeSetting.GetPrizeVol( _mShopLineup );
        // For example, holding 100 with a price of 120 leaves -20, which takes the shortage
        // branch. Holding exactly the price leaves 0, which counts as affordable.
        value = value - price;
        if( value >= 0 )
        {
            // ショップ欄のSoldOutの確認
            if( shopProgress.IsSoldOutFlg( _mShopLineup ) )
            {
                // A sold-out product shows the sold-out text even when the player can pay.
                // BUTTON_INT 2 is set for every outcome that cannot continue to a purchase, and 1
                // for purchase or charge.
                shopInfo.SoldOutInfomation( _mShopLineup, nowStatesI );
                checkAnimCtrl.SetInteger( TYPE_INT, 0 );
                checkAnimCtrl.SetInteger( BUTTON_INT, 2 );
                return;
            }	

            // 限界数を超えているなら対処
            m_GeneralSetting    mpGs = KotodamaDataManager.m_general;
            // Collects every prize row of the product's prize set. Both the item-limit check below
            // and the single- versus multi-prize layout depend on this list.
            List<m_PrizeSet>    mSetlist = KotodamaDataManager.getMst<m_PrizeSet>().FindAll( p => p.no == _mShopLineup.prizeSetId );
            if( mSetlist != null )
            {
                foreach( m_PrizeSet mPSet in mSetlist )
                {
                    m_Prize mPrize = KotodamaDataManager.getMst<m_Prize>().Where( p => p.id == mPSet.prizeId).FirstOrDefault();
                    if( mPrize != null )
                    {
                        // アイテムの場合
                        if( mPrize.kind == 8 )
                        {
                            // Kind 8 prizes are looked up as items, with prm1 as the item id and
                            // prm2 as the amount granted.
                            m_Item   mp = KotodamaDataManager.getMst<m_Item>().Where( p => p.id == mPrize.prm1).FirstOrDefault();
                            u_Item   upItem = KotodamaDataManager.getUser<u_Item>().Where( p => p.itemId == mp.id).FirstOrDefault();
                            // The limit is checked only for items the player already owns; an item
                            // with no user record passes.
                            if( upItem != null )
                            {                                
                                // For example, with maxItemNum 99, 95 owned and a prize of 5, the
                                // total is 100, which exceeds 99 and blocks the purchase. With 94
                                // owned the total is exactly 99, which is allowed.
                                if( mpGs.maxItemNum < upItem.num + mPrize.prm2 )
                                {
                                    shopInfo.OverLimitInfomation( _mShopLineup, nowStatesI  );
                                    checkAnimCtrl.SetInteger( TYPE_INT, 0 );
                                    checkAnimCtrl.SetInteger( BUTTON_INT, 2 );
                                    return;
                                }
                            }
                        }
                    }
                }
            }
			
            // 1個しかないのか
            if( mSetlist.Count <= 1 )
            {
                // A set with zero or one prize uses the single-prize window and TYPE_INT 0. Larger
                // sets use the second information controller and TYPE_INT 1.
                shopInfo.PurchaseInfomation(_mShopLineup, nowStatesI, false);
                checkAnimCtrl.SetInteger(TYPE_INT, 0);
                checkAnimCtrl.SetInteger(BUTTON_INT, 1);
            }
            else
            {
                shopInfo2.PurchaseInfomation(_mShopLineup, nowStatesI);
                checkAnimCtrl.SetInteger(TYPE_INT, 1);
                checkAnimCtrl.SetInteger(BUTTON_INT, 1);
            }
        }
        else
        {
            // Sold-out still takes precedence over the shortage and charge messages when the
            // player cannot pay.
            if( shopProgress.IsSoldOutFlg( _mShopLineup ) )
            {
                shopInfo.SoldOutInfomation( _mShopLineup, nowStatesI );
                checkAnimCtrl.SetInteger( TYPE_INT, 0 );
                checkAnimCtrl.SetInteger( BUTTON_INT, 2 );
            }
            else
            {
                // Only resource kind 1 offers a charge: chargeFlg makes SelectCheck open the
                // charge window instead of buying. Other kinds just show the shortage text with
                // the non-purchase button setting.
                if( kind == 1 )
                {
                    shopInfo.ChargeInfomation( _mShopLineup, nowStatesI );
                    checkAnimCtrl.SetInteger( TYPE_INT, 0 );
                    checkAnimCtrl.SetInteger( BUTTON_INT, 1 );
                    chargeFlg = true;
                }
                else
                {
                    shopInfo.ShortageInfomation( _mShopLineup, nowStatesI  );
                    checkAnimCtrl.SetInteger( TYPE_INT, 0 );
                    checkAnimCtrl.SetInteger( BUTTON_INT, 2 );
                }
            }
        }
    }

    /// <summary> チェックボタン.</summary>
    public void SelectCheck()
    {
        // チャージなら処置を変える
        if( chargeFlg )
        {
            // The flag is reset after opening, so the next confirmation starts on the buy path.
            chargeWinCtrl.OpenChargeWindow();
            chargeFlg = false;
        }
        else
        {
            // ショップの時間
            if( KotodamaDataManager.CheckNowTime( mShop.fromTime, mShop.toTime ) )
            {
                // パケットの送信
                KotodamaHttpAccessor.shop_Buy( mShop.id, OnFinishShop_Receive );
            }
            else
            {
                systemWindow.SystemWindowOpen( 50359016 );  // 終了しているので不可
            }
        }

        // ウィンドウを閉じる
        checkAnimCtrl.SetBool( OPEN_FLG, false );
    }

    /// <summary> 購入結果の受信完了後に呼ばれる</summary>
    /// <param name="recvData">HttpRecvData_shop_Buy</param>
    /// <returns>r値</returns>
    private int OnFinishShop_Receive(HttpRecvData_shop_Buy recvData)
    {
        // The steps run in this order: message, then resource label, then the tapped item's
        // progress. All three use the selectObj and mShop stored when the item was tapped.
        ShowMessage( recvData );
        UpdateCoin();

        // プログレスの更新
        shopProgress.UpdateMarket( selectObj, mShop );

        Debug.Log( "********** RECEIVE **********" );
        // Logs the whole reply serialized to JSON with LitJson.
        Debug.Log( JsonMapper.ToJson( recvData ) );
        return 0;
    }

    /// <summary> TOPのステップの開始処理.</summary> 
    public void TopStepStart()
    {
        // The help text, root animation step and main label are reset on every call, even when the
        // state is already Top.
        helpBar.SetText( HelpTextId( 1001 ) );
        uiRootAnimCtrl.SetInteger( STEP_INT, 1 );

        // ラベルの設定
        mainIndexText.SetTextId( MAIN_INDEX_ID );

        // ゲームの状態を設定
        if( nowStates == States.Top ){ return; }

        // The top list is rebuilt only when arriving from another state, because Start already
        // built it for the initial Top state.
        nowStates = States.Top;

        // TOP画面情報の更新
        UpdateTop();

        Debug.Log( "TOP" );
    }

    /// <summary> TOPのステップの終了処理.</summary> 
    public void TopStepEnd()
    {
        shopTopList.ItemOut();
    }

    /// <summary> TOP画面情報の更新.</summary> 
    private void UpdateTop()
    {
        // topNewList is rebuilt in the fixed button order: stella, crystal, dress program, then
        // events. Its count decides how many top buttons are created.
        topNewList.Clear();

        // ステラの使用できるマスターデータ
        List<m_ShopLineup>  ms_list = KotodamaDataManager.getMst<m_ShopLineup>().Where( p => p.shopCateId== 1 ).ToList();
        // Each entry is true when the category has a product still in newList that is not in
        // updateNewList.
        if( CheckNewList( ms_list, newList, updateNewList ) ){ topNewList.Add( true ); }
        else{ topNewList.Add( false ); }

        // クリスタルの使用できるマスターデータ
        ms_list = KotodamaDataManager.getMst<m_ShopLineup>().Where( p => p.shopCateId == 2 ).ToList();
        if( CheckNewList( ms_list, newList, updateNewList ) ){ topNewList.Add( true ); }
        else{ topNewList.Add( false ); }

        // 衣装ショップの使用できるマスターデータ
        ms_list = GetDressShopList();
        // The dress entry uses only the lineups GetDressShopList currently offers, so time-window
        // and serial rules apply to its new mark.
        if( CheckNewList( ms_list, newList, updateNewList ) ){ topNewList.Add( true ); }
        else{ topNewList.Add( false ); }

        // 今のイベントであるか
        ms_list = KotodamaDataManager.getMst<m_ShopLineup>().Where( p => p.shopCateId == 3 && KotodamaDataManager.CheckNowTime( p.fromTime, p.toTime ) ).ToList();
        // The events entry is added only while at least one category 3 product is inside its time
        // window, so the top list has three or four buttons.
        if( ms_list.Count > 0 )
        {
            if( CheckNewList( ms_list, newList, updateNewList ) ){ topNewList.Add( true ); }
            else{ topNewList.Add( false ); }
        }

        // スクロールビュー情報
        shopTopList.CreateScrollViewItem( "ShopTopList", topNewList.Count );
        shopTopList.ItemIn();

        // リストビューのアイテムリスト
        List<GameObject>  itemList = shopTopList.ItemList;
        for( int i = 0; i < itemList.Count; i ++ )
        {
            // アイテムのコンポネントを取得
            GameObject obj = itemList[i];
            ShopComponent  shopComp = obj.GetComponent<ShopComponent>();
            ShopTopComponent  shopTopComp = obj.GetComponent<ShopTopComponent>();
            shopTopComp.Init();

            // The icon index and the switch below both depend on topNewList's fixed order, so
            // index 3 is reached only when the events entry was added.
            shopTopComp.SetIcon( i );
            if( topNewList[i] ){ shopTopComp.SetNewIcon(); }

            // Each index gets its title text id and the ShopMain handler that opens that shop; an
            // index above 3 would get neither.
            switch( i )
            {
                // ステラのタイトルを設定
                case( 0 ): 
                    SetShopTop( shopTopComp, 59000011 );
                    shopComp.Init( shopMain.StellaButtonClick );
                    break;

                // クリスタルのタイトルを設定
                case( 1 ):
                    SetShopTop( shopTopComp, 59000012 );
                    shopComp.Init( shopMain.CrystalButtonClick );
                    break;

                // 衣装ショッププログラムのタイトルを設定
                case( 2 ):
                    SetShopTop( shopTopComp, 59000014 );
                    shopComp.Init( shopMain.ProgramButtonClick );
                    break;

                // イベントクエストのタイトルを設定
                case( 3 ):
                    SetShopTop( shopTopComp, 59000013 );
                    shopComp.Init( shopMain.EventsButtonClick );
                    break;
            }
        }
    }

    /// <summary> ショップTOPのタイトルとインフォメーション.</summary>
    private void SetShopTop( ShopTopComponent _shopTopComp, int _textId )
    {
        // Title and info labels receive the same text id; ShopTopComponent decides what each label
        // shows for it.
        _shopTopComp.SetTitleLabel( _textId );
        _shopTopComp.SetInfoLabel( _textId );
    }

    /// <summary> 購入情報の受信完了後に呼ばれる</summary>
    /// <param name="recvData">HttpRecvData_purchase_PurchaseAndroid</param>
    private void onFinishInventory( HttpRecvData_purchase_PurchaseAndroid recvData )
    {
        // Uses the purchase-reply overload of ShowMessage, which stays silent unless the reply
        // succeeded with a prize. The resource label is then refreshed for the current state.
        ShowMessage( recvData );
        UpdateCoin();
        Debug.Log("IABTEST: FINISH " + JsonMapper.ToJson( recvData ) );
    }

    /// <summary> ステラショップのステップの開始処理.</summary>
    public void StellaStepStart()
    {
        helpBar.SetText( HelpTextId( 2001 ) );
        uiRootAnimCtrl.SetInteger( STEP_INT, 2 );

        // ラベルの設定
        mainIndexText.SetTextId( MAIN_INDEX_ID );

        // ゲームの状態を設定
        nowStates = States.StellaShop;

        // For example, StellaShop is 1, so the index label gets 59000010 + 1 = 59000011, the same
        // id the top list uses for this shop's title.
        indexText.SetTextId( INDEX_ID + nowStatesI );
        // The charge and spec buttons are shown only in this shop; the other shop steps hide them.
        ChargeButton.gameObject.SetActive( true );
        SpecButton.gameObject.SetActive( true );

        // リソースアイコン
        KotodamaIconKind.IconSet( resourceIcon, KotodamaIconKind.IconName( 1, 0, 0 ) );
        // The label gets only a text id here, with no amount passed in, unlike the dress and event
        // shops.
        resourceText.SetTextId( 50110001 );

        // リストビューの設定
        SettingScroll();
    }

    /// <summary> ステラショップのステップの終了処理.</summary>
    public void StellaStepEnd()
    {
        shopListView.ItemOut();
    }

    /// <summary> クリスタルショップのステップの開始処理.</summary>
    public void CrystalStepStart()
    {
        helpBar.SetText( HelpTextId( 2001 ) );
        uiRootAnimCtrl.SetInteger( STEP_INT, 2 );

        // ラベルの設定
        mainIndexText.SetTextId( MAIN_INDEX_ID );

        // ゲームの状態を設定
        nowStates = States.CrystalShop;

        // CrystalShop is 2, which gives 59000012 for the index label and shopCateId 2 in
        // SettingScroll.
        indexText.SetTextId( INDEX_ID + nowStatesI );
        ChargeButton.gameObject.SetActive( false );
        SpecButton.gameObject.SetActive( false );

        // リソースアイコン
        KotodamaIconKind.IconSet( resourceIcon, KotodamaIconKind.IconName( 3, 0, 0 ) );
        resourceText.SetTextId( 50110003 );

        // リストビューの設定
        SettingScroll();
    }

    /// <summary> クリスタルショップのステップの終了処理.</summary>
    public void CrystalStepEnd()
    {
        shopListView.ItemOut();
    }

    /// <summary> 衣装ショップの使用できるマスターデータを取得.</summary>
    public List<m_ShopLineup> GetDressShopList()
    {
        List<m_ShopLineup>  ms_list = new List<m_ShopLineup>();

        // Collects lineups from every category with id 200 or more that are inside their time
        // window, grouped by category in master order.
        List<m_ShopCate> temp = KotodamaDataManager.getMst<m_ShopCate>().Where( p => p.id >= 200 ).ToList();
        foreach( m_ShopCate mShopCate in temp )
        {
            List<m_ShopLineup> list = KotodamaDataManager.getMst<m_ShopLineup>().Where( p => p.shopCateId == mShopCate.id && KotodamaDataManager.CheckNowTime( p.fromTime, p.toTime ) ).ToList();
			
            // シリアルを使用するかどうか
            if( mShopCate.serialCateId != 0 )
            {
                // ユーザー側のシリアルを獲得
                u_SerialCode up = KotodamaDataManager.getUser<u_SerialCode>().Where( p => p.serialCateId == mShopCate.serialCateId ).FirstOrDefault();
                // A category tied to a serial group contributes only when the player holds a
                // serial code of that group. Categories with serialCateId 0 contribute without
                // this check.
                if( up != null )
                {
                    if( list.Count > 0 ){ ms_list.AddRange( list ); }
                }
            }
            else
            {
                if( list.Count > 0 ){ ms_list.AddRange( list ); }
            }
        }

        // Returns an empty list when nothing qualifies, which makes the dress entry's new mark
        // false in UpdateTop.
        return ms_list;
    }
	
    /// <summary> 衣装ショッププログラムのステップの開始処理.</summary>
    public void DressProgramStart()
    {
        helpBar.SetText( HelpTextId( 3001 ) );
        uiRootAnimCtrl.SetInteger( STEP_INT, 3 );

        // ラベルの設定
        mainIndexText.SetTextId( MAIN_INDEX_ID );

        // ゲームの状態を設定
        nowStates = States.DressProgram;
        indexText.SetTextId( 59000014 );

        // Program buttons come from the dress lineups available right now, so a category with
        // nothing in its time window, or without the required serial, gets no button.
        List<m_ShopLineup> ms_list = GetDressShopList();

        // 衣装プログラムの取得
        programList.Clear();
        // programId is cleared on entry; each button stores its own category id in
        // shopTopComp.programId instead.
        programId = 0;
        foreach( m_ShopLineup mSPLineup in ms_list )
        {
            // Keeps each category id once, in the order it is first seen. For example, lineups in
            // categories 201, 201 and 203 give programList [201, 203] and two buttons.
            if( programList.IndexOf( mSPLineup.shopCateId ) == -1 )
            {
                programList.Add( mSPLineup.shopCateId );
            }
        }
		
        // スクロールビュー情報
        shopProgramList.CreateScrollViewItem( "ShopProgramList", programList.Count );
        shopProgramList.ItemIn();
		
        // リストビューのアイテムリスト
        List<GameObject>  itemList = shopProgramList.ItemList;
        for( int i = 0; i < itemList.Count; i ++ )
        {
            // アイテムのコンポネントを取得
            GameObject obj = itemList[i];
            ShopComponent  shopComp = obj.GetComponent<ShopComponent>();
            ShopTopComponent  shopTopComp = obj.GetComponent<ShopTopComponent>();
            shopTopComp.Init();
			
            shopTopComp.programId = programList[i];
            // The button title comes from the category's textId.
            m_ShopCate mShopCate = KotodamaDataManager.getMst<m_ShopCate>().Where( p => p.id == programList[i] ).FirstOrDefault();
            shopTopComp.SetTitleLabel( mShopCate.textId );

            shopComp.Init( shopMain.DressButtonClick );

            // 新着の商品があればNewアイコンを表示
            ms_list = KotodamaDataManager.getMst<m_ShopLineup>().Where( p => p.shopCateId == programList[i] ).ToList();
            if( CheckNewList(ms_list, newList, updateNewList ) )
            {
                shopTopComp.SetNewIcon();
            }
        }
    }

    /// <summary> 衣装ショッププログラムのステップの終了処理.</summary>
    public void DressProgramEnd()
    {
        // Sets the root step to 1 when ShopMain is heading to Top, and to 2 otherwise.
        shopProgramList.ItemOut();

        // 戻り先に応じてステップを設定
        if( shopMain.requestStep == ShopMain.ShopStep.Top )
        { uiRootAnimCtrl.SetInteger( STEP_INT, 1 ); }
        else
        { uiRootAnimCtrl.SetInteger( STEP_INT, 2 ); }
    }

    /// <summary> 衣装ショップのステップの開始処理.</summary>
    public void DressStepStart()
    {
        helpBar.SetText( HelpTextId( 2001 ) );
        uiRootAnimCtrl.SetInteger( STEP_INT, 2 );
		
        // ラベルの設定
        mainIndexText.SetTextId( 59000014 );
		
        // ゲームの状態を設定
        nowStates = States.DressShop;
		
        // programId has three roles here: the category for the index label and the product list,
        // the icon kind, and the u_Point kind whose amount is shown.
        m_ShopCate ms = KotodamaDataManager.getMst<m_ShopCate>().Where( p => p.id == programId ).FirstOrDefault();
        indexText.SetTextId( ms.textId );
        ChargeButton.gameObject.SetActive( false );
        SpecButton.gameObject.SetActive( false );
		
        // リソースアイコン
        KotodamaIconKind.IconSet( resourceIcon, KotodamaIconKind.IconName( programId, 0, 0 ) );
		
        u_Point  up = KotodamaDataManager.getUser<u_Point>().Where( p => p.kind == programId).FirstOrDefault();
        int value = 0;
        // A player with no point record of that kind sees 0.
        if( up != null ){ value = up.vol; }
        resourceText.SetTextId( 50200000 );
        resourceText.LabelReplaceP1ReWrite( value );

        // リストビューの設定
        SettingScroll( programId );
    }

    /// <summary> 衣装ショップのステップの終了処理.</summary>
    public void DressStepEnd()
    {
        shopListView.ItemOut();
        // Sets the root step to 3 so the view returns to the program list.
        uiRootAnimCtrl.SetInteger( STEP_INT, 3 );
    }

    /// <summary> イベントショップのステップの開始処理.</summary>
    public void EventsStepStart()
    {
        helpBar.SetText( HelpTextId( 2001 ) );
        uiRootAnimCtrl.SetInteger( STEP_INT, 2 );

        // ラベルの設定
        mainIndexText.SetTextId( MAIN_INDEX_ID );

        // ゲームの状態を設定
        nowStates = States.EventsShop;

        indexText.SetTextId( 59000013 );
        ChargeButton.gameObject.SetActive( false );
        SpecButton.gameObject.SetActive( false );
		
        // リストビューの設定
        SetEventScroll();
		
        // リソースアイコン
        int kindId = 0;
        // GetEventKind reads mShopLineUp, so SetEventScroll must run first to fill it with the
        // live event lineups.
        kindId = GetEventKind();
        // When the kind is 0, the icon and label keep whatever the previous step set, but
        // eventKind is still stored as 0.
        if( kindId != 0 )
        {
            KotodamaIconKind.IconSet( resourceIcon, KotodamaIconKind.IconName( kindId, 0, 0 ) );
			
            u_Point  up = KotodamaDataManager.getUser<u_Point>().Where( p => p.kind == kindId).FirstOrDefault();
            int value = 0;
            if( up != null ){ value = up.vol; }
            resourceText.SetTextId( 50200000 );
            resourceText.LabelReplaceP1ReWrite( value );
        }
        eventKind = kindId;
    }

    /// <summary> イベントショップのステップの終了処理.</summary>
    public void EventsStepEnd()
    {
        shopListView.ItemOut();
        // Reset so UpdateCoin finds no event points after leaving this shop.
        eventKind = 0;
    }

    /// <summary> リソースの更新.</summary>	
    private void UpdateEventKind( m_ShopLineup _mShopLineup ) 
    {
        // 今はイベントであるか
        if( nowStatesI != 5 ){ return; }
		
        // Runs only in EventsShop, whose enum value is 5. The tapped product's resource kind
        // replaces the kind chosen on entry, so the label follows the last selected product.
        eventKind = _mShopLineup.resourceKind;
        KotodamaIconKind.IconSet( resourceIcon, KotodamaIconKind.IconName( eventKind, 0, 0 ) );
		
        u_Point  up = KotodamaDataManager.getUser<u_Point>().Where( p => p.kind == eventKind).FirstOrDefault();
        int value = 0;
        if( up != null ){ value = up.vol; }
        resourceText.SetTextId( 50200000 );
        resourceText.LabelReplaceP1ReWrite( value );
    }

    /// <summary> 今使用するイベントの情報を取得.</summary>
    private int GetEventKind()
    {
        // Returns 0 if no list has been built yet.
        if( mShopLineUp == null ){ return 0; }

        int res = 0;
        foreach( m_ShopLineup mSLineup in mShopLineUp )
        {
            // Takes the resource kind of the first lineup inside its time window. After
            // SetEventScroll every entry has already passed that filter, so this is the first
            // entry.
            if( KotodamaDataManager.CheckNowTime( mSLineup.fromTime, mSLineup.toTime ) )
            {
                res = mSLineup.resourceKind;
                Debug.Log( res );
                break;
            }
        }
        return res;
    }

    /// <summary> リストビューの設定.</summary>
    private void SettingScroll( int _shopCateId = 0 , int _charaNo = 0 )
    {
        List<m_ShopLineup> ms_list =  new List<m_ShopLineup>();
        // With no category given, the current state's number is used as the category; for example,
        // StellaShop filters shopCateId 1.
        if( _shopCateId == 0 )
        {
            ms_list = KotodamaDataManager.getMst<m_ShopLineup>().Where( p => p.shopCateId == nowStatesI ).ToList();
            // mShopLineUp is replaced in every branch, so SelectItem indexes the list that is
            // actually displayed.
            mShopLineUp = ms_list;
        }
        else
        {
            if( _charaNo == 0 )
            {
                ms_list = KotodamaDataManager.getMst<m_ShopLineup>().Where( p => p.shopCateId == _shopCateId ).ToList();
                mShopLineUp = ms_list;
            }
            else
            {
                // The optional second filter keeps lineups whose id ends in that digit; for
                // example, _charaNo 3 keeps id 2013 but drops 2014.
                ms_list = KotodamaDataManager.getMst<m_ShopLineup>().Where( p => p.shopCateId == _shopCateId && p.id %10 == _charaNo ).ToList();
                mShopLineUp = ms_list;
            }
        }

        // The list view is sized to the lineup count before SetScrollItem walks its items, so item
        // and lineup counts stay equal.
        shopListView.CreateScrollViewItem( ms_list.Count );
		
        shopListView.ItemIn();
		
        SetScrollItem(shopListView, ms_list, false);			
    }
    
    /// <summary> イベントリストビューの設定.</summary>
    private void SetEventScroll()
    {
        List<m_ShopLineup> ms_list =  new List<m_ShopLineup>();
        // Event products are category 3 and must be inside their time window, the same rule
        // UpdateTop uses for the events button.
        ms_list = KotodamaDataManager.getMst<m_ShopLineup>().Where( p => p.shopCateId == 3 && KotodamaDataManager.CheckNowTime( p.fromTime, p.toTime ) ).ToList();
        mShopLineUp = ms_list;

        shopListView.CreateScrollViewItem( ms_list.Count );
		
        shopListView.ItemIn();
		
        SetScrollItem(shopListView, ms_list, false);			
    }

    /// <summary> 所持リソース表示の更新.</summary>
    private void UpdateCoin()
    {
        // Stella and crystal only reset their text id, while the dress and event shops recompute
        // the point amount. Top and DressProgram leave the label unchanged.
        switch( nowStates )
        {
            case( States.StellaShop ):
                resourceText.SetTextId( 50110001 );
                break;

            case( States.CrystalShop ):
                resourceText.SetTextId( 50110003 );
                break;

            case( States.DressShop ):
                u_Point  up = KotodamaDataManager.getUser<u_Point>().Where( p => p.kind == programId).FirstOrDefault();
                int value = 0;
                if( up != null ){ value = up.vol; }
                resourceText.SetTextId( 50200000 );
                resourceText.LabelReplaceP1ReWrite( value );
                break;

            case( States.EventsShop ):
                // eventKind was set by EventsStepStart or UpdateEventKind. When it is 0, or has no
                // point record, 0 is shown.
                u_Point  eventPoint = KotodamaDataManager.getUser<u_Point>().Where( p => p.kind == eventKind).FirstOrDefault();
                int kind = 0;
                if( eventPoint != null ){ kind = eventPoint.vol; }
                resourceText.SetTextId( 50200000 );
                resourceText.LabelReplaceP1ReWrite( kind );
                break;
        }
    }

    /// <summary> 受信結果のメッセージを表示する.</summary>
    private void ShowMessage( HttpRecvData_purchase_PurchaseAndroid recvData )
    {
        // A failed inventory reply shows nothing; a successful one shows a message only when a
        // prize was delivered.
        if( recvData.r != HttpRecvDataBase.RCode.Success ){ return; }

        if( recvData.showPrizeBuy != null ){ systemWindow.SystemWindowOpen( 50300120 ); }
    }

    /// <summary> 受信結果のメッセージを表示する.</summary>
    private void ShowMessage( HttpRecvData_shop_Buy recvData )
    {
        if( recvData.r != HttpRecvDataBase.RCode.Success )          // 失敗メッセージ
        { systemWindow.SystemWindowOpen( 50359018 ); }      // 何も取得できませんでした
        else
        {
            if( recvData.showPrizeBuy == null )             // 購入した商品がない
            { systemWindow.SystemWindowOpen( 50359018 ); }  // 何も取得できませんでした
            else
            {
                // CheckLevelUp opens the reward window itself when it returns true, so the plain
                // received message shows only otherwise.
                if( !CheckLevelUp() ){ RecvMessage(); }     // レベルアップの品がない場合
            }
        }
    }

    /// <summary> 報酬獲得ウィンドウを開く </summary>
    public void RecvMessage()
    {
        systemWindow.SystemWindowOpen( 50359017 );          // 報酬獲得ウィンドウ
    }

    /// <summary> レベルアップの報酬を検索する.</summary>
    public bool CheckLevelUp()
    {
        // Uses mShop from the last confirmation; with no product selected there is nothing to
        // check.
        if( mShop == null ){ return false; }
        List<m_PrizeSet> mSetlist = KotodamaDataManager.getMst<m_PrizeSet>().FindAll( p => p.no == mShop.prizeSetId );
        if( mSetlist != null )
        {
            List<ShowPrize> showPrizeList = new List<ShowPrize>();
            foreach( m_PrizeSet mPSet in mSetlist )
            {
                m_Prize mPrize = KotodamaDataManager.getMst<m_Prize>().Where( p => p.id == mPSet.prizeId).FirstOrDefault();
                // Any missing prize row ends the whole check with false, even if earlier prizes
                // were collected, so no reward window opens.
                if( mPrize == null ){ return false;}

                ShowPrize showPrize = new ShowPrize();

                // 衣装のレベルを上げるならば
                if( mPrize.kind == 6 )
                {
                    // Kind 6 prizes are matched against owned dresses by prm1; a dress the player
                    // does not own adds nothing.
                    u_Dress up_dress = KotodamaDataManager.getUser<u_Dress>().Where( p => p.dressId == mPrize.prm1 ).FirstOrDefault();
                    if( up_dress != null )
                    {
                        List<u_Dress> list = new List<u_Dress>();
                        list.Add( up_dress );
                        showPrize.u_dressArr = list;
                        showPrizeList.Add( showPrize );
                    }
                }
                else
                {
                    if( mPrize.kind == 5 )
                    {
                        u_Serif up_serif = KotodamaDataManager.getUser<u_Serif>().Where( p => p.serifId == mPrize.prm1 ).FirstOrDefault();	
                        if( up_serif != null )
                        {
                            // Modifies the user serif record found here: its upLv is set to prm2
                            // before the record goes into the reward list.
                            up_serif.upLv = mPrize.prm2;
                            List<u_Serif> list = new List<u_Serif>();
                            list.Add( up_serif );
                            showPrize.u_serifArr = list;
                            showPrizeList.Add( showPrize );
                        }
                    }
                }
            }

            // レベルアップの集まり
            if( showPrizeList.Count > 0 )
            {
                // Any collected dress or serif entry opens the reward window with the list. The
                // true result then stops ShowMessage from showing the plain message.
                rewardCtrl2.Open();
                rewardCtrl2.SetPrizeList( showPrizeList, null, null );
                return true;
            }

            return false;
        }

        return false;
    }

    /// <summary> m_Shopで追加された新品をリストにして持ってくる.</summary>
    private List<int> CreateNewItem( List<m_ShopLineup> ms_list )
    {
        List<int> res = new List<int>();
        if( ms_list != null )
        {
            foreach( m_ShopLineup _mShopLineup in ms_list )
            {
                // A lineup counts as new when the player has no shop record for it or the record
                // is flagged isNew. For example, ids 10 and 11, where only 11 has a record with
                // isNew false, give [10].
                u_Shop up = KotodamaDataManager.getUser<u_Shop>().Where( p => p.shopLineupId == _mShopLineup.id ).FirstOrDefault();
                if( up == null || up.isNew )
                {
                    res.Add( _mShopLineup.id );
                }
            }
        }

        return res;
    }

    /// <summary> 最新のショップリストのリストが更新されているか確認. </summary>
    private bool CheckNewList( List<m_ShopLineup> ms_list, List<int> _newList,List<int> _upList = null )
    {
        bool flg = false;
        if( ms_list != null )
        {
            foreach( m_ShopLineup mSPLineup in ms_list )
            {
                int index = -1;
                // Only the first lineup found in _newList is examined, because the loop breaks
                // there. If that id is already in _upList, the result stays false even when a
                // later lineup is still new.
                index = _newList.IndexOf( mSPLineup.id );
                if( index != -1 )
                {
                    // Without an upList, any match is enough.
                    if( _upList == null ){ flg = true; }
                    else
                    {
                        if( _upList.IndexOf( _newList[index] ) == -1 ){ flg = true; }
                    }
                    break;
                }
            }
        }		
        return flg;
    }

    /// <summary> 閲覧済みの新着IDを通知する </summary>
    private void LookNewIcon( List<int> _newList )
    {
        if( _newList.Count > 0 )
        {
            // The reply is handled by OnFinishshop_Look, which only logs it.
            KotodamaHttpAccessor.shop_Look( _newList, OnFinishshop_Look );
        }
    }
}
