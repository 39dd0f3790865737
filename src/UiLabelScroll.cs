/*
 * Scrolls one NGUI label horizontally inside a clipped UIPanel as a looping ticker. Each cycle
 * waits at a start position, moves left at scrollSpeed, waits at the end, then resets. The text
 * comes either from AllCsvList by textId/textNo or from a list set with SetTextList, and each
 * cycle advances to the next list entry. Init finds the child "Label" lazily, and Start loads
 * inspector text only if nothing called Init first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UiLabelScroll : MonoBehaviour {

	/// <summary>
	/// None stops Update entirely. Type1 starts the label at the view's left edge. Type2 starts it
	/// at the right edge, so it enters from the right.
	/// </summary>
	public enum LabelScrollMode : int
	{
		None = 0,
		Type1 = 1,
		Type2 = 2,
	}

	enum LabelScrollState : int
	{
		StartWait = 0,
		Move,
		EndWait,
	}

	private LabelScrollState scrollState = LabelScrollState.StartWait;

	// textId
	public int textId = 0;

	// 表示モード
	public LabelScrollMode scrollMode = LabelScrollMode.Type1;
	// ScrollView
	private GameObject scrollView = null;
	// スクロールさせるLabel
	private GameObject infoLabel = null;
	// 情報表示Label
	private UILabel scrollLabel = null;
	// テキスト表示番号
	public int textNo = 1;//表示種類の番号
	// スクロールの速度
	public float scrollSpeed = 1f;
	// スクロール開始待機時間
	public float startWaitTime = 1f;
	// スクロール終了待機時間
	public float endWaitTime = 1.5f;
	// タイマー
	private float playTimer = 0f;

	// スクロールエリアの幅
	private Vector2 scrollSize;
	// 文字列の開始位置
	private Vector3 labelStartPosition;
	// テキストの長さ
	private int textLength;

	private UIPanel sviewPanel = null;
	private UIWidget labelwidget = null;

	private bool isInit = false;


	/// <summary>
	/// Stores the caller's list object itself and shows its first entry right away.
	/// </summary>
	public void SetTextList ( List<string> text_list ){
		Init ();
		stringList = text_list;
		texIdListCount = 0;
		UpdadeTextList ();
	}
	private void ClearTextList(){
		stringList.Clear ();
		texIdListCount = 0;
	}

	// 文字列リスト
	private List<string> stringList = new List<string>();
	// 文字列リストのカウント
	private int texIdListCount = 0;
	/// <summary>
	/// Cycles through the list. With 3 entries the counter goes 1, 2, 3 and then wraps so entry 0
	/// shows again. An empty list leaves the current text in place.
	/// </summary>
	private void UpdadeTextList(){
		if (stringList.Count > 0) {

			if( stringList.Count <= texIdListCount ){
				texIdListCount = 0;
			}

			scrollLabel.text = stringList [ texIdListCount ];
			texIdListCount++;

			if( scrollMode == LabelScrollMode.None ){
				return ;
			}
			// タイマーを初期化
			playTimer = 0f;
			// スクロール状態を初期化
			scrollState = LabelScrollState.StartWait;
		}
	}

	public void SetText( int text_id ){

		ClearTextList ();
		UpdateText ( text_id , 1 );
	}

	public void SetText( int text_id , int text_no ){

		ClearTextList ();
		UpdateText ( text_id , text_no );
	}
	/// <summary>
	/// A textId of 0 or less leaves the label text unchanged. Resetting the timer and state makes
	/// new text begin from the start wait.
	/// </summary>
	private void UpdateText ( int text_id , int text_no ){
		Init ();
		textId = text_id;
		textNo = text_no;
		if (textId > 0) {
			scrollLabel.text = SingletonMonoBehaviour<AllCsvList>.instance.GetText(textId, textNo);
		}
		if( scrollMode == LabelScrollMode.None ){
			return ;
		}
		// タイマーを初期化
		playTimer = 0f;
		// スクロール状態を初期化
		scrollState = LabelScrollState.StartWait;
	}

	/// <summary>
	/// Called on every StartWait frame, so changes to the panel size or label width are picked up.
	/// For example, a 400-wide view gives a start x of -200 in Type1 and +200 in Type2.
	/// </summary>
	private void UpdateTextSize(){
		// ScrollViewの場所と幅を取得
		scrollSize = sviewPanel.GetViewSize();

		// 文字列の位置を取得
		if (scrollMode == LabelScrollMode.Type1) {
			labelStartPosition = new Vector3 (-scrollSize.x / 2, 0f, 0f);
		} else if (scrollMode == LabelScrollMode.Type2) {
			labelStartPosition = new Vector3 (scrollSize.x / 2, 0f, 0f); 
		}
		textLength = labelwidget.width;
	}


	void Awake(){
	}

	private void Init ( ){
		if (isInit == true) {
			return;
		}
		isInit = true;
		scrollView = this.gameObject;

		// Scroll対象のLabel
		infoLabel = this.transform.FindChild ("Label").gameObject;
		scrollLabel = infoLabel.GetComponent < UILabel> ();
		// ScrollViewのPanel
		sviewPanel = scrollView.GetComponent<UIPanel>();
		// スクロール文字列のWidget
		labelwidget = infoLabel.GetComponent<UIWidget>();
	}

	/// <summary>
	/// Skipped when SetText or SetTextList already ran Init, so inspector values do not overwrite
	/// text set from code.
	/// </summary>
	void Start () {
		if (isInit == true) {
			return;
		}
		UpdateText (textId, textNo);
	}
		
	// Update is called once per frame
	void Update () {
		if( scrollMode == LabelScrollMode.None ){
			return ;
		}
		playTimer += Time.deltaTime;
		switch(scrollState){
		case LabelScrollState.StartWait:
			UpdateTextSize();
			// 文字列を戻す
			infoLabel.transform.localPosition = labelStartPosition;

			if (playTimer > startWaitTime) {
				scrollState = LabelScrollState.Move;
				playTimer = 0f;
			}
			break;
		case LabelScrollState.Move:
			// Translate moves along the label's local x axis, scrollSpeed units per second.
			infoLabel.transform.Translate (-scrollSpeed * Time.deltaTime, 0, 0);
			// Ends once the label is past the left edge by its full width. For example, width 300
			// in a 400-wide view stops below x = -500.
			if (infoLabel.transform.localPosition.x  < (-(textLength + (scrollSize.x / 2)))) {
				scrollState = LabelScrollState.EndWait;
				playTimer = 0f ;
			}
			break;
		case LabelScrollState.EndWait:
			if(playTimer  > endWaitTime ){
				infoLabel.transform.localPosition = labelStartPosition;

				scrollState = LabelScrollState.StartWait;
				playTimer = 0f;
				// Loads the next list entry; with no list the same text scrolls again.
				UpdadeTextList ();
			}
			break;
		}
	}
}
