/*
 * Drives an animated reward window. Prize rows are instantiated under rewardObj and stacked
 * downward, and their type parameters are summed into prizeTypeParam. Open sets an animator flag
 * and records that a status page may follow. When prizeTypeParam.TypeParamZeroCheck() returns true
 * and the window was opened with Open, Close shows the status page with type gauges. Otherwise it
 * goes to Close2. Close2 hides both pages, destroys the rows, resets the sum and invokes
 * windowCloseDelegate. Update advances the animator and runs one-shot debug triggers set in the
 * inspector.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class RewardWindowController : AnimatorPlayController
{
	/// <summary>
	/// Animator parameter names passed to SetBool and SetInteger.
	/// </summary>
	const string OPEN_BOOL = "Open_bool";
	const string REWARD_NUM = "RewardCount_int";
	const string STATUS_BOOL = "Window2_bool";

	public UIButton closeButton1;
	public UIButton closeButton2;

	public GameObject rewardObj;
	public GameObject prizeItemObj;

	public float size_y;

	public List<TypeGauge> typeGaugeList;
	bool StatusDisp;

	public delegate void WindowCloseDelegate ();

	public WindowCloseDelegate windowCloseDelegate;

	[HideInInspector]
	public bool IsOpen = false;

	List<GameObject> prizeObjList = new List<GameObject> ();
	Kotodama.CharaTypeParam prizeTypeParam = new Kotodama.CharaTypeParam ();

	void Awake ()
	{
		InitAnimatorPlayController ();
		// closeButton1 may lead to the status page. closeButton2 always closes everything.
		EventDelegate.Add (closeButton1.onClick, new EventDelegate.Callback (Close));
		EventDelegate.Add (closeButton2.onClick, new EventDelegate.Callback (Close2));

	}

	void InitWork ()
	{
		// Resets the sum and removes the rows so the next batch starts from nothing.
		prizeTypeParam.TypeParamClear ();
		foreach (GameObject item in prizeObjList) {
			GameObject.Destroy (item);
		}
		prizeObjList.Clear ();
	}

	public KotodamaSound.SeList OpenSE = KotodamaSound.SeList.Select;
	public KotodamaSound.SeList CloseSE = KotodamaSound.SeList.Select;
	public KotodamaSound.SeList OpenSE2 = KotodamaSound.SeList.Select;
	public KotodamaSound.SeList CloseSE2 = KotodamaSound.SeList.Ok;

	public void Open ()
	{
		SetBool (OPEN_BOOL, true);
		StatusDisp = true;
		KotodamaSound.PlaySE (OpenSE);
		IsOpen = true;
	}

	public void OpenNoStatus ()
	{
		SetBool (OPEN_BOOL, true);
		StatusDisp = false;
		KotodamaSound.PlaySE (OpenSE2);
		IsOpen = true;
	}

	void Close ()
	{
		// Opening the status page lowers OPEN_BOOL and raises STATUS_BOOL, and fills the gauges
		// from the summed prizes.
		if (prizeTypeParam.TypeParamZeroCheck () && StatusDisp) {
			SetBool (OPEN_BOOL, false);
			SetBool (STATUS_BOOL, true);
			SetTypeGauge ();
			KotodamaSound.PlaySE (CloseSE);
		} else {
			Close2 ();
		}
	}

	void Close2 ()
	{
		SetBool (OPEN_BOOL, false);
		SetBool (STATUS_BOOL, false);
		// Rows are destroyed and the sum reset before the delegate runs.
		InitWork ();
		if (windowCloseDelegate != null) {
			windowCloseDelegate ();
		}
		KotodamaSound.PlaySE (CloseSE2);
		IsOpen = false;
	}

	public void PrizeSetAdd (int prize_set_no)
	{
		// Expands a prize set into ids and adds them in list order.
		List<int> prize_list = PrizeWork.GetPrizeSetIdList (prize_set_no);
		foreach (var prize_id in prize_list) {
			PrizeItemAdd (prize_id);
		}
	}

	public void PrizeItemAdd (int prize_id)
	{
		GameObject prize = Instantiate (prizeItemObj);
		NguiSupport.SetParent (prize, rewardObj.transform);
		prize.name += prize_id;
		Vector3 pos = prize.transform.localPosition;
		// Each row sits one size_y lower than the last. With size_y 80, the third row goes to y
		// -160.
		pos.y = - size_y * prizeObjList.Count;
		prize.transform.localPosition = pos;

		PrizeItem prizeItem = prize.GetComponent<PrizeItem> ();
		prizeItem.InitPrizeId (prize_id);
		prizeTypeParam.TypeParamAdd (prizeItem.PrizeTypeParam ());

		prizeObjList.Add (prize);

		// Sends the new row count to the animator after the row is stored.
		SetInteger (REWARD_NUM, prizeObjList.Count);
	}

	void SetTypeGauge ()
	{
		Kotodama.CharaTypeParam seiyuTypeParam = Kotodama.KotodamaCommon.myStatus.GetSeiyu ().BaseTypesParam;
		int number = 1;

		foreach (TypeGauge typeGauge in typeGaugeList) {
			typeGauge.typeName.text = SingletonMonoBehaviour<AllCsvList>.instance.GetText (50000010 + number, 1);
			typeGauge.InitGauge (seiyuTypeParam.TypeParamGet (number), prizeTypeParam.TypeParamGet (number));
			number++;
		}
	}

	void Update ()
	{
		UpdateAnimatorPlayController ();

		// Each debug flag clears itself before acting, so a flag set once fires once.
		if (debug_open_trg) {
			debug_open_trg = false;
			Open ();
		}
		if (debug_close_trg) {
			debug_close_trg = false;
			Close ();
		}
		if (debug_add_prize) {
			debug_add_prize = false;
			PrizeItemAdd (debug_add_prize_id);
		}
		if (debug_gauge) {
			debug_gauge = false;
			SetTypeGauge ();
		}
	}

	public bool debug_open_trg = false;
	public bool debug_close_trg = false;
	public bool debug_add_prize = false;
	public int debug_add_prize_id = 110000001;
	public bool debug_gauge = false;
}
