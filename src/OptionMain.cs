/*
 * Runs the options screen's step flow: it gives OptionGameObject the character number for test
 * voices and handles the back and default clicks. On leaving, it saves the options, starts the end
 * animation and calls the next scene once UpdateStep sees the ScencEnd request. Step changes are
 * ignored while OptionGameObject.IsActive is true.
 */
using UnityEngine;
using Kotodama;

/// <summary>
/// オプション画面
/// </summary>
[RequireComponent(typeof(OptionGameObject))]
public class OptionMain : MonoBehaviour
{
    public enum OptionStep
    {
        None,
        Option,
        SendHttp,
        ScencEnd,
    }

    [HideInInspector]
    public OptionGameObject optionGameObject;

    /// <summary>
    /// nowStep starts at None, so the first UpdateStep moves to Option, which does nothing.
    /// </summary>
    public OptionStep requestStep = OptionStep.Option;

    public OptionStep nowStep;

    public GameScene nextScene;

    void Awake()
    {
        //テストボイス用にキャラ番号をセット
        Seiyu seiyu = KotodamaCommon.myStatus.GetSeiyu();
        optionGameObject = GetComponent<OptionGameObject>();
        optionGameObject.charaNo = seiyu.CharaNo;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (optionGameObject.IsActive)
            return;

        UpdateStep();
    }

    /// <summary>
    /// Go to the next step or Exit.
    /// </summary>
    void RequestStep(OptionStep change_step)
    {
        if (optionGameObject.IsActive)
            return;

        requestStep = change_step;

        // Leaving plays the confirm SE; every other step plays the select SE.
        if (requestStep == OptionStep.ScencEnd)
        {
            KotodamaSound.PlaySE(KotodamaSound.SeList.FixOk);
        }
        else
        {
            KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
        }
    }

    #region UpdateP

    /// <summary>
    /// ステップの更新
    /// </summary>
    public void UpdateStep()
    {
        // Acts only on a change of step, so CallScene runs once per ScencEnd request.
        if (requestStep == nowStep) return;
        nowStep = requestStep;
        switch (nowStep)
        {
            case OptionStep.Option:
                break;
            case OptionStep.ScencEnd:
                SingletonMonoBehaviour<GameMain>.instance.CallScene(nextScene);
                break;
        }
    }
    #endregion

    #region ButtonP[]

    /// <summary>
    /// 終了処理と遷移先の設定
    /// </summary>
    /// <param name="next">Next.</param>
    private void EndWork(GameScene next)
    {
        // Saving comes first, and nextScene is set before RequestStep, so the following UpdateStep
        // calls the chosen scene.
        if (optionGameObject.IsActive)
            return;

        optionGameObject.SaveOption();
        optionGameObject.uiRootAnimCtrl.SetBool("End_bool", true);
        nextScene = next;
        RequestStep(OptionStep.ScencEnd);

        //BGMを止める
        KotodamaSound.StopBGM();
    }

    /// <summary>
    /// バックボタンを押したとき
    /// </summary>
    public void BackButtonClick()
    {
        EndWork(GameScene.home);
    }

    //初期化ボタン
    public void DefaultButtonClick()
    {
        //デフォルトボリュームに戻すか確認するウィンドウを表示する
        optionGameObject.SystemWindowOpen();
    }
    #endregion
}
