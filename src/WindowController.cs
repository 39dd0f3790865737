/*
 * Runs a window's open and close animation through an Animator and tracks the state sequence None,
 * OpenPlay, Open, ClosePlay, Close, None. Open and Close set the animator bool, set the play state
 * and play a sound effect. Each frame, UpdateWindowController moves on from a play state once the
 * animation stops, and fires WindowStateChange once per change. Init attaches Close to the click
 * event of every close button.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WindowController : AnimatorPlayController {

	const string OPEN_BOOL = "Open_bool";
	const string BUTTON_NUM = "ButtonVisible_int";

	public enum WindowState : int{
		None,
		OpenPlay,
		Open,
		ClosePlay,
		Close,
	}
	public WindowState windowState = WindowState.None;
	private WindowState oldState;
	/// <summary>
	/// True only during the frame in which windowState changed.
	/// </summary>
	public bool WindowStateChangeTrg = false;
	public Action<WindowState> WindowStateChange = null;

	public KotodamaSound.SeList OpenSE = KotodamaSound.SeList.Select;
	public KotodamaSound.SeList CloseSE= KotodamaSound.SeList.Ok;


	public enum WindowMode : int{
		None = 0 ,
		Single ,
		Double ,
		Triple ,
	}
	public WindowMode mode = WindowMode.Single;

	public UIButton closeButton = null;
	public List<UIButton> closeButtonList = new List<UIButton>();
	private bool isInitWindowController = false;

	protected void InitWindowController()
	{
		if(isInitWindowController)
		{
			return;
		}
		isInitWindowController = true;
		InitAnimatorPlayController();

		// Adds the single closeButton to the list only if it is not already there, so Close is not
		// registered twice.
		if (closeButton && !closeButtonList.Contains (closeButton))
		{
			closeButtonList.Add (closeButton);
		}
		foreach (UIButton button in closeButtonList)
		{
			EventDelegate.Add(button.onClick, this.Close);
		}
	}


	protected void UpdateWindowController()
	{
		UpdateAnimatorPlayController();

		if (windowState == WindowState.OpenPlay && !IsActive )
		{
			windowState = WindowState.Open;
		}
		if (windowState == WindowState.ClosePlay && !IsActive )
		{
			windowState = WindowState.Close;
		}
		// Close returns to None once the base controller's IsWaitCheck is true.
		if (windowState == WindowState.Close && IsWaitCheck)
		{
			windowState = WindowState.None;
		}
		WindowStateChangeTrg = false;
		if (oldState != windowState ){
			oldState = windowState;
			WindowStateChangeTrg = true;
			if(WindowStateChange != null ){
				WindowStateChange(windowState);
			}
		}
	}

	void Awake() {
		InitWindowController ();
	}

	// Update is called once per frame
	void Update () {

		UpdateWindowController ();
	}

	/// <summary>
	/// Sets the animator's button-count integer (1, 2 or 3 from OpenSingle, OpenDouble or
	/// OpenTriple) before opening.
	/// </summary>
	private void Open(int num)
	{
		SetInteger(BUTTON_NUM, num);
		Open();
	}

	public void Open()
	{
		SetBool(OPEN_BOOL, true);
		windowState = WindowState.OpenPlay;

		KotodamaSound.PlaySE ( OpenSE );
	}

	public virtual void Close()
	{
		SetBool(OPEN_BOOL, false);
		windowState = WindowState.ClosePlay;

		KotodamaSound.PlaySE ( CloseSE );
	}


	public void OpenSingle()
	{
		Open(1);
	}
	public void OpenDouble()
	{
		Open(2);
	}
	public void OpenTriple()
	{
		Open(3);
	}
}
