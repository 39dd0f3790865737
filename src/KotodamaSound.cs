/*
 * Maps list numbers and names to sound resource names via KotodamaCommon and plays them on the
 * SoundPlayer singleton. The static methods only build names and forward calls. The component
 * itself keeps one persistent instance, and Init applies the saved option volumes. Voice names
 * depend on the character number current at the time of the call.
 */
using UnityEngine;
using System;
using Kotodama;

/// <summary>
/// ゲームの音: 一覧の番号からリソース名を作り SoundPlayer で鳴らす (何が鳴っているかは SoundPlayer の系統が持つ)
/// </summary>
public class KotodamaSound : SingletonMonoBehaviour<KotodamaSound>
{
	/// <summary>番号 = SE/seNNNN</summary>
	public enum SeList
	{
		/// <summary>
		/// None is 0, so Ok is SE number 1 and each later entry is one more.
		/// </summary>
		None,
		Ok,
		FixOk,
		Select,
		Cancel,
		Error,
		LevelUp,
		PrizeGet,
		BtlStart,
		BtlAppealStart,
		BtlTurnChange,
		BtlPlayGood,
		BtlPlayBad,
		BtlStateGood,
		BtlStateClear,
		BtlBurstMax,
		BtlWin,
		BtlLost,
	}

	/// <summary>番号 = BGM/BGMNNNN_Loop</summary>
	public enum BgmList
	{
		/// <summary>
		/// Explicit values with gaps. The int value is the number passed to BgmFileName, for
		/// example BGM0004 = 4.
		/// </summary>
		None = 0,
		BGM0001 = 1,
		BGM0004 = 4,
		BGM0005 = 5,
		BGM0006 = 6,
		BGM0007 = 7,
		BGM0008 = 8,
		BGM0009 = 9,
		BGM0010 = 10,
		BGM0011 = 11,
		BGM0012 = 12,
		BGM0014 = 14,
		BGM0018 = 18,
		BGM0025 = 25,
	}

	/// <summary>番号 = SELoop/seNNNN_Loop</summary>
	public enum SeLoopList
	{
		BtlScoreChange = 1,
	}

	/// <summary>名前 = 今の声優のボイス Voice/CHnn/名前</summary>
	public enum VoiceList
	{
		/// <summary>
		/// Entries are used by their name, not their value, so renaming one changes the file
		/// requested.
		/// </summary>
		Scene012,
		Scene013,
		Scene016,
		Scene020,
		Battle021,
		Battle022,
		Battle023,
		Battle024,
		Battle026,
		Battle027,
		BattleTutorialClear,
		BattleTutorialFailure,
		LevelUp,
	}

	/// <summary>ダッキング中の BGM 音量</summary>
	const int DUCKING_VOL = 30;

	static SoundPlayer player { get { return SingletonMonoBehaviour<SoundPlayer>.instance; } }

	void Awake()
	{
		// A second instance destroys itself, so only the first survives scene loads.
		if (this != instance) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>保存されたオプションの音量を反映する (マスタ読み込み後)</summary>
	public void Init()
	{
		OptionSet.SetOptionParam(GameMain.instance.option.optionParam);
	}

	static string VoiceName(VoiceList voice)
	{
		// The format pads the character number to two digits and appends the enum name. For
		// example, character 3 and Battle021 give "CH03/Battle021".
		return KotodamaCommon.VoiceFileName(String.Format("CH{0:00}/{1}", KotodamaCommon.NowCharaNo, voice));
	}

	/// <summary>番号のボイス (テキスト表の朗読番号など)</summary>
	public static string VoiceFilename(int id)
	{
		// Pads the id to five digits, for example 42 gives "voice00042".
		return KotodamaCommon.VoiceFileName("voice" + String.Format("{0:00000}", id));
	}

	/// <summary>同じ BGM が鳴っていればそのまま</summary>
	public static void PlayBGM(BgmList bgm)
	{
		if (bgm == BgmList.None) {
			StopBGM();
			return;
		}
		string file = KotodamaCommon.BgmFileName((int)bgm);
		// Compares file names, so asking for the BGM already playing does not restart it.
		if (player.bgm.file == file) return;
		player.playBGMIntroLoop(file);
	}

	public static void StopBGM() { player.stopBGM(); }

	public static void PlaySE(SeList se)
	{
		if (se == SeList.None) return;
		player.playSE(KotodamaCommon.SeFileName((int)se));
	}

	/// <summary>鳴っている間 BGM を下げる</summary>
	public static void PlaySEDucking(SeList se)
	{
		// Passes DUCKING_VOL to SoundPlayer as the lowered BGM volume.
		player.playSEDuckingBGM(KotodamaCommon.SeFileName((int)se), DUCKING_VOL);
	}

	/// <summary>直前に鳴らした SE を止める</summary>
	public static void CancelSE() { player.stopSE(); }

	public static void PlaySELoop(SeLoopList se) { player.playSELoop(KotodamaCommon.SeLoopFileName((int)se)); }
	public static void StopSELoop() { player.stopSELoop(); }

	public static void CacheSELoop(SeLoopList se)
	{
		// Requests an asynchronous load of the same name PlaySELoop uses, so the loop can be
		// loaded before it is played.
		SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceRequestAsync(KotodamaCommon.SeLoopFileName((int)se));
	}

	public static void PlayVoice(VoiceList voice) { player.playVoice(VoiceName(voice)); }

	/// <summary>鳴っている間 BGM を下げる</summary>
	public static void PlayVoiceDucking(VoiceList voice) { player.playVoiceDuckingBGM(VoiceName(voice), DUCKING_VOL); }

	public static void CacheVoice(VoiceList voice)
	{
		// Builds the name with the current character number, so a later character change makes
		// PlayVoice ask for a different file.
		SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceRequestAsync(VoiceName(voice));
	}
}
