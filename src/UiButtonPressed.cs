/*
 * Adds a long press to a button: holding for 0.5 seconds without moving past a screen-scaled
 * distance fires pressedAction once, while a normal click still runs clickAction.
 */
using UnityEngine;

/// <summary>
/// ボタンの押下
/// </summary>
[RequireComponent (typeof(UIButton))]
public class UiButtonPressed : MonoBehaviour
{
    //-----------------------------------------//
    #region 設定値
    //ボタンが押されるまで
    private float pressCheckTime = 0.5f;

    //起動受付距離
    private float pressedLimit = 20f;
    #endregion
    //-----------------------------------------//


    private float pressedTimer;
    private Vector3 StartTouchPos;
    private bool pressd{ get; set; }

    public System.Action pressedAction;
    public System.Action clickAction;

    void Awake() {
        // Scales the 20-unit limit from a 640-wide reference; e.g. a 1080-wide screen gives 33.75.
        pressedLimit = 20f * Screen.width / 640;
    }

    private void OnClick()
    {
        if (clickAction != null)
            clickAction();
    }





    void OnPress(bool isDown)
    {
        // Both press and release restart the timer; the start position comes from the shared
        // Controller touch position.
        pressd = isDown;
        pressedTimer = 0;
        if (pressd) {
            StartTouchPos = SingletonMonoBehaviour<Controller>.instance.TouchPosition;
        }
    }

    void Update()
    {

        //アクションがなければ、帰れ
        if (pressedAction == null)
            return;

        if (pressd)
        {
            float pressed_dist = Vector3.Distance (StartTouchPos, SingletonMonoBehaviour<Controller>.instance.TouchPosition);
            // Moving too far resets the timer but keeps the press alive, so returning near the
            // start begins a new 0.5 second wait.
            if (pressed_dist >= pressedLimit)
            {
                pressedTimer = 0;
                return;
            }

            pressedTimer += Time.deltaTime;
            if (pressedTimer >= pressCheckTime)
            {
                // Cleared before the call, so one press fires only once.
                pressd = false;
                pressedAction();
            }
        }
    }
}
