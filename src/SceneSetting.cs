/*
 * Each SceneSetting subclass stores the scene to come back to and the parameters its target scene
 * needs, then asks GameMain.instance to switch scenes; ReturnScene later goes back to the stored
 * scene. The transition methods assign their fields before calling ChangeScene, and Clear methods
 * reset those fields between uses. SceneChangeMiniGame hands its transition to the battle setting
 * on GameMain, SceneAddCardModel loads its scene additively instead of replacing the current one,
 * and SceneChangeManager changes scene only once enemy data has been fetched. SceneZero is a
 * start-up component that moves straight to the scene at build index 1.
 */
using System.Linq;
using UnityEngine;
using Kotodama;

public class SceneSetting
{
    /// <summary>
    /// True from ChangeScene until ReturnScene or a subclass Clear resets it.
    /// </summary>
    public bool IsSceneChanged;
    public GameScene returnScene;

    public void ChangeScene(GameScene go, GameScene back)
    {
        IsSceneChanged = true;
        returnScene = back;
        // returnScene is stored before CallScene so the new scene can already rely on it.
        GameMain.instance.CallScene(go);
    }
    public virtual void ReturnScene()
    {
        IsSceneChanged = false;
        GameMain.instance.CallScene(returnScene);
    }
}

public class SceneChangeBattle : SceneSetting
{
    public m_Audition mAudition { get; private set; }
    public int mAuditionId { get; private set; }
    public HttpRecvData_audition_End auditionEndResult;

    public void Clear()
    {
        IsSceneChanged = false;
        mAuditionId = 0;
        mAudition = null;
    }

    /// <summary>
    /// ma must not be null because ma.id is read at once; with enemy_init false the existing
    /// enemyStatus is kept.
    /// </summary>
    public void SetAuditionParam(m_Audition ma, bool enemy_init = true)
    {
        mAudition = ma;
        mAuditionId = ma.id;
        Debug.Log("SetAuditionParam" + ma.id);
        int enemyId = AuditionCalc.mAuditionNpcId(ma);
        //オーディション着せ替え
        KotodamaCommon.myStatus.GetSeiyu().DressSetChange(KotodamaCommon.myDressSetList.BattleDressSet);
        if (enemy_init)
        {
            // A new UserStatus is built for the NPC id derived from ma, then its cards and deck
            // are set up.
            KotodamaCommon.enemyStatus = null;
            KotodamaCommon.enemyStatus = new UserStatus(enemyId);
            KotodamaCommon.enemyStatus.InitCardAndDeck();
        }
        Debug.Log("SetAuditionParamFinish" + ma.id);
    }

    //オーディション
    public void Audition2Battle(m_Audition ma)
    {
        // Clear runs first so no audition from an earlier battle remains.
        this.Clear();
        SetAuditionParam(ma, true);
        this.ChangeScene(GameScene.battle_title, GameScene.audition);
    }

    //ファンイベ
    public void League2Battle(m_Audition ma)
    {
        this.Clear();
        // Passing false keeps the enemyStatus that is already set instead of building an NPC.
        SetAuditionParam(ma,false);
        this.ChangeScene(GameScene.battle_title, GameScene.league);
    }

    //ミニゲーム
    public void MiniGame2Battle(m_Audition ma)
    {
        Clear();
        SetAuditionParam(ma, true);
        // A mini-game battle returns to oshigoto, not audition.
        this.ChangeScene(GameScene.minigame_title, GameScene.oshigoto);
    }

    /// <summary>
    /// The outfit is restored before the base method changes scene.
    /// </summary>
    public override void ReturnScene()
    {
        //着せ替えを元に戻す
        KotodamaCommon.myStatus.GetSeiyu().DressSetChange(KotodamaCommon.myDressSetList.NowDressSet);

        base.ReturnScene();
    }
}
public class SceneChangeMiniGame : SceneSetting
{
    public u_Work uWork { get; private set; }
    public HttpRecvData_work_EndMiniGame workEndResult;
    public void MiniGameAudition(u_Work uw, m_Audition ma)
    {
        uWork = uw;
        // Only uWork is kept here; the return scene is stored on GameMain.instance.toBattle, so
        // this object's own returnScene is left unchanged.
        GameMain.instance.toBattle.MiniGame2Battle(ma);
    }
};
public class SceneChangeAdv : SceneSetting
{
    public bool AdvClearFlag { get; private set; }
    public m_Story AdvStory { get; private set; }
    public u_Work WorkEvent { get; private set; }
    public int AdvStoryId { get; private set; }
    public int WorkEventId { get; private set; }
    public int WorkToDayInt { get; private set; }

    /// <summary>
    /// Work fields are cleared so the adv scene does not read a previous work event.
    /// </summary>
    public void Story2Adv(m_Story ms, bool clear_flag)
    {
        AdvStoryId = ms.id;
        AdvStory = ms;
        AdvClearFlag = clear_flag;
        WorkEvent = null;
        WorkEventId = 0;
        this.ChangeScene(GameScene.adv, GameScene.story);
    }

    public void Work2Adv(u_Work uw, int time_date)
    {
        //u_workからadvの設定を行う
        AdvStoryId = uw.storyId;
        // FirstOrDefault leaves AdvStory null when no m_Story has uw.storyId.
        AdvStory = KotodamaDataManager.getMst<m_Story>().Where(p => p.id == AdvStoryId).FirstOrDefault();
        AdvClearFlag = false;
        WorkEvent = uw;
        WorkEventId = uw.id;
        // WorkToDayInt is set only here; the other two methods leave its previous value.
        WorkToDayInt = time_date;
        this.ChangeScene(GameScene.adv, GameScene.oshigoto);
    }

    public void Home2Adv(m_Story ms)
    {
        AdvStoryId = ms.id;
        AdvStory = ms;
        AdvClearFlag = false;
        WorkEvent = null;
        WorkEventId = 0;
        this.ChangeScene(GameScene.adv, GameScene.home);
    }

};
public class SceneAddCardModel : SceneSetting
{
    public int cardId{get;private set;}
    public Kotodama.Card card{get;private set;}
    public bool isLesson { get; private set; }

    /// <summary>
    /// The card model is loaded additively and no returnScene is stored, so the current scene stays
    /// underneath.
    /// </summary>
    public void AddScene(int card_id)
    {
        isLesson = false;

        IsSceneChanged = true;
        cardId = card_id;

        card = KotodamaCommon.myCardDeck.GetCard2Id(cardId);

        GameMain.instance.AdditiveScene(GameScene.card_model);
    }
    public void AddSceneLesson(int card_id)
    {
        AddScene(card_id);
        // isLesson is still false while AddScene runs and becomes true only after it returns.
        isLesson = true;
    }
    public void AddClear()
    {
        IsSceneChanged = false;
        // Unlike EndScene, this also tells the card model scene to remove itself.
        CardModelMain.instance.SuicideTrigger = true;
        cardId = 0;
    }
    public void EndScene()
    {
        IsSceneChanged = false;
        cardId = 0;
    }
};

public class SceneChangeCard : SceneSetting
{
    public m_Audition mAudition { get; private set; }
    public int SelectAuditionId { get; private set; }
    public int EnemyId { get; private set; }
    public u_LeagueEnemyMinUserDataSet EnemyData {get; private set;}

    /// <summary>
    /// Derived from SelectAuditionId, so Home2Card's zero makes it false; EnemyId and EnemyData
    /// keep their previous values unless Clear is called.
    /// </summary>
    public bool FromAudition { get { return (SelectAuditionId > 0); } }

    public void Clear()
    {
        IsSceneChanged = false;
        SelectAuditionId = 0;
        mAudition = null;
        EnemyId = 0;
        EnemyData = null;
    }
    public void Home2Card()
    {
        SelectAuditionId = 0;
        mAudition = null;
        ChangeScene(GameScene.card_general, GameScene.home);
    }
    public void Audition2Card(m_Audition ma)
    {
        mAudition = ma;
        SelectAuditionId = ma.id;
        ChangeScene(GameScene.card_general, GameScene.audition);
    }

    public void League2Card(m_Audition ma, int enemy_id, u_LeagueEnemyMinUserDataSet enemy_data = null)
    {
        mAudition = ma;
        SelectAuditionId = ma.id;
        EnemyId = enemy_id;
        EnemyData = enemy_data;
        ChangeScene(GameScene.card_general, GameScene.league);
    }

};

public class SceneChangeRoom : SceneSetting
{
    public m_Audition mAudition { get; private set; }

    public int SelectAuditionId { get; private set; }
    public int EnemyId { get; private set; }
    public u_LeagueEnemyMinUserDataSet EnemyData { get; private set; }

    /// <summary>
    /// Same rule as in SceneChangeCard: any audition id above zero marks the visit as coming from
    /// an audition.
    /// </summary>
    public bool FromAudition { get { return (SelectAuditionId > 0); } }

    public void Clear()
    {
        IsSceneChanged = false;
        SelectAuditionId = 0;
        mAudition = null;
        EnemyId = 0;
        EnemyData = null;
    }
    public void Home2Room()
    {
        SelectAuditionId = 0;
        mAudition = null;
        ChangeScene(GameScene.room, GameScene.home);
    }
    public void Audition2Room(m_Audition ma)
    {
        mAudition = ma;
        SelectAuditionId = ma.id;
        ChangeScene(GameScene.room, GameScene.audition);
    }
    public void LeagueRoom(m_Audition ma,int enemy_id,u_LeagueEnemyMinUserDataSet enemy_data = null)
    {
        mAudition = ma;
        SelectAuditionId = ma.id;
        EnemyId = enemy_id;
        EnemyData = enemy_data;
        ChangeScene(GameScene.room, GameScene.league);
    }

};

public class SceneChangeShop : SceneSetting
{
    public m_Audition mAudition { get; private set; }
    public m_Work mWork { get; private set; }

    public int SelectAuditionId { get; private set; }
    public int SelectWorkId { get; private set; }

    public bool FromAudition { get { return (SelectAuditionId > 0); } }
    public bool FromWork { get { return (SelectWorkId > 0); } }

    public SceneChangeShop()
    {
        // Calling ReturnScene before any transition therefore goes to home.
        returnScene = GameScene.home;
    }
    public void Clear()
    {
        returnScene = GameScene.home;
        SelectAuditionId = 0;
        mAudition = null;
        SelectWorkId = 0;
        mWork = null;
    }
    public void Home2Shop()
    {
        // Each entry point clears first, so at most one of FromAudition and FromWork is true.
        Clear();
        ChangeScene(GameScene.shop, GameScene.home);
    }

    public void Audition2Shop(m_Audition ma)
    {
        Clear();
        mAudition = ma;
        SelectAuditionId = ma.id;
        ChangeScene(GameScene.shop, GameScene.audition);
    }

    public void League2Shop()
    {
        Clear();
        ChangeScene(GameScene.shop,GameScene.league);
    }

    public void Work2Shop(m_Work mw)
    {
        Clear();
        mWork = mw;
        SelectWorkId = mw.id;
        ChangeScene(GameScene.shop, GameScene.oshigoto);
    }

    public void Work2ShopTimeItem()
    {
        Clear();

        // No work is recorded, so FromWork stays false after Clear.
        ChangeScene(GameScene.shop, GameScene.oshigoto);
    }
};

public class SceneChangeManager : SceneSetting
{

    public int FriendUserId { get; private set; }
    public FriendMain.FriendStep FriendStep { get; private set; }

    public int EnemyUserId { get; private set; }
    public LeagueMain.LeagueStep LeagueStep { get; private set; }

    public void Clear()
    {
        this.FriendUserId = 0;
        this.FriendStep = FriendMain.FriendStep.None;
        this.EnemyUserId = 0;
        this.LeagueStep = LeagueMain.LeagueStep.None;
    }

    public void Friend2Manager(int friend_user_id , FriendMain.FriendStep _step)
    {
        FriendUserId = friend_user_id;
        FriendStep = _step;
        // ChangeScene waits until GetEnemyData invokes the callback; until then the ids and step
        // are already stored but the scene does not change.
        GameMain.instance.GetEnemyData(FriendUserId,
            () =>
            {
                ChangeScene(GameScene.manager, GameScene.friend);
            }
        );
    }
    public void League2Manager(int enemy_user_id, LeagueMain.LeagueStep _step)
    {
        EnemyUserId = enemy_user_id;
        LeagueStep = _step;
        GameMain.instance.GetEnemyData(EnemyUserId,
            () =>
            {
                ChangeScene(GameScene.manager, GameScene.league);
            }
        );
    }

};

public class SceneChangeLoginBonus : SceneSetting
{
    public HttpRecvData_home_Regular recvData;
    public bool CheckLoginBonus(GameScene to_scene)
    {
        // Returns true and records to_scene only when data with a login-bonus array exists;
        // otherwise nothing is changed.
        if (recvData != null && recvData.u_loginBonusArr != null)
        {
            IsSceneChanged = true;
            returnScene = to_scene;
        }
        else
        {
            return false;
        }

        return true;
    }
    public void Clear()
    {
        recvData = null;
    }
    public void SetLoginBonus(HttpRecvData_home_Regular recv_data)
    {
        // recv_data must not be null; data without an array is ignored and any earlier recvData is
        // kept.
        if (recv_data.u_loginBonusArr != null)
        {
            recvData = recv_data;
        }
    }
}

public class SceneZero : MonoBehaviour
{

	void Awake () {
        var b = Caching.ready;
		// Loads the scene at build index 1, replacing this one.
		Application.LoadLevel (1);
	}
}
