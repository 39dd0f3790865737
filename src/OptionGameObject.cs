/*
 * Drives the options screen: it copies the current sound and text-speed settings from GameMain
 * into localOption, shows them on sliders, mute toggles and three speed buttons, and plays test
 * sounds while the player edits. Limits and defaults come from KotodamaDataManager.m_general, so
 * LoadOption must run before SetOptionParam turns volumes into slider fractions. Slider buttons
 * run the *SliderChange methods on hold and the *SliderChangeStop methods on release, and Update
 * polls the mute toggles each frame. Edited values are passed on only when OptionMain calls
 * SaveOption, and all per-frame work pauses while IsActive is true.
 */
using UnityEngine;
using Kotodama;
/// <summary>
/// オプションゲームオブジェクト
/// UI管理
/// </summary>
public class OptionGameObject : MonoBehaviour
{

    /// <summary>
    /// Its IsActive state pauses both this component's Update and OptionMain's step handling;
    /// OptionMain also sets its End_bool when leaving the screen.
    /// </summary>
    public AnimatorPlayController uiRootAnimCtrl;
    public UIButton backButton;
    public UIButton defaultButton;
    public UISlider bgmSlider;
    public UISlider seSlider;
    public UISlider envSlider;
    public UISlider voiceSlider;
    public OptionButtonSlider bgmSliderButton;
    public OptionButtonSlider seSliderButton;
    public OptionButtonSlider envSliderButton;
    public OptionButtonSlider voiceSliderButton;
    public UIButtonOnOff bgmMuteButton;
    public UIButtonOnOff seMuteButton;
    public UIButtonOnOff envMuteButton;
    public UIButtonOnOff voiceMuteButton;
    public OptionButton slowButton;//文字表示速度おそい
    public OptionButton normalButton;//文字表示速度なみ
    public OptionButton fastButton;//文字表示速度はやい

    /// <summary>
    /// These inspector defaults, like the Max and text-speed fields below, are overwritten in
    /// LoadOption during Awake with values from m_general.
    /// </summary>
    public int InitBGM = 70;
    public int InitSE = 70;
    public int InitENV = 70;
    public int InitVOICE = 70;

    /// <summary>
    /// Volume ceilings: a slider fraction of 1 maps to this value, and stored volumes are divided
    /// by it to place the slider.
    /// </summary>
    public float MaxBGM = 100f;
    public float MaxSE = 100f;
    public float MaxENV = 100f;
    public float MaxVOICE = 100f;

    /// <summary>
    /// CheckTextSpeed compares TextSpeed against these three presets by exact equality, so a stored
    /// value equal to none of them is reset to NormalTextSpeed.
    /// </summary>
    public int MinTextSpeed = 25;
    public int NormalTextSpeed = 50;
    public int MaxTextSpeed = 75;

    public UILabel testText;//TEST用音声テロップ

    /// <summary>
    /// Refreshed from localOption at the end of each Update that IsActive does not pause.
    /// </summary>
    public int NowBGMVol;
    public int NowSEVol;
    public int NowENVVol;
    public int NowVOICEVol;

    /// <summary>
    /// Working copy changed by every slider, toggle and speed button; it is handed to
    /// OptionSet.ChangeGameOptionParam only in SaveOption.
    /// </summary>
    public OptionParam localOption = new OptionParam(); // 保存用,セットする用オプションパラメータ

    /// <summary>
    /// Read on every access, so each use sees whatever KotodamaDataManager.m_general holds at that
    /// moment.
    /// </summary>
    public m_GeneralSetting mGeneral { get { return KotodamaDataManager.m_general; } }

    [HideInInspector]
    public OptionTestMessage textMessage;

    /// <summary>
    /// Set by OptionMain in its Awake; it selects the sample text, and values 1, 2 and 3 pick a
    /// test voice, while any other value plays no voice.
    /// </summary>
    public int charaNo;

    public UIScrollView scrollView;

    public OptionMain optionMain;

    /// <summary>
    /// True while either the UI root animation or the confirmation window is active; this class and
    /// OptionMain ignore polling and step changes during that time.
    /// </summary>
    public bool IsActive
    {
        get
        {
            if (uiRootAnimCtrl.IsActive) return true;
            if (ststemWindowCtrl.IsActive) return true;
            return false;
        }
    }


    void Awake()
    {
        optionMain = GetComponent<OptionMain>();
        textMessage = GetComponent<OptionTestMessage>();

        // Back saves and leaves through OptionMain.EndWork; default opens the confirmation window
        // that can call DefaultVolume.
        EventDelegate.Add(backButton.onClick, optionMain.BackButtonClick);
        EventDelegate.Add(defaultButton.onClick, optionMain.DefaultButtonClick);

        // LoadOption has to come first, because SetOptionParam divides the loaded volumes by the
        // loaded maxima and checks the speed against the loaded presets.
        LoadOption();
        SetOptionParam();

        // The test message writes into this label; until it is set, OptionTestMessage skips its
        // label updates.
        textMessage.Label = testText;
    }

    // Use this for initialization
    void Start()
    {
        //BGM再生
        if (!localOption.muteBGM)
        {
            // The test BGM starts only when BGM is not muted; if the BGM toggle is switched off
            // later, Update starts it then.
            SingletonMonoBehaviour<SoundPlayer>.instance.playBGMIntroLoop(KotodamaCommon.BgmFileName(mGeneral.testBgm));
        }
        // For each channel, the hold action applies the slider's volume and the release action
        // finishes the change, which for SE, ENV and voice means replaying that channel's test
        // sound.
        bgmSliderButton.SetActionHoldPress(bgmSliderChange);
        bgmSliderButton.SetActionReleasePress(bgmSliderChangeStop);
        seSliderButton.SetActionHoldPress(seSliderChange);
        seSliderButton.SetActionReleasePress(seSliderChangeStop);
        envSliderButton.SetActionHoldPress(envSliderChange);
        envSliderButton.SetActionReleasePress(envSliderChangeStop);
        voiceSliderButton.SetActionHoldPress(voiceSliderChange);
        voiceSliderButton.SetActionReleasePress(voiceSliderChangeStop);
    }

    void Update()
    {
        // While the animation or the confirmation window runs, toggles are not polled and the Now*
        // copies are not refreshed.
        if (IsActive)
            return;
        //ミュートボタンを押すとBGMを消す
        if (bgmMuteButton.nowSwitch)
        {
            // Each channel acts only when the toggle state differs from its mute flag, so sounds
            // start or stop once per change instead of every frame.
            if (!localOption.muteBGM)
            {
                //BGM消す
                SingletonMonoBehaviour<SoundPlayer>.instance.stopBGM();
                localOption.muteBGM = true;
            }
        }
        else
        {
            if (localOption.muteBGM)
            {
                //BGM流す
                SingletonMonoBehaviour<SoundPlayer>.instance.playBGMIntroLoop(KotodamaCommon.BgmFileName(mGeneral.testBgm));
                localOption.muteBGM = false;
            }
        }

        //ミュートボタンを押すとSEを消す
        if (seMuteButton.nowSwitch)
        {
            if (!localOption.muteSE)
            {
                //SE消す
                SingletonMonoBehaviour<SoundPlayer>.instance.stopSE();
                // Muting SE also zeroes the SE volume in GameMain's option data and the player's
                // base SE volume, while localOption.SE_Volume keeps the slider value so that
                // unmuting can restore it.
                SingletonMonoBehaviour<GameMain>.instance.option.optionParam.SE_Volume = 0;//LCのためにvolumeを0にする。
                SingletonMonoBehaviour<SoundPlayer>.instance.baseVolumeSE(0);//音を0にする。
                localOption.muteSE = true;

            }
        }
        else
        {
            // Unmuting plays the test SE and puts the base SE volume back to the value kept in
            // localOption.
            if (localOption.muteSE)
            {
                //SE流す
                SingletonMonoBehaviour<SoundPlayer>.instance.playSE(KotodamaCommon.SeFileName(mGeneral.testSe));
                SingletonMonoBehaviour<SoundPlayer>.instance.baseVolumeSE(localOption.SE_Volume);//LCで変えたvolumeに戻す
                localOption.muteSE = false;
            }
        }

        //ミュートボタンを押すとENVを消す
        if (envMuteButton.nowSwitch)
        {
            if (!localOption.muteEnv)
            {
                //ENV消す
                SingletonMonoBehaviour<SoundPlayer>.instance.stopEnv();
                localOption.muteEnv = true;
            }
        }
        else
        {
            // Unmuting ENV replays its test sound at the current base ENV volume.
            if (localOption.muteEnv)
            {
                //ENV流す
                SingletonMonoBehaviour<SoundPlayer>.instance.playEnv(KotodamaCommon.EnvFileName(mGeneral.testEs));
                localOption.muteEnv = false;
            }
        }

        //ミュートボタンを押すとVOICEを消す
        if (voiceMuteButton.nowSwitch)
        {
            if (!localOption.muteVoice)
            {
                //VOICE消す
                SingletonMonoBehaviour<SoundPlayer>.instance.stopVoice();
                // Voice mute zeroes the base voice volume as well as stopping playback, whereas
                // BGM and ENV mute only stop playback.
                SingletonMonoBehaviour<SoundPlayer>.instance.baseVolumeVoice(0);
                localOption.muteVoice = true;
            }
        }
        else
        {
            if (localOption.muteVoice)
            {
                //VOICE流す
                SingletonMonoBehaviour<SoundPlayer>.instance.baseVolumeVoice(localOption.VOICE_Volume);
                switch (charaNo)//キャラによって鳴らすボイス変える
                {
                    case 1:
                        SingletonMonoBehaviour<SoundPlayer>.instance.playVoice(KotodamaCommon.VoiceFileName(mGeneral.testVoice1));
                        break;
                    case 2:
                        SingletonMonoBehaviour<SoundPlayer>.instance.playVoice(KotodamaCommon.VoiceFileName(mGeneral.testVoice2));
                        break;
                    case 3:
                        SingletonMonoBehaviour<SoundPlayer>.instance.playVoice(KotodamaCommon.VoiceFileName(mGeneral.testVoice3));
                        break;
                }
                localOption.muteVoice = false;
            }
        }

        //セットするオプション値
        NowBGMVol = localOption.BGM_Volume;
        NowSEVol = localOption.SE_Volume;
        NowENVVol = localOption.ENV_Volume;
        NowVOICEVol = localOption.VOICE_Volume;
    }

    /// <summary>
    /// GameMain からオプションの値を取得
    /// </summary>
    void LoadOption()
    {
        // Every field the screen edits is copied from GameMain's current options, so the screen
        // opens on the settings in use rather than on defaults.
        localOption.TextSpeed = SingletonMonoBehaviour<GameMain>.instance.option.optionParam.TextSpeed;
        localOption.BGM_Volume = SingletonMonoBehaviour<GameMain>.instance.option.optionParam.BGM_Volume;
        localOption.SE_Volume = SingletonMonoBehaviour<GameMain>.instance.option.optionParam.SE_Volume;
        localOption.ENV_Volume = SingletonMonoBehaviour<GameMain>.instance.option.optionParam.ENV_Volume;
        localOption.VOICE_Volume = SingletonMonoBehaviour<GameMain>.instance.option.optionParam.VOICE_Volume;

        localOption.muteBGM = SingletonMonoBehaviour<GameMain>.instance.option.optionParam.muteBGM;
        localOption.muteSE = SingletonMonoBehaviour<GameMain>.instance.option.optionParam.muteSE;
        localOption.muteEnv = SingletonMonoBehaviour<GameMain>.instance.option.optionParam.muteEnv;
        localOption.muteVoice = SingletonMonoBehaviour<GameMain>.instance.option.optionParam.muteVoice;

        // Replaces the inspector values with the configured base volumes, maxima and the three
        // speed presets.
        InitBGM = mGeneral.bgmVolBase;
        InitSE = mGeneral.seVolBase;
        InitENV = mGeneral.envVolBase;
        InitVOICE = mGeneral.voiceVolBase;
        MaxBGM = mGeneral.bgmVolMax;
        MaxSE = mGeneral.seVolMax;
        MaxENV = mGeneral.envVolMax;
        MaxVOICE = mGeneral.voiceVolMax;
        MinTextSpeed = mGeneral.textSpeedSlow;
        NormalTextSpeed = mGeneral.textSpeedMedium;
        MaxTextSpeed = mGeneral.textSpeedFast;
    }
    /// <summary>
    /// GameMain にオプションの値を保存
    /// </summary>
    public void SaveOption()
    {
        // The edited values are passed on before SaveFile is called at the end of the method.
        OptionSet.ChangeGameOptionParam( localOption );//保存用オプションパラメータをセット

        //全てのサウンドを止める
        SingletonMonoBehaviour<SoundPlayer>.instance.stopBGM();
        SingletonMonoBehaviour<SoundPlayer>.instance.stopEnv();
        SingletonMonoBehaviour<SoundPlayer>.instance.stopVoice();

        Debug.Log("現在のテキストスピード = " + localOption.TextSpeed);
        Debug.Log("現在のSEボリューム値 = " + localOption.SE_Volume);
        Debug.Log("現在のBGMボリューム値 = " + localOption.BGM_Volume);
        Debug.Log("現在の環境音ボリューム値 = " + localOption.ENV_Volume);
        Debug.Log("現在のボイスボリューム値 = " + localOption.VOICE_Volume);

        SingletonMonoBehaviour<GameMain>.instance.option.SaveFile();//ファイルにセーブ
    }
    #region TextSpeedP

    /// <summary>
    /// スライダー調節(ボリューム)
    /// </summary>
    private void SetOptionParam()
    {
        // Stored volumes become slider fractions; for example, BGM_Volume 70 with MaxBGM 100 gives
        // 0.7, and with MaxBGM 140 it gives 0.5.
        bgmSlider.value = (float)localOption.BGM_Volume / (float)MaxBGM;
        seSlider.value = (float)localOption.SE_Volume / (float)MaxSE;
        envSlider.value = (float)localOption.ENV_Volume / (float)MaxENV;
        voiceSlider.value = (float)localOption.VOICE_Volume / (float)MaxVOICE;

        // The toggles show the loaded mute flags, and Update then compares against these every
        // frame.
        bgmMuteButton.ChangeActive(localOption.muteBGM);
        seMuteButton.ChangeActive(localOption.muteSE);
        envMuteButton.ChangeActive(localOption.muteEnv);
        voiceMuteButton.ChangeActive(localOption.muteVoice);

        // Speed is handled last because it may rewrite localOption.TextSpeed.
        CheckTextSpeed();
    }

    /// <summary>
    /// テキストスピードによってボタンの切り替え
    /// </summary>
    private void CheckTextSpeed()
    {
        // With presets 25/50/75, a value of 50 lights the normal button, while 40 falls to the
        // else branch, lights normal and rewrites TextSpeed to 50. If two presets are equal, the
        // earlier branch wins.
        if (localOption.TextSpeed == MinTextSpeed)
        {
            slowButton.ChangeActive(true);
            normalButton.ChangeActive(false);
            fastButton.ChangeActive(false);
        }
        else if (localOption.TextSpeed == NormalTextSpeed)
        {
            slowButton.ChangeActive(false);
            normalButton.ChangeActive(true);
            fastButton.ChangeActive(false);
        }
        else if (localOption.TextSpeed == MaxTextSpeed)
        {
            slowButton.ChangeActive(false);
            normalButton.ChangeActive(false);
            fastButton.ChangeActive(true);
        }
        else
        {
            slowButton.ChangeActive(false);
            normalButton.ChangeActive(true);
            fastButton.ChangeActive(false);
            normalButton.nowSwitch = false;//正しく処理できないので
            localOption.TextSpeed = NormalTextSpeed;
        }
    }

    /// <summary>
    /// 初期ボリューム設定
    /// </summary>
    public void DefaultVolume( int _num )
    {
        // The confirmation window calls this with an int result: zero or a negative value returns
        // without changing anything, and a positive value resets all four volumes.
        if( _num <= 0 )
        {
            return;
        }

        //デフォルトのvolume値を表示。
        localOption.BGM_Volume = (int)( InitBGM * ( MaxBGM / 100 ));
        localOption.SE_Volume = (int)( InitSE * ( MaxSE / 100 ));
        localOption.ENV_Volume = (int)( InitENV * ( MaxENV / 100 ));
        localOption.VOICE_Volume = (int)( InitVOICE * ( MaxVOICE / 100 ));

        // Only localOption and the sliders change here; no SoundPlayer volume is set in this
        // method.
        bgmSlider.value = (float)localOption.BGM_Volume / (float)MaxBGM;
        seSlider.value = (float)localOption.SE_Volume / (float)MaxSE;
        envSlider.value = (float)localOption.ENV_Volume / (float)MaxENV;
        voiceSlider.value = (float)localOption.VOICE_Volume / (float)MaxVOICE;

        // All four toggles are turned off, but the localOption mute flags are not set here; Update
        // reconciles them with the toggles.
        bgmMuteButton.ChangeActive(false);
        seMuteButton.ChangeActive(false);
        envMuteButton.ChangeActive(false);
        voiceMuteButton.ChangeActive(false);
    }

    /// <summary>
    /// 変わっているBGMボリュームを代入
    /// </summary>
    public void bgmSliderChange()
    {
        // Converts the slider fraction back to a volume, truncated; for example, 0.555 with MaxBGM
        // 100 gives 55. The base volume is pushed to SoundPlayer at once, so the playing test BGM
        // follows the drag.
        localOption.BGM_Volume = (int)(bgmSlider.value * MaxBGM);
        SingletonMonoBehaviour<SoundPlayer>.instance.baseVolumeBGM(localOption.BGM_Volume);
        SingletonMonoBehaviour<SoundPlayer>.instance.volumeBGM(100 ,0);
    }

    /// <summary>
    /// Release only reapplies the final slider position; the BGM is already playing, so no test
    /// sound is started.
    /// </summary>
    public void bgmSliderChangeStop()
    {
        bgmSliderChange();
    }

    /// <summary>
    /// 変わっているSEボリュームを代入
    /// </summary>
    public void seSliderChange()
    {
        // The SE volume is applied even while SE is muted; in that case seSliderChangeStop sets it
        // back to 0 on release.
        localOption.SE_Volume = (int)(seSlider.value * MaxSE);
        SingletonMonoBehaviour<SoundPlayer>.instance.baseVolumeSE(localOption.SE_Volume);
        SingletonMonoBehaviour<SoundPlayer>.instance.volumeSE(100, 0);
    }

    public void seSliderChangeStop()
    {
        // No recalculation happens here, because the hold action already set the volume. A muted
        // channel is set back to 0; otherwise the test SE plays at the new level.
        if (localOption.muteSE)
        {
            SingletonMonoBehaviour<SoundPlayer>.instance.baseVolumeSE(0);//SEが0のままならSEっぽい音は消す。
        }
        else
        {
            SingletonMonoBehaviour<SoundPlayer>.instance.playSE(KotodamaCommon.SeFileName(mGeneral.testSe));
        }
    }

    /// <summary>
    /// 変わっているENVボリュームを代入
    /// </summary>
    public void envSliderChange()
    {
        localOption.ENV_Volume = (int)(envSlider.value * MaxENV);
        SingletonMonoBehaviour<SoundPlayer>.instance.baseVolumeEnv(localOption.ENV_Volume);
        SingletonMonoBehaviour<SoundPlayer>.instance.volumeEnv(100, 0);
    }

    public void envSliderChangeStop()
    {
        // The test ENV is stopped first, so that each release starts it afresh.
        SingletonMonoBehaviour<SoundPlayer>.instance.stopEnv();

        if (localOption.muteEnv)
        {
            SingletonMonoBehaviour<SoundPlayer>.instance.baseVolumeEnv(0);//ENVが0のままならENVっぽい音は消す。
        }
        else
        {
            envSliderChange();//ボリュームの値を変更する。
            SingletonMonoBehaviour<SoundPlayer>.instance.playEnv(KotodamaCommon.EnvFileName(mGeneral.testEs));//ボリューム調節中
            Debug.Log(KotodamaCommon.EnvFileName(mGeneral.testEs));
        }
    }

    /// <summary>
    /// 変わっているVOICEボリュームを代入
    /// </summary>
    public void voiceSliderChange()
    {
        // Uses the same fraction-to-volume rule as BGM; for example, 0.5 with MaxVOICE 100 gives
        // 50.
        localOption.VOICE_Volume = (int)(voiceSlider.value * MaxVOICE);
        SingletonMonoBehaviour<SoundPlayer>.instance.baseVolumeVoice(localOption.VOICE_Volume);
        SingletonMonoBehaviour<SoundPlayer>.instance.volumeVoice(100, 0);
    }

    public void voiceSliderChangeStop()
    {
        // Voice is stopped and the volume recomputed before the mute check, so a muted channel
        // ends at 0 and an unmuted one replays the character's test voice at the new level.
        SingletonMonoBehaviour<SoundPlayer>.instance.stopVoice();
        voiceSliderChange();
        if (localOption.muteVoice)
        {
            SingletonMonoBehaviour<SoundPlayer>.instance.baseVolumeVoice(0);//ボイスが0のままならボイスっぽい音は消す。
        }
        else
        {
            //ボリューム調節中
            switch (charaNo)
            {
                case 1:
                    SingletonMonoBehaviour<SoundPlayer>.instance.playVoice(KotodamaCommon.VoiceFileName(mGeneral.testVoice1));
                    break;
                case 2:
                    SingletonMonoBehaviour<SoundPlayer>.instance.playVoice(KotodamaCommon.VoiceFileName(mGeneral.testVoice2));
                    break;
                case 3:
                    SingletonMonoBehaviour<SoundPlayer>.instance.playVoice(KotodamaCommon.VoiceFileName(mGeneral.testVoice3));
                    break;
            }

        }
    }

    /// <summary>
    /// テキストスピードおそくする
    /// </summary>
    public void ChangeSlowTextSpeed()
    {
        // The three Change*TextSpeed methods differ only in which button lights up and which
        // preset is stored; the pressed button's nowSwitch is cleared after lighting it.
        slowButton.ChangeActive(true);//ボタんの画像ライトオン
        normalButton.ChangeActive(false);
        fastButton.ChangeActive(false);
        slowButton.nowSwitch = false;

        // For example, MinTextSpeed 25 gives OptionTestMessage a delay of (100 − 25) / 1000 =
        // 0.075 s per character, and the sample text restarts from empty.
        localOption.TextSpeed = MinTextSpeed;
        textMessage.SetTextSpeed( localOption.TextSpeed );//文字列表示速度セット
        textMessage.SetTextMessage(charaNo);
        // The current voice is cut before the character's test voice plays, so repeated presses
        // restart it, and a charaNo outside 1 to 3 plays none.
        SingletonMonoBehaviour<SoundPlayer>.instance.stopVoice();
        switch (charaNo)
        {
            case 1:
                SingletonMonoBehaviour<SoundPlayer>.instance.playVoice(KotodamaCommon.VoiceFileName(mGeneral.testVoice1));
                break;
            case 2:
                Debug.Log(KotodamaCommon.VoiceFileName(mGeneral.testVoice2));
                SingletonMonoBehaviour<SoundPlayer>.instance.playVoice(KotodamaCommon.VoiceFileName(mGeneral.testVoice2));
                break;
            case 3:
                SingletonMonoBehaviour<SoundPlayer>.instance.playVoice(KotodamaCommon.VoiceFileName(mGeneral.testVoice3));
                break;
        }
    }

    /// <summary>
    /// テキストスピードふつうにする
    /// </summary>
    public void ChangeNormalTextSpeed()
    {
        slowButton.ChangeActive(false);
        normalButton.ChangeActive(true);//ボタんの画像ライトオン
        fastButton.ChangeActive(false);
        normalButton.nowSwitch = false;

        // Preset 50 gives a delay of 0.05 s per character.
        localOption.TextSpeed = NormalTextSpeed;
        textMessage.SetTextSpeed(localOption.TextSpeed);//文字列表示速度セット
        textMessage.SetTextMessage(charaNo);
        SingletonMonoBehaviour<SoundPlayer>.instance.stopVoice();
        switch (charaNo)
        {
            case 1:
                SingletonMonoBehaviour<SoundPlayer>.instance.playVoice(KotodamaCommon.VoiceFileName(mGeneral.testVoice1));
                break;
            case 2:
                Debug.Log(KotodamaCommon.VoiceFileName(mGeneral.testVoice2));
                SingletonMonoBehaviour<SoundPlayer>.instance.playVoice(KotodamaCommon.VoiceFileName(mGeneral.testVoice2));
                break;
            case 3:
                SingletonMonoBehaviour<SoundPlayer>.instance.playVoice(KotodamaCommon.VoiceFileName(mGeneral.testVoice3));
                break;
        }
    }

    /// <summary>
    /// テキストスピードはやくする
    /// </summary>
    public void ChangeFastTextSpeed()
    {
        slowButton.ChangeActive(false);
        normalButton.ChangeActive(false);
        fastButton.ChangeActive(true);//ボタんの画像ライトオン
        fastButton.nowSwitch = false;

        // Preset 75 gives 0.025 s per character; a preset of 100 or more makes OptionTestMessage
        // show the whole text at once.
        localOption.TextSpeed = MaxTextSpeed;
        textMessage.SetTextSpeed(localOption.TextSpeed);//文字列表示速度セット
        textMessage.SetTextMessage(charaNo);
        SingletonMonoBehaviour<SoundPlayer>.instance.stopVoice();
        switch (charaNo)
        {
            case 1:
                SingletonMonoBehaviour<SoundPlayer>.instance.playVoice(KotodamaCommon.VoiceFileName(mGeneral.testVoice1));
                break;
            case 2:
                Debug.Log(KotodamaCommon.VoiceFileName(mGeneral.testVoice2));
                SingletonMonoBehaviour<SoundPlayer>.instance.playVoice(KotodamaCommon.VoiceFileName(mGeneral.testVoice2));
                break;
            case 3:
                SingletonMonoBehaviour<SoundPlayer>.instance.playVoice(KotodamaCommon.VoiceFileName(mGeneral.testVoice3));
                break;
        }
    }
    #endregion

    /// <summary>
    /// Confirmation window for restoring default volumes; while it is open, IsActive is true.
    /// </summary>
    public SystemWindowController ststemWindowCtrl;

    /// <summary>
    /// 初期ボリュームに戻すか確認するシステムウィンドウを表示
    /// </summary>
    public void SystemWindowOpen()
    {
        // Four texts are fetched from AllCsvList under one id with indexes 1 to 4, and
        // DefaultVolume is passed as the callback that receives the window's int result.
        ststemWindowCtrl.SystemWindowOpen(SingletonMonoBehaviour<AllCsvList>.instance.GetText(50363010, 1),
                                          SingletonMonoBehaviour<AllCsvList>.instance.GetText(50363010, 2),
                                                   SingletonMonoBehaviour<AllCsvList>.instance.GetText(50363010, 3),
                                              SingletonMonoBehaviour<AllCsvList>.instance.GetText(50363010, 4),
                                             DefaultVolume);
    }
}
