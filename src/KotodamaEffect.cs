/*
 * Tracks animated effect objects in a static list shared by all instances. Each instance adds
 * itself in Awake, and the static helpers find entries by DictName to delete or trigger them.
 * Update watches the Animator's base layer until it reaches the Base Layer.Wait state, then stops
 * watching and, if AutoDestroy is set, deletes the object. DeleteObject and OnDestroy both run
 * endDelegate once and remove the entry, whichever happens first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class KotodamaEffect : MonoBehaviour
{
    // 辞書検索名
    public String DictName = String.Empty;
    private Animator animator = null;
    private AnimatorStateInfo animInfo;

    // アイドル状態
    int idleState = Animator.StringToHash("Base Layer.Wait");
    
    // Gameobject名
    public static String MODEL_SCRIPT_EFFECT = "modelScriptEffect";

    // Effectリスト
    public static List<KotodamaEffect> effectList = new List<KotodamaEffect>();
    
    // 再生終了ディレリゲート
    public Action endDelegate = null;

    /// <summary>
    /// エフェクトシーン初期化 外部呼出用
    /// </summary>
    public static void SceneInit()
    {
        // Only empties the list; the effect objects themselves are not destroyed.
        effectList.Clear();
    }

    /// <summary>
    /// エフェクトシーン色々かいほう 外部呼出用
    /// </summary>
    public static void SceneEnd()
    {
        effectList.Clear();
    }

    /// <summary>
    /// マネージャから全体削除
    /// </summary>
    public static void AllDeleteEffectObject()
    {
        // Iterates backwards because DeleteObject removes the entry from effectList, which would
        // shift later indices in a forward loop.
        for (int i = effectList.Count - 1; i >= 0; i--)
        {
            effectList[i].DeleteObject();
        }
        effectList.Clear();
    }

    /// <summary>
    /// マネージャから指定エフェクトオブジェクト削除　DictNameを検索して一致したものを削除
    /// </summary>
    public static void DeleteEffectObject(String dict_name)
    {
        for (int i = effectList.Count - 1; i >= 0; i--)
        {
            if (effectList[i].DictName.CompareTo(dict_name) == 0)
            {
                effectList[i].DeleteObject();
            }
        }
    }

    /// <summary>
    /// マネージャから指定エフェクトを取得　DictNameを検索して一致したKotodamaEffectを返す
    /// </summary>
    public static KotodamaEffect GetKotodamaEffect(String dict_name)
    {
        // Searching from the end returns the most recently registered match when several share a
        // DictName.
        for (int i = effectList.Count - 1; i >= 0; i--)
        {
            if (effectList[i].DictName.CompareTo(dict_name) == 0)
            {
                    return effectList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// マネージャからトリガー再生
    /// </summary>
    public static void AllTriggerEffectObject(string trg_name)
    {
        for (int i = effectList.Count - 1; i >= 0; i--)
        {
            effectList[i].SetTrigger(trg_name);
        }
    }

    /// <summary>
    /// マネージャから指定エフェクトトリガー再生　DictNameを検索して一致したものを再生
    /// </summary>
    public static void TriggerEffectObject(String dict_name, String trg_name)
    {
        for (int i = effectList.Count - 1; i >= 0; i--)
        {
            if (effectList[i].DictName.CompareTo(dict_name) == 0)
            {
                effectList[i].SetTrigger(trg_name);
            }
        }
    }

	//管理番号
	public Int32 ControllNo {get; set;}

    // これがＯＦＦになるとIDLE状態
    public bool IsActive { get; private set; }
    
    // 自動削除
    public bool AutoDestroy { get; set; }

    /// <summary>
    /// info更新
    /// </summary>
    void Awake()
    {
        // Every instance is registered, but only one with an Animator starts active, so Update
        // never reads a missing animator.
        animator = GetComponent<Animator>();
        if(animator)
        {
            IsActive = true;
            effectList.Add(this);
        }
        else
        {
            effectList.Add(this);
            IsActive = false;
        }
    }
    
    /// <summary>
    /// 再生中開放処理
    /// </summary>
    void Update () {
        if(IsActive)
	    {	        
            animInfo = animator.GetCurrentAnimatorStateInfo(0);
            // Once the Wait state is reached IsActive stays false, since nothing sets it back, so
            // later animations are no longer watched.
            if(animInfo.fullPathHash == idleState)
            {
                IsActive = false;
                if(AutoDestroy)
                {
                    DeleteObject();
                }
            } 
        }
	}

    /// <summary>
    /// 消えるときの処理
    /// </summary>
    void OnDestroy()
    {
        // Skipped when DeleteObject already removed the entry, so endDelegate runs once; this path
        // covers objects destroyed by other means.
        if (effectList.Contains(this))
        {
            if(endDelegate != null)
            {
                endDelegate();
                endDelegate = null;
            }
            effectList.Remove(this);
        }
    }

	/// <summary>
	/// エフェクトを削除
	/// </summary>
	public void DeleteObject()
	{
        // Clearing endDelegate before removal and destruction keeps OnDestroy from invoking it a
        // second time.
        if(endDelegate != null)
        {
            endDelegate();
            endDelegate = null;
        }
        effectList.Remove(this);
		Debug.Log("DeleteObject:" + gameObject.name);
		gameObject.DestroyChildren();
		UnityEngine.Object.Destroy(gameObject);
	}

    /// <summary>
    /// トリガー再生
    /// </summary>
    public void SetTrigger(string trg_name)
    {
        if (animator)
        {
            animator.SetTrigger(trg_name);
        }
    }
}
