/*
 * Fills one shop window with the data of a single m_ShopLineup entry. It has a purchase view
 * (PurchaseInfomation) and four warning views. Each public entry point first calls Init,
 * SetKindNum and SetPrizeData in that order: these reset and then re-derive the shared fields
 * kindNum and mPrize, which SetIconText and the cost display then read. The purchase view also
 * shows the owned amount before and after and the currency balance before and after the cost.
 * Dress prizes go through SetDressData, which uses ChangeParam to fill eight stat rows comparing
 * the current and raised dress level.
 */
using UnityEngine;
using System.Collections.Generic;
using UniLinq;


public class ShopInfomation : MonoBehaviour
{
	/// <summary>
	/// Text IDs passed to SetTextId and AllCsvList.GetText. COIN_TEXT and CRYSTAL_TEXT name the
	/// cost currency when kindNum is 1 or 2. INFO_TEXT supplies the purchase window title and
	/// button texts.
	/// </summary>
	const int COIN_TEXT = 50100001;
	const int CRYSTAL_TEXT = 50100003;
	const int INFO_TEXT = 50359010;


	//	パラメーターのワード
	const string TYPE = "TypeLabelSet/";
	/// <summary>
	/// Child names under the TYPE path. ChangeParam joins them, so TYPE + PLUS is the path of the
	/// gain label inside each dressParamList row.
	/// </summary>
	const string PARAM = "Label";
	const string PLUS = "PlusLabel";
	const string MINOUS = "MinousLabel";
	const string CHANGE = "LabelRa";

	//	開くウィンドウの状態
	enum States
	{
		Top,
		StellaShop,
		CrystalShop,
		DressProgram,
		DressShop,
		EventsShop
	};



	//	購入ウィンドウのgameobjct 画像
	public GameObject itemIcon;
	//	購入ウィンドウのgameobjct テキスト
	public UiLabelTextId itemNameText;

	//	購入ウィンドウのgameobjct ドレス
	public RoomComponentIcon dressIcon;
	/// <summary>
	/// Hidden by Init on every fill and shown again only when SetDressData finds the dress master
	/// data.
	/// </summary>
	public UIButtonOnOff buttonSwitching;
	/// <summary>
	/// Must hold at least eight rows, because SetDressData indexes entries 0 to 7.
	/// </summary>
	public List<GameObject> dressParamList;


	//	購入ウィンドウのgameobjct アイテムの持ち
	public GameObject posseIcon;
	/// <summary>
	/// PurchaseInfomation hides the mark and both count labels first, so each prize branch re-shows
	/// only what applies to it.
	/// </summary>
	public GameObject posseMark;
	public UiLabelTextId posseNameText;
	public UiLabelTextId posseBeforeText;
	public UiLabelTextId posseAfterText;

	//	購入ウィンドウのgameobjct 所持金
	public GameObject costIcon;
	public UiLabelTextId costNameText;
	public UiLabelTextId costBeforeText;
	public UiLabelTextId costAfterText;

	//	購入成功ウィンドウのgameobjct テキスト
	public UiLabelTextId titleText;
	public UiLabelTextId infoText;


	/// <summary>
	/// The purchase view shows CheckObj and hides LabelInfoObj; every warning view does the
	/// reverse.
	/// </summary>
	public GameObject LabelInfoObj;
	public GameObject CheckObj;


	//	ボタンのテキスト
	public UiLabelTextId applyButtonText;
	public UiLabelTextId cancelButtonText;




	/// <summary>
	/// Set by SetKindNum: 1 coin, 2 crystal, 4 point resource, 5 anything else or shop category 3.
	/// Read by SetIconText and by the cost and info switches.
	/// </summary>
	private int kindNum = 0;
	/// <summary>
	/// First prize of the lineup's prize set, or null when the lookup fails. SetIconText uses it
	/// when the lineup has no image of its own.
	/// </summary>
	private m_Prize mPrize;

	public ShopInfomation() {
	}

	/// <summary>
	/// Clears state from the previous fill so an old kindNum or mPrize cannot leak into the next
	/// one. It also removes the old icon texture and child objects so a new icon is not stacked on
	/// the last. If itemIcon is null, only the state reset and button hiding happen.
	/// </summary>
	private void Init() {

		kindNum = 0;
		mPrize = null;

		buttonSwitching.gameObject.SetActive(false);

		if ( itemIcon == null ) {
			return;
		}

		// 子要素の全てのテクスチャを消す
		UITexture texture = itemIcon.GetComponent<UITexture>();
		texture.mainTexture = null;

		// 子要素をちゃんと破棄する
		foreach ( GameObject item in itemIcon.GetChildren(true) ) {
			Destroy(item);
		}

	}

	/// <summary>
	/// Maps the lineup to kindNum, tracing examples: shopCateId 3 gives 5 whatever the
	/// resourceKind; resourceKind 1 gives 1; 3 gives 2; 250 gives 4; 2 gives 5. The value 3 is
	/// never produced.
	/// </summary>
	private void SetKindNum( m_ShopLineup _mShopLineup ) {

		int useKind = _mShopLineup.resourceKind;

		//	リソースの購入では無いとき部首添える
		bool buyFlg = false;
		if ( _mShopLineup.shopCateId == 3 ) {
			buyFlg = true;
		}

		if ( buyFlg ) {
			useKind = 5;

		} else if ( useKind == 1 ) {
			useKind = 1;

		} else if ( useKind == 3 ) {
			useKind = 2;

		} else if ( useKind >= 200 ) {
			useKind = 4;

		} else {
			useKind = 5;

		}
		kindNum = useKind;

	}

	/// <summary>
	/// Keeps only the first prize set entry whose no matches prizeSetId and looks up its m_Prize by
	/// id. If no prize matches, mPrize stays null from Init.
	/// </summary>
	private void SetPrizeData( m_ShopLineup _mShopLineup ) {

		//	報酬の候補設定データの参照
		List<m_PrizeSet> mPrizeSet = KotodamaDataManager.getMst<m_PrizeSet>().FindAll(
			delegate(m_PrizeSet p) {
				return (p.no == _mShopLineup.prizeSetId);
			});

		if ( mPrizeSet != null ) {
			//	今回は1個だけ取得したいので先頭だけ入れる
			m_Prize _mPrize = KotodamaDataManager.getMst<m_Prize>().Where(p => (p.id == mPrizeSet[0].prizeId)).FirstOrDefault();

			//	Nullチェック
			if ( _mPrize == null ) {
				return;
			}

			//	見つかったので保存しておく
			mPrize = _mPrize;

		}

	}

	/// <summary>
	/// Only _uDress.dressId is read here; the current level comes from the master's MyDressLevel.
	/// Stats at that level and at level + _upLv are compared. With _upLv 0 both sides are equal, so
	/// each row shows only its base value.
	/// </summary>
	private void SetDressData( u_Dress _uDress, int _upLv ) {


		//	Null対策
		if ( _uDress == null ) {
			return;
		}

		//	ドレスのマスタ データを所持
		Kotodama.Dress mDress = SingletonMonoBehaviour<AllCsvList>.instance.GetDress2Id(_uDress.dressId);

		//	Null撲滅
		if ( mDress == null ) {
			return;
		}

		buttonSwitching.gameObject.SetActive(true);
		buttonSwitching.SwitchOnActive();

		//	ドレスのレベルごとのパラメーターのマスタ データを所持
		Kotodama.CharaTypeParam mnCharaTypeParamBefore = mDress.TargetLvTypeParam(mDress.MyDressLevel);
		Kotodama.CharaTypeParam mnCharaTypeParamAfter = mDress.TargetLvTypeParam(mDress.MyDressLevel + _upLv);

		//	ドレスのレベルアップ時のパラメーター変化
		int[] paramListBefore = mnCharaTypeParamBefore.TypeParamGet();
		int[] paramListAfter = mnCharaTypeParamAfter.TypeParamGet();

		// The stat arrays are offset by one: entry 0 is skipped and entries 1 to 8 fill rows 0 to
		// 7.
		for ( int i = 0; i < 8; ++i ) {
			ChangeParam(dressParamList[i], paramListBefore[i + 1], paramListAfter[i + 1]);

		}



	}

	//	ドレスのパラメータ情報 リスト挿入
	private void ChangeParam( GameObject _obj, int _beforeP, int _afterP ) {


		//	通常パラメーター
		UiLabelTextId param = _obj.transform.FindChild(TYPE + PARAM).GetComponent<UiLabelTextId>();
		// The base label always shows the before value. The change label is hidden first and is
		// re-shown only by a branch that fills it.
		param.LabelReplaceP1ReWrite(_beforeP);

		//	矢印
		param = _obj.transform.FindChild(TYPE + CHANGE).GetComponent<UiLabelTextId>();
		param.gameObject.SetActive(false);

		// On a gain such as 5 to 8, the plus label shows 8 and the change label uses text 1 with
		// 3. A gain that stays at or below zero, such as -3 to -1, leaves both hidden.
		if ( _afterP - _beforeP > 0 ) {
			param = _obj.transform.FindChild(TYPE + PLUS).GetComponent<UiLabelTextId>();

			if ( _afterP > 0 ) {
				param.gameObject.SetActive(true);
				param.LabelReplaceP1ReWrite(_afterP);

				param = _obj.transform.FindChild(TYPE + CHANGE).GetComponent<UiLabelTextId>();
				param.gameObject.SetActive(true);
				param.SetTextNo(1);
				param.LabelReplaceP1ReWrite(_afterP - _beforeP);

			} else {
				param.gameObject.SetActive(false);

			}

			//	パラメーターが下がる場合は表示をオフにする
			param = _obj.transform.FindChild(TYPE + MINOUS).GetComponent<UiLabelTextId>();
			param.gameObject.SetActive(false);

		} else {
			// This branch takes equal and lower values. The minus and change labels appear only
			// when the after value is negative; for example, 2 to -1 shows -1 and text 2 with 3. A
			// drop such as 8 to 5 shows neither.
			param = _obj.transform.FindChild(TYPE + MINOUS).GetComponent<UiLabelTextId>();

			if ( _afterP < 0 ) {
				param.gameObject.SetActive(true);
				param.LabelReplaceP1ReWrite(_afterP);

				param = _obj.transform.FindChild(TYPE + CHANGE).GetComponent<UiLabelTextId>();
				param.gameObject.SetActive(true);
				param.SetTextNo(2);
				param.LabelReplaceP1ReWrite(_beforeP - _afterP);

			} else {
				param.gameObject.SetActive(false);

			}

			//	パラメーターが上がる場合は表示をオフにする
			param = _obj.transform.FindChild(TYPE + PLUS).GetComponent<UiLabelTextId>();
			param.gameObject.SetActive(false);

		}


	}


	//	交換する物の情報
	public void PurchaseInfomation( m_ShopLineup _mShopLineup, int _num, bool _dressFlg = false ) {

		// Switches to the check layout and hides the owned-count widgets before the prize branches
		// decide which of them to show.
		LabelInfoObj.SetActive(false);
		CheckObj.SetActive(true);

		posseMark.SetActive(false);
		posseBeforeText.gameObject.SetActive(false);
		posseAfterText.gameObject.SetActive(false);

		//	初期化
		Init();
		// Must run after Init, which zeroes kindNum and mPrize; SetIconText below reads both.
		SetKindNum(_mShopLineup);
		SetPrizeData(_mShopLineup);

		//	タイトルのテキスト
		titleText.SetTextId(INFO_TEXT);

		//	ボタンのテキスト
		applyButtonText.SetTextId(INFO_TEXT);
		applyButtonText.SetTextNo(3);
		cancelButtonText.SetTextId(INFO_TEXT);
		cancelButtonText.SetTextNo(4);



		//	交換しろアイテムのテキストと画像
		SetIconText(_mShopLineup, kindNum);



		//	交換される物の情報***************************************************************************************************

		//	報酬の候補設定データの参照
		List<m_PrizeSet> mPrizeSet = KotodamaDataManager.getMst<m_PrizeSet>().FindAll(
			delegate( m_PrizeSet p ) {
				return ( p.no == _mShopLineup.prizeSetId );
			} );

		// Repeats the prize lookup of SetPrizeData into a local that shadows the mPrize field.
		if ( mPrizeSet != null ) {
			Debug.Log("受け取る種類の数 = " + mPrizeSet.Count.ToString());

			//	報酬データの参照
			m_Prize mPrize = KotodamaDataManager.getMst<m_Prize>().Where(p => ( p.id == mPrizeSet[0].prizeId )).FirstOrDefault();

			// Returning here also skips the cost section below, so the balance labels are not
			// filled for this lineup.
			if ( mPrize == null ) {
				return;
			}

			//	持ってる数が測る
			if ( mPrize.kind == (int)m_Prize.Kind.ITEM ) {

				//	報酬アイテムの参照
				m_Item mItem = KotodamaDataManager.getMst<m_Item>().Where(p => p.id == mPrize.prm1).FirstOrDefault();

				//	アイコンの描画
				KotodamaIconKind.IconSet(posseIcon, Kotodama.KotodamaCommon.IconName(mItem.imgId));
				posseNameText.SetTextId(mItem.textId);


				//	アイテム所持を参照し保存
				int beforeNum = 0;
				int afterNum = 0;
				// Owned count is 0 when the user has no record. For example, owning 3 with prm2 of
				// 2 shows 3 and 5.
				u_Item _mItem = KotodamaDataManager.getUser<u_Item>().Where(p => p.itemId == mItem.id).FirstOrDefault();
				if(_mItem != null) {
					beforeNum = _mItem.num;
				}

				//	表示
				posseMark.SetActive(true);
				afterNum = beforeNum + mPrize.prm2;

				posseBeforeText.gameObject.SetActive(true);
				posseAfterText.gameObject.SetActive(true);
				posseBeforeText.LabelReplaceP1ReWrite(beforeNum);
				posseAfterText.LabelReplaceP1ReWrite(afterNum);

			} else {
				//	報酬アイコンの描画
				KotodamaPrizeData.SetPrizeIcon(posseIcon, mPrize);
				//	報酬テキストの描画
				KotodamaPrizeData.SetPrizeText(posseNameText, mPrize);

				//	持っている数の挿入
				int beforeNum = 0;
				int afterNum = 0;
				int upLv = 0;

				// The dress row shows levels rather than counts, and SetDressData adds the stat
				// comparison.
				if ( mPrize.kind == (int)m_Prize.Kind.DRESS ) {
					//	表示
					posseMark.SetActive(true);

					//	 ドレスを参照
					u_Dress _mDress = KotodamaDataManager.getUser<u_Dress>().Where(p => p.dressId == mPrize.prm1).FirstOrDefault();

					//	 Nullなら持ってないので変えるぜ
					if ( _mDress == null ) {
						// Not owned: only the after label shows prm2. A u_Dress holding just
						// dressId is built so SetDressData can still find the master, with upLv 0,
						// so the stats show without change.
						beforeNum = 0;
						posseMark.SetActive(false);
						posseBeforeText.gameObject.SetActive(false);
						afterNum = beforeNum + mPrize.prm2;
						posseAfterText.gameObject.SetActive(true);
						posseAfterText.LabelReplaceP1ReWrite(afterNum);
						_mDress = new u_Dress();
						_mDress.dressId = mPrize.prm1;
						upLv = 0;

					} else {
						// Owned: SetLabelText runs after the replacement and writes "+level". For
						// example, lv 2 with prm2 1 gives +2 and +3, and the stats compare level
						// +1.
						beforeNum = _mDress.lv;

						posseBeforeText.gameObject.SetActive(true);
						posseBeforeText.LabelReplaceP1ReWrite(beforeNum);
						posseBeforeText.SetLabelText("+" + beforeNum.ToString());

						afterNum = beforeNum + mPrize.prm2;
						posseAfterText.gameObject.SetActive(true);
						posseAfterText.LabelReplaceP1ReWrite(afterNum);
						posseAfterText.SetLabelText("+" + afterNum.ToString());

						upLv = mPrize.prm2;
					}


					SetDressData(_mDress, upLv);

				} else if ( mPrize.kind == (int)m_Prize.Kind.STORY ) {
					//	表示
					posseMark.SetActive(true);

					//	 長編ストーリー情報所持を参照
					u_Serif _mSerif = KotodamaDataManager.getUser<u_Serif>().Where(p => p.serifId == mPrize.prm1).FirstOrDefault();

					//	 Nullなら持ってないので変えるぜ
					if ( _mSerif == null ) {
						// Follows the dress pattern using u_Serif.lv, but without the "+" prefix
						// or a stat comparison.
						beforeNum = 0;
						posseMark.SetActive(false);
						posseBeforeText.gameObject.SetActive(false);
					} else {
						beforeNum = _mSerif.lv;

						posseBeforeText.gameObject.SetActive(true);
						posseBeforeText.LabelReplaceP1ReWrite(beforeNum);
					}

					afterNum = beforeNum + mPrize.prm2;
					posseAfterText.gameObject.SetActive(true);
					posseAfterText.LabelReplaceP1ReWrite(afterNum);


				} else {
					// Other prize kinds have no owned value; the after label shows prm2 alone.
					posseMark.SetActive(false);

					afterNum = mPrize.prm2;

					posseBeforeText.gameObject.SetActive(false);
					posseAfterText.gameObject.SetActive(true);
					posseAfterText.LabelReplaceP1ReWrite(afterNum);
				}

			}





		}


		//	交換しろ情報***************************************************************************************************

		//	交換に費やす金額
		int beforeCost = 0;
		int afterCost = 0;

		//	交換する費用
		int costVal = ShopPrizeSetting.GetPrizeVol(_mShopLineup);


		//	交換の種類ごとに画像パスとテキスト、数値を所得する
		switch ( kindNum ) {
		case 1:
			KotodamaIconKind.IconSet(costIcon, KotodamaIconKind.IconName(1, 0, 0));
			costNameText.SetTextId(COIN_TEXT);

			
			beforeCost = KotodamaDataManager.coin;
			afterCost = beforeCost - costVal;

			costBeforeText.LabelReplaceP1ReWrite(beforeCost);
			costAfterText.LabelReplaceP1ReWrite(afterCost);
			break;

		case 2:
			KotodamaIconKind.IconSet(costIcon, KotodamaIconKind.IconName(3, 0, 0));
			costNameText.SetTextId(CRYSTAL_TEXT);

			beforeCost = KotodamaDataManager.crystal;
			afterCost = beforeCost - costVal;

			costBeforeText.LabelReplaceP1ReWrite(beforeCost);
			costAfterText.LabelReplaceP1ReWrite(afterCost);
			break;


		case 4:
			// Icon and name come from resourceKind. The balance is the u_Point record of the same
			// kind, or 0 when there is none.
			KotodamaIconKind.IconSet(costIcon, KotodamaIconKind.IconName(_mShopLineup.resourceKind, 0, 0));
			costNameText.SetLabelText(KotodamaIconKind.Text(_mShopLineup.resourceKind, 0, 0));

			//	ポイント参照
			u_Point _mPoint = KotodamaDataManager.getUser<u_Point>().Where(p => p.kind == _mShopLineup.resourceKind).FirstOrDefault();

			if ( _mPoint != null ) {
				beforeCost = _mPoint.vol;

			}
			afterCost = beforeCost - costVal;

			costBeforeText.LabelReplaceP1ReWrite(beforeCost);
			costAfterText.LabelReplaceP1ReWrite(afterCost);

			break;


		// Matches case 4 and also covers shop category 3 entries. It reuses the _mPoint variable
		// declared in case 4, which shares the switch scope.
		case 5:
			//	購入
			KotodamaIconKind.IconSet(costIcon, KotodamaIconKind.IconName(_mShopLineup.resourceKind, 0, 0));
			costNameText.SetLabelText(KotodamaIconKind.Text(_mShopLineup.resourceKind, 0, 0));

			//	ポイント参照
			_mPoint = KotodamaDataManager.getUser<u_Point>().Where(p => p.kind == _mShopLineup.resourceKind).FirstOrDefault();

			if ( _mPoint != null ) {
				beforeCost = _mPoint.vol;
			}
			afterCost = beforeCost - costVal;

			costBeforeText.LabelReplaceP1ReWrite(beforeCost);
			costAfterText.LabelReplaceP1ReWrite(afterCost);

			break;
		}

		

	}



	//	交換時に警告などを出す変更ウィンドウ

	//	残金が無いよ
	public void ChargeInfomation( m_ShopLineup _mShopLineup, int _num ) {

		Init();
		SetKindNum(_mShopLineup);
		SetPrizeData(_mShopLineup);

		// Warning layout: the title, info and button texts all come from one text ID and differ by
		// SetTextNo (2 info, 3 apply, 4 cancel).
		LabelInfoObj.SetActive(true);
		CheckObj.SetActive(false);

		//	タイトルのテキスト
		titleText.SetTextId(50359012);

		//	infoテキスト
		infoText.SetTextId(50359012);
		infoText.SetTextNo(2);

		//	ボタンのテキスト
		applyButtonText.SetTextId(50359012);
		applyButtonText.SetTextNo(3);
		cancelButtonText.SetTextId(50359012);
		cancelButtonText.SetTextNo(4);

		//	交換物のテキストと画像
		SetIconText(_mShopLineup, kindNum);
	}

	//	在庫が足りないよ
	public void ShortageInfomation( m_ShopLineup _mShopLineup, int _num ) {

		Init();
		SetKindNum(_mShopLineup);
		SetPrizeData(_mShopLineup);

		// The same warning layout as ChargeInfomation, but only the apply button text is set here.
		LabelInfoObj.SetActive(true);
		CheckObj.SetActive(false);

		//	タイトルのテキスト
		titleText.SetTextId(50359013);

		//	infoテキスト
		infoText.SetTextId(50359013);
		infoText.SetTextNo(2);

		//	キャンセルテキスト
		applyButtonText.SetTextId(50359013);
		applyButtonText.SetTextNo(3);

		//	交換物のテキストと画像
		SetIconText(_mShopLineup, kindNum);


		List<m_PrizeSet> mPrizeSet = KotodamaDataManager.getMst<m_PrizeSet>().FindAll(
			delegate( m_PrizeSet p ) {
				return ( p.no == _mShopLineup.prizeSetId );
			} );

		if ( mPrizeSet != null ) {
			//	報酬データの参照
			m_Prize mPrize = KotodamaDataManager.getMst<m_Prize>().Where(p => p.id == mPrizeSet[0].prizeId).FirstOrDefault();

			//	Nullチェック
			if ( mPrize == null ) {
				return;
			}


			//	ドレスがなんたる
			if ( mPrize.kind == (int)m_Prize.Kind.DRESS ) {

				// Shows the dress stat rows as in the purchase view, but without the level labels.
				int upLv = 0;


				//	 ドレスを参照
				u_Dress _mDress = KotodamaDataManager.getUser<u_Dress>().Where(p => p.dressId == mPrize.prm1).FirstOrDefault();

				//	 Nullなら持ってないので作るぜ
				if ( _mDress == null ) {
					_mDress = new u_Dress();
					_mDress.dressId = mPrize.prm1;

					upLv = 0;

				} else {
					upLv = mPrize.prm2;
				}

				SetDressData(_mDress, upLv);

			}
		}



		// Fills the info text placeholder with the currency or resource name. For kindNum 1 the
		// placeholder is not filled.
		switch ( kindNum ) {
		case 1:
			break;
		case 2:
			infoText.LabelReplaceP1ReWrite(SingletonMonoBehaviour<AllCsvList>.instance.GetText(CRYSTAL_TEXT, 1));
			break;
		case 4:
			//	購入
			infoText.LabelReplaceP1ReWrite(KotodamaIconKind.Text(_mShopLineup.resourceKind, 0, 0));

			break;
		case 5:
			//	購入
			infoText.LabelReplaceP1ReWrite(KotodamaIconKind.Text(_mShopLineup.resourceKind, 0, 0));

			break;
		}
		

	}

	//	売り切れたよ
	public void SoldOutInfomation( m_ShopLineup _mShopLineup, int _num ) {

		Init();
		SetKindNum(_mShopLineup);
		SetPrizeData(_mShopLineup);

		// Same prize lookup and dress handling as ShortageInfomation, but without the currency
		// name in the info text.
		LabelInfoObj.SetActive(true);
		CheckObj.SetActive(false);

		//	タイトルのテキスト
		titleText.SetTextId(50359014);

		//	infoテキスト
		infoText.SetTextId(50359014);
		infoText.SetTextNo(2);

		//	キャンセルテキスト
		applyButtonText.SetTextId(50359014);
		applyButtonText.SetTextNo(3);

		//	交換物のテキストと画像
		SetIconText(_mShopLineup, kindNum);


		//	報酬の候補設定データの参照
		List<m_PrizeSet> mPrizeSet = KotodamaDataManager.getMst<m_PrizeSet>().FindAll(
			delegate(m_PrizeSet p) {
				return (p.no == _mShopLineup.prizeSetId);
			});

		if(mPrizeSet != null) {
			//	報酬データの参照
			m_Prize mPrize = KotodamaDataManager.getMst<m_Prize>().Where(p => p.id == mPrizeSet[0].prizeId).FirstOrDefault();

			//	Nullチェック
			if ( mPrize == null ) {
				return;
			}


			//	ドレスがなんたる
			if ( mPrize.kind == (int)m_Prize.Kind.DRESS ) {

				int upLv = 0;


				//	 ドレスを参照
				u_Dress _mDress = KotodamaDataManager.getUser<u_Dress>().Where(p => p.dressId == mPrize.prm1).FirstOrDefault();

				//	 Nullなら持ってないので作るぜ
				if ( _mDress == null ) {
					_mDress = new u_Dress();
					_mDress.dressId = mPrize.prm1;

					upLv = 0;

				} else {
					upLv = mPrize.prm2;
				}

				SetDressData(_mDress, upLv);

			}
		}

	}

	//	ドレス制限に引っかかった
	public void OverLimitInfomation( m_ShopLineup _mShopLineup, int _num ) {

		Init();
		SetKindNum(_mShopLineup);
		SetPrizeData(_mShopLineup);

		// Shows only the icon and name; there is no prize comparison beyond SetPrizeData.
		LabelInfoObj.SetActive(true);
		CheckObj.SetActive(false);

		//	タイトルのテキスト
		titleText.SetTextId(50359015);

		//	infoテキスト
		infoText.SetTextId(50359015);
		infoText.SetTextNo(2);

		//	キャンセルテキスト
		applyButtonText.SetTextId(50359015);
		applyButtonText.SetTextNo(3);

		//	交換物のテキストと画像
		SetIconText(_mShopLineup, kindNum);
	}

	//	画像とテキストのセット
	private void SetIconText(m_ShopLineup _mShopLineup,int _num=0) {
		// The lineup's own imgId wins. Otherwise the prize icon comes from mPrize, which
		// SetPrizeData must have set beforehand.
		if ( _mShopLineup.imgId > 0 ) {
			KotodamaIconKind.IconSet(itemIcon, Kotodama.KotodamaCommon.IconName(_mShopLineup.imgId));

		} else {
			KotodamaPrizeData.SetPrizeIcon(itemIcon, mPrize);

		}

		string resImgText;
		int textId;

		switch(_num) {
			// Point resources: index 4 of the lineup text is parsed as another text ID whose index
			// 1 fills P1. Index 5 is parsed, offset by 17000000, and its index 14 fills P2. A cell
			// that is not a number skips that replacement.
			case 4:
			itemNameText.SetTextId(_mShopLineup.textId);
			resImgText = SingletonMonoBehaviour<AllCsvList>.instance.GetText(_mShopLineup.textId, 4);

			if(int.TryParse(resImgText, out textId)) {
				itemNameText.LabelReplaceP1ReWrite(SingletonMonoBehaviour<AllCsvList>.instance.GetText(textId, 1));
			}

			resImgText = SingletonMonoBehaviour<AllCsvList>.instance.GetText(_mShopLineup.textId, 5);

			if(int.TryParse(resImgText, out textId)) {
				itemNameText.LabelReplaceP2(SingletonMonoBehaviour<AllCsvList>.instance.GetText(17000000 + textId, 14));
			}
				break;
			default:
			itemNameText.SetTextId(_mShopLineup.textId);
				break;
		}

	}



	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
