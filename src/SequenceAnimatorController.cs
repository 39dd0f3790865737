/*
 * Runs the animator sequence each frame, firing the touch trigger on touch-up when IsSkip is set,
 * and deactivates its object once the animator reaches wait.
 */
using UnityEngine;

public class SequenceAnimatorController : AnimatorPlayController
{
	private const string TOUCH_TRG = "Touch_trg";

	public bool IsSkip=false;

	void Update()
	{
		UpdateAnimatorPlayController();//必ずコール

		//チュートリアル同様に有効であることを確認。
		if (IsSkip && SingletonMonoBehaviour<Controller>.instance.TouchUp ) {
			SetTrigger( TOUCH_TRG );
		}

		//waitに入ったら消すようにする
		if(IsWaitCheck){
			this.gameObject.SetActive(false);
			return;
		}
	}
}
