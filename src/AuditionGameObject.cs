/*
 * Drives the audition screen's root Animator and its windows for AuditionMain. Each ChangStep
 * method sets Step_int, updates the title and passes the data to the matching step panel held by
 * AuditionMain; the EndStep methods tell that panel to scroll its items out. Init must run first,
 * because it stores the AuditionMain that IsActive, the step methods and the button handlers all
 * reach through. IsActive combines the root animation, the system window, both popup windows and
 * four step panels, so one check tells the caller whether anything is still moving or open. The
 * item-shortage window remembers the audition it was opened for, so the shop button can pass that
 * audition on.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Kotodama;

/// <summary>
/// オーディション画面の表示：画面全体のアニメ（ステップ・タブ・終了）、タイトル、各パネル、情報窓、参加アイテム不足の窓。
/// 演出中や窓を開いている間は IsActive が true で、AuditionMain はステップを進めない
/// </summary>
public class AuditionGameObject : MonoBehaviour
{
	/// <summary>
	/// These are parameter names in the root Animator controller and must match that controller's
	/// parameters exactly.
	/// </summary>
	private const string STEP_INT = "Step_int";
	private const string TAB_INT = "Tab_int";
	private const string END_BOOL = "End_bool";

	//  Step_int
	private enum UiStep
	{
		/// <summary>
		/// Values are cast to int and written to Step_int, so this order is the numbering the
		/// Animator sees: None 0, List 1, Difficult 2, Battle 3, Guest 4, Ready 5.
		/// </summary>
		None,
		List,
		Difficult,
		Battle,
		Guest,
		Ready,
	}

	public AnimatorPlayController uiRootAnimCtrl;
	public SystemWindowController systemWindow;
	public UIButton backButton;
	public UIButton homeButton;
	public UiLabelTextId titleLabel;

	public WindowController infoWindow;
	public AuditionInfomation auditionInfo;

	//  参加に要るアイテムが足りない時の窓（ショップへ行ける）
	public WindowController itemCheckWindow;
	public UiLabelTextId itemCheckLabel;
	public UIButton itemShopButton;

	private AuditionMain auditionMain;
	/// <summary>
	/// The title label's scene text id, captured in Init before any audition name overwrites it, so
	/// SetAuditionTitleMain can restore it later.
	/// </summary>
	private int mainTitleTextId;
	/// <summary>
	/// The audition the shortage window was last opened for; ItemShopClick hands it to the shop.
	/// </summary>
	private m_Audition itemCheckAudition;

	public bool IsActive
	{
		get
		{
			// IsActive needs Init to have run, because the step panels checked on the last line
			// are reached through auditionMain.
			if (uiRootAnimCtrl.IsActive || systemWindow.IsActive) return true;
			// Any window state other than None counts as busy, not only a fully open window.
			if (infoWindow.windowState != WindowController.WindowState.None) return true;
			if (itemCheckWindow.windowState != WindowController.WindowState.None) return true;
			return auditionMain.aUiStep2.IsActive || auditionMain.aUiStep3N.IsActive || auditionMain.aUiStep3B.IsActive || auditionMain.aUiGuestList.IsActive;
		}
	}

	public void Init(AuditionMain a_main)
	{
		auditionMain = a_main;
		// This must be read before any SetAuditionTitle call replaces the label text.
		mainTitleTextId = titleLabel.textId;
		// Back and home are handled by AuditionMain; only the shop button is handled in this
		// class.
		EventDelegate.Add(backButton.onClick, auditionMain.BackAuditionClick);
		EventDelegate.Add(homeButton.onClick, auditionMain.EndAuditionClick);
		EventDelegate.Add(itemShopButton.onClick, ItemShopClick);
	}

	//==============================================
	// 一覧のタブ
	//==============================================
	public void Step2NormalMode() { uiRootAnimCtrl.SetInteger(TAB_INT, (int)AuditionMain.AuditionStep02.NormalList); }
	/// <summary>
	/// Tab_int takes the AuditionMain.AuditionStep02 value of the tab, so the Animator's tab states
	/// follow that enum's numbering.
	/// </summary>
	public void Step2EventMode() { uiRootAnimCtrl.SetInteger(TAB_INT, (int)AuditionMain.AuditionStep02.EventList); }
	public void Step2TutorialMode() { uiRootAnimCtrl.SetInteger(TAB_INT, (int)AuditionMain.AuditionStep02.TutorialList); }
	public void Step2BattleMode() { uiRootAnimCtrl.SetInteger(TAB_INT, (int)AuditionMain.AuditionStep02.BattleList); }

	//  一覧ではシーンのタイトル、選んだ後はオーディション名
	public void SetAuditionTitleMain()
	{
		titleLabel.SetTextId(mainTitleTextId);
	}

	private void SetAuditionTitle(m_Audition ma)
	{
		titleLabel.SetText(ma.textId, 1);
	}

	//==============================================
	// ステップ
	//==============================================
	public void ChangStep2(List<m_Audition> list, Func<GameObject, bool> select_delegate)
	{
		uiRootAnimCtrl.SetInteger(STEP_INT, (int)UiStep.List);
		auditionMain.aUiStep2.StartStep(list, select_delegate);
	}

	public void ChangStep3Normal(List<m_Audition> list)
	{
		uiRootAnimCtrl.SetInteger(STEP_INT, (int)UiStep.Difficult);
		// The first entry supplies the title, so the list needs at least one audition.
		SetAuditionTitle(list[0]);
		auditionMain.aUiStep3N.StartStep(list);
	}

	public void ChangStep3Battle(List<m_Audition> list)
	{
		uiRootAnimCtrl.SetInteger(STEP_INT, (int)UiStep.Battle);
		SetAuditionTitle(list[0]);
		auditionMain.aUiStep3B.StartStep(list);
	}

	public void ChangStepGuestList(Action<int> select_action)
	{
		uiRootAnimCtrl.SetInteger(STEP_INT, (int)UiStep.Guest);
		auditionMain.aUiGuestList.StartStep(select_action);
	}

	public void ChangStep4(m_Audition ma)
	{
		uiRootAnimCtrl.SetInteger(STEP_INT, (int)UiStep.Ready);
		SetAuditionTitle(ma);
		// The ready step only fills the aUiStep4 information; aUiStep4 is not part of IsActive.
		auditionMain.aUiStep4.SetStep4Infomation(ma);
	}

	public void EndStep2() { auditionMain.aUiStep2.EndStep(); }
	public void EndStep3Normal() { auditionMain.aUiStep3N.EndStep(); }
	public void EndStep3Battle() { auditionMain.aUiStep3B.EndStep(); }
	public void EndStepGuestList() { auditionMain.aUiGuestList.EndStep(); }

	public void EndScene()
	{
		uiRootAnimCtrl.SetBool(END_BOOL, true);
	}

	//==============================================
	// 窓
	//==============================================
	public void AuditionItemCheck(m_Audition ma)
	{
		itemCheckAudition = ma;
		// Fills the message with the point kind and amount that this audition needs in order to
		// enter.
		itemCheckLabel.LabelReplaceP1ReWrite(KotodamaIconKind.Text(ma.pointKind, 0, ma.pointVol));
		itemCheckWindow.Open();
	}

	void ItemShopClick()
	{
		// The window is closed and the BGM stopped before the shop transition starts.
		itemCheckWindow.Close();
		KotodamaSound.StopBGM();
		// Passing the stored audition lets the shop know which entry requirement sent the player
		// there.
		SingletonMonoBehaviour<GameMain>.instance.toShop.Audition2Shop(itemCheckAudition);
	}

	public void Step3OpenInfoWindow(m_Audition ma)
	{
		// This is the same as AuditionInfomationOpen, exposed under a step-3 name.
		AuditionInfomationOpen(ma);
	}

	public void AuditionInfomationOpen(m_Audition ma)
	{
		// The content is filled in before Open, so the window appears with this audition's data.
		auditionInfo.SetInfomation(ma);
		infoWindow.Open();
	}
}
