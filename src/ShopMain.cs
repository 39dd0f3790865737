/*
 * Drives the shop scene as a step machine over ShopStep and leaves the screen work to the required
 * ShopGameObject. Button handlers call RequestStep, which records the target step and at once runs
 * the End method of the step still current. On the next Update, UpdateStep sees requestStep differ
 * from nowStep and runs the matching Start method. While shopGameObject.IsActive is true, Update
 * and most handlers return at once, so requests and transitions wait until it clears. Leaving the
 * scene goes through EndWork, which stores the destination before requesting ScencEnd.
 */
using System.Linq;
using UnityEngine;
using Kotodama;

/// <summary>
/// ショップ制御
/// </summary>
[RequireComponent(typeof(ShopGameObject))]
public class ShopMain : MonoBehaviour 
{
	/// <summary>
	/// Guaranteed by RequireComponent, cached in Awake and used by every handler.
	/// </summary>
	private ShopGameObject shopGameObject;

    /// <summary>
    /// ステップ
    /// </summary>
    public enum ShopStep
    {
        None,

        Top,                //トップ画面

        StellaShop,         //ステラ購入確認
        CrystalShop,        //クリスタル購入確認
        DressProgram,       //衣装プログラム選択
        DressShop,          //衣装購入確認
        EventsShop,         //イベント購入確認

        SendHttp,           //ネットワーク

        ScencEnd,           //次のシーンへ
    }
    /// <summary>購入の種類(ショップの形態番号と同じ並び)</summary>
    public enum KindPurchase { Coin = 1, Crystal, Dress, Other, Item }

    /// <summary>支払う通貨(KotodamaIconKind.IconKind)</summary>
    public enum CurrrentMoney { Coin = KotodamaIconKind.IconKind.Coin, Crystal = KotodamaIconKind.IconKind.Crystal }

    /// <summary>
    /// requestStep is the step asked for and nowStep the step whose Start has run; they differ only
    /// between a RequestStep call and the next UpdateStep.
    /// </summary>
    public ShopStep requestStep = ShopStep.Top;

    private ShopStep nowStep;

    private GameScene nextScene;

	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
        Seiyu _seiyu = KotodamaCommon.myStatus.GetSeiyu();
		// Caches the required ShopGameObject so the other methods can use it.
		shopGameObject = GetComponent<ShopGameObject>();
	}

    void OnDestroy()
    {
        Debug.Log("Destroy");
    }

    void Start()
    {
        KotodamaSound.PlayBGM(KotodamaSound.BgmList.BGM0001);

        KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.ShopTop, null);

        // Both steps are set to the entry step so UpdateStep does not start it a second time. For
        // any other scene step neither is set here: requestStep keeps Top and nowStep stays None,
        // so the first UpdateStep starts Top.
        switch (SingletonMonoBehaviour<GameMain>.instance.changeSceneStep)
        {
            // トップ画面
            case GameSceneStep.ShopTop:
                shopGameObject.TopStepStart();
                requestStep = ShopStep.Top;
                nowStep = requestStep;
                break;

            // コイン購入
            case GameSceneStep.ShopCoin:
                shopGameObject.StellaStepStart();
                requestStep = ShopStep.StellaShop;
                nowStep = requestStep;
                break;

            // クリスタル購入
            case GameSceneStep.ShopCrystal:
                shopGameObject.CrystalStepStart();
                requestStep = ShopStep.CrystalShop;
                nowStep = requestStep;
                break;

            // イベント購入
            case GameSceneStep.ShopEvent:
                shopGameObject.EventsStepStart();
                requestStep = ShopStep.EventsShop;
                nowStep = requestStep;
                break;
        }
    }

    void Update()
    {
        // Transitions are held back while shopGameObject reports IsActive.
        if (shopGameObject.IsActive) return;

        UpdateStep();
    }

    /// <summary>
    /// 更新
    /// </summary>
    public void UpdateStep()
    {
        //ステップリクエストが違う場合
        if (requestStep != nowStep)
        {
            //リクエストのステップに変える
            nowStep = requestStep;

            switch (nowStep)
            {
                case ShopStep.Top:
                    shopGameObject.TopStepStart();
                    break;

                case ShopStep.StellaShop:
                    shopGameObject.StellaStepStart();
                    break;

                case ShopStep.CrystalShop:
                    shopGameObject.CrystalStepStart();
                    break;

                case ShopStep.DressProgram:
                    shopGameObject.DressProgramStart();
                    break;

                case ShopStep.DressShop:
                    shopGameObject.DressStepStart();
                    break;

                case ShopStep.EventsShop:
                    shopGameObject.EventsStepStart();
                    break;

                // 次の画面へ
                case ShopStep.ScencEnd:
                    // nextScene was stored by EndWork before ScencEnd was requested, so it is set
                    // by the time this runs.
                    shopGameObject.SceneEnd();

                    // 次の画面
                    SingletonMonoBehaviour<GameMain>.instance.CallScene(nextScene);
                    break;
            }
        }
    }

    /// <summary>
    /// ステップのリクエスト
    /// </summary>
    /// <param name="change_step">変えたいステップ</param>
    void RequestStep(ShopStep change_step)
    {
		if (shopGameObject.IsActive) return;

        //同じなら処理を行わない
        if (requestStep == change_step) return;

        //リクエストを更新
        requestStep = change_step;

        //現在のステップに合った終了処理を呼ぶ
        switch (nowStep)
        {
            case ShopStep.Top:
                shopGameObject.TopStepEnd();
                break;

            case ShopStep.StellaShop:
                shopGameObject.StellaStepEnd();
                break;

            case ShopStep.CrystalShop:
                shopGameObject.CrystalStepEnd();
                break;

            case ShopStep.DressProgram:
                shopGameObject.DressProgramEnd();
                break;

            case ShopStep.DressShop:
                shopGameObject.DressStepEnd();
                break;

            case ShopStep.EventsShop:
                shopGameObject.EventsStepEnd();
                break;
        }

        // 次の画面遷移の場合
        if (requestStep == ShopStep.ScencEnd)
        {
            KotodamaSound.PlaySE(KotodamaSound.SeList.FixOk);
        }
        else
        {
            KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
        }
    }

    public bool CheckStep(ShopStep _step)
    {
        // True during a transition for both the outgoing and the incoming step.
        if (requestStep == _step || nowStep == _step)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 終了
    /// </summary>
    private void EndWork(GameScene next)
    {
		if (shopGameObject.IsActive) return;

		// Only the animator flag is set here; the scene change itself happens in UpdateStep once
		// IsActive is false.
		shopGameObject.uiRootAnimCtrl.SetBool("End_bool", true);

        nextScene = next;
        RequestStep(ShopStep.ScencEnd);
    }

    /// <summary>
    /// 戻るボタンクリック
    /// </summary>
    public void BackButtonClick()
    {
		if (shopGameObject.IsActive) return;

        // From Top the back button bypasses the step machine: it ends Top, flags the end
        // animation, ends the scene and returns to the previous scene through toShop, all in this
        // call.
        if (nowStep == ShopStep.Top)
        {
            KotodamaSound.PlaySE(KotodamaSound.SeList.FixOk);

			shopGameObject.TopStepEnd();
			shopGameObject.uiRootAnimCtrl.SetBool("End_bool", true);
			shopGameObject.SceneEnd();
			SingletonMonoBehaviour<GameMain>.instance.toShop.ReturnScene();
        }
        else if (nowStep == ShopStep.DressShop)
        {
            // Back from a dress purchase returns to program selection; every other step returns to
            // Top.
            RequestStep(ShopStep.DressProgram);
        }
        else
        {
            RequestStep(ShopStep.Top);
        }
    }

    /// <summary>
    /// ホームボタンクリック
    /// </summary>
    public void HomeButtonClick()
    {
        EndWork(GameScene.home);
    }

    /// <summary>
    /// ステラボタンクリック
    /// </summary>
    /// <param name="_obj"></param>
    public void StellaButtonClick(GameObject _obj = null)
    {
        RequestStep(ShopStep.StellaShop);
    }

    /// <summary>
    /// クリスタルボタンクリック
    /// </summary>
    /// <param name="_obj"></param>
    public void CrystalButtonClick(GameObject _obj = null)
    {
        RequestStep(ShopStep.CrystalShop);
    }

    /// <summary>
    /// プログラムボタンクリック
    /// </summary>
    /// <param name="_obj"></param>
    public void ProgramButtonClick(GameObject _obj = null)
    {
        RequestStep(ShopStep.DressProgram);
    }

    /// <summary>
    /// 衣装トップボタンクリック
    /// </summary>
    /// <param name="_obj"></param>
    public void DressButtonClick(GameObject _obj = null)
    {
        // The clicked object must carry ShopTopComponent; its programId is stored on
        // shopGameObject before the step is requested.
        ShopTopComponent _comp = _obj.GetComponent<ShopTopComponent>();
        shopGameObject.programId = _comp.programId;

        RequestStep(ShopStep.DressShop);
    }

    /// <summary>
    /// イベントトップボタンクリック
    /// </summary>
    /// <param name="_obj"></param>
    public void EventsButtonClick(GameObject _obj = null)
    {
        RequestStep(ShopStep.EventsShop);
    }

    /// <summary>
    /// 取引法ボタンクリック
    /// </summary>
    public void SpecButtonClick()
    {
		if (shopGameObject.IsActive) return;

		// Opens the in-app web window on the TradeLaw entry of the browser URL master.
		shopGameObject.webViewer.OpenWindow(m_BrowserUrl.Id.TradeLaw);
    }

    /// <summary>
    /// チェックボタンクリック
    /// </summary>
    public void CheckButtonClick()
    {
		if (shopGameObject.IsActive) return;

		shopGameObject.SelectCheck();
	}
}
