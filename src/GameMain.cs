/*
 * A persistent singleton for scene changes and for state that lives across scenes. Each CallScene
 * first builds myStatus once user data exists, then records the scene in nowScene, which
 * GetReactionLastScene and the login bonus check read. AdditiveScene leaves nowScene unchanged.
 * GetEnemyData replaces enemyStatus only after a successful response.
 */
using UnityEngine;
using System;
using Kotodama;

/// <summary>
/// ゲーム全体の常駐オブジェクト: シーン遷移と、シーンをまたぐ状態 (自分・相手のステータス、オプション、遷移ルート) を持つ
/// </summary>
public class GameMain : SingletonMonoBehaviour<GameMain>
{
	public UserStatus myStatus;
	public UserStatus enemyStatus;
	/// <summary>myStatus を作り終えたか</summary>
	public bool paramInit;
	/// <summary>次のシーンで開くステップ (ショップのタブ、オーディションの一覧など)</summary>
	public GameSceneStep changeSceneStep = GameSceneStep.None;

	// 遷移ルート
	public SceneChangeBattle toBattle = new SceneChangeBattle();
	public SceneChangeMiniGame toMiniGame = new SceneChangeMiniGame();
	public SceneChangeAdv toAdv = new SceneChangeAdv();
	public SceneAddCardModel addCard = new SceneAddCardModel();
	public SceneChangeCard toCard = new SceneChangeCard();
	public SceneChangeRoom toRoom = new SceneChangeRoom();
	public SceneChangeShop toShop = new SceneChangeShop();
	public SceneChangeLoginBonus toLoginBonus = new SceneChangeLoginBonus();
	public SceneChangeManager toManager = new SceneChangeManager();

	/// <summary>
	/// Created on the first read of option.
	/// </summary>
	private Option _option;
	/// <summary>オプション (初回参照時にファイルかマスタの初期値から作る)</summary>
	public Option option { get { if (_option == null) _option = new Option(); return _option; } }

	/// <summary>最後に CallScene したシーン</summary>
	private GameScene nowScene = GameScene.initialize;

	void Awake()
	{
		// A second GameMain from a later scene destroys itself so that one instance keeps the
		// state.
		if (this != instance) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>ユーザーデータが揃っていて未作成なら myStatus を作る</summary>
	private void ParamInit()
	{
		// Skipped until u_chara has loaded; paramInit makes SeiyuChange run at most once.
		if (paramInit || KotodamaDataManager.u_chara == null) return;
		KotodamaCommon.SeiyuChange();
		paramInit = true;
	}

	public void CallScene(GameScene scene)
	{
		ParamInit();
		// nowScene tracks the requested scene; SceneCheck reads Application.loadedLevelName
		// instead.
		nowScene = scene;
		Application.LoadLevel(KotodamaCommon.GameSceneName(scene));
	}

	public AsyncOperation CallSceneAsync(GameScene scene)
	{
		ParamInit();
		nowScene = scene;
		return Application.LoadLevelAsync(KotodamaCommon.GameSceneName(scene));
	}

	/// <summary>今のシーンに重ねて読む (card_model)</summary>
	public void AdditiveScene(GameScene scene)
	{
		Application.LoadLevelAdditive(KotodamaCommon.GameSceneName(scene));
	}

	/// <summary>ログインボーナスがあればログインボーナス画面へ (終われば今のシーンに戻る)</summary>
	public void CallSceneLoginBonus()
	{
		if (toLoginBonus.CheckLoginBonus(nowScene)) {
			CallScene(GameScene.loginbonus);
		}
	}

	/// <summary>読み込まれているシーンか</summary>
	public bool SceneCheck(GameScene scene)
	{
		return Application.loadedLevelName == KotodamaCommon.GameSceneName(scene);
	}

	/// <summary>相手のユーザーデータを取得し enemyStatus にする (成功したら end_action)</summary>
	public void GetEnemyData(int user_id, Action end_action = null)
	{
		KotodamaHttpAccessor.data_GetEnemyData(user_id, (HttpRecvData_data_GetEnemyData recv) => {
			// On failure, end_action is not called and enemyStatus keeps its old value.
			if (recv.r != HttpRecvDataBase.RCode.Success) return 0;
			enemyStatus = new UserStatus(Classification.Enemy);
			enemyStatus.InitCardAndDeck();
			if (end_action != null) end_action();
			return 0;
		});
	}

	/// <summary>リアクション条件の画面: 今いるシーンの先頭ステップ</summary>
	public GameSceneStep GetReactionLastScene()
	{
		switch (nowScene) {
		case GameScene.home: return GameSceneStep.HomeTop;
		case GameScene.audition: return GameSceneStep.Audition2TopNormal;
		case GameScene.card_general: return GameSceneStep.CardTop;
		case GameScene.room: return GameSceneStep.RoomDressSelect;
		case GameScene.shop: return GameSceneStep.ShopTop;
		case GameScene.story: return GameSceneStep.StoryTop;
		}
		// Scenes without a listed top step give None.
		return GameSceneStep.None;
	}
}
