/*
 * A window that shows the chosen guest's name and card and sends a friend offer when the button is
 * pressed; the end action runs once the window has fully closed.
 */
using UnityEngine;
using System;
using Kotodama;

/// <summary>
/// ゲストに選んだ相手へのフレンド申請を勧める窓。相手は GetEnemyData で取った相手（getEnemy&lt;u_User&gt;）
/// </summary>
public class FriendRequestWindow : WindowController
{
	public CardYard cardYard;
	public UiLabelTextId nameLabel;
	public UIButton requestButton;

	private SystemWindowController systemWindow;
	private Action endAction;
	private bool isInit;

	//  開いてから閉じ終わるまで
	public bool IsOpen { get { return windowState != WindowState.None; } }

	public void SetRequest(SystemWindowController system_window, Action end_action, Card card)
	{
		systemWindow = system_window;
		endAction = end_action;
		if (!isInit)
		{
			// The handlers are registered only once; the close handler reads the endAction field,
			// so the action from the latest SetRequest is the one called.
			isInit = true;
			EventDelegate.Add(requestButton.onClick, RequestClick);
			WindowStateChange += (state) => { if (state == WindowState.None) endAction(); };
		}
		cardYard.Init(card);
		nameLabel.SetLabelText(KotodamaDataManager.getEnemy<u_User>()[0].name);
	}

	void RequestClick()
	{
		if (systemWindow.IsActive) return;
		KotodamaHttpAccessor.friend_Offer(KotodamaDataManager.getEnemy<u_User>()[0].id, OnFinishfriend_Offer);
	}

	int OnFinishfriend_Offer(HttpRecvData_friend_Offer recvData)
	{
		// The window closes whatever the response code.
		Close();
		return 0;
	}
}
