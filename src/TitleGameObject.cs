/*
 * Sets up the title screen. The home button forwards to TitleMain.HomeButtonClick, and the delete
 * button runs a two-step dialog that clears Unity's cache and then quits the application. Awake
 * also shows the app version.
 */
using UnityEngine;

public class TitleGameObject : MonoBehaviour
{
	private TitleMain					titleMain;
	public UIButton						homeButton;
	public UIButton						deleteButton;				// セーブデータ削除
	public SystemWindowController		systemWindowCtrl;
	public UiLabelTextId				verLabel;

	public bool IsActive
	{
		get
		{
			return false;
		}
	}
	// Use this for initialization
	void Awake()
	{
		// TitleMain must sit on the same GameObject.
		titleMain = GetComponent<TitleMain>();
		EventDelegate.Add( homeButton.onClick, titleMain.HomeButtonClick );
		EventDelegate.Add( deleteButton.onClick, DeleteButtonClick );
		verLabel.SetLabelText( CommonVersionCheck.GetAppVersion() );
	}
	
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	private void DeleteButtonClick()
	{
		systemWindowCtrl.SystemWindowOpen( 50907011, DeletePlay );

	}

	private void DeletePlay(int sel)
	{
		// A selection of 0 is treated as cancel, and any other value clears the cache.
		if( sel == 0 ) { return; }
		Caching.CleanCache();
		systemWindowCtrl.SystemWindowOpen( 50907012, ClosePlay );
	}

	private void ClosePlay( int sel )
	{
		Application.Quit();
	}
}
