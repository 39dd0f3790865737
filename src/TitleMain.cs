/*
 * Runs the title scene. It plays the title BGM on Start, and the first home-button press switches
 * to the home scene with a confirm sound.
 */
using UnityEngine;
using Kotodama;

[RequireComponent(typeof(TitleGameObject))]
public class TitleMain : MonoBehaviour
{
	private bool						isSceneEnd;

	private TitleGameObject				titleGameObject;

	void Awake()
	{
		Seiyu	seiyu = KotodamaCommon.myStatus.GetSeiyu();
		Debug.Log( seiyu.Name );
		// Use this for initialization
		titleGameObject = GetComponent<TitleGameObject>();
	}

	void OnDestroy()
	{
		Debug.Log( "Destroy" );
	}

	// Use this for initialization
	void Start()
	{
		isSceneEnd = false;
		KotodamaSound.PlayBGM( KotodamaSound.BgmList.BGM0025 );
	}

	// Update is called once per frame
	void Update()
	{
		if( titleGameObject.IsActive ) { return; }
	}
	
	// ボタン処理
	public void HomeButtonClick()
	{
		// isSceneEnd turns later clicks into no-ops, so CallScene runs only once.
		if( isSceneEnd ) { return; }
		isSceneEnd = true;

		SingletonMonoBehaviour<GameMain>.instance.CallScene( GameScene.home );
		KotodamaSound.PlaySE( KotodamaSound.SeList.FixOk );
		KotodamaSound.StopBGM();
	}
}
