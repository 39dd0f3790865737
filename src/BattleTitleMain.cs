/*
 * Runs the loading screen before battle2 as a single instance that is kept across scene loads. The
 * LoadStart coroutine sets the title mode and fills in the enemy information. It then loads the
 * user model, then the enemy model, caches the stage background, and loads battle2 in the
 * background while raising the loading bar. Update counts the elapsed time. Once loading has ended
 * and both the title animation and the fade have stopped, it fades in and destroys this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(BattleTitleGameObject))]
[RequireComponent(typeof(AuditionInfomation))]
public class BattleTitleMain : SingletonMonoBehaviour<BattleTitleMain> {
    public enum SceneStep {
        NetAccess,
        Loading,
        EndStart,
        End,
    }

    float nowTime;
    public float MinimumDispTime = 3.0f;

    BattleTitleGameObject battleTitleGameObject;

    AuditionInfomation auditionInfomation;

    public SceneStep sceneStep = SceneStep.NetAccess;

    public CardModelView cdModelView1;
    public CardModelView cdModelView2;

    void Awake() {
        // A second instance destroys its own object. The first one is kept across scene loads and
        // later removes itself in Update.
        if (this != SingletonMonoBehaviour<BattleTitleMain>.instance) {
            DestroyObject(this.gameObject);
            return;
        }
        else {
            DontDestroyOnLoad(this.gameObject);
        }
        battleTitleGameObject = GetComponent<BattleTitleGameObject>();
        auditionInfomation = GetComponent<AuditionInfomation>();

        battleTitleGameObject.Init();
    }

    void OnDestroy() {
        Debug.Log("Destroy");
    }

    /// <summary>
    /// Set by the model load callbacks. LoadStart polls them each frame.
    /// </summary>
    bool LoadUser, LoadEnemy;
    void LoadModelUser() {
        LoadUser = true;
    }

    void LoadModelEnemy() {
        LoadEnemy = true;
    }

    void Start() {
        StartCoroutine(LoadStart());
    }

    IEnumerator LoadStart() {
        sceneStep = SceneStep.NetAccess;

        if (SingletonMonoBehaviour<GameMain>.instance.toBattle.IsSceneChanged) {
            m_Audition ma = SingletonMonoBehaviour<GameMain>.instance.toBattle.mAudition;

            int mode = 0;
            switch ((m_Audition.ShowCate)ma.showCate) {
                case m_Audition.ShowCate.Solo: mode = 1; break;
                case m_Audition.ShowCate.SoloEvent: mode = 1; break;
                case m_Audition.ShowCate.SoloBattle: mode = 1; break;
                case m_Audition.ShowCate.Vs: mode = 2; break;
                case m_Audition.ShowCate.VsEvent: mode = 2; break;
                case m_Audition.ShowCate.Tutorial: mode = 3; break;
            }

            battleTitleGameObject.StartScene(mode);
        }

        auditionInfomation.SetInfomationEnemy();

        sceneStep = SceneStep.Loading;

        // The bar steps to 0.1 before the user model, 0.25 before the enemy model, 0.4 before the
        // background and 0.6 before the scene load.
        battleTitleGameObject.loadBar.loadProgress = 0.1f;
        cdModelView1.EnterUser(LoadModelUser);
        while (LoadUser == false) {
            yield return 0;
        }

        battleTitleGameObject.loadBar.loadProgress = 0.25f;
        cdModelView2.EnterEnemy(LoadModelEnemy);
        while (LoadEnemy == false) {
            yield return 0;
        }

        battleTitleGameObject.loadBar.loadProgress = 0.4f;

        bool load_stage = false;

        KotodamaBG.BGImageCahch(
            Btl2Main.mAudition.imgId,
            () => {
                load_stage = true;
            }
        );

        while (load_stage == false) {
            yield return 0;
        }

        battleTitleGameObject.loadBar.loadProgress = 0.6f;

        AsyncOperation async = SingletonMonoBehaviour<GameMain>.instance.CallSceneAsync(GameScene.battle2);

        bool is_fade = false;
        // Activation is held back, so Unity stops progress at 0.9 until allowSceneActivation is
        // set. The bar shows 0.6 plus half the progress, for example 0.8 at a progress of 0.4.
        async.allowSceneActivation = false;
        while (async.isDone == false) {
            battleTitleGameObject.loadBar.loadProgress = 0.6f + async.progress / 2;

            // The fade starts only once, after progress reaches 0.9 and more than MinimumDispTime
            // seconds (3 by default) have passed. Its callback releases activation, and isDone
            // then becomes true.
            if (async.progress >= 0.9f && MinimumDispTime < nowTime && is_fade == false) {
                is_fade = true;
                SingletonMonoBehaviour<Fadecontroller>.instance.RandFadeOut(
                    1.0f,
                    () => {
                        async.allowSceneActivation = true;
                    }
                );
            }
            Debug.Log("nowTime=" + nowTime + "/" + MinimumDispTime + "/" + sceneStep.ToString() + "/" + "async.progress=" + async.progress);
            yield return 0;
        }

        Debug.Log("Loading complete");
        sceneStep = SceneStep.End;
    }

    bool isDestroy = false;

    void Update() {
        if (isDestroy) return;

        // nowTime accumulates from the first Update and gives the elapsed time that LoadStart
        // compares with MinimumDispTime.
        nowTime += Time.deltaTime;

        if (battleTitleGameObject.IsActive) return;

        // isDestroy makes this block run only once: the object is destroyed after 0.1 seconds and
        // the fade-in starts.
        if (sceneStep == SceneStep.End) {
            if (SingletonMonoBehaviour<Fadecontroller>.instance.IsActive) return;
            isDestroy = true;
            DestroyObject(gameObject, 0.1f);

            SingletonMonoBehaviour<Fadecontroller>.instance.FadeIn(1.0f, null);

            return;
        }
    }
}
