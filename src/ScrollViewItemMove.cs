/*
 * Slides a scroll-view item in from a horizontal offset, holds it, and slides it back out, fading
 * the widget's alpha with the motion through a timer-mode ParamChange. Clicks are forwarded to one
 * selection callback, and a tutorial hook can block them. Awake caches the widget and drag
 * components, and SetInitPosition must run next to record the rest position, timing and offsets
 * before StartTarget or EndTarget is used. Update advances the ParamChange and moves StartMove to
 * Wait, or EndMove to None, once it stops. While it is idle, Update decays extra_add_x toward
 * zero.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(UIDragScrollView))]
[RequireComponent(typeof(UIWidget))]

public class ScrollViewItemMove : MonoBehaviour
{
	private ScrollViewItemControll svCtrl;
	public Func<GameObject,bool> selectDelegate;
	public Action<int> selectIntDelegate;
	public float extra_add_x;
	public Action tutorialExDelegate;

	public bool IsScroll{
		get{return uiDragScrView.enabled;}
		set{uiDragScrView.enabled = value;}
	} 

	public int MagicNumber{
		get;set;
	}

	private bool _isClickAction = true;
	public bool IsClickAction {
		get {
			return _isClickAction;
		}
		set {
			_isClickAction = value;
		}
	}

	/// <summary>
	/// The IsClickAction gate applies only while a tutorial delegate is set, and when it blocks,
	/// neither selection callback runs; selectDelegate wins over selectIntDelegate, so at most one
	/// fires.
	/// </summary>
	private void OnClick()
	{
		if (tutorialExDelegate != null) {
			if (IsClickAction == false) {
				return;
			}
			tutorialExDelegate ();
		}

		if (selectDelegate != null) {
			selectDelegate (gameObject);
		} else if (selectIntDelegate != null) {
			selectIntDelegate (MagicNumber);
		}
	}

	public bool IsOnPress{
		get;private set;
	}

	private void OnPress(bool isDown)
	{
		IsOnPress = isDown;
	}

	/// <summary>
	/// True only during StartMove and EndMove.
	/// </summary>
	public bool IsActive
	{
		get{
			if(svState == ScrollViewItemMoveState.None ||
				svState == ScrollViewItemMoveState.Wait){
				return false;
			}
			return true;
		}
	}

	public enum ScrollViewItemMoveState{
		None,
		StartMove,
		Wait,
		EndMove,
	}
	
	/// <summary>
	/// Starts as StartMove, so IsActive reads true before StartTarget is ever called.
	/// </summary>
	private ScrollViewItemMoveState svState = ScrollViewItemMoveState.StartMove;
	private Vector3 initPos;
	private float moveTime = 0.5f;
	private float startPosX = 320;
	private float endPosX = -320;
	private ParamChange paramChange = new ParamChange (ParamChange.CalcMode.Timer, 0.5f, 0);

	private UIWidget uiWidget;
	private UIDragScrollView uiDragScrView;

	/// <summary>
	/// Only a positive wait also sets the frame-rate limit; zero or a negative wait leaves any
	/// earlier limit in place.
	/// </summary>
	public void SetWait(float wait ){
		paramChange.WaitTime = wait;
		if( 0.0f < wait ){
			paramChange.SetFrameRateLimits( 0.033333333f );
		}
	}

	public void SetInitPosition( ScrollViewItemControll sv_ctrl,float move_time,float start_pos_x,float end_pos_x  ){
		svCtrl = sv_ctrl;

		uiDragScrView.scrollView = transform.parent.GetComponent<UIScrollView>();
		uiWidget.alpha = 1.0f;
		initPos = transform.localPosition;
		paramChange.Speed = move_time;
		moveTime = move_time;
		startPosX = start_pos_x;
		endPosX = end_pos_x;
	}

	public void StartTarget(){
		// A zero move time skips the animation and shows the item at once at full alpha.
		if (moveTime == 0.0f) {
			uiWidget.alpha = 1.0f;
			svState = ScrollViewItemMoveState.Wait;
			return;
		}
		Vector3 target = initPos;
		target.x += startPosX;
		paramChange.ResetTarget (target);
		paramChange.UpdateParam (initPos);
		SetPosition();
		svState = ScrollViewItemMoveState.StartMove;
	}

	public void EndTarget(){
		if (moveTime == 0.0f) {
			svState = ScrollViewItemMoveState.None;
			return;
		}
		// The exit starts from the current animated value shifted by endPosX, not from the rest
		// position.
		Vector3 nowPos = paramChange.NowParam;
		nowPos.x += endPosX;
		paramChange.ResetTarget (initPos);
		paramChange.UpdateParam (nowPos);
		svState = ScrollViewItemMoveState.EndMove;
	}

	/// <summary>
	/// Only x is taken from the animation; y and z keep their current values.
	/// </summary>
	private void SetPosition(){
		Vector3 pos = transform.localPosition;
		pos.x = paramChange.NowParam.x;
		transform.localPosition = pos;
	}

	public void WaitTarget(){
		uiWidget.alpha = 1.0f;
		svState = ScrollViewItemMoveState.Wait;
		paramChange.ResetTarget(0);
		paramChange.UpdateParam (0);
		SetPosition ();
	}

	void Awake()
	{
		uiWidget = GetComponent<UIWidget>();
		uiDragScrView = GetComponent<UIDragScrollView>();
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (paramChange.IsActive) {
			paramChange.UpdateParam ();
			SetPosition ();
			if (svState == ScrollViewItemMoveState.StartMove) {
				uiWidget.alpha = paramChange.Normalized;
				if (paramChange.IsActive == false) {
					svState = ScrollViewItemMoveState.Wait;
				}
			} else if (svState == ScrollViewItemMoveState.EndMove) {
				uiWidget.alpha = 1.0f - paramChange.Normalized;
				if (paramChange.IsActive == false) {
					svState = ScrollViewItemMoveState.None;
				}
			}
		} else {
			// The value sets x directly and shrinks by 0.85 each frame, e.g. 10, 8.5, 7.225, and
			// so on until below 0.01; a negative value is below 0.01 and is zeroed after one
			// frame.
			if (extra_add_x != 0) {
				Vector3 pos = transform.localPosition;
				pos.x = extra_add_x;
				transform.localPosition = pos;
				extra_add_x *= 0.85f;
				if (extra_add_x < 0.01f) {
					extra_add_x = 0;
				}
			}
		}
	}

	/// <summary>
	/// svCtrl is set only by SetInitPosition, which must have been called first.
	/// </summary>
	public void ExtraAddPos(float add_x){
		extra_add_x = add_x;
		svCtrl.ExtraPositionMove (MagicNumber, add_x);
	}
}
