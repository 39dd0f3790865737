/*
 * Caches the labels, type icon and three trigger icons found under CardInfoTarget at Awake, then
 * drives a pop-up card window through the states None, Open and Close. While the state is Open,
 * Update reparents _cardObj under the "Image" child every frame. ColseInfo moves Open to Close and
 * fires one of two animator parameter pairs, and Update returns the state to None once the
 * animator's base layer reaches "Base Layer.Wait".
 */
using UnityEngine;
using System.Collections.Generic;

// カード詳細参照を行うクラス.MonoBehaviour
public class CardDispInfo : MonoBehaviour {
	#region 初期設定用変数等
	enum CardDispInfoLabel
	{
		Lines,
		Name,
		Score,
		ScoreBonus,
		SkillEffect,
		SkillName,
		TriggeringConditions0001,
		TriggeringConditions0002,
		TriggeringConditions0003,
	};
	
	// 公開変数
	public	GameObject _cardObj;
	public	GameObject CardInfoTarget;
	
	// 非公開変数
	GameObject _image;
	Dictionary<string,UILabel> _uiLabels = new Dictionary<string,UILabel>();
	UISprite _uiTypeIcon;
	string[] _labelNames;
	UISprite[] _uiTriggeringIcon = new UISprite[3];
	Animator animator;
	
	// カードを表示しているか
	public bool IsActive
	{
		get {
			// IsActive stays true during Close as well, until the closing animation has reached
			// Wait.
			if( windowState != WindowState.None )
				return true;
			return false;
		}
	}
	
	#endregion
	
	#region Awale/Update
	
	enum WindowState
	{
		None,
		Open,
		Close,
	};
	
	WindowState windowState;
	
	void Awake()
	{
		// カードがいる場所の初期化
		_image = CardInfoTarget.transform.FindChild("Image").gameObject;
		animator = GetComponent<Animator>();
		
		// 文字関係の初期化
		_labelNames = System.Enum.GetNames(typeof(CardDispInfoLabel));
		// The enum names double as child object names. A child that is missing or has no UILabel
		// is skipped, so _uiLabels can hold fewer than nine entries.
		for(int i=0; i<_labelNames.Length; i++)
		{
			var trfm = CardInfoTarget.transform.FindChild(_labelNames[i]);
			if(trfm == null)
				continue;
			var label = trfm.GetComponent<UILabel>();
			if(label == null)
				continue;
			_uiLabels.Add(_labelNames[i], label);
		}
		
		// タイプアイコン
		_uiTypeIcon = CardInfoTarget.transform.FindChild("TypeIcon").GetComponent<UISprite>();
		
		// 出るタイミングアイコンの初期化
		_uiTriggeringIcon[0] = CardInfoTarget.transform.FindChild("TriggeringConditions0001/Icon").GetComponent<UISprite>();
		_uiTriggeringIcon[1] = CardInfoTarget.transform.FindChild("TriggeringConditions0002/Icon").GetComponent<UISprite>();
		_uiTriggeringIcon[2] = CardInfoTarget.transform.FindChild("TriggeringConditions0003/Icon").GetComponent<UISprite>();
	}
	
	/// <summary>
	/// The Close-to-None step depends on the Animator reaching the "Base Layer.Wait" state, so an
	/// animator without that state leaves the window in Close.
	/// </summary>
	void Update()
	{
		// いるカードを選択状態にして移動させる
		if( windowState == WindowState.Close )
			if( animator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.Wait") )
				windowState = WindowState.None;
		if( windowState == WindowState.Open )
			NguiSupport.SetParent(_cardObj, _image.transform);
	}
	#endregion
	
	#region Sprite/Label関係の関数
	
	/// <summary>
	/// Only acts in the Open state, so a call during None or Close changes nothing and fires no
	/// trigger.
	/// </summary>
	public void ColseInfo()
	{
		if( windowState == WindowState.Open )
		{
			windowState = WindowState.Close;
			
			if( dispSkillStateFlag )
			{
				animator.SetBool("start_flag", false);
				animator.SetTrigger("end_flag");
			}
			else
			{
				animator.SetBool("PlayedStart_trg", false);
				animator.SetTrigger("PlayedEnd_trg");
			}
		}
	}
	
	/// <summary>
	/// Chooses which animator parameter pair ColseInfo uses: start_flag/end_flag when true,
	/// PlayedStart_trg/PlayedEnd_trg when false.
	/// </summary>
	bool dispSkillStateFlag;
	
	public void PopUpInfo(GameObject disp_card_obj)
	{
	}
	
	#endregion
}
