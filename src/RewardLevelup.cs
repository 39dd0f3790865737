/*
 * Fills a list of before/after label rows shown after a level-up and plays a level-up voice two
 * seconds later. SetReward stores the pre-reward values and calls Init, which pairs the name,
 * before and after label lists by index into UpLabel rows, one for each code in upList. Each code
 * from 1 to 6 selects a setter that writes the stored base value on the before side and a value
 * read from KotodamaDataManager.u_chara or the m_CharaLv master rows on the after side. Init also
 * arms the countdown that Update runs down before the voice plays.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class RewardLevelup : MonoBehaviour
{
	/// <summary>
	/// Text ids that SetTextId writes into the name label of each row kind.
	/// </summary>
	const int CHARA_LV = 50050002;
	const int LP = 50100004;
	const int POINT = 50100000;
	const int FRIEND = 60009015;

	const int LV_LIMIT = 50200033;
	const int POINT_LIMIT = 50200032;

	u_Chara uChara;

	/// <summary>
	/// Values from before the reward, shown on the before side of the rows.
	/// </summary>
	int baseLv;
	int baseStamina;
	int basePoint;
	int friendNum;

	/// <summary>
	/// Codes from 1 to 6 that choose the kind of each row. A code's position in the list is the
	/// index of the label row it fills.
	/// </summary>
	List<int> upList = new List<int>();
	//ラベル
	public List<UpLabel> labelList = new List<UpLabel>();
	//ラベル名
	public List<UiLabelTextId> nameLabelList = new List<UiLabelTextId>();
	//ラベル前データ
	public List<UiLabelTextId> beforeLabelList = new List<UiLabelTextId>();
	//ラベル後データ
	public List<UiLabelTextId> afterLabelList = new List<UiLabelTextId>();

	/// <summary>
	/// Set by Init and read by Update to play the voice once after waitCount runs out.
	/// </summary>
	bool lvUpFlg;
	float waitCount;

	/// <summary>
	/// This overload leaves friendNum and upList as they are, so Init reuses whatever list is
	/// already held. That is the initial empty list on first use.
	/// </summary>
	public void SetReward (u_Chara _uChara, int _baseLv, int _baseStamina, int _basePoint)
	{
		uChara = _uChara;
		baseLv = _baseLv;
		baseStamina = _baseStamina;
		basePoint = _basePoint;
		Init();
	}

	public void SetReward (u_Chara _uChara, int _baseLv, int _baseStamina, int _basePoint, int _friendNum, List<int> _upList = null)
	{
		uChara = _uChara;
		baseLv = _baseLv;
		baseStamina = _baseStamina;
		basePoint = _basePoint;
		friendNum = _friendNum;
		// A null list becomes empty, so Init builds no rows and sets only the voice countdown.
		if (_upList == null) {
			_upList = new List<int> ();
		}
		upList = _upList;
		Init ();
	}

	void Init ()
	{
		lvUpFlg = true;
		waitCount = 2f;

		UpLabel upTemp;
		labelList.Clear ();
		// nameLabelList, beforeLabelList and afterLabelList must each hold at least upList.Count
		// entries. Entry i of all three forms row i.
		for (int i = 0; i < upList.Count; i++) {
			upTemp = new UpLabel (nameLabelList [i], beforeLabelList [i], afterLabelList [i]);
			labelList.Add (upTemp);
		}

		int index = 0;
		// index advances for every code, so a code outside 1 to 6 leaves its row untouched but
		// still uses up its slot. For example, upList {1, 3} fills row 0 with level and row 1 with
		// status points.
		foreach (var up in upList) {
			switch (up) {
			case 1:
				SetLevelNum (labelList [index]);
				break;
			//u_CharaのLP
			case 2:
				SetLPNum (labelList [index]);
				break;
			//u_CharaのそのままVo
			case 3:
				SetPointNum (labelList [index]);
				break;
			case 4:
				SetPointLimitNum (labelList [index]);
				break;
			case 5:
				SetLvLimitNum (labelList [index]);
				break;
			//u_friendのデータ
			case 6:
				SetFriendNum (labelList [index]);
				break;
			}
			index++;
		}
	}

	void SetLevelNum (UpLabel _up)
	{
		_up.nameLabel.SetTextId (CHARA_LV);
		_up.beforeLabel.LabelReplaceP1ReWrite (baseLv);
		//新しいレベル
		u_Chara charaBase = KotodamaDataManager.u_chara;
		int afterLv = charaBase.lv;
		_up.afterLabel.LabelReplaceP1ReWrite (afterLv);
		//レベルの最大値(m_CharaLvのafterLv)
		m_CharaLv nextLevel = KotodamaDataManager.getMst<m_CharaLv> ().Where (p => p.id == afterLv).FirstOrDefault ();
		// When the current level's row has nextFunNum of zero or less, the after label is switched
		// to text id 50200028, and afterLv is written again after that change.
		if (nextLevel.nextFunNum <= 0) {
			_up.afterLabel.SetTextId(50200028);
			_up.afterLabel.LabelReplaceP1ReWrite (afterLv);
		}
	}

	void SetLPNum (UpLabel _up)
	{
		_up.nameLabel.SetTextId (LP);
		_up.beforeLabel.LabelReplaceP1ReWrite (baseStamina);
		//新しいレベル
		u_Chara charaBase = KotodamaDataManager.u_chara;
		int afterLv = charaBase.lv;
		m_CharaLv nextLevel = KotodamaDataManager.getMst<m_CharaLv> ().Where (p => p.id == afterLv).FirstOrDefault ();
		// The after side shows maxStamina from the new level's row, not a stamina value stored on
		// the character.
		_up.afterLabel.LabelReplaceP1ReWrite (nextLevel.maxStamina);
	}

	//u_CharaのそのままVo
	void SetPointNum (UpLabel _up)
	{
		_up.nameLabel.SetTextId (POINT);
		_up.beforeLabel.LabelReplaceP1ReWrite (basePoint);
		//ステータスポイント
		u_Chara charaBase = KotodamaDataManager.u_chara;
		_up.afterLabel.LabelReplaceP1ReWrite (charaBase.statusPoint);
	}

	void SetFriendNum (UpLabel _up)
	{
		_up.nameLabel.SetTextId (FRIEND);
		u_Friend uFriend = KotodamaDataManager.getUser<u_Friend> ().FirstOrDefault ();
		// The before value is worked back from the current cap. With numMax 30 and friendNum 5,
		// the row reads 25 before and 30 after.
		int num = uFriend.numMax - friendNum;
		_up.beforeLabel.LabelReplaceP1ReWrite (num);
		_up.afterLabel.LabelReplaceP1ReWrite (uFriend.numMax);
	}

	void SetPointLimitNum (UpLabel _up)
	{
		_up.nameLabel.SetTextId (POINT_LIMIT);
		// レベルの最大値(m_CharaLvのmaxStatusTypeVol)
		m_CharaLv nextLevel = KotodamaDataManager.getMst<m_CharaLv> ().Where (p => p.id == baseLv).FirstOrDefault ();
		_up.beforeLabel.LabelReplaceP1ReWrite (nextLevel.maxStatusTypeVol);
		u_Chara charaBase = KotodamaDataManager.u_chara;
		nextLevel = KotodamaDataManager.getMst<m_CharaLv> ().Where (p => p.id == charaBase.lv).FirstOrDefault ();
		_up.afterLabel.LabelReplaceP1ReWrite (nextLevel.maxStatusTypeVol);
	}

	void SetLvLimitNum (UpLabel _up)
	{
		_up.nameLabel.SetTextId (LV_LIMIT);
		// レベルの最大値(m_CharaLvのmaxRelashipLv)
		m_CharaLv nextLevel = KotodamaDataManager.getMst<m_CharaLv> ().Where (p => p.id == baseLv).FirstOrDefault ();
		_up.beforeLabel.LabelReplaceP1ReWrite (nextLevel.maxRelashipLv);
		u_Chara charaBase = KotodamaDataManager.u_chara;
		nextLevel = KotodamaDataManager.getMst<m_CharaLv> ().Where (p => p.id == charaBase.lv).FirstOrDefault ();
		_up.afterLabel.LabelReplaceP1ReWrite (nextLevel.maxRelashipLv);
	}

	// Use this for initialization
	void Start ()
	{
	}

	void Update ()
	{
		// waitCount drops by frame time until it reaches zero or below. The voice then plays once,
		// and clearing lvUpFlg stops any further checks.
		if (lvUpFlg) {
			if (waitCount > 0) {
				waitCount -= Time.deltaTime;
			} else {
				KotodamaSound.PlayVoiceDucking(KotodamaSound.VoiceList.LevelUp);
				lvUpFlg = false;
			}
		}
	}
}
