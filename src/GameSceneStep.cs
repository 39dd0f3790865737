/// <summary>
/// シーン内のステップ (チュートリアルウィンドウ m_TutorialWindowControl.sceneStep、リアクション条件 m_ReactionSet.conditionPrm の値)
/// </summary>
public enum GameSceneStep
{
	/// <summary>
	/// Values are implicit and count up from 0 in declaration order (None = 0, HomeTop = 1,
	/// StoryStepPart = 25), so inserting or reordering members shifts every later value.
	/// </summary>
	None,
	HomeTop,
	Audition2TopNormal,
	Audition2TopEvent,
	Audition2TopBattle,
	Audition2TopTutorial,
	AuditionDifficult,
	AuditionDifficultBattle,
	AuditionGuestCard,
	AuditionReady,
	CardTop,
	CardDeckSelect,
	CardList,
	CardDeckChange,
	CardMoney,
	CardCrystal,
	RoomDressSelect,
	RoomAbilityTop,
	ShopTop,
	ShopCoin,
	ShopCrystal,
	ShopEvent,
	StoryTop,
	StoryStepMain,
	StoryStepSub,
	StoryStepPart,
}
