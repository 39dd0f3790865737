/*
 * Displays one card by caching its child sprites and labels as CardGameObject wrappers in uiDict.
 * It shows either face by toggling those parts, offsets their NGUI depths by a base or hover
 * amount, and moves the card through a ParamChange. A press opens the CardDispInfo pop-up shared
 * by every instance and records the touch and base positions. Each Update then drags the card
 * vertically within limits, and release fires upDelegate or downDelegate when the drag reached its
 * limit, then closes the pop-up and restores the position. Update also disables the Animator after
 * it has played through to Wait.
 */
using UnityEngine;
using System.Collections.Generic;
using Kotodama;

public class CardPrefab2_old : MonoBehaviour {

	/// <summary>
	/// A drag past 25 units is reported as 35, so CardSelectUp and CardSelectDown can recognise a
	/// full swipe by exact equality with the larger value.
	/// </summary>
	const float	SELECT_MOVE_LIMIT_Y = 25f;
	const float	SELECT_MOVE_LIMIT_Y2 = 35f;
	/// <summary>
	/// Depth offsets added to each part's depth captured at Awake: 0 for None, 100 for Base, 5000
	/// for Hover so a moving card draws above resting ones.
	/// </summary>
	const int	NONE_DEPTH = 0;
	const int	BASE_DEPTH = 100;
	const int	HOVER_DEPTH = 5000;

	private Sprite	front;			// 表示画像
	private string	front_str;		// 表示画像
    private int		imageDepth;		// 画像のdepth
    private int		imageAtlasDepth;		// 画像のdepth
	private UI2DSprite	image;		// 画像用ゲームオブジェクト
	private UISprite	imageAtlas;		// 画像用ゲームオブジェクト

	public Card		card;			// カード情報
	private bool	animFlag;
	private Animator				animatorComponent;
	private AnimatorStateInfo		currentBaseState;
	public CardSelectDelegate		selectDelegate;
	public CardSelectDelegate		upDelegate;
	public CardSelectDelegate		downDelegate;

	/// <summary>
	/// Static, so every card opens the same pop-up. Presses do nothing until SetPopUpObject has
	/// supplied it.
	/// </summary>
	private static GameObject		popUpObject;

	public static void SetPopUpObject(GameObject pop_obj)
	{
		popUpObject = pop_obj;
	}

	public void SetCard( Card cd ){
		card = cd;
	}

	private bool	isOnPress;
	public int	MagicNumber {
		get {
			return magic_number;
		} set {
			magic_number = value;
		}
	}

	public bool IsActive {
		get {
			return moveParam.IsActive;
		}
	}

	public bool InHand { get; set; }

	public enum IsUserCheck {
		None,
		User,
		Enemy,
	};

	private IsUserCheck	isUser;
	public IsUserCheck	IsCardUser {
		set {
			isUser = value;
		} get {
			return isUser;
		}
	}

	/// <summary>
	/// Requires a child at "Base/" plus the given name. Dictionary.Add throws if the same name is
	/// registered twice.
	/// </summary>
	void uiDictAdd(string dict_name, CardGameObject.ComponentMode mode)
	{
		GameObject now_obj = this.transform.FindChild("Base/"+dict_name).gameObject;
		uiDict.Add(dict_name, new CardGameObject(now_obj, mode));
	}

	private enum DepthMode
	{
		None,
		Base,
		Hover,
	};
	private DepthMode depthMode = DepthMode.Base;
	
	private string scoreName = "Score";
	private string nameName = "Name";
	private string costName = "Cost";
	private string attrName = "Attr";
	private string chainName = "ChainIcon";
	private string typeName = "TypeIcon";
	private string bandName = "Band";
	private string catName = "Cat";
	private string rareName = "Rare";
	private string costSealName = "CostSeal";
	private string stateSealName = "StateSeal";

	private Dictionary<string, CardGameObject>		uiDict = new Dictionary<string, CardGameObject>();

    /// <summary>
    /// Needs a Controller singleton and an Animator on this object, because both are used without
    /// checks later.
    /// </summary>
    void Awake()
    {
		controller = SingletonMonoBehaviour<Controller>.instance;
		
        animatorComponent = GetComponent<Animator>();
		currentBaseState = animatorComponent.GetCurrentAnimatorStateInfo(0);
		
		uiDictAdd(scoreName, CardGameObject.ComponentMode.Label);
		uiDictAdd(nameName, CardGameObject.ComponentMode.Label);
		uiDictAdd(costName, CardGameObject.ComponentMode.Sprite);
		uiDictAdd(attrName, CardGameObject.ComponentMode.Sprite);
		uiDictAdd(chainName, CardGameObject.ComponentMode.Sprite);
		uiDictAdd(typeName, CardGameObject.ComponentMode.Sprite);
		uiDictAdd(bandName, CardGameObject.ComponentMode.Sprite);
		uiDictAdd(catName, CardGameObject.ComponentMode.Sprite);
		uiDictAdd(rareName, CardGameObject.ComponentMode.Sprite);
		uiDictAdd(costSealName, CardGameObject.ComponentMode.Sprite);
		uiDictAdd(stateSealName, CardGameObject.ComponentMode.Sprite);

		// Prefers a UI2DSprite on Base/Image and falls back to a UISprite on the same child. Every
		// later image access branches the same way.
		image = transform.FindChild("Base/Image").GetComponent<UI2DSprite>();
		if( image )
		{
			imageDepth = image.depth;
		}
		else
		{
			imageAtlas = transform.FindChild("Base/Image").GetComponent<UISprite>();
			imageAtlasDepth = imageAtlas.depth;
		}

		// SetDepth returns early when the mode is unchanged, and depthMode starts as Base, so it
		// is switched to Hover first to make BaseDepth apply the offset. For example, an image at
		// depth 3 becomes 103.
		depthMode = DepthMode.Hover;        // 現在の位置を階層変更に合わせるため
		BaseDepth();
		
		// アニメーションで切り替え可能
		DispChainIcon(false);
		DispCostSealIcon(false);
		DispStateSealIcon(false);
    }

	void Start () {
	}

	void OnDestroy () {
		EndSelectCard();
	}

	/// <summary>
	/// When the move finishes during this frame, IsActive turns false and the card drops from hover
	/// depth back to base depth.
	/// </summary>
	void Update () {
		if( IsActive )
		{
			moveParam.UpdateParam();
			this.transform.localPosition = moveParam.NowParam;
			if( ! IsActive )
				BaseDepth();
		}
		
		// Two phases. First wait until the animator enters targetState (animFlag false), then
		// disable it when it is back in Wait. targetState starts as Wait, so right after Awake the
		// animator is switched off within about two frames of reaching Wait.
		if( animatorComponent.enabled )
		{
			currentBaseState = animatorComponent.GetCurrentAnimatorStateInfo(0);
			if( ! animFlag )
			{
				if( targetState == currentBaseState.nameHash )
					animFlag = true;
			} else
				if( idleState == currentBaseState.nameHash )
					animatorComponent.enabled = false;
		}
		
		UpdateSelectCard();
	}
	
	int idleState = Animator.StringToHash("Base Layer.Wait");
	int playState = Animator.StringToHash("Base Layer.CardPlay");
	int targetState = Animator.StringToHash("Base Layer.Wait");
	
	/// <summary>
	/// Re-enables the animator and aims the first phase at CardPlay, so it is disabled only after
	/// CardPlay has run and returned to Wait.
	/// </summary>
	public void AnimatorCardPlay()
	{
		targetState = playState;
		animFlag = false;
		animatorComponent.enabled = true;
		animatorComponent.SetBool("CardPlay_flag", true);
		DispChainIcon(false);
		DispCostSealIcon(false);
		DispStateSealIcon(false);
	}
	
	public void DispChainIcon(bool flag)
	{
		uiDict[chainName].SetActive(flag);
	}
	
	public void DispCostSealIcon(bool flag)
	{
		uiDict[costSealName].SetActive(flag);
	}
	
	public void DispStateSealIcon(bool flag)
	{
		uiDict[stateSealName].SetActive(flag);
	}
	
	private bool	touchMode = true;

	public bool TouchMode {
		get {
			return touchMode;
		} set {
			touchMode = value;
		}
	}

	/// <summary>
	/// The shorter overloads default play_frame to 1.0 and wait_frame to 0.1.
	/// </summary>
	public void MoveTarget(Vector3 tgt)
	{
		MoveTarget(tgt,1.0f,0.1f);
	}
	
	public void MoveTarget(Vector3 tgt, float play_frame)
	{
		MoveTarget(tgt,play_frame,0.1f);
	}

	public void MoveTarget(Vector3 tgt, float play_frame, float wait_frame)
	{
		// The ParamChange starts from the current local position with tgt as its goal. Update then
		// copies NowParam into localPosition every frame while it is active.
		moveParam.ResetTarget(this.transform.localPosition);
		moveParam.UpdateParam(tgt);
		moveParam.WaitTime = wait_frame;
		moveParam.Speed = play_frame;
		// The card stays at hover depth until Update sees the move end.
		HoverDepth();
	}

	/// <summary>
	/// Besides turning off touch, this disables the button, the collider and any drag-scroll
	/// component, and clears all three delegates, so later presses cannot open the pop-up or fire
	/// callbacks.
	/// </summary>
	public void ControllOff()
	{
		TouchMode = false;
		this.transform.GetComponent<UIButton>().enabled = false;
		if( this.transform.GetComponent<UIDragScrollView>() )this.transform.GetComponent<UIDragScrollView>().enabled = false;
		this.transform.GetComponent<BoxCollider>().enabled = false;
		this.transform.GetComponent<CardPrefab2_old>().selectDelegate = null;
		this.transform.GetComponent<CardPrefab2_old>().upDelegate = null;
		this.transform.GetComponent<CardPrefab2_old>().downDelegate = null;
	}

	private ParamChange	moveParam = new ParamChange(ParamChange.CalcMode.Timer, 10, 0);

	// 裏表のどちらが表示しているカードか
	public bool			isFront = true;
	/// <summary>
	/// Presses are ignored while the back is shown. On release, PlaySelectCard must run before
	/// EndSelectCard because EndSelectCard clears isOnPress, which PlaySelectCard requires.
	/// </summary>
	void OnPress( bool isDown ) {
		if( isFront != true )
			return;
		if( isDown ){
			InitSelectCard();
		}
		else
		{
			PlaySelectCard();
			EndSelectCard();
		}
	}

	public Card GetCard(){
		return card;
	}
	
	public void GraphicSet(Card cd, string base_filename, int w, int h) {
		Front();
	}

	/// <summary>
	/// The score and name texts are always cleared. The attribute sprite stays enabled on both
	/// faces and only switches between its normal and reverse sprite, while the other parts and the
	/// image are enabled only for the front. The chain icon is left alone because it is toggled
	/// through SetActive instead.
	/// </summary>
	private void SetCardParts(bool disp_flag)
	{
		if( image )
			image.sprite2D = front;
		else
			imageAtlas.spriteName = front_str;
		
		uiDict[scoreName].text = string.Empty;
		uiDict[nameName].text = string.Empty;
		
		if( disp_flag )
		{
			uiDict[attrName].spriteName = card.AttrSpriteName;
		} else {
			uiDict[attrName].spriteName = card.ReverseAttrSpriteName;
		}
		uiDict[costName].spriteName = card.CostIconSpriteName;
		uiDict[typeName].spriteName = card.TypeIconSpriteName;
		uiDict[bandName].spriteName = card.BandIconSpriteName;
		uiDict[catName].spriteName = card.CatIconSpriteName;
		uiDict[rareName].spriteName = card.RareIconSpriteName;
		
		uiDict[scoreName].enabled = disp_flag;
		uiDict[costName].enabled = disp_flag;
		uiDict[typeName].enabled = disp_flag;
		uiDict[bandName].enabled = disp_flag;
		uiDict[catName].enabled = disp_flag;
		uiDict[nameName].enabled = disp_flag;
		uiDict[rareName].enabled = disp_flag;
		uiDict[costSealName].enabled = disp_flag;
		uiDict[stateSealName].enabled = disp_flag;
		
		if( image )
			image.enabled = disp_flag;
		else
        	imageAtlas.enabled = disp_flag;
	}

	public void Front() {
		isFront = true;
		SetCardParts(isFront);
	}

	public void Back() {
		isFront = false;
		SetCardParts(isFront);
	}
	
	public void Set180Rotate() {
		this.transform.localRotation = Quaternion.Euler(new Vector3(0,0,180));
	}
	
	public void ClearRotate() {
		this.transform.localRotation = Quaternion.Euler(Vector3.zero);
	}

    private void HoverDepth()
    {
        SetDepth(DepthMode.Hover);
    }

    private void BaseDepth()
    {
        SetDepth(DepthMode.Base);
    }
	
	public void NoneDepth()
	{
        SetDepth(DepthMode.None);
	}

	private int			magic_number;

    /// <summary>
    /// The offset is always added to the depth captured at Awake, so repeated calls never
    /// accumulate. A part whose base depth is 4 ends up at 104 for Base, 5004 for Hover and 4 for
    /// None.
    /// </summary>
    private void SetDepth(DepthMode depth_mode)
    {
		if( depthMode == depth_mode )
			return;
		
		int add_depth = 0;
        if (depth_mode == DepthMode.Base)
			add_depth = BASE_DEPTH;
        if (depth_mode == DepthMode.Hover)
       		add_depth = HOVER_DEPTH;
			
		if( image )
			image.depth = imageDepth + add_depth;
		else
        	imageAtlas.depth = imageAtlasDepth + add_depth;
        
		foreach( KeyValuePair<string, CardGameObject> item in uiDict )
			item.Value.SetDepth(add_depth);
		
		depthMode = depth_mode;
    }
	
	/// <summary>
	/// Wraps either a UISprite or a UILabel, chosen by mode. The accessors for the other kind do
	/// nothing on set and return an empty string on get.
	/// </summary>
	private class CardGameObject
	{
		public enum ComponentMode{
			Sprite,
			Label,
		};
		
		public			GameObject		gObj;
		public			int				baseDepth;
		private			ComponentMode	compMode;
		private			UISprite		sprite;
		private			UILabel			label;
		
		/// <summary>
		/// The base depth is read once here. Every later SetDepth is relative to this value.
		/// </summary>
		public CardGameObject(GameObject obj, ComponentMode mode)
		{
			this.gObj = obj;
			this.compMode = mode;
			
			switch( compMode ){
				case ComponentMode.Sprite:
					sprite = gObj.GetComponent<UISprite>();
					baseDepth = sprite.depth;
					break;
				case ComponentMode.Label:
					label = gObj.GetComponent<UILabel>();
					baseDepth = label.depth;
					break;
			}
		}
		
		public void	SetActive(bool flag)
		{
			gObj.SetActive(flag);
		}
		
		public bool enabled {
			set {
				switch( compMode ){
					case ComponentMode.Sprite:
						sprite.enabled = value;
						break;
					case ComponentMode.Label:
						label.enabled = value;
						break;
				}
			}
		}
		
		/// <summary>
		/// Puts the part back at its captured depth, because NONE_DEPTH adds nothing.
		/// </summary>
		public void ResetDepth()
		{
			SetDepth(NONE_DEPTH);
		}
		
		public void SetDepth(int add_depth)
		{
			switch( compMode ){
				case ComponentMode.Sprite:
					sprite.depth = baseDepth + add_depth;
					break;
				case ComponentMode.Label:
					label.depth = baseDepth + add_depth;
					break;
			}
		}

		public string spriteName
		{
			get {
				if( compMode == ComponentMode.Sprite )
					return sprite.spriteName;
				else
					return string.Empty;
			}
			set {
				if( compMode == ComponentMode.Sprite )
					sprite.spriteName = value;
			}		
		}

		public string text
		{
			get {
				if( compMode == ComponentMode.Label )
					return label.text;
				else
					return string.Empty;
			}
			set {
				if( compMode == ComponentMode.Label )
					label.text = value;
			}		
		}
		
	};

    public delegate bool CardSelectDelegate(GameObject obj);
	private Controller	controller;

	private GameObject		onPressCard;
	private CardDispInfo	cardDispInfo;
	private Vector3		touchPos;
	private Vector3		onPressCardBasePos;

	/// <summary>
	/// Any earlier press is ended first. A new press then needs TouchMode on, a selectDelegate and
	/// a registered pop-up, otherwise isOnPress stays false and the drag logic stays idle.
	/// </summary>
	private void InitSelectCard(){
		EndSelectCard();

		if( ! TouchMode )
			return;
		if( selectDelegate == null )
			return;
		if( ! popUpObject )
			return;

		onPressCard = popUpObject;
		cardDispInfo = onPressCard.GetComponent<CardDispInfo>();
		cardDispInfo.PopUpInfo(this.gameObject);
		// The touch start and the card's resting position are the reference points that CardMoveY
		// and EndSelectCard use.
		touchPos = controller.TouchPosition;
		onPressCardBasePos = this.transform.localPosition;
		isOnPress = true;
		if ( selectDelegate != null )
			selectDelegate(this.gameObject);
	}

	/// <summary>
	/// upDelegate and downDelegate are only reached when CardMoveY returned ±35, which it returns
	/// only when that delegate is non-null.
	/// </summary>
	private void PlaySelectCard(){
		if( onPressCard && isOnPress ){
			if( CardSelectUp() )
				upDelegate(this.gameObject);
			if( CardSelectDown() )
				downDelegate(this.gameObject);
		}
	}

	private void EndSelectCard(){
		if( onPressCard && isOnPress ){
			cardDispInfo.ColseInfo();
			this.transform.localPosition = onPressCardBasePos;
			isOnPress = false;
		}
	}

	/// <summary>
	/// Dragging follows the touch only while the pop-up reports IsActive. A touch-up seen by the
	/// controller also ends the press here.
	/// </summary>
	private void UpdateSelectCard(){
		if( onPressCard && cardDispInfo.IsActive && isOnPress ){
			SetCardMovePosition();
			
			if( controller.TouchUp )
				EndSelectCard();
		}
	}

	private void SetCardMovePosition(){
		Vector3 pos = onPressCardBasePos;
		pos.y += CardMoveY();
		this.transform.localPosition = pos;
	}

	/// <summary>
	/// Takes the vertical touch offset since the press and allows each direction only if its
	/// delegate is set. Moving up 10 gives 10, up 30 gives 35, down 40 gives -35, and exactly 25
	/// gives 25. An offset of 0 goes to the lower branch and yields 0.
	/// </summary>
	private float CardMoveY(){
		float y = controller.TouchPosition.y - touchPos.y;
		if( y > 0 ){
			if( upDelegate == null )
				return 0;
			if( y > SELECT_MOVE_LIMIT_Y )
				return SELECT_MOVE_LIMIT_Y2;
			else
				return y;
		}else{
			if( downDelegate == null )
				return 0;
			if( y < -SELECT_MOVE_LIMIT_Y )
				return -SELECT_MOVE_LIMIT_Y2;
			else
				return y;
		}
	}

	/// <summary>
	/// Exact float equality holds because CardMoveY returns the constant itself once the limit is
	/// exceeded.
	/// </summary>
	private bool CardSelectUp(){
		if( CardMoveY() == SELECT_MOVE_LIMIT_Y2 )
			return true;
		return false;
	}

	private bool CardSelectDown(){
		if( CardMoveY() == -SELECT_MOVE_LIMIT_Y2 )
			return true;
		return false;
	}
}
