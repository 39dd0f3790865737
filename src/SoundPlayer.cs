/*
 * Awake keeps only the first SoundPlayer and gives each channel its own AudioSource. Play starts
 * an asynchronous load and plays the clip when it arrives, and Stop cancels. Update fades each
 * channel's vol toward targetVol and writes the product of the volumes to its source every frame.
 * A ducking request lowers the BGM until the ducking channel is neither loading nor playing.
 */
using UnityEngine;

/// <summary>
/// 音の再生 (常駐)。BGM・SE・SEループ・環境音・ボイスの系統ごとに AudioSource を1つ持ち、
/// 音量 = 基本音量 (オプション) × フェード音量 (× ボイス再生中の BGM ダッキング)。音量は 0..100
/// </summary>
public class SoundPlayer : SingletonMonoBehaviour<SoundPlayer>
{
	/// <summary>一系統: 再生中のファイル名と音量</summary>
	public class Channel
	{
		public AudioSource source;
		public string file;
		/// <summary>読み込み待ち</summary>
		public bool loading;
		public float baseVol = 1f, vol = 1f, targetVol = 1f, fadeSpeed;
	}

	public Channel bgm, se, seLoop, env, voice;
	/// <summary>ボイス・SE 再生中の BGM の音量 (1 でダッキングなし)</summary>
	private float duckVol = 1f;
	private Channel duckBy;

	void Awake()
	{
		// instance finds the first loaded SoundPlayer; any other copy destroys itself before it
		// makes channels.
		if (this != instance) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		// BGM, looping SE and environment sound loop; one-shot SE and voice don't.
		bgm = NewChannel(true);
		se = NewChannel(false);
		seLoop = NewChannel(true);
		env = NewChannel(true);
		voice = NewChannel(false);
	}

	Channel NewChannel(bool loop)
	{
		Channel ch = new Channel();
		ch.source = gameObject.AddComponent<AudioSource>();
		ch.source.loop = loop;
		return ch;
	}

	public void Init() { }

	void Update()
	{
		// loading is checked so that ducking is not undone while the clip is still being loaded.
		if (duckBy != null && !duckBy.loading && !duckBy.source.isPlaying) {
			duckBy = null;
			duckVol = 1f;
		}
		foreach (Channel ch in new[] { bgm, se, seLoop, env, voice }) {
			float step = ch.fadeSpeed * Time.deltaTime;
			// vol moves by at most fadeSpeed × deltaTime each frame and snaps to the target once
			// it is within one step.
			ch.vol = (Mathf.Abs(ch.targetVol - ch.vol) <= step) ? ch.targetVol : ch.vol + Mathf.Sign(ch.targetVol - ch.vol) * step;
			ch.source.volume = ch.baseVol * ch.vol * (ch == bgm ? duckVol : 1f);
		}
	}

	/// <summary>読み込めたら再生 (その間に別の再生・停止があれば何もしない)</summary>
	void Play(Channel ch, string file)
	{
		ch.file = file;
		ch.loading = true;
		SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(file, (ResourceData rd) => {
			// A load that finishes after another Play or a Stop on the same channel is dropped,
			// because the file name no longer matches.
			if (ch.file != file) return;
			ch.loading = false;
			ch.source.clip = rd.obj as AudioClip;
			ch.source.Play();
		});
	}

	void Stop(Channel ch)
	{
		// Clearing file also drops any load that is still pending.
		ch.file = null;
		ch.loading = false;
		ch.source.Stop();
	}

	/// <summary>vol まで time 秒かけて変える</summary>
	void Volume(Channel ch, int vol, float time)
	{
		ch.targetVol = vol / 100f;
		// Example: going from 100 to 50 over 2 seconds gives a speed of 0.25 per second; a time of
		// 0 or less makes the next Update jump straight to the target.
		ch.fadeSpeed = (time > 0f) ? Mathf.Abs(ch.targetVol - ch.vol) / time : float.MaxValue;
	}

	void Ducking(Channel ch, int bgm_vol)
	{
		// Only one channel ducks at a time, and a later request replaces both the channel and the
		// level.
		duckBy = ch;
		duckVol = bgm_vol / 100f;
	}

	public bool IsActiveVoice { get { return voice.loading || voice.source.isPlaying; } }

	public void baseVolumeBGM(int vol) { bgm.baseVol = vol / 100f; }
	/// <summary>
	/// This one setting covers both the one-shot and the looping SE channels.
	/// </summary>
	public void baseVolumeSE(int vol) { se.baseVol = seLoop.baseVol = vol / 100f; }
	public void baseVolumeEnv(int vol) { env.baseVol = vol / 100f; }
	public void baseVolumeVoice(int vol) { voice.baseVol = vol / 100f; }

	public void volumeBGM(int vol, float time) { Volume(bgm, vol, time); }
	public void volumeSE(int vol, float time) { Volume(se, vol, time); Volume(seLoop, vol, time); }
	public void volumeEnv(int vol, float time) { Volume(env, vol, time); }
	public void volumeVoice(int vol, float time) { Volume(voice, vol, time); }

	/// <summary>BGM (ファイルはイントロ付きのループ)</summary>
	public void playBGMIntroLoop(string file) { Play(bgm, file); }
	public void stopBGM() { Stop(bgm); }
	public void playSE(string file) { Play(se, file); }
	public void stopSE() { Stop(se); }
	public void playSELoop(string file) { Play(seLoop, file); }
	public void stopSELoop() { Stop(seLoop); }
	public void playEnv(string file) { Play(env, file); }
	public void stopEnv() { Stop(env); }
	public void playVoice(string file) { Play(voice, file); }
	public void stopVoice() { Stop(voice); }

	/// <summary>ボイスを鳴らし、鳴っている間 BGM を bgm_vol に下げる</summary>
	public void playVoiceDuckingBGM(string file, int bgm_vol) { playVoice(file); Ducking(voice, bgm_vol); }
	/// <summary>SE を鳴らし、鳴っている間 BGM を bgm_vol に下げる</summary>
	public void playSEDuckingBGM(string file, int bgm_vol) { playSE(file); Ducking(se, bgm_vol); }
}
