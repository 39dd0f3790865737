/*
 * Two-state switch built from child objects named "On" and "Off", each holding a UIButton; only
 * the one for the current state is active, and clicking it flips to the other state. User clicks
 * play a sound and report the new state to the registered action, while ChangeActive alone only
 * changes the display.
 */
using System;
using UnityEngine;

/// <summary>
/// UI button on off.
/// OnかOffを切り替えるスイッチ
// 初期状態は変更可能
// 状態のみ変更可能
/// </summary>
public class UIButtonOnOff : MonoBehaviour 
{
	private Action<bool> OnOffAction;
	/// <summary>
	/// Set by any ChangeActive call, so a state given before Awake (e.g. via SetAction with
	/// init_flag) is not overwritten by defaultSwitch.
	/// </summary>
	private bool IsDefaultOverWrite;
	public KotodamaSound.SeList ButtonSE = KotodamaSound.SeList.Select;

	public bool defaultSwitch = true;
	public bool nowSwitch = true;

	public void SetAction( Action<bool> onoff_del ) 
	{
		OnOffAction = onoff_del;
	}
	public void SetAction( Action<bool> onoff_del,bool init_flag) 
	{
		OnOffAction = onoff_del;
		ChangeActive( init_flag );
	}


	public bool IsOnActive {
		get { return nowSwitch; }
	}

	private UIButton _onBtn;
	private UIButton OnBtn { 
		get {
			// Found lazily on first use; the click handler is added only when this lookup runs.
			if( _onBtn == null ) {
				_onBtn = transform.FindChild("On").GetComponent<UIButton>();
				EventDelegate.Add (_onBtn.onClick, new EventDelegate.Callback (SwitchOffActive));
			}
			return _onBtn;
		}
	}
	private UIButton _offBtn;
	private UIButton OffBtn { 
		get {
			if( _offBtn == null ) {
				_offBtn = transform.FindChild("Off").GetComponent<UIButton>();
				EventDelegate.Add (_offBtn.onClick, new EventDelegate.Callback (SwitchOnActive));
			}
			return _offBtn;
		}
	}


	void Awake() 
	{
		if (!IsDefaultOverWrite) {
			//デフォルトの制御
			ChangeActive( defaultSwitch );
		}
	}

	/// <summary>
	/// 使用可能設定
	/// </summary>
	public bool isEnabled
	{
		get {
			return OnBtn.isEnabled;
		}
		// Enables or disables both halves together; the getter reads only the On half.
		set { 
			OnBtn.isEnabled = value;
			OffBtn.isEnabled = value;
		}
	}

	/// <summary>
	/// On有効にする
	/// </summary>
	public void SwitchOnActive() 
	{
		ChangeActiveAction ( true );
	}

	public void SwitchOffActive() 
	{
		ChangeActiveAction ( false );

	}

	/// <summary>
	/// それぞれの処理から、ActiveChange呼び出し後
	/// </summary>
	/// <param name="on_active">If set to <c>true</c> on active.</param>
	private void ChangeActiveAction( bool on_active ) {
		// Sound first, then the state change, so the action receives the already-updated
		// nowSwitch.
		KotodamaSound.PlaySE ( ButtonSE );
		ChangeActive ( on_active );

		if (OnOffAction != null) OnOffAction( nowSwitch );
	}
	/// <summary>
	/// 状態変更
	/// </summary>
	public void ChangeActive( bool on_active ) 
	{
		IsDefaultOverWrite = true;
		nowSwitch = on_active;
		OnBtn.gameObject.SetActive (nowSwitch);
		OffBtn.gameObject.SetActive (!nowSwitch);
	}
}
