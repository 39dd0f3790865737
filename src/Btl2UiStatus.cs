/*
 * Shows one side's status from a Btl2SystemStatus. Init binds the status and the score counter,
 * and UpdateStatus copies the current values into the labels and the gauge. Update advances the
 * counted score every frame and writes it out. The drain methods fire an animation trigger and
 * then refresh.
 */
using UnityEngine;
using Kotodama;

/// <summary>
/// バトル画面の片側のステータス表示（名前・ラウンドスコア・コスト・残り回数・ライフ・バーストゲージ）
/// </summary>
public class Btl2UiStatus : MonoBehaviour
{
	private const string BURST_BOOL = "Burst_bool";
	private const string DRAIN_TRG = "Drain_trg";
	private const string DRAIN_DAMAGE_TRG = "DrainDamage_trg";

	public AnimatorPlayController statusAnimCtrl;
	public UiLabelTextId nameLabel;
	public UiLabelTextId scoreLabel;
	public UiLabelTextId totalScoreLabel;
	public UiLabelTextId costLabel;
	public UiLabelTextId playLimitLabel;
	public UiLabelTextId lifeLabel;
	public UISlider burstGauge;
	//  エフェクトの飛び先
	public Transform EffectTargetScore;
	public Transform EffectTargetCost;

	private Btl2SystemStatus status;
	private ParamChange scoreParam = new ParamChange(ParamChange.CalcMode.Timer, 0.5f);

	public Btl2Player PlayerNo { get; private set; }
	//  表示中のバースト状態（BGMの切り替えもこれを見る）
	public bool IsBurst { get; private set; }
	public bool IsActive { get { return scoreParam.IsActive || statusAnimCtrl.IsActive; } }

	public void Init(Btl2SystemStatus st, Btl2Sound sound)
	{
		status = st;
		PlayerNo = st.PlayerNo;
		nameLabel.SetLabelText(st.playerStatus.Name);
		scoreParam.ResetTarget(st.RoundScore);
		sound.ScoreCounterSet(scoreParam);
		UpdateStatus();
	}

	//  システムの値を表示へ（スコアは数え上げる）
	public void UpdateStatus()
	{
		// The target changes only when the round score has changed, so repeated calls don't
		// restart the 0.5 second count.
		if (scoreParam.TgtParamI != status.RoundScore) scoreParam.UpdateParam(status.RoundScore);
		totalScoreLabel.LabelReplaceP1ReWrite(status.TotalScore);
		costLabel.LabelReplaceP1ReWrite(status.RoundCost + "/" + Btl2Main.mAudition.roundCost);
		playLimitLabel.LabelReplaceP1ReWrite(status.PlayLimitNum);
		lifeLabel.LabelReplaceP1ReWrite(status.Life);
		// The gauge is shown as a fraction; for example, 40 of 100 gives 0.4.
		burstGauge.value = (float)status.BurstGauge / Btl2SystemStatus.BURST_GAUGE_MAX;
	}

	public void SetBurst(bool flag)
	{
		// Only the displayed state and the animator flag change; the gauge value is left alone.
		IsBurst = flag;
		statusAnimCtrl.SetBool(BURST_BOOL, flag);
	}

	//  スコアを吸い取った側／吸い取られた側
	public void ScoreEffectDrain()
	{
		statusAnimCtrl.SetTrigger(DRAIN_TRG);
		UpdateStatus();
	}

	public void ScoreEffectDrainDamage()
	{
		statusAnimCtrl.SetTrigger(DRAIN_DAMAGE_TRG);
		UpdateStatus();
	}

	void Update()
	{
		// Nothing runs until Init has set the status.
		if (status == null) return;
		scoreParam.UpdateParam();
		scoreLabel.SetLabelText(scoreParam.NowParamString);
	}
}
