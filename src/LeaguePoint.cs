/*
 * Fills a league point panel. SetNormal writes the normal-league points and rank into two labels,
 * SetEvent writes the event score and rank into two others, and SetClass shows one of three class
 * badge objects. Start calls Init, which resets the normal labels to 0 and shows the first badge.
 * Callers can then overwrite these defaults with real values.
 */
using UnityEngine;

public class LeaguePoint : MonoBehaviour
{
    //-------------------------------------------------------------
    //
    //	定数
    //
    //-------------------------------------------------------------

    const int POINT = 54011001;
    const int RANK = 54014005;
    const int EVENT_SCORE = 54011003;
    const int EVENT_RANK = 54014006;

    //-------------------------------------------------------------
    //
    //	Inspector
    //
    //-------------------------------------------------------------

    // 現在のPT
    public UiLabelTextId pointNumLabel;
    // 現在のランク
    public UiLabelTextId rankNumLabel;
    // 現在のイベントスコア
    public UiLabelTextId eventScoreLabel;
    // 現在のイベントランク
    public UiLabelTextId eventRankLabel;

    //----------リーグ段位---------
    //アイアン
    public GameObject objClass01;

    //ブロンズ
    public GameObject objClass02;

    //シルバー
    public GameObject objClass03;


    //-------------------------------------------------------------
    //
    //	Unity描画イベント関数
    //
    //-------------------------------------------------------------
    /// <summary>初期化</summary>
    public void Init()
    {
        // With no arguments both normal labels show the default 0, while the event labels keep
        // whatever they already show.
        SetNormal();
        SetClass(1);
    }

    /// <summary>通常リーグ時のデータ挿入</summary>
    /// <param name="int _point">現在のPT</param>
    /// <param name="int _rank">現在のランク</param>
    public void SetNormal(int _point = 0, int _rank = 0)
    {
        pointNumLabel.LabelReplaceP1ReWrite(_point);
        rankNumLabel.LabelReplaceP1ReWrite(_rank);
    }

    /// <summary>イベントリーグ時のデータ挿入</summary>
    /// <param name="int _score">現在のイベントスコア</param>
    /// <param name="int _rank">現在のランク</param>
    public void SetEvent(int _score = 0, int _rank = 0)
    {
        eventScoreLabel.LabelReplaceP1ReWrite(_score);
        eventRankLabel.LabelReplaceP1ReWrite(_rank);
    }

    /// <summary>リーグ段位表示</summary>
    /// <param name="int _class">ブロンズ:1 シルバー:2</param>
    public void SetClass(int _class = 1)
    {
        // All three badges are hidden first, so at most one is visible after the switch below.
        objClass01.SetActive(false);
        objClass02.SetActive(false);
        objClass03.SetActive(false);

        // The argument maps 1 to objClass01, 2 to objClass02 and 3 to objClass03; any other value,
        // such as 0 or 4, leaves every badge hidden.
        switch (_class)
        {
            case 1:
                objClass01.SetActive(true);
                break;
            case 2:
                objClass02.SetActive(true);
                break;
            case 3:
                objClass03.SetActive(true);
                break;
        }
    }

    /// <summary>Start</summary>
    void Start()
    {
        // Running Init here puts defaults on screen before outside code supplies real values.
        Init();
    }


    /// <summary>Update</summary>
    void Update()
    {

    }
} // class LeaguePoint : MonoBehaviour
