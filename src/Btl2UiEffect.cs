/*
 * Plays skill effects on the battle UI by spawning effect prefabs on field card slots and flying
 * one toward a status panel. Init stores the Btl2Main that every accessor reads through, so it
 * must run before any effect call. SkillTriggerEffect and SkillPlayEffect start coroutines only
 * when the log's skillParam.instantPlayFlag is set, and each coroutine holds IsActive true while
 * it runs. Every instance made by CreateEffect is registered under one dictionary name.
 * EffectBreak can therefore stop both loops and delete all instances at once, and EffectStandBy
 * must clear the break flag before the next effect can play.
 */
using UnityEngine;
using System.Collections;
using Kotodama;

public class Btl2UiEffect : MonoBehaviour {
    //状態
    private const string EFFECT_DICT_NAME = "Btl2UiEffectDICT";
    //コンポーネント
    private Btl2Main btl2Main;
    /// <summary>
    /// Prefab 01 marks each card counted by a skill trigger; prefab 02 is the effect that travels
    /// from the newest card to a panel.
    /// </summary>
    public GameObject sklEffPrefab01;
    public GameObject sklEffPrefab02;

    /// <summary>
    /// Set by EffectBreak and cleared only by EffectStandBy; while set, both coroutines stop at
    /// their next check.
    /// </summary>
    private bool IsBreak;
    private bool isInit=false;

    //アクセサ
    //--direct
    private Btl2GameObject btl2Gobj { get { return btl2Main.btl2Gobj; } }
    private Btl2UiFieldCard btl2FieldCard { get { return btl2Main.btl2FieldCard; } }
    private Btl2System btl2Sys { get { return btl2Main.btl2Sys; } }

    //Indirectアクセサ
    //--ui obj
    private Btl2UiStatus uiStatusUser { get { return btl2Gobj.uiStatusUser; } }
    private Btl2UiStatus uiStatusEnemy { get { return btl2Gobj.uiStatusEnemy; } }
    /// <summary>
    /// Any value that does not equal the user's PlayerNo gets the enemy panel.
    /// </summary>
    private Btl2UiStatus uiStatusPlayer(Btl2Player player_no) { return player_no == uiStatusUser.PlayerNo ? uiStatusUser : uiStatusEnemy; }
    /// <summary>
    /// Player1 maps to Player2's panel, and every other value maps to Player1's panel.
    /// </summary>
    private Btl2UiStatus uiStatusPlayerEnemy(Btl2Player player_no) { return uiStatusPlayer(player_no == Btl2Player.Player1 ? Btl2Player.Player2 : Btl2Player.Player1); }
    //--logic
    private bool IsMyServe { get { return btl2Sys.IsMyServe; } }
    /// <summary>
    /// Set by both coroutines; if they overlap, whichever ends first clears it.
    /// </summary>
    public bool IsActive { get; private set; }

    /* ================================================================================ */
    /* public                                                                           */
    /* ================================================================================ */
    public void Init(Btl2Main btl2_main) {
        // Repeated calls are ignored, so the first Btl2Main is kept.
        if (isInit) return;
        btl2Main = btl2_main;
        isInit = true;
    }

    /* ================================================================================ */
    /* private                                                                          */
    /* ================================================================================ */
    void Start() {
    }
    void Update() {
    }
    /// <summary>
    /// Adds KotodamaEffect when the prefab lacks it and tags it with the shared dictionary name, so
    /// the calls by that name in EffectBreak and SceneSkillPlayEffect reach this instance.
    /// </summary>
    GameObject CreateEffect(GameObject prefab, GameObject parent) {
        GameObject obj = GameObject.Instantiate(prefab) as GameObject;
        obj.SetParent(parent.transform);
        KotodamaEffect kef = obj.GetComponent<KotodamaEffect>();
        if (!kef) kef = obj.AddComponent<KotodamaEffect>();
        kef.DictName = EFFECT_DICT_NAME;
        return obj;
    }
    public void SkillTriggerEffect(Btl2LogRally btl_log) {
        // Without instantPlayFlag nothing plays and IsActive is left unchanged.
        if (btl_log.skillParam.instantPlayFlag)
            StartCoroutine(SceneSkillTriggerEffect(btl_log));
    }
    IEnumerator SceneSkillTriggerEffect(Btl2LogRally btl_log) {
        IsActive = true;
        var now_round = btl_log.totalPlayRallyNum;
        foreach (Btl2LogRally eff_log in btl_log.skillParam.effectiveLog) {
            if(IsBreak) { break;}
            // The difference is how many rallies ago the logged card was played. At total 7 with a
            // log entry from rally 5, GetOldYard(2) returns the third newest slot.
            CardYard cd_yard = btl2FieldCard.GetOldYard(now_round - eff_log.totalPlayRallyNum);
            CreateEffect(sklEffPrefab01, cd_yard.gameObject);
            // The pause between markers makes them appear one card at a time.
            yield return new WaitForSeconds(Btl2Main.Wait.SkillEffectTrg_wait);
        }
        IsActive = false;
    }
    public void SkillPlayEffect(Btl2LogRally btl_log) {
        if (btl_log.skillParam.instantPlayFlag)
            StartCoroutine(SceneSkillPlayEffect(btl_log));
    }
    IEnumerator SceneSkillPlayEffect(Btl2LogRally btl_log) {
        IsActive = true;
        SkillEffectParam skl_prm = btl_log.skillParam;
        Btl2UiStatus tgtStatus1 = null;
        // Other is looked up as Player1's panel.
        if (skl_prm.tgtPlayer == Btl2Player.MySelf) { tgtStatus1 = uiStatusPlayer(skl_prm.tgtPlayer); }
        else if (skl_prm.tgtPlayer == Btl2Player.Player2) { tgtStatus1 = uiStatusPlayer(skl_prm.tgtPlayer); }
        else if (skl_prm.tgtPlayer == Btl2Player.Other) { tgtStatus1 = uiStatusPlayer(Btl2Player.Player1); }
        // The travelling effect always starts on the newest card's slot.
        CardYard cd_yard = btl2FieldCard.GetOldYard(0);

        Transform tgt_trf1 = cd_yard.transform;
        // Score takes precedence over cost. scoreAbs plays the drain animations and ends without a
        // travelling effect. When all three are zero, the target stays the slot the effect spawns
        // under.
        if (skl_prm.score != 0) { tgt_trf1 = tgtStatus1.EffectTargetScore; }
        else if (skl_prm.cost != 0) { tgt_trf1 = tgtStatus1.EffectTargetCost; }
        else if (skl_prm.scoreAbs != 0) {
            // The drain plays on the target's panel and the damage plays on the opposite panel.
            uiStatusPlayer(skl_prm.tgtPlayer).ScoreEffectDrain();
            uiStatusPlayerEnemy(skl_prm.tgtPlayer).ScoreEffectDrainDamage();
            yield return new WaitForSeconds(Btl2Main.Wait.SkillDrainScoreUp_wait);
            IsActive = false;
            yield break;
        }

        GameObject obj = CreateEffect(sklEffPrefab02, cd_yard.gameObject);
        // Timer mode with a move time and a wait time; the loop below runs while it reports
        // IsActive.
        ParamChange prm = new ParamChange(ParamChange.CalcMode.Timer, Btl2Main.Wait.SkillEffectMoveTime_wait, Btl2Main.Wait.SkillEffectWaitTime_wait);
        KotodamaEffect kef = obj.GetComponent<KotodamaEffect>();

        // The start point is the spawn position and the end point is the target's current
        // position.
        prm.ResetTarget(obj.transform.position);
        prm.UpdateParam(tgt_trf1.position); 
        while (prm.IsActive && !IsBreak) {
            // The target position is re-read every frame, so a panel that moves is still followed.
            prm.UpdateParam(tgt_trf1.position);
            obj.transform.position = prm.NowParam;
            yield return 0;
        }
        if (!IsBreak && obj!=null) {
            // This trigger goes to every effect under the dictionary name, not only obj. After a
            // break it is skipped, because EffectBreak has already deleted them.
            KotodamaEffect.TriggerEffectObject(EFFECT_DICT_NAME, "Wait_trg");
        }
        IsActive = false;
    }
    public void EffectStandBy() {
        // Must be called before new effects, or the coroutines exit at their first check.
        IsBreak = false;
    }
    public void EffectBreak(){
        IsBreak = true;
        KotodamaEffect.DeleteEffectObject(EFFECT_DICT_NAME);
    }
}
