/*
 * Shows a window for adding an ability to a dress, offering one button per card rarity. Open
 * records the dress, shows its icon, counts the player's cards of each rarity and enables only the
 * buttons whose rarity has at least one card. Each button handler, wired in Awake, sets the card
 * list's target rarity and then calls GenerateOpen. GenerateOpen starts the card list and hands it
 * the dress and the completion callback. Because AbilityUpdateEndAction is read only when a button
 * is clicked, the caller may assign it after Open.
 */
using UnityEngine;
using System;
using Kotodama;
using UniLinq;

public class RoomDressAbilityWindow : MonoBehaviour
{
	public AnimatorPlayController animCtrl;
	public RoomComponentIcon DressIcon;

	public UIButton urBtn;
	public UIButton srBtn;
	public UIButton rBtn;
	public UIButton hnBtn;

	public RoomCardList CardListScene;

	public UiLabelTextId urNumLabel;
	public UiLabelTextId srNumLabel;
	public UiLabelTextId rNumLabel;
	public UiLabelTextId hnNumLabel;

	/// <summary>
	/// Name of the animator bool parameter that Open sets.
	/// </summary>
	public static string UR_OFF_BOOL = "UROff_bool";

	[HideInInspector]
	public System.Action AbilityUpdateEndAction;

	/// <summary>
	/// Set by Open and passed to the card list in GenerateOpen, so Open must run before any rarity
	/// button is clicked.
	/// </summary>
	Dress TargetDress;

	public void Open(Dress drs)
	{
		TargetDress = drs;

		DressIcon.SetIcon(0, KotodamaCommon.DressIconFileName(TargetDress.IconId));
		DressIcon.NumIconSetting(0, false);

		// The animator is optional. The flag is true when any m_Serif master record has rarity 7.
		if(animCtrl)
		{
			var ser = KotodamaDataManager.getMst<m_Serif>();
			var isUROff = ser.Any(p=>p.rarity == 7);
			animCtrl.SetBoolNoCheck(UR_OFF_BOOL, isUROff);
			Debug.Log("UR_OFF_BOOL=" + isUROff);
		}

		// Each count is a separate pass over the whole card list. For example, three ultra-rare
		// cards give the label 3 and an enabled button, while zero cards leave that button
		// disabled.
		int ur = KotodamaCommon.myCardDeck.MyCardList.Where(p => p.Rare == CardBase.Rarity.UltraRare).Count();
		int sr = KotodamaCommon.myCardDeck.MyCardList.Where(p => p.Rare == CardBase.Rarity.SuperRare).Count();
		int r = KotodamaCommon.myCardDeck.MyCardList.Where(p => p.Rare == CardBase.Rarity.Rare).Count();
		int hn = KotodamaCommon.myCardDeck.MyCardList.Where(p => p.Rare == CardBase.Rarity.HighNormal).Count();

		urNumLabel.LabelReplaceP1ReWrite(ur);
		srNumLabel.LabelReplaceP1ReWrite(sr);
		rNumLabel.LabelReplaceP1ReWrite(r);
		hnNumLabel.LabelReplaceP1ReWrite(hn);

		urBtn.isEnabled = (ur > 0);
		srBtn.isEnabled = (sr > 0);
		rBtn.isEnabled = (r > 0);
		hnBtn.isEnabled = (hn > 0);

		KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.RoomAbilityTop, null);
    }

    // Use this for initialization
    void Awake () 
	{
		EventDelegate.Add(urBtn.onClick, GenerateOpenDelegateUR);
		EventDelegate.Add(srBtn.onClick, GenerateOpenDelegateSR);
		EventDelegate.Add(rBtn.onClick, GenerateOpenDelegateR);
		EventDelegate.Add(hnBtn.onClick, GenerateOpenDelegateHN);
	}

	void Start () 
	{
		
	}

	// Update is called once per frame
	void Update () 
	{

	}

	/// <summary>
	/// Callers set CardListScene.TargetRarity before this runs, so the card list already has its
	/// filter when it is started.
	/// </summary>
	void GenerateOpen()
	{
		KotodamaSound.PlaySE(KotodamaSound.SeList.Ok);
		CardListScene.StartSceneChild();

		CardListScene.TargetDress = TargetDress;

		// The callback is copied at click time, so reassigning AbilityUpdateEndAction later does
		// not change a card list that is already open.
		CardListScene.AbilityCreateEndAction = AbilityUpdateEndAction;
	}

	void GenerateOpenDelegateUR()
	{
		CardListScene.TargetRarity = CardBase.Rarity.UltraRare;
		GenerateOpen();
	}

	void GenerateOpenDelegateSR()
	{
		CardListScene.TargetRarity = CardBase.Rarity.SuperRare;
		GenerateOpen();
	}

	void GenerateOpenDelegateR()
	{
		CardListScene.TargetRarity = CardBase.Rarity.Rare;
		GenerateOpen();
	}

	void GenerateOpenDelegateHN()
	{
		CardListScene.TargetRarity = CardBase.Rarity.HighNormal;
		GenerateOpen();
	}

}
