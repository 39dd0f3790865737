/*
 * Entry component of the item list scene: plays BGM and loads the list in Start, and handles back
 * and home clicks. Both handlers ignore clicks while the root animation is active, then play the
 * confirm sound, start the end animation and request the home scene.
 */
using UnityEngine;
using Kotodama;

[RequireComponent (typeof(ItemListGameObject))]
[RequireComponent (typeof(ItemListProgress))]
public class ItemListMain : MonoBehaviour {

	/// <summary>ゲームオブジェクト参照</summary>
	private ItemListGameObject itemListGameObject;
	/// <summary>アイテム一覧の管理情報</summary>
	private ItemListProgress itemListProgress;

	private void Awake() {
		Seiyu seiyu = KotodamaCommon.myStatus.GetSeiyu();
		// Both components are guaranteed by the RequireComponent attributes.
		itemListGameObject = GetComponent<ItemListGameObject>();
		itemListProgress = GetComponent<ItemListProgress>();
	}

	// Use this for initialization
	void Start () {

		KotodamaSound.PlayBGM(KotodamaSound.BgmList.BGM0001);
		itemListGameObject.LoadItemList();

	}

	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// ホームボタンクリック
	/// </summary>
	public void HomeButtonClick(){
		if(itemListGameObject.IsActive){
			return;
		}
		KotodamaSound.PlaySE(KotodamaSound.SeList.FixOk);
		// The scene change is requested in the same call, without waiting for the end animation.
		itemListGameObject.uiRootAnimCtrl.SetBool("End_bool", true);
		SingletonMonoBehaviour<GameMain>.instance.CallScene(GameScene.home);
	}

	/// <summary>
	/// 戻るボタンクリック
	/// </summary>
	public void BackButtonClick(){
		if(itemListGameObject.IsActive){
			return;
		}
		KotodamaSound.PlaySE(KotodamaSound.SeList.FixOk);
		// アニメーションのスタート
		itemListGameObject.uiRootAnimCtrl.SetBool("End_bool", true);

		SingletonMonoBehaviour<GameMain>.instance.CallScene(GameScene.home);
	}
}
