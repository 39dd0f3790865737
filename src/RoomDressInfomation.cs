/*
 * Shows an info panel for a dressed-up outfit: its name and text, its type values with their
 * difference from the currently worn dress, its ability slots, and buttons to generate or delete
 * abilities. UpdateInfomation stores the two dresses and calls DispUpdate, which rebuilds
 * everything from DispDress. DispUpdate runs again when the ability window reaches its open state
 * and after a deletion succeeds. Generating opens RoomDressAbilityWindow; when that finishes, the
 * window closes and AbilityCreateDelAction fires. Deleting picks an ability by the pressed
 * button's name, asks for confirmation with the crystals left after the cost, sends
 * dress_DeleteAbility, and on reply reloads abilities and redraws.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Kotodama;


public class RoomDressInfomation : MonoBehaviour
{
	public GameObject infoOnObj;
	public GameObject infoOffObj;

	public UIButton infoOnBtn;
	public List<UIButton> infoOffBtnList = new List<UIButton>();

	public GameObject infoOnTab01Obj;
	public GameObject infoOnTab02Obj;
	public GameObject infoOnTab03Obj;

	public List<UIButton> tab01OnBtnList = new List<UIButton>();
	public List<UIButton> tab02OnBtnList = new List<UIButton>();
	public List<UIButton>tab03OnBtnList = new List<UIButton>();

	public List<UiLabelTextId> DressNameLabelList = new List<UiLabelTextId>();

	public UiLabelTextId DressInfoLabel;

	public List<RoomDressInfomationType> subTypeList = new List<RoomDressInfomationType>();

	public AbilityIconYard abilityIconYard;

	public UIButton generateBtn;

	public RoomCardList CardListScene;

	public WindowController abilityWindowCtrl;
	public RoomDressAbilityWindow abilityWindow;

	public List<UIButton> deleteBtnList = new List<UIButton>();
	public WindowController deleteWindowCtrl;

	public GameObject deleteWindowAbilityItemYard;
	public UiLabelTextId deleteAfterClystalLabel;
	public UIButton deleteWindowOkBtn;

	/// <summary>
	/// Set by DeleteOpenDelegate and read by DeleteAbilityDelegate, so it stays null until a delete
	/// button has been pressed.
	/// </summary>
	DressAbility DelAbility;

	/// <summary>
	/// Refreshed on every DispUpdate. Its order matches the delete buttons and the icon yard slots.
	/// </summary>
	List<DressAbility> DressAbilityList = new List<DressAbility>();

	Dress DispDress;

	Dress NowDress;


	/// <summary>
	/// Invoked after the ability window finishes and after a deletion succeeds, so the owner can
	/// refresh. It may be null.
	/// </summary>
	public System.Action AbilityCreateDelAction;

	// Use this for initialization
	void Awake () 
	{
		EventDelegate.Add(infoOnBtn.onClick, InfoOnDelegate);
		foreach(var btn in infoOffBtnList)
		{
			EventDelegate.Add(btn.onClick, InfoOffDelegate);
		}

		foreach(var btn in tab01OnBtnList)
		{
			EventDelegate.Add(btn.onClick, Tab01OnDelegate);
		}
		foreach(var btn in tab02OnBtnList)
		{
			EventDelegate.Add(btn.onClick, Tab02OnDelegate);
		}
		foreach(var btn in tab03OnBtnList)
		{
			EventDelegate.Add(btn.onClick, Tab03OnDelegate);
		}

		EventDelegate.Add(generateBtn.onClick, GenerateOpenDelegate);

		foreach(var btn in deleteBtnList)
		{
			EventDelegate.Add(btn.onClick, DeleteOpenDelegate);
		}

		EventDelegate.Add(deleteWindowOkBtn.onClick, DeleteAbilityDelegate);

	}

	void InfoOnDelegate()
	{
		KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
		infoOnObj.SetActive(true);
		infoOffObj.SetActive(false);
	}

	void InfoOffDelegate()
	{
		KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
		infoOnObj.SetActive(false);
		infoOffObj.SetActive(true);
	}



	void Tab01OnDelegate()
	{
		KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
		infoOnTab01Obj.SetActive(true);
		infoOnTab02Obj.SetActive(false);
		infoOnTab03Obj.SetActive(false);
	}

	void Tab02OnDelegate()
	{
		KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
		infoOnTab01Obj.SetActive(false);
		infoOnTab02Obj.SetActive(true);
		infoOnTab03Obj.SetActive(false);
	}

	void Tab03OnDelegate()
	{
		KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
		infoOnTab01Obj.SetActive(false);
		infoOnTab02Obj.SetActive(false);
		infoOnTab03Obj.SetActive(true);
	}


	public void UpdateInfomation(Dress drs, Dress now_drs)
	{
		// A null dress only hides the panel; the previous DispDress and NowDress are kept.
		if(drs == null)
		{
			gameObject.SetActive(false);
			return;
		}

		gameObject.SetActive(true);

		DispDress = drs;
		NowDress = now_drs;

		DispUpdate();
	}

	void DispUpdate()
	{

		//NUM -----

		AbilityParam abipara = KotodamaCommon.myAbility.GetDressParam(DispDress);

		foreach(var label in DressNameLabelList)
		{
			label.SetLabelText(DispDress.MyDressNameLv);
		}

		DressInfoLabel.SetLabelText(DispDress.DressText);

		//TYPE ---------

		CharaTypeParam now_type = new CharaTypeParam();
		CharaTypeParam sub_type = new CharaTypeParam();

		// The shown value is the dress's own type value plus the type value its abilities add.
		now_type.TypeParamAdd(DispDress.UserTypeParam);
		now_type.TypeParamAdd(abipara.TypeParam);

		// The difference is computed only when a different dress is worn. For example, if the
		// displayed dress totals 5+2=7 in a type and the worn one totals 4+1=5, the difference is
		// +2. Otherwise sub_type is left as newly constructed.
		if((NowDress != null) && (NowDress != DispDress))
		{
			sub_type.TypeParamAdd(now_type);

			sub_type.TypeParamSub(NowDress.UserTypeParam);
			AbilityParam nowabipara = KotodamaCommon.myAbility.GetDressParam(NowDress);

			sub_type.TypeParamSub(nowabipara.TypeParam);
		}


		// Type indexes 1 to 8 map to subTypeList[0] to subTypeList[7], so the list needs at least
		// eight entries.
		for(int l = 1;l< 9;l++)
		{
			subTypeList[l - 1].TypeSubParamCheck(now_type.TypeParamGet(l), sub_type.TypeParamGet(l));
		}

		//Ability --------

		DressAbilityList = KotodamaCommon.myAbility.GetDressAbility(DispDress);

		abilityIconYard.AbilityListDisp(DispDress.AbilitySlotNum, DressAbilityList);

		// Delete buttons are shown only for filled slots. With two abilities and three buttons,
		// the first two are shown.
		for(int i = 0;i < deleteBtnList.Count;i++)
		{
			if(i < DressAbilityList.Count)
			{
				deleteBtnList[i].gameObject.SetActive(true);
			}
			else
			{
				deleteBtnList[i].gameObject.SetActive(false);
			}
		}

		// When every slot is filled, the generate button is hidden. Otherwise it is moved into the
		// first empty yard, whose index equals the ability count. For example, one ability in
		// three slots uses yard 1, and that yard's own item is hidden beneath the button.
		if(DispDress.AbilitySlotNum == DressAbilityList.Count)
		{
			generateBtn.gameObject.SetActive(false);
		}
		else
		{
			generateBtn.gameObject.SetActive(true);

			if(abilityIconYard.abilityYardList.Count > DressAbilityList.Count)
			{
				NguiSupport.SetParent(generateBtn.gameObject, abilityIconYard.abilityYardList[DressAbilityList.Count].transform);
				abilityIconYard.GetAbilityItemList()[DressAbilityList.Count].DispOff();
			}
		}
	}


	void GenerateOpenDelegate()
	{
		abilityWindow.Open(DispDress);
		// Re-runs DispUpdate once the window reaches its open state.
		abilityWindowCtrl.WindowStateChange = AbilityWindowStateCheck;
		abilityWindowCtrl.Open();
		abilityWindow.AbilityUpdateEndAction = AbilityUpdateEndAction;
	}

	void AbilityWindowStateCheck(WindowController.WindowState state) 
	{
		if(state == WindowController.WindowState.Open)
		{
			DispUpdate();
		}
	}

	/// <summary>
	/// Passed to the ability window as its completion callback. It closes that window and stops
	/// sound effects before notifying the owner.
	/// </summary>
	void AbilityUpdateEndAction()
	{
		abilityWindowCtrl.Close();
		KotodamaSound.CancelSE();

		if(AbilityCreateDelAction != null)
		{
			AbilityCreateDelAction();
		}
	
	}

	void DeleteOpenDelegate()
	{
		GameObject obj = UIButton.current.gameObject;

		Debug.Log("DeleteOpenDelegate:"+obj.name);

		// The button name must be "btnDel" followed by a 1-based number, so "btnDel3" gives index
		// 2. Any other suffix makes int.Parse throw.
		string numstr = obj.name.Replace("btnDel",string.Empty);
		int num = int.Parse(numstr) - 1;

		var items = abilityIconYard.GetAbilityItemList();

		if(num >= items.Count)
		{
			Debug.LogError("アビリティにない削除ボタンが押されました");
			return;
		}

		DelAbility = DressAbilityList[num];

		// Clears any copy left from an earlier confirmation before cloning the selected item into
		// the window.
		deleteWindowAbilityItemYard.DestroyChildren(true);
		GameObject itemObj = GameObject.Instantiate(items[num].gameObject);
		NguiSupport.SetParent(itemObj, deleteWindowAbilityItemYard.transform);

		itemObj.GetComponent<AbilityItem>().SetItem(DelAbility.AbilityId);

		// For example, with 100 crystals a cost of 30 shows 70 and enables OK, while a cost of 120
		// shows -20 and disables OK.
		int afterCrystal = KotodamaDataManager.crystal - DelAbility.DeleteCost;
		deleteAfterClystalLabel.LabelReplaceP1ReWrite(afterCrystal);

		if(afterCrystal < 0)
		{
			deleteWindowOkBtn.isEnabled = false;
		}
		else
		{
			deleteWindowOkBtn.isEnabled = true;
		}

		deleteWindowCtrl.Open();

	}

	void DeleteAbilityDelegate()
	{
		Debug.Log("DeleteAbilityDelegate:drsID=" + DelAbility.DressId + "/abiID=" + DelAbility.AbilityId);
		KotodamaHttpAccessor.dress_DeleteAbility(DelAbility.DressId,DelAbility.AbilityId,OnFinishdress_DeleteAbility);
	}

	/// <summary>
	/// Reloads the user's abilities first so that DispUpdate lists them without the deleted one. It
	/// always returns 0.
	/// </summary>
	int OnFinishdress_DeleteAbility(HttpRecvData_dress_DeleteAbility recvData)
	{
		Debug.Log("削除実行");
		KotodamaCommon.myAbility.SetUserAbility();
		deleteWindowCtrl.Close();
		DispUpdate ();

		if(AbilityCreateDelAction != null)
		{
			AbilityCreateDelAction();
		}

		return (0);
	}


}
