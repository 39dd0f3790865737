/*
 * Tracks each Animator layer's current state so callers, such as coroutines waiting on an
 * animation, can poll IsActive. Awake fills one cached state info and one state hash per layer,
 * and Update recomputes IsActive every frame from those caches. The checked Set* methods first
 * snapshot the hashes and raise trgFlag. IsActive then stays true until some layer leaves the
 * snapshotted state. It is also true while a layer is still playing or the base state is tagged
 * OFF. The NoCheck variants change parameters without starting that wait.
 */
using UnityEngine;
using System.Collections.Generic;

//----------------------------------------------------------
/// <summary>
/// アニメーターの再生終了を待つコルーチンの待機処理のサポート
/// </summary>
//----------------------------------------------------------
public class AnimatorPlayController : MonoBehaviour
{
	public Animator animator;

	/// <summary>
	/// Logs and still returns null when no animator is assigned, so the calling member then throws
	/// on use.
	/// </summary>
	UnityEngine.Animator thisAnimator {
		get{
			if( animator == null )
			{
				Debug.LogError("***********************************************thisAnimator************************************");
			}
			return animator;
		}
	}
	[HideInInspector]
	//SetTrigger,SetBool等使われたら処理を止めない
	public bool ExtraFadeFlag = false; 
	private int tagOff = Animator.StringToHash("OFF");
	private int idleState = Animator.StringToHash("Base Layer.Wait"); //アイドリングアニメーションA入れてます

	List<AnimatorStateInfo> animInfoList = new List<AnimatorStateInfo>();
	List<int> oldHashs = new List<int>();
	bool trgFlag = false; //ステート更新の待ちを追加

	private bool isInit = false;

	/// <summary>
	/// Reads the cached base-layer info from the last Update, not a live query, and needs the lists
	/// filled by InitAnimatorPlayController.
	/// </summary>
	AnimatorStateInfo baseAnimInfo{ get{ return animInfoList[0]; } }

	public float speed{
		get{ return thisAnimator.speed; }
		set{ thisAnimator.speed = value; }
	}
	public bool IsWaitCheck
	{
		get{
			if( baseAnimInfo.fullPathHash == idleState){
				return true;
			}
			return false;
		}
	}

	public bool IsActive{
		get;
		private set;
	}

	/// <summary>
	/// Queries every layer live; pass a hash made with Animator.StringToHash.
	/// </summary>
	public bool TagCheck( int tag_hash )
	{
		for( int i = 0; i < thisAnimator.layerCount; i++ )
		{
			if( thisAnimator.GetCurrentAnimatorStateInfo(i).tagHash == tag_hash)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Writes by index, so the lists must already hold one entry per layer from
	/// InitAnimatorPlayController.
	/// </summary>
	void SetParameters()
	{
		for(int i = 0 ; i < thisAnimator.layerCount ; i++)
		{
			animInfoList[i] = thisAnimator.GetCurrentAnimatorStateInfo(i);
			oldHashs[i] = animInfoList[i].fullPathHash;
		}
		trgFlag = true;
	}

	public bool GetBool(string trg_name)
	{
		return thisAnimator.GetBool(trg_name);
	}
	public int GetInteger(string trg_name)
	{
		return thisAnimator.GetInteger(trg_name);
	}
	public float GetFloat(string trg_name)
	{
		return thisAnimator.GetFloat(trg_name);
	}

	/// <summary>
	/// Ends a pending wait without a state change; IsActive then depends only on playback time and
	/// the OFF tag.
	/// </summary>
	public void TrgCheckFlagDelete()
	{
		trgFlag = false; //IsAnimEndに使われているTrueを上書き処理
	}

	public void SetTriggerNoCheck(string trg_name)
	{
		thisAnimator.SetTrigger(trg_name);
	}
	public void SetBoolNoCheck(string trg_name, bool flag)
	{
		thisAnimator.SetBool(trg_name, flag);
	}
	public void SetIntegerNoCheck(string trg_name, int param )
	{
		thisAnimator.SetInteger(trg_name, param );
	}
	public void SetTrigger(string trg_name)
	{
		SetParameters();
		thisAnimator.SetTrigger(trg_name);
	}
	public void SetBool(string trg_name, bool flag)
	{
		// Skips unchanged values so trgFlag is raised only when the parameter actually changes.
		if( GetBool(trg_name) != flag)
		{
			SetParameters();
			thisAnimator.SetBool(trg_name, flag);
		}
	}
	public void SetInteger(string trg_name, int param )
	{
		if( GetInteger(trg_name) != param)
		{
			SetParameters();
			thisAnimator.SetInteger(trg_name, param );
		}
	}
	public void SetFloat(string trg_name, float param )
	{
		if( GetFloat(trg_name) != param)
		{
			SetParameters();
			thisAnimator.SetFloat(trg_name, param );
		}
	}

	protected void InitAnimatorPlayController()
	{
		// Repeated calls return here, so the per-layer lists are filled only once.
		if( isInit ){
			return;
		}

		isInit = true;
		if( animator == null )
		{
			animator = GetComponent<Animator>();
		}

		for (int i = 0; i < thisAnimator.layerCount; i++)
		{
			animInfoList.Add (thisAnimator.GetCurrentAnimatorStateInfo (i));
			oldHashs.Add (animInfoList [i].fullPathHash);
		}
		Debug.Log ("animator.layerCount=" + thisAnimator.layerCount);
	}

	protected void UpdateAnimatorPlayController()
	{
		IsActive = animatorUpdate();
	}

	void Awake()
	{
		InitAnimatorPlayController();
	}

	void Update()
	{
		UpdateAnimatorPlayController();
	}


	/// <summary>
	/// Scans layers in order and stops at the first decision. If a layer's hash differs from its
	/// snapshot and trgFlag is raised, it returns true once, records the new hash and clears the
	/// flag. Without the flag the scan breaks and the hash is not recorded, so that layer ends the
	/// scan again each frame. Otherwise a layer still below normalizedTime 1, for example 0.4,
	/// returns true. Later layers are read only when earlier ones have reached 1 or more.
	/// </summary>
	bool animatorUpdate()
	{
		//　キャラが 待機中（他も含めて） and Animation の終了検出 
		int cutCnt = 0;
		for (int i = 0; i < thisAnimator.layerCount ; i++) {
			animInfoList [i] = thisAnimator.GetCurrentAnimatorStateInfo (i);
			var animInfo = animInfoList [i];

			// ステートチェック
			if (animInfo.fullPathHash != oldHashs [i]) {
				if (trgFlag) {
					trgFlag = false;
					oldHashs [i] = animInfo.fullPathHash;
					return true;
				} else {
					break;
				}
			}

			cutCnt++;

			// normalizedTimeチェック
			var normalizedTime = animInfoList [i].normalizedTime;
			if (normalizedTime < 1.0f) {
				return true;
			}
		}
		if (trgFlag) {
			return true;
		}
		//タグが現在OFFなので止める
		if( baseAnimInfo.tagHash == tagOff ){
			return true;
		}
		return false;
	}
}
