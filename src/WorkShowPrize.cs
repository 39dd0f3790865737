/*
 * Holds one reward entry for display: its RewardKind, showNum, and only the payload fields
 * relevant to that kind. Each kind-specific constructor sets the kind, showNum and its own
 * payload. All other fields keep their defaults. The two copy constructors carry a prize's field
 * values over and either keep or replace showNum.
 */
using UnityEngine;
public class WorkShowPrize
{
	/// <summary>
	/// Some kinds have negative twins, such as Dress 6 and DressUp -6, or PlayerExpUp 12 and
	/// PlayerLevelUp -12.
	/// </summary>
	public enum RewardKind
	{
		General = 1,		//お金
		Card = 5,        //カード
		Dress = 6,       //衣装
		DressUp = -6,		//衣装UP
		PlayerExpUp = 12,	//プレイヤーの経験値UP
		PlayerLevelUp = -12,	//プレイヤーの経験値UP
		CardLevelUp = -15,	//カードの経験値UP
		CardLimitBreak = -25,	//カードの経験値UP
		RelashipUp = 97,	//カードとの絆経験値UP
		RelashipLevelUp = 98,	//カードとの絆レベルアップ
		Scenario = 99,       //シナリオ
		Type = 0,		//タイプ

		Relaship = 100,	//絆
	}

	public RewardKind rewardKind;
	public int showNum;

	public u_Item uItem;
	public u_Point uPoint;
	public u_Serif uSerif;
	public u_Dress uDress;
	public u_Chara uChara;
	public int uScenario;
	public int uWorkTime;
	public int uWorkId;

	/// <summary>
	/// baseExpUp and baseLevelUp are not among the fields the copy constructors carry over, so
	/// copies start with both false.
	/// </summary>
	public bool baseExpUp;
	public bool baseLevelUp;
	public int baseLv;
	public int baseStamina;
	public int basePoint;
	public int friendNum;
	public u_Serif baseSerif;

	/// <summary>
	/// The kind as a plain int, for code that compares kinds by number.
	/// </summary>
	public int rewardKindI {
		get {
			return (int)rewardKind;
		}
	}

	public WorkShowPrize (WorkShowPrize _prize)
	{
		rewardKind = _prize.rewardKind;
		uItem = _prize.uItem;
		uPoint = _prize.uPoint;
		uSerif = _prize.uSerif;
		uDress = _prize.uDress;
		uChara = _prize.uChara;
		uScenario = _prize.uScenario;
		uWorkTime = _prize.uWorkTime;
		uWorkId = _prize.uWorkId;
		baseLv = _prize.baseLv;
		baseStamina = _prize.baseStamina;
		basePoint = _prize.basePoint;
		baseSerif = _prize.baseSerif;
		friendNum = _prize.friendNum;

		showNum = _prize.showNum;
	}

	/// <summary>
	/// Same as the single-argument copy, except showNum comes from _showNum.
	/// </summary>
	public WorkShowPrize (WorkShowPrize _prize, int _showNum)
	{
		rewardKind = _prize.rewardKind;
		uItem = _prize.uItem;
		uPoint = _prize.uPoint;
		uSerif = _prize.uSerif;
		uDress = _prize.uDress;
		uChara = _prize.uChara;
		uScenario = _prize.uScenario;
		uWorkTime = _prize.uWorkTime;
		uWorkId = _prize.uWorkId;
		baseLv = _prize.baseLv;
		baseStamina = _prize.baseStamina;
		basePoint = _prize.basePoint;
		baseSerif = _prize.baseSerif;
		friendNum = _prize.friendNum;

		showNum = _showNum;
	}

	public WorkShowPrize (RewardKind _kind, u_Item _uItem, int _showNum)
	{
		rewardKind = _kind;
		uItem = _uItem;
		showNum = _showNum;
	}

	public WorkShowPrize (RewardKind kind, u_Point _uPoint, int _showNum)
	{
		rewardKind = kind;
		uPoint = _uPoint;
		showNum = _showNum;
	}

	/// <summary>
	/// baseSerif gets a new u_Serif, so this kind never starts with it null.
	/// </summary>
	public WorkShowPrize (RewardKind kind, u_Serif _uSerif, int _showNum)
	{
		rewardKind = kind;
		uSerif = _uSerif;
		baseSerif = new u_Serif ();
		showNum = _showNum;
	}

	public WorkShowPrize (RewardKind kind, u_Dress _uDress, int _showNum)
	{
		rewardKind = kind;
		uDress = _uDress;
		showNum = _showNum;
	}

	public WorkShowPrize (RewardKind kind, u_Chara _uChara, int _showNum)
	{
		rewardKind = kind;
		uChara = _uChara;
		showNum = _showNum;
	}

	/// <summary>
	/// Also records friendNum, which RewardLevelup uses to work out the earlier friend cap.
	/// </summary>
	public WorkShowPrize (RewardKind kind, u_Chara _uChara, int _friendNum, int _showNum)
	{
		rewardKind = kind;
		uChara = _uChara;
		friendNum = _friendNum;
		showNum = _showNum;
	}

	/// <summary>
	/// Used for scenario ids. It differs from the work constructor below only by having one int
	/// argument fewer.
	/// </summary>
	public WorkShowPrize (RewardKind kind, int _uScenario, int _showNum)
	{
		rewardKind = kind;
		uScenario = _uScenario;
		showNum = _showNum;
	}

	/// <summary>
	/// uWorkTime is stored as given. RewardScenario.InitWork divides it by 60 for display.
	/// </summary>
	public WorkShowPrize (RewardKind kind, int _uWorkId, int _uWorkTime, int _showNum)
	{
		rewardKind = kind;
		uWorkId = _uWorkId;
		uWorkTime = _uWorkTime;
		showNum = _showNum;
	}
}
