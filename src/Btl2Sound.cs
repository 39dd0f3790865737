/*
 * Chooses the battle music from whose serve it is and from that side's burst state. It also counts
 * down a fade timer and plays a looping score sound while any registered ParamChange is active.
 * Init must run first, because btl2Gobj and btl2Sys are read through btl2Main. Btl2Main holds its
 * FieldCheck step until IsActiveFade turns false.
 */
using System.Collections.Generic;
using UnityEngine;
using Kotodama;

public class Btl2Sound : MonoBehaviour 

{
	
	// 再生するBGMのリスト
	public enum BGMList
	{
		None = 0,
		MyTurn ,
		MyBurst,
		EnemyTurn,
		EnemyBurst
	}

	Btl2Main btl2Main;
	
	Btl2GameObject btl2Gobj{
		get {return btl2Main.btl2Gobj;}
	}
	
	Btl2System btl2Sys{
		get {return btl2Main.btl2Sys;}
	}
	
	bool IsMyServe{
		get {return btl2Sys.IsMyServe;}
	}
	
	
	


	public BGMList nowPlayBGM;
	
	bool isInit = false;
	
	// 音量調整に使う
	float fadeWait = 0;
	
	bool isFadeOut = false;
	
	public KotodamaSound.BgmList defautBgmSet;

	public bool IsActiveFade {
		get {return(fadeWait > 0 ? true : false);}
	}
	
	/// <summary>
	/// Runs only once. A non-None bgm_set, such as the BGM0018 track passed in single mode, makes
	/// PlayBGM play that track every time instead of choosing by turn.
	/// </summary>
	public void Init(Btl2Main btl2_main,KotodamaSound.BgmList bgm_set = KotodamaSound.BgmList.None)
	{
		if(isInit) return;
		btl2Main = btl2_main;
		defautBgmSet = bgm_set;
		isInit = true;
		KotodamaSound.CacheSELoop(KotodamaSound.SeLoopList.BtlScoreChange);
		KotodamaSound.CacheVoice(KotodamaSound.VoiceList.Battle022);
		KotodamaSound.CacheVoice(KotodamaSound.VoiceList.Battle023);
		KotodamaSound.CacheVoice(KotodamaSound.VoiceList.Battle024);
	}
	
	void Start()
	{
		
	}
	
	void Update () 
	{
		if(fadeWait > 0){
			// Decreases by elapsed seconds, so the wait passed to SetFadeOut or SetFadeIn is
			// counted in seconds.
			fadeWait -= Time.deltaTime;
		}
		UpdateScoreSE();
	}
	

	void SetFadeOut(int vol,float frame)
	{
		isFadeOut = true;
		fadeWait = frame;
		SingletonMonoBehaviour<SoundPlayer>.instance.volumeBGM(vol,fadeWait);
	}
	
	void SetFadeIn(int vol,float frame)
	{
		// A fade-in acts only after a fade-out. For example, calling FadeInBGM with no earlier
		// FadeOutBGM leaves the volume and the timer unchanged.
		if(!isFadeOut) return;
		isFadeOut = false;
		fadeWait = frame;
		SingletonMonoBehaviour<SoundPlayer>.instance.volumeBGM(vol,fadeWait);
	}
	
	public void FadeOutBGM()
	{
		SetFadeOut(0,1.5f);
	}
	
	public void FadeInBGM()
	{	
		SetFadeIn(100,0.5f);
	}
	
	public void FadeOutHalfBGM()
	{
		// Lowers the BGM volume to 33 over 0.25, which also becomes the fade wait.
		SetFadeOut(33,0.25f);
	}
	
	public void FadeInHalfBGM()
	{	
		SetFadeIn(100,0.25f);
	}
	
	public void StopBGM()
	{
		KotodamaSound.StopBGM();
		// Resetting to None means the next ChangePlayBGM starts a track again, even if it is the
		// same one as before.
		nowPlayBGM = BGMList.None;
	}
	
	
	public void PlayBGM(BGMList list)
	{
		if(defautBgmSet != KotodamaSound.BgmList.None){
			KotodamaSound.PlayBGM(defautBgmSet);
			return;
		}
		
		// Returns early when the requested track is already playing, so calling this every rally
		// pass does not restart the music.
		if(nowPlayBGM == list){
			return;
		}
		
		nowPlayBGM = list;
		
		switch(nowPlayBGM)
		{
		case BGMList.MyTurn:
		  	KotodamaSound.PlayBGM(KotodamaSound.BgmList.BGM0009);
			break;
		case BGMList.MyBurst:
			KotodamaSound.PlayBGM(KotodamaSound.BgmList.BGM0011);
			break;
		case BGMList.EnemyTurn:
			KotodamaSound.PlayBGM(KotodamaSound.BgmList.BGM0010);
			break;
		case BGMList.EnemyBurst:
			KotodamaSound.PlayBGM(KotodamaSound.BgmList.BGM0012);
			break;
	 	}
		 
	}
	
	public void ChangePlayBGM()
	{
		if(btl2Sys.IsMyServe){
			if(btl2Gobj.uiStatusUser.IsBurst){
				PlayBGM(BGMList.MyBurst);
			}
			else{
				PlayBGM(BGMList.MyTurn);
			}
		}
		else{
			if(btl2Gobj.uiStatusEnemy.IsBurst){
				PlayBGM(BGMList.EnemyBurst);
			}
			else{
				PlayBGM(BGMList.EnemyTurn);
			}
		}
	}
	
	
	bool SELoop;
	List<ParamChange> scoreParamList = new List<ParamChange>();
	
	public void ScoreCounterSet(ParamChange prm)
	{
		scoreParamList.Add(prm);
	}
	
	void UpdateScoreSE()
	{
		bool loopFlag = false;
		// Every registered ParamChange is checked each frame, and entries stay in the list once
		// added.
		foreach(ParamChange prm in scoreParamList)
		{
			if(prm.IsActive)
			{
				loopFlag = true;
				break;
			}
		}
		// The loop is started or stopped only when the active state changes, so it is never
		// restarted on every frame.
		if(SELoop == loopFlag) return;
		SELoop = loopFlag;
		
		if(SELoop){
			// ここから再生
			KotodamaSound.PlaySELoop(KotodamaSound.SeLoopList.BtlScoreChange);
		}
		else{
			// ここからSTOP
			KotodamaSound.StopSELoop();
		}
		
	}
	
}
