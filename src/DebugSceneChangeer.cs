/*
 * Builds a debug menu from the "prefab/UIDebugMenu" prefab, made of a small "pop" open button and
 * a "menu" panel holding one scroll-list button per GameScene value. Clicking a scene button
 * closes the panel and asks GameMain to switch to that scene. isPop is the wanted panel state and
 * nowPop the applied one; UiChange toggles between them.
 */
using UnityEngine;
using System;

/// <summary>
/// デバッグ用シーン変更
/// </summary>
public class DebugSceneChangeer : SingletonMonoBehaviour<DebugSceneChangeer> 
{
	private bool isPop = false;
	private bool nowPop = false;
	private GameObject menu = null;
	private GameObject pop = null;
	private GameObject scrViewObj = null;
	private GameObject scrItemObj = null;
	
	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
		// SingletonMonoBehaviour対応
		if (this != SingletonMonoBehaviour<DebugSceneChangeer>.instance) {
			Destroy(gameObject);
			return;
		}
		
		DontDestroyOnLoad(gameObject);

		InitDebugUI();
	}

	/// <summary>
	/// nop
	/// </summary>
	public void Init()
	{
	}


	/// <summary>
	/// 初期化
	/// </summary>
	private void InitDebugUI()
	{
		GameObject obj = (GameObject)(UnityEngine.Object.Instantiate (Resources.Load ("prefab/UIDebugMenu")));
		obj.transform.parent = this.transform;
		menu = obj.transform.FindChild ("menu").gameObject;
		pop = obj.transform.FindChild ("pop").gameObject;
		UIButton button;
		button = pop.transform.FindChild ("open").GetComponent<UIButton> ();
		EventDelegate.Add(button.onClick, new EventDelegate.Callback(UiChange));

		button = menu.transform.FindChild ("close").GetComponent<UIButton> ();
		EventDelegate.Add(button.onClick, new EventDelegate.Callback(UiChange));

		button = menu.transform.FindChild ("disable").GetComponent<UIButton> ();
		EventDelegate.Add(button.onClick, new EventDelegate.Callback(UiDisable));


		scrViewObj = menu.transform.FindChild ("ScrollView").gameObject;
		scrItemObj = menu.transform.FindChild ("ScrollView/ScrollItem").gameObject;
		
		int cnt = 0;
		foreach(GameScene s in Enum.GetValues(typeof(GameScene))){
			ItemSet(s, cnt++);
		}

		// Setting both to true and then toggling leaves isPop and nowPop false, with the pop
		// button shown and the menu hidden.
		isPop = true;
		nowPop = true;
		UiChange ();
	}

	private void UiOff()
	{
		UiClose ();
		menu.SetActive (false);
	}

	private void UiOn()
	{
		if (isPop == false) {
			UiChange ();
		}
	}

	private void UiClose()
	{
		if (isPop == true) {
			UiChange ();
		}
	}

	private void UiChange()
	{
		// Whenever the state changes, pop takes the old state, so it shows when the menu closes
		// and hides when it opens.
		isPop = isPop ? false : true;
		if (nowPop != isPop) {
			pop.SetActive(nowPop); nowPop = isPop;
			menu.SetActive(isPop);
		} 
	}

	private void UiDisable()
	{
		pop.SetActive(false);
		menu.SetActive(false);
	}

	private void ItemSet(GameScene scene, int idx)
	{
		// The scene's enum name serves as both the clone's object name and its label text.
		string name = Enum.GetName(Type.GetType ("GameScene"), scene);

		GameObject obj = UnityEngine.Object.Instantiate (scrItemObj) as GameObject; 
		obj.SetActive (true);
		NguiSupport.SetParent(obj, scrViewObj.transform);
		obj.gameObject.name = name;
		
		obj.transform.FindChild ("ButtonEff/Label").gameObject.GetComponent<UILabel> ().text = name;

		float wk_x, wk_y;
		wk_x = scrItemObj.transform.localPosition.x;
		// Each clone sits 72 units below the template per index, e.g. index 2 is placed 144 below
		// it.
		wk_y = scrItemObj.transform.localPosition.y - (72 * idx);
		obj.transform.localPosition = new Vector3 (wk_x, wk_y, 0);
		
		UIButton button = obj.GetComponent<UIButton>();
		// Each button gets its own holder object, which keeps its scene for the click callback.
		ButtonOnClickExt clickExt = new ButtonOnClickExt();
		clickExt.scene = scene;
		clickExt.onClickDelegate = CallSceneEnum2Name;
		EventDelegate.Add(button.onClick, clickExt.ButtonDelegate);
		
		ScrollViewItemMove itemMove = obj.transform.gameObject.GetComponent<ScrollViewItemMove>();
		// ScrollViewItemMove is turned off on each list item.
		itemMove.enabled = false;
	}

	public class ButtonOnClickExt
	{
		public GameScene scene;
		public OnClickDelegate onClickDelegate;
		public delegate void OnClickDelegate(GameScene scene);
		public void ButtonDelegate()
		{
			onClickDelegate(scene);
		}
	}

	private void CallSceneEnum2Name(GameScene scene)
	{
		Debug.Log (scene);
		UiClose ();
		GameMain.instance.CallScene(scene);
	}
}
