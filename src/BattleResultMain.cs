/*
 * Runs the battle result scene as a small step machine. Awake initialises the panel holder and
 * picks the first panel from the audition's show category, and each Update moves to requestStep
 * when it differs from nowStep. The end button calls EndWork, which closes the current panel and
 * requests ScencEnd. Once no panel is active, UpdateStep refreshes the friend card list and
 * returns from the battle scene. While any panel is active, Update, EndWork and RequestStep do
 * nothing.
 */
using UnityEngine;

[RequireComponent(typeof(BattleResultGameObject))]
public class BattleResultMain : MonoBehaviour {
    BattleResultGameObject bResultGameObject;

    public enum BresultStep {
        None,
        rAudition,
        rLeague,
        rTutorial,
        ScencEnd,
    }

    public BresultStep nowStep = BresultStep.None;

    void Awake() {
        // Without user status, the component removes itself and does no set-up.
        if (Kotodama.KotodamaCommon.myStatus == null) {
            DestroyObject(this);
            return;
        }

        bResultGameObject = GetComponent<BattleResultGameObject>();

        bResultGameObject.Init(this);


        if (SingletonMonoBehaviour<GameMain>.instance.toBattle.IsSceneChanged) {
            m_Audition mAudition = SingletonMonoBehaviour<GameMain>.instance.toBattle.mAudition;

            // Solo categories map to the audition panel, Vs categories to the league panel, and
            // Tutorial to the tutorial panel. Any other value keeps the field's initial rAudition.
            switch ((m_Audition.ShowCate)mAudition.showCate)
            {
                case m_Audition.ShowCate.Solo:    requestStep = BresultStep.rAudition; break;
                case m_Audition.ShowCate.SoloEvent:    requestStep = BresultStep.rAudition; break;
                case m_Audition.ShowCate.SoloBattle:    requestStep = BresultStep.rAudition; break;
                case m_Audition.ShowCate.Vs:    requestStep = BresultStep.rLeague; break;
                case m_Audition.ShowCate.VsEvent: requestStep = BresultStep.rLeague; break;
                case m_Audition.ShowCate.Tutorial: requestStep = BresultStep.rTutorial; break;
            }
        }
    }

    public BresultStep requestStep = BresultStep.rAudition;

    void OnDestroy() {
        Debug.Log("Destroy");
    }

    void Start() {
        KotodamaSound.PlayBGM(KotodamaSound.BgmList.BGM0004);
    }

    public GameScene nextScene;
    void EndWork(GameScene next) {
        if (bResultGameObject.IsActive)
        {
            return;
        }

        nextScene = next;

        RequestStep(BresultStep.ScencEnd);

        KotodamaSound.StopBGM();       
    }

    public void EndButtonClick() {
        EndWork(GameScene.home);
    }

    void Update() {
        if (bResultGameObject.IsActive)
        {
            return;
        }
        UpdateStep();
    }

    void RequestStep(BresultStep change_step) {
        if (bResultGameObject.IsActive)
        {
            return;
        }
        requestStep = change_step;

        // Closes the panel for the step being left. The new step starts only when a later Update
        // finds no panel active.
        switch (nowStep) {
            case BresultStep.rAudition : bResultGameObject.EndAudition(); break;
            case BresultStep.rLeague : bResultGameObject.EndLeague(); break;
            case BresultStep.rTutorial : bResultGameObject.EndTutorial(); break;
        }
    }

    public void UpdateStep() {
        if(requestStep == nowStep) return;
        nowStep = requestStep;

        switch(nowStep) {
            case BresultStep.rAudition : bResultGameObject.ChangAudition(); break;
            case BresultStep.rLeague : bResultGameObject.ChangLeague(); break;
            case BresultStep.rTutorial : bResultGameObject.ChangTutorial(); break;
            case BresultStep.ScencEnd :
                Kotodama.UserStatus.UpdateFriendCardList();
                SingletonMonoBehaviour<GameMain>.instance.toBattle.ReturnScene();
                break;
        }
    }
}
