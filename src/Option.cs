/*
 * Holds the player's text speed, four volumes and four mute flags in an OptionParam. The
 * constructor loads that OptionParam from an encrypted file, and only SaveFile writes it back.
 * When no file exists, defaults come from the general settings master. Properties read the param
 * directly and write through SetParam, which has an int overload for speed and volumes and a bool
 * overload for mutes. Changing a value here does not alter playback; OptionSet pushes the values
 * to the sound player.
 */
using UnityEngine;

public class Option
{
    /// <summary>
    /// The first five members go through the int SetParam and the four mutes through the bool one.
    /// </summary>
    public enum OptionParametor
    {
        TextSpeed,
        SE_Volume,
        BGM_Volume,
        ENV_Volume,
        VOICE_Volume,

        muteBGM,
        muteSE,
        muteENV,
        muteVOICE,
    };



    public OptionParam optionParam;

    public Option()
    {
        LoadFile();
    }

    /// <summary>
    /// Reads the general settings master on each access, so the defaults follow whichever master is
    /// currently loaded.
    /// </summary>
    public m_GeneralSetting mGeneral
    {
        get
        {
            return KotodamaDataManager.m_general;
        }
    }

    public int TextSpeed
    {
        get { return optionParam.TextSpeed; }
        set { SetParam(OptionParametor.TextSpeed, value); }
    }

    public int SE_Volume
    {
        get { return optionParam.SE_Volume; }
        set { SetParam(OptionParametor.SE_Volume, value); }
    }

    public int BGM_Volume
    {
        get { return optionParam.BGM_Volume; }
        set { SetParam(OptionParametor.BGM_Volume, value); }
    }

    public int ENV_Volume
    {
        get { return optionParam.ENV_Volume; }
        set { SetParam(OptionParametor.ENV_Volume, value); }
    }

    public int VOICE_Volume
    {
        get { return optionParam.VOICE_Volume; }
        set { SetParam(OptionParametor.VOICE_Volume, value); }
    }

    public bool muteBGM
    {
        get { return optionParam.muteBGM; }
        set { SetParam(OptionParametor.muteBGM, value); }
    }

    public bool muteSE
    {
        get { return optionParam.muteSE; }
        set { SetParam(OptionParametor.muteSE, value); }
    }

    public bool muteEnv
    {
        get { return optionParam.muteEnv; }
        set { SetParam(OptionParametor.muteENV, value); }
    }

    public bool muteVoice
    {
        get { return optionParam.muteVoice; }
        set { SetParam(OptionParametor.muteVOICE, value); }
    }

    public void SetParam(OptionParametor _param, int _value)
    {
        switch (_param)
        {
            // Mute parameters passed to this overload match no case and change nothing; the bool
            // overload likewise ignores the int parameters.
            case OptionParametor.TextSpeed:
                optionParam.TextSpeed = _value;
                break;

            case OptionParametor.SE_Volume:
                optionParam.SE_Volume = _value;
                break;

            case OptionParametor.BGM_Volume:
                optionParam.BGM_Volume = _value;
                break;

            case OptionParametor.ENV_Volume:
                optionParam.ENV_Volume = _value;
                break;

            case OptionParametor.VOICE_Volume:
                optionParam.VOICE_Volume = _value;
                break;
        }
    }

    public void SetParam(OptionParametor _param, bool _value)
    {
        switch (_param)
        {
            case OptionParametor.muteBGM:
                optionParam.muteBGM = _value;
                break;

            case OptionParametor.muteSE:
                optionParam.muteSE = _value;
                break;

            case OptionParametor.muteENV:
                optionParam.muteEnv = _value;
                break;

            case OptionParametor.muteVOICE:
                optionParam.muteVoice = _value;
                break;
        }
    }

    private void LoadFile()
    {
        optionParam = KotodamaFileManager.readEncFile<OptionParam>("data", KotodamaFilePath.OPTION);
        // A null read is treated as a first launch and filled with defaults.
        if (optionParam == null)
        {
            optionParam = new OptionParam();
            optionParam.TextSpeed = mGeneral.textSpeedMedium;//メディアム相当
            // Each default volume is the base scaled by the max as a percentage and truncated.
            // Base 80 with max 50 gives 40, and base 75 with max 33 gives 24 (24.75 truncated).
            optionParam.SE_Volume = (int)(mGeneral.seVolBase * (mGeneral.seVolMax / 100f));
            optionParam.BGM_Volume = (int)(mGeneral.bgmVolBase * (mGeneral.bgmVolMax / 100f));
            optionParam.ENV_Volume = (int)(mGeneral.envVolBase * (mGeneral.envVolMax / 100f));
            optionParam.VOICE_Volume = (int)(mGeneral.voiceVolBase * (mGeneral.voiceVolMax / 100f));
            optionParam.muteBGM = false;
            optionParam.muteSE = false;
            optionParam.muteEnv = false;
            optionParam.muteVoice = false;
        }

        Debug.Log("現在のテキストスピード = " + optionParam.TextSpeed);
        Debug.Log("現在のSEボリューム値 = " + optionParam.SE_Volume);
        Debug.Log("現在のBGMボリューム値 = " + optionParam.BGM_Volume);
        Debug.Log("現在の環境音ボリューム値 = " + optionParam.ENV_Volume);
        Debug.Log("現在のボイスボリューム値 = " + optionParam.VOICE_Volume);
    }

    public void SaveFile()
    {
        // Call this after editing values, or they are lost when a new Option is constructed.
        KotodamaFileManager.writeEncFile(optionParam, "data", KotodamaFilePath.OPTION);
    }
}
