/*
 * Base for animator-driven panels. StartSceneChild and EndSceneChild set Scene_bool and enter
 * OpenPlay or ClosePlay, and UpdateSceneChild moves on to Scene or NonScene once the animation
 * stops. scChangeTrg lets derived code react in the update right after each transition.
 */
using UnityEngine;
using System;

/// <summary>
/// 画面の中の一区画 (パネル)。アニメーターで開閉し、状態は NonScene → OpenPlay → Scene → ClosePlay → NonScene。
/// 派生クラスは Awake で InitSceneChildControll、Update で UpdateSceneChild を呼ぶ
/// </summary>
public class SceneChildControll : AnimatorPlayController
{
	public enum SceneChildState
	{
		NonScene,
		OpenPlay,
		Scene,
		ClosePlay,
	}

	const string SCENE_BOOL = "Scene_bool";

	public SceneChildState scState = SceneChildState.NonScene;
	/// <summary>状態が変わったフレームだけ true</summary>
	public bool scChangeTrg;
	/// <summary>終了ボタンで呼ぶ</summary>
	public Action endBtnAction;
	public UIButton endButton;

	private SceneChildState oldState = SceneChildState.NonScene;
	private bool isInitSceneChild;

	/// <summary>開閉中か、開いていて演出中か</summary>
	public bool IsSceneChildActive2
	{
		// True while opening or closing, and while open only when the animator is still playing.
		get { return scState != SceneChildState.NonScene && (scState != SceneChildState.Scene || IsActive); }
	}

	protected void InitSceneChildControll()
	{
		// The guard makes repeated calls harmless, so the end button handler is added only once.
		if (isInitSceneChild) return;
		isInitSceneChild = true;
		InitAnimatorPlayController();
		EventDelegate.Add(endButton.onClick, EndButtonClick);
	}

	protected void UpdateSceneChild()
	{
		UpdateAnimatorPlayController();
		// 変わった状態を1フレーム見せてから、演出が終わっていれば次へ
		scChangeTrg = (oldState != scState);
		oldState = scState;
		if (scChangeTrg || IsActive) return;
		if (scState == SceneChildState.OpenPlay) scState = SceneChildState.Scene;
		if (scState == SceneChildState.ClosePlay) scState = SceneChildState.NonScene;
	}

	void Awake()
	{
		InitSceneChildControll();
	}

	void Update()
	{
		UpdateSceneChild();
	}

	void EndButtonClick()
	{
		if (endBtnAction != null) endBtnAction();
	}

	public virtual void StartSceneChild()
	{
		SetBool(SCENE_BOOL, true);
		scState = SceneChildState.OpenPlay;
	}

	public virtual void EndSceneChild()
	{
		SetBool(SCENE_BOOL, false);
		scState = SceneChildState.ClosePlay;
	}
}
