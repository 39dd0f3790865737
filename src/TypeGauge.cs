/*
 * Shows one status value as two filled sprites against the maximum from the current character's
 * level data, with the value animated by a ParamChange. InitGauge displays a finished change,
 * starting from the old value with a plus or minus label. InitGaugeBonus turns the gauge into a
 * point allocator whose Add and Sub buttons change a pending amount only when the supplied
 * callback approves.
 */
using UnityEngine;
using System.Collections.Generic;

public class TypeGauge : MonoBehaviour {

	public UISprite underLine;
	public UISprite overLine;
	public UILabel typeName;
	public UILabel nowParam;
	public UILabel plusParam;
	public UILabel minusParam;

	public UIButton AddBtn;
	public UIButton SubBtn;
	public UiLabelTextId changePointParam;
	public UiLabelTextId pointParam;
	public UiLabelTextId pointParamMinus;

	public List<Color> gaugeColor = new List<Color>();
	private ParamChange gaugeParam = new ParamChange ( ParamChange.CalcMode.Timer,1F,1F );

	/// <summary>
	/// Divisor for both fills; Init sets it from maxStatusTypeVol and keeps a non-zero default of 1
	/// when level data is missing.
	/// </summary>
	private int mclTypeMax;

	void Awake()
	{
		//イベントが入っている時だけ、無効化しない
		if (AddBtn && SubBtn && changePointParam) {
			// Buttons are wired only when Add, Sub and the change label are all assigned, so
			// display-only gauges need none of them.
			EventDelegate.Add (AddBtn.onClick, new EventDelegate.Callback (ChangePointAdd));
			EventDelegate.Add (SubBtn.onClick, new EventDelegate.Callback (ChangePointSub));
			ChangePoint (0);
			KotodamaSound.CancelSE ();
		}
	}

	private void Init() {
		// Runs once per component; later calls keep the first maximum even if the character
		// changes.
		if (isInit)
			return;
		plusParam.enabled = false;
		minusParam.enabled = false;

		m_CharaLv mcl = Kotodama.KotodamaCommon.myStatus.GetSeiyu().mCharaLv;

		mclTypeMax = 1;
		if (mcl != null) {
			mclTypeMax = mcl.maxStatusTypeVol;
		}
		isInit = true;
	}

	void Update () {
		//デバッグ時トリガ
		if (debug_trg) {
			debug_trg = false;
			debug_now += debug_add;
			InitGauge (debug_now,debug_add);
		}

		if ( gaugeParam.IsActive ) {
			gaugeParam.UpdateParam();
			DispUpdate ();
		}
	}

	/// <summary>
	/// ゲージ情報をセット
	/// </summary>
	/// <param name="new_param">New param.</param>
	/// <param name="add_param">Add param.</param>
	public void InitGauge( int new_param, int add_param ) {
		Init ();

		// Starts from the value before the change and moves toward the new one; e.g. new_param 50
		// with add_param 10 starts at 40, heads to 50 and shows "+10".
		gaugeParam.ResetTarget ( new_param-add_param );
		gaugeParam.UpdateParam( new_param );

		DispUpdate ();
		if (add_param > 0) {
			plusParam.enabled = true;
			minusParam.enabled = false;
			plusParam.text = "+" + add_param.ToString();
		} else if (add_param < 0) {
			plusParam.enabled = false;
			minusParam.enabled = true;
			minusParam.text = add_param.ToString();
		} else {
			plusParam.enabled = false;
			minusParam.enabled = false;
		}
	}

	/// <summary>
	/// ゲージ表示更新
	/// </summary>
	private void DispUpdate() {
		nowParam.text = gaugeParam.NowParamString;
		// The top sprite follows the animated value and the bottom one the target, so during the
		// animation the gap shows the change; gaugeColor needs at least two entries.
		overLine.fillAmount = (float)gaugeParam.NowParamF/mclTypeMax;
		overLine.color = gaugeColor [0];
		underLine.fillAmount = (float)gaugeParam.TgtParamI/(float)mclTypeMax;
		underLine.color = gaugeColor [1];
	}

	private void ChangePointAdd()
	{
		ChangePoint (1);
	}
	private void ChangePointSub()
	{
		ChangePoint (-1);
	}
	private void ChangePoint( int add_point ) {

		// The callback decides whether the point may be spent or returned; without one, or when it
		// returns false, nothing changes.
		if (PointChangeAction != null && PointChangeAction (add_point)) {

			changePoint += add_point;
			changePointParam.LabelReplaceP1ReWrite (changePoint);
			gaugeParam.UpdateParam( basePoint + changePoint );

			// Sub stays disabled at zero pending points, so the value never drops below the base.
			if (changePoint <= 0) {
				SubBtn.isEnabled = false;
			} else {
				SubBtn.isEnabled = true;
			}

			// Add is only disabled here; re-enabling it is left to ButtonActiveChange.
			if ( (basePoint + changePoint) >= limitPoint ) {
				AddBtn.isEnabled = false;
			}
		}
	}

	/// <summary>
	/// 利用可能状態に変更するアクション
	/// </summary>
	public void ButtonActiveChange( int status_point ) {
		// Example: base 3, pending 2, limit 5 gives 5 ≥ 5, so Add is off; with no points left
		// (status_point ≤ 0) it is off as well.
		if ( ( basePoint + changePoint ) >= limitPoint || status_point <= 0 ) {	//残りステータスがない
			AddBtn.isEnabled = false;
		} else {
			AddBtn.isEnabled = true;
		}
	}


	//-----------------------------------------//

	public int changePoint=0;
	public bool debug_trg;
	public int debug_now;
	public int debug_add;


	private bool isInit;
	private System.Func<int,bool> PointChangeAction;
	private int basePoint;
	private int limitPoint;
	/// <summary>
	/// 生徒ステータス変更ボーナス
	/// </summary>
	/// <param name="base_param">Base param.</param>
	/// <param name="extra_param">Extra param.</param>
	/// <param name="limit_param">Limit param.</param>
	/// <param name="point_change_action">Point change action.</param>
	public void InitGaugeBonus( int base_param, int extra_param, int limit_param,System.Func<int,bool> point_change_action) {
		Init ();
		// With no wait and speed 1, allocation changes start animating at once.
		gaugeParam.WaitTime = 0F;
		gaugeParam.Speed = 1F;
		basePoint = base_param;
		
		gaugeParam.ResetTarget ( basePoint );
		changePoint = 0;
		limitPoint = limit_param;
		PointChangeAction = point_change_action;
		// A fresh allocation has nothing to take back, so Sub starts disabled.
		SubBtn.isEnabled = false;
		pointParam.gameObject.SetActive (false);

		if (extra_param == 0) {
			plusParam.enabled = false;
			minusParam.enabled = false;
		} else if (extra_param > 0) {
			plusParam.enabled = true;
			minusParam.enabled = false;
			plusParam.text = "+" + extra_param.ToString();
		} else {
			plusParam.enabled = false;
			minusParam.enabled = true;
			minusParam.text = extra_param.ToString();
		}

		changePointParam.LabelReplaceP1ReWrite (changePoint);
		DispUpdate ();
	}

}
