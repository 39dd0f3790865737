/*
 * Connects option data edited in the UI panel to the running game. ChangeGameOptionParam swaps the
 * param object held by GameMain's option, and SetOptionParam then applies its four volumes to the
 * SoundPlayer singleton.
 */
using UnityEngine;

// UIパネルのOption用データとの中継用

public class OptionSet {

    public static m_GeneralSetting mGeneral
    {
        get
        {
            return KotodamaDataManager.m_general;
        }
    }

    public static void ChangeGameOptionParam(OptionParam _option)
    {
        GameMain.instance.option.optionParam = _option;
        SetOptionParam(GameMain.instance.option.optionParam);
    }

    public static void SetOptionParam(OptionParam _option)
    {
        // A muted channel gets volume 0, but its stored volume is kept, so unmuting restores it.
        SingletonMonoBehaviour<SoundPlayer>.instance.baseVolumeBGM(!_option.muteBGM ? _option.BGM_Volume : 0);
        SingletonMonoBehaviour<SoundPlayer>.instance.baseVolumeSE(!_option.muteSE ? _option.SE_Volume : 0);
        SingletonMonoBehaviour<SoundPlayer>.instance.baseVolumeEnv(!_option.muteEnv ? _option.ENV_Volume : 0);
        SingletonMonoBehaviour<SoundPlayer>.instance.baseVolumeVoice(!_option.muteVoice ? _option.VOICE_Volume : 0);

    }
}

public class OptionParam
{
    /// <summary>
    /// A new instance starts with every field at 0 or false, so Option.LoadFile fills each field
    /// when creating defaults.
    /// </summary>
    public int TextSpeed;

    public int SE_Volume;
    public int BGM_Volume;
    public int ENV_Volume;
    public int VOICE_Volume;

    public bool muteBGM;
    public bool muteSE;
    public bool muteEnv;
    public bool muteVoice;
}
