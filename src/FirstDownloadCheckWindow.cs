/*
 * Confirmation window for the asset bundle download. It requests the download as soon as it opens
 * and shows progress after it is closed. Awake runs the first-download or the update setup,
 * depending on two inspector flags, then wires the close button. Each setup sets the label texts,
 * opens the child scene, and gets a work object from BundleDownload using number 2 or 3, the same
 * numbers FirstDownloadGameObject passes to GetDlWork. Closing calls ReStartDownLoad and shows the
 * loading animation. Update then feeds dlNum/dlMax into the animation while the work runs, and
 * hides it once the work ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class FirstDownloadCheckWindow : MonoBehaviour
{
	private const int FIRST_DOWNLOAD_TEXT=50905010;		// _TEXT
	private const int UPDATE_DOWNLOAD_TEXT=50905011;	// _TEXT

	public SceneChildControll scCtrl;

	public LoadingAnimation loadingAnim;

	public UiLabelTextId topTitleLabel;
	public UiLabelTextId topInfoLabel;

	public bool AutoFirstDownLoad=false;
	public bool AutoUpdateDownLoad=false;

	bool LoadingStartFlag = false;

	/// <summary>
	/// Polled by Update, which does nothing while this is null, that is, until a setup method has
	/// run.
	/// </summary>
	BundleDownload.DownloadWork dlWork;


	//-----------------------------------------
	public bool IsOpen
	{
		// Counts as open in every state except NonScene.
		get
		{
			// Counts as open in every state except NonScene, including while it is still opening or
			// closing.
			return scCtrl.scState!=SceneChildControll.SceneChildState.NonScene?true:false;	
		}
	}

	//-----------------------------------------
	void Awake()
	{
		if( AutoFirstDownLoad )
		{
			SetFirstDownLoad();
		}
		else
		if( AutoUpdateDownLoad )
		{
			SetUpdateDownLoad();
		}

		// Assigned after the setup call, so it is in place before the user can press close.
		scCtrl.endBtnAction = new System.Action( CloseButtonAction );
	}

	void CloseButtonAction()
	{
		scCtrl.EndSceneChild();

		// ローディングアニメ裏から始めるように設定
		LoadingStartFlag = true;

		if( loadingAnim!=null )
		{
			loadingAnim.gameObject.SetActive( true );
		}

		KotodamaSound.PlaySE( KotodamaSound.SeList.Ok );

		// BU [AB再取得/1st-DL/Download/ReStartDownLoad]
		SingletonMonoBehaviour<BundleDownload>.instance.ReStartDownLoad();
	}

	//-----------------------------------------
	public void SetFirstDownLoad()
	{
		topTitleLabel.SetTextId( FIRST_DOWNLOAD_TEXT );
		topInfoLabel.SetTextId( FIRST_DOWNLOAD_TEXT );
		
		scCtrl.StartSceneChild();

		List<m_AbVer.DlType> dlTypeList = new List<m_AbVer.DlType>();
		dlTypeList.Add( m_AbVer.DlType.AfterUserRegist );

		// BU [AB取得/1st-DL/Download/DownloadRequest/AfterUserRegist]
		dlWork = SingletonMonoBehaviour<BundleDownload>.instance.DownloadRequest( 2, dlTypeList );

		// BU [AB取得/1st-DL/Download/WaitDownLoad/AfterUserRegist]
		SingletonMonoBehaviour<BundleDownload>.instance.WaitDownLoad();
	}

	public void SetUpdateDownLoad()
	{
		topTitleLabel.SetTextId( UPDATE_DOWNLOAD_TEXT );
		topInfoLabel.SetTextId( UPDATE_DOWNLOAD_TEXT );

		// 推定 ０ー２ー４：2.5M　ー　7Ｍｂ　ー　２０Ｍバイト　ー　４０Ｍ　ー　５０Ｍ　アップデートサイズ数値
		int updSize = SingletonMonoBehaviour<ResourceLoader>.instance.CountNotCachedBundleNum() * 5 / 4;
		topInfoLabel.LabelReplaceP1ReWrite( updSize );
		
		scCtrl.StartSceneChild();
		
		List<m_AbVer.DlType> dlTypeList = new List<m_AbVer.DlType>();
		BundleDownload.DownloadWork dlWork = null;

		dlTypeList.Add( m_AbVer.DlType.First );
		dlTypeList.Add( m_AbVer.DlType.AfterUserRegist );
		
		// BU [DLREQ/Download/DownloadRequest/First][DLREQ/Download/DownloadRequest/AfterUserRegist]
		this.dlWork = SingletonMonoBehaviour<BundleDownload>.instance.DownloadRequest( 3, dlTypeList );

		// BU [DLREQ/Download/WaitDownLoad/First][DLREQ/Download/WaitDownLoad/AfterUserRegist]
		SingletonMonoBehaviour<BundleDownload>.instance.WaitDownLoad();
	}

	//-----------------------------------------
	void Update()
	{
		if( loadingAnim == null )
			return ;

		if( dlWork == null )
			return ;

		// Nothing is updated while the window is open, so progress shows only after it closes.
		if( IsOpen ) return ;

		// ローディングアニメ始動後に少し待つ、ローディングアニメは裏から始い
		if( LoadingStartFlag && dlWork.IsEnd )
		{
			// The animation is hidden once the work reports its end, but only when the close
			// button turned it on.
			LoadingStartFlag = false;
			if( loadingAnim != null )
			{
				loadingAnim.gameObject.SetActive( false );
			}
		}

		// Progress is written only between the start and the end of the work.
		if( ! dlWork.IsStart ) return ;

		if( dlWork.IsEnd )	return;

		Debug.Log("m_AbVer Load..."+dlWork.dlNum+"/"+dlWork.dlMax);

		if( loadingAnim != null )
		{
			// Fraction from 0 to 1: 30 of 120 gives 0.25. A dlMax of 0 yields NaN or infinity from
			// float division.
			loadingAnim.loadProgress = (float)dlWork.dlNum/(float)dlWork.dlMax;
		}


	}

	//-----------------------------------------
}
