using UnityEngine;
using System.Linq;

public class RewardScenario : MonoBehaviour
{
	public UiLabelTextId rewardTitleLabel;
	public UiLabelTextId rewardShowLabel;
	public UiLabelTextId rewardTargetLabel;
	public UiLabelTextId rewardButtonLabel;

	const int STORY_ID = 52003030;
	const int STORY_END = 52003023;
	const int STORY_READ_ID = 52003024;
	const int AUDITION_ID = 52003010;
	const int WORK_ID = 50365100;
	const int DIFFICULT_ID = 50000040;

	/// <summary>
	/// Holds an m_Story id or an m_Audition id, depending on the kind passed to SetReward.
	/// </summary>
	int uScenario;
	int uWorkId;
	int uWorkTime;

	public void SetReward (int _uScenario, int _kind)
	{
		uScenario = _uScenario;
		Init ();
		// 12 is story, 13 is story read, 11 is audition and 99 is story end. 99 is also
		// WorkShowPrize.RewardKind.Scenario. Any other value leaves the three labels empty.
		if (_kind == 12) {
			InitStory ();
		} else if (_kind == 13) {
			InitStoryRead ();
		} else if (_kind == 11) {
			InitAudition ();
		} else if (_kind == 99) {
			InitStoryEnd ();
		}
	}

	/// <summary>
	/// Always routes to InitWork, whatever _kind holds. Init is not called here, so when no m_Work
	/// row matches, earlier label text stays in place.
	/// </summary>
	public void SetReward (int _uWorkId, int _uWorkTime, int _kind)
	{
		uWorkId = _uWorkId;
		uWorkTime = _uWorkTime;
		InitWork ();
	}

	void Init ()
	{
		rewardTitleLabel.SetLabelText (string.Empty);
		rewardShowLabel.SetLabelText (string.Empty);
		rewardButtonLabel.SetLabelText (string.Empty);
	}

	void InitStory ()
	{
		m_Story uStory = KotodamaDataManager.getMst<m_Story> ().Where (p => p.id == uScenario).FirstOrDefault ();
		if (uStory == null) {
			return;
		}
		// The title uses the story-read text id. The body is whatever StoryCalc.CheckStoryReadText
		// returns for this story.
		rewardTitleLabel.SetTextId (STORY_READ_ID);
		rewardTitleLabel.SetTextNo (1);
		string textTemp = StoryCalc.CheckStoryReadText (uStory);
		rewardShowLabel.SetLabelText (textTemp);
		rewardButtonLabel.SetTextId (50200010);
		rewardButtonLabel.SetTextNo (1);
	}

	void InitStoryRead ()
	{
		m_Story uStory = KotodamaDataManager.getMst<m_Story> ().Where (p => p.id == uScenario).FirstOrDefault ();
		if (uStory == null) {
			return;
		}
		rewardTitleLabel.SetTextId (STORY_READ_ID);
		rewardTitleLabel.SetTextNo (1);
		rewardShowLabel.SetTextId (STORY_READ_ID);
		rewardShowLabel.SetTextNo (2);
		rewardShowLabel.LabelReplaceP1ReWrite (SingletonMonoBehaviour<AllCsvList>.instance.GetText (uStory.textId, 1));
		if (uStory.partNo == 1) {
			rewardShowLabel.LabelReplaceP2 (SingletonMonoBehaviour<AllCsvList>.instance.GetText (uStory.textId, 2));
		} else if (uStory.partNo == 2) {
			rewardShowLabel.LabelReplaceP2 (SingletonMonoBehaviour<AllCsvList>.instance.GetText (uStory.textId, 3));
		}
		rewardButtonLabel.SetTextId (50200010);
		rewardButtonLabel.SetTextNo (1);
	}

	void InitStoryEnd ()
	{
		rewardTitleLabel.SetTextId (STORY_END);
		rewardTitleLabel.SetTextNo (1);
		rewardShowLabel.SetTextId (STORY_END);
		rewardShowLabel.SetTextNo (2);
		rewardButtonLabel.SetTextId (50200010);
		rewardButtonLabel.SetTextNo (1);
	}

	void InitAudition ()
	{
		m_Audition uAudition = KotodamaDataManager.getMst<m_Audition> ().Where (p => p.id == uScenario).FirstOrDefault ();
		if (uAudition == null) {
			return;
		}
		string info = SingletonMonoBehaviour<AllCsvList>.instance.GetText (uAudition.textId, 1);
		// The difficulty text id is an offset from DIFFICULT_ID. A difficulty of 3 reads id
		// 50000043.
		string level = SingletonMonoBehaviour<AllCsvList>.instance.GetText (DIFFICULT_ID + uAudition.difficulty, 1);
		rewardTitleLabel.SetTextId (AUDITION_ID);
		rewardTitleLabel.SetTextNo (1);
		rewardShowLabel.SetTextId (AUDITION_ID);
		rewardShowLabel.SetTextNo (2);
		rewardShowLabel.LabelReplaceP1ReWrite (info);
		rewardShowLabel.LabelReplaceP2 (level);
		rewardButtonLabel.SetTextId (50200010);
		rewardButtonLabel.SetTextNo (1);
	}

	void InitWork ()
	{
		m_Work uWork = KotodamaDataManager.getMst<m_Work> ().Where (p => p.id == uWorkId).FirstOrDefault ();
		if (uWork == null) {
			return;
		}
		rewardTitleLabel.SetTextId (WORK_ID);
		rewardTitleLabel.SetTextNo (1);
		rewardShowLabel.SetTextId (WORK_ID);
		rewardShowLabel.SetTextNo (2);
		rewardShowLabel.LabelReplaceP1ReWrite (SingletonMonoBehaviour<AllCsvList>.instance.GetText (uWork.textId, 1));
		// Integer division rounds down, so 150 becomes 2. The field itself is overwritten.
		uWorkTime /= 60;
		rewardShowLabel.LabelReplaceP2 (uWorkTime);
		rewardButtonLabel.SetTextId (50200010);
		rewardButtonLabel.SetTextNo (1);
	}

	// Use this for initialization
	void Start ()
	{
	}

	void Update ()
	{
	}
}
