/*
 * Wraps one serif master row as a card, either a user card whose level comes from the user's
 * u_Serif row or an NPC card with a given model character and level. InitCard resolves the master
 * row, the presentation row for the card and model character, and the growth row for the level;
 * most properties then read from these rows, and BaseScore re-resolves the growth row when the
 * level has changed. Card adds display texts fetched once from AllCsvList at construction, sprite
 * and file names built from the card's values, sale and conversion values, attribute matchups and
 * a friend-adjusted score.
 */
using System;
using UniLinq;
using UnityEngine;
using Kotodama;

namespace Kotodama
{
	/// <summary>
	/// カードの基礎データ（ユーザーカードのみが継承する）
	/// </summary>
	public class CardBase
	{
		private u_Serif uSerif; 					// ユーザーデータ。ここからマスターデータを検索する
		private m_Serif mSerif;						// 参照用枠

		private m_SerifChara mSerifChara;			// 出力表示データ。演出など
		private m_SerifGrow mSerifGrow;				// 成長値テーブル。カードに依存し、レベルによる変動テーブル
		/// <summary>
		/// Holds the NPC level and, for both kinds of card, the level the current mSerifGrow row
		/// was fetched for; the private setter of Level writes here.
		/// </summary>
		private int _cardLevel = -1;				// マスターデータ再取得チェック用

		/// <summary>
		/// カード属性
		/// </summary>
		public enum Attribute {
			Red		= 1,
			Green	= 2,
			Blue	= 3,
			/// <summary>
			/// The aliases share values with the colours, so Voice equals Red and both produce the
			/// same text ids and sprite names.
			/// </summary>
			Voice	= Red,
			Experess= Green,
			Sense	= Blue
		}
		/// <summary>
		/// カード希少度
		/// </summary>
		public enum Rarity {								// 検出順に設定。Sort順番
			/// <summary>
			/// The values are not contiguous (there is no 4 or 6); their ints feed text ids, sprite
			/// names and the finish score parameter, and a master rarity without a name still casts
			/// without error.
			/// </summary>
			None = 0,
			Normal = 1,
			HighNormal = 2,
			Rare = 3,
			SuperRare = 5,
			UltraRare = 7,
			FinishRare = 99
		};
		/// <summary>
		/// ユーザーカード用コンストラクタ
		/// </summary>
		/// <param name="card_id">代入するデータ</param>
		public CardBase(int card_id)
		{
			DataType = Classification.User;
			// The model character is the current user's character from u_chara, not the character
			// id stored on the card itself.
			int chara_id = KotodamaDataManager.u_chara.charaId;
			uSerif = KotodamaDataManager.getUser<u_Serif>().Where(p => p.serifId == card_id).FirstOrDefault();
			if (uSerif == null) {
				Debug.LogError ("ユーザーデータ<uSerif>に存在しないカードIDが指定されました。ID=" + card_id);
			}
			InitCard(chara_id, card_id, uSerif.lv);
		}

		/// <summary>
		/// NPCカード用コンストラクタ
		/// </summary>
		/// <param name="model_chara_no">代入するデータ</param>
		/// <param name="card_id">代入するデータ</param>
		/// <param name="level">代入するデータ</param>
		public CardBase(int model_chara_no, int card_id, int level)
		{
			DataType = Classification.Npc;
			InitCard(model_chara_no, card_id, level);
		}

		/// <summary>
		/// カードID
		/// </summary>
		public int CardId{ get { return mSerif.id; } } 

		/// <summary>
		/// 特定コメント判定（最大レアリティ）
		/// </summary>
		public bool IsFinishCard{ get { return Rare == Rarity.FinishRare ? true:false; } }	

		/// <summary>
		/// 絵柄ID
		/// </summary>
		public int ImageNo{ get { return mSerif.imgId; } }

		/// <summary>
		/// テキストID
		/// </summary>
		public int TextId { get { return mSerif.textId; } }
		/// <summary>
		/// 番組名テキストId
		/// </summary>
		public int PgTextId { get { return mSerif.pgTextId; } }
		/// <summary>
		/// 番組別パーソナリティ名テキストID
		/// </summary>
		public int PgCharaTextId { get { return mSerif.pgCharaTextId; } }

		/// <summary>
		/// 属性値
		/// </summary>
		public Attribute Attr{ get { return (Attribute)mSerif.kind;} }

		/// <summary>
		/// 希少値
		/// </summary>
		public Rarity Rare{ get { return (Rarity)mSerif.rarity;} }

		/// <summary>
		/// タイプ分け
		/// </summary>
		public CharaType Ctype{ get { return (CharaType)mSerif.type; } }

		/// <summary>
		/// コストの大きさ
		/// </summary>
		public int Cost{ get { return mSerif.cost; } }
		/// <summary>
		/// スキルID
		/// </summary>
		public int SkillId{ get { return mSerif.skillId; } }
		/// <summary>
		/// 売却金額設定値（売却時に使用）
		/// </summary>
		public int BasePrice{ get { return mSerif.basePrice; } }

		/// <summary>
		/// 音声ファイル名
		/// </summary>
		public string Voice{ get { return mSerifChara == null ? string.Empty:mSerifChara.voiceFile1; } }
		/// <summary>
		/// バースト音声ファイル名
		/// </summary>
		public string VoiceBurst{ get { return mSerifChara == null ? string.Empty:mSerifChara.voiceFile2; } }
		/// <summary>
		/// 追加表情／モーションファイル名
		/// </summary>
		public string ExMotionScript{ get { return mSerifChara == null ? string.Empty:mSerifChara.motionScript1; } }
		/// <summary>
		/// 追加表情／モーションファイル名（バースト）
		/// </summary>
		public string ExMotionScriptBurst{ get { return mSerifChara == null ? string.Empty:mSerifChara.motionScript2; } }
		/// <summary>
		/// モーション指定
		/// </summary>
		public int MotionId{ get { return mSerifChara == null ? 0:mSerifChara.motionId1; } }
		/// <summary>
		/// モーション指定（バースト）
		/// </summary>
		public int MotionIdBurst{ get { return mSerifChara == null ? 0:mSerifChara.motionId2; } }
		/// <summary>
		/// 衣装設定ID
		/// </summary>
		public int DressSetId{ get { return mSerifChara == null ? 0:mSerifChara.coordiId; } }

		/// <summary>
		/// カードベーススコア
		/// </summary>
		protected int BaseScore {
			get {
				if (DataType == Classification.Npc || DataType == Classification.User) {
					SetMasterSerifGrow ();
				} 
				// Score grows with cost: base 100, grow rate 5 and cost 3 give 100 + 15 = 115.
				// User cards refresh the grow row here when their level has changed.
				return mSerif.baseScore + (mSerifGrow.scoreGrowRate * mSerif.cost);
			}
		}

		/// <summary>
		/// データ取得日/日付
		/// </summary>
		public int GetDate{ get { return uSerif != null ? uSerif.regTime:0; } }

		/// <summary>
		/// カードレベル
		/// </summary>
		public int Level {
			get {
				// User cards report the u_Serif level as it is now, so a level change there is
				// seen without rebuilding the card; NPC cards report the stored level.
				return uSerif != null ? uSerif.lv:_cardLevel;
			}
			private set {
				_cardLevel = value;
			}
		}

		/// <summary>
		/// カードデータ種別
		/// </summary>
		public Classification DataType {
			get;
			private set;
		}

		/// <summary>
		/// 3Dモデルとしての種別とするキャラクター
		/// </summary>
		public int ModelCharaNo {
			get;
			private set;
		}

		/// <summary>
		/// カード自身に設定されたキャラクター
		/// </summary>
		public int CardCharaNo { get { return mSerif.charaId; } }

		/// <summary>
		/// 撮影アングル切り替え系
		/// </summary>
		public int DirectionId{ get { return mSerif.directionId; } }

		/// <summary>
		/// ベースデータ初期設定
		/// </summary>
		/// <param name="model_chara_no">キャラクター指定ID</param>
		/// <param name="card_id">カードID</param>
		/// <param name="level">カードLv</param>
		private void InitCard(int model_chara_no, int card_id, int level) {
			// ModelCharaNo must be set before the m_SerifChara lookup, and Level before
			// SetMasterSerifGrow, because both lookups filter on them.
			ModelCharaNo = model_chara_no;
			Level = level;

			// マスターデータよりセリフデータを継承
			mSerif = KotodamaDataManager.getMst<m_Serif>().Where(p => p.id == card_id).FirstOrDefault();
			if (mSerif == null) {
				Debug.LogError ("マスターデータ<m_Serif>に存在しないカードIDが指定されました。ID=" + card_id);
			}
			// The presentation row is matched on the card's direction id and the model character,
			// so one card can be shown differently per character; when no row is found, the voice,
			// motion and dress properties fall back to empty or 0.
			mSerifChara = KotodamaDataManager.getMst<m_SerifChara>().Where(p => p.directionId == mSerif.directionId && p.charaId == ModelCharaNo).FirstOrDefault();
			if (mSerifChara == null) {
				Debug.LogError ("マスターデータ<m_SerifChara>に存在しないカードIDが指定されました。chara_no="+ModelCharaNo+"/ID=" + card_id);
			}
			SetMasterSerifGrow ();
		}
		/// <summary>
		/// カード成長テーブルデータ取得（参照する可能性があるので登録しておく）
		/// </summary>
		private void SetMasterSerifGrow()
		{
			// For NPC cards Level reads _cardLevel, so once a row is loaded this returns early;
			// for user cards a changed u_Serif level fails the first test and triggers a fresh
			// lookup of the row for that grow type and level.
			if (Level == _cardLevel && mSerifGrow != null) {
				return;
			}
			_cardLevel = Level;
			mSerifGrow = KotodamaDataManager.getMst<m_SerifGrow>().Where(p => p.type == mSerif.serifGrowType && p.lv == Level).FirstOrDefault();
			if (mSerifGrow == null) {
				Debug.LogError ("マスターデータ<mSerifGrow>に存在しないタイプ、Lvが指定されました。ID=" + mSerif.serifGrowType + "/" + Level);
			}
		}
	}

	/// <summary>
	/// カード本体（クラスのインスタンスを描画オブジェクトとして描画する用途で使用）
	/// </summary>
	public class Card : CardBase
	{
		private bool isFriend;							// フレンドカード補正対象

		public Card(int card_id) : base(card_id) { Init (); }
		public Card(int model_chara_no, int card_id, int level) : base(model_chara_no, card_id, level) { Init (); }

		/// <summary>
		/// カード初期化
		/// </summary>
		private void Init()
		{
			// Column 1 of the card's text id is the name, column 2 the words and column 3 the
			// skill name; these are fixed at construction, so AllCsvList must already be
			// initialised.
			CardName = AllCsvList.instance.GetText(TextId, 1);

			Words = AllCsvList.instance.GetText(TextId, 2);
			SkillName = AllCsvList.instance.GetText(TextId, 3);

			ProgCharaName = AllCsvList.instance.GetText(PgCharaTextId, 1);
			Programs = AllCsvList.instance.GetText(PgTextId, 1);

			FinishScoreAddParam = new CharaTypeParam ();
			// The finish score parameter is seeded with cost plus the int value of the rarity, for
			// example cost 3 and SuperRare (5) give 8 for the card's type.
			FinishScoreAddParam.TypeParamSet (Ctype, Cost + (int)Rare);
		}

		/// <summary>
		/// カード売却価格
		/// </summary>
		public int Price
		{
			get {
				// Level 1 sells for exactly BasePrice; each further level adds BasePrice times the
				// coefficient over BaseCalcRate, so a coefficient equal to BaseCalcRate with
				// BasePrice 200 at level 3 gives 200 + 400 = 600.
				int lv = Level - 1;
				int price = BasePrice + ((BasePrice * KotodamaDataManager.m_general.serifDisposeMoneyCoef * lv ) / KotodamaCommon.BaseCalcRate);

				return price;
			}
		}
		/// <summary>
		/// カードコンバート時のコスト
		/// </summary>
		public int ToCrystal
		{
			get {
				int rarity = (int)Rare;
				int lv = Level;
				// Only the first crystal row for the rarity is used, and with none the card
				// converts to 0; the result grows linearly with level and is truncated by integer
				// division.
				var res = KotodamaDataManager.getMst<m_SerifCrystalNum>().Where(p => p.rarity == rarity).FirstOrDefault();
				if (res == null) {
					return 0;
				}
				return (res.num * lv) / KotodamaCommon.BaseCalcRate;
			}
		}

		/// <summary>
		/// カードタイプコストのレート
		/// </summary>
		public int TypeCostRate
		{
			get {
				// Cost 0 and a missing cost row both fall back to 1000 instead of a table rate.
				if (Cost == 0) {
					return 1000;
				}

				var get = KotodamaDataManager.getMst<m_Cost>().Where(p => p.id == Cost).FirstOrDefault();
				if (get == null) {
					return 1000;
				}
				return get.rate;
			}
		}

		/// <summary>
		/// カード名
		/// </summary>
		public string CardName{ get; private set;}
		/// <summary>
		/// 番組別パーソナリティ名
		/// </summary>
		public string ProgCharaName{ get; private set;}
		/// <summary>
		/// 番組名
		/// </summary>
		public string Programs{ get; private set;}

		/// <summary>
		/// セリフ（書き出し用）
		/// </summary>
		public string Words{ get; private set;}
		/// <summary>
		/// スキル名（書き出し用）
		/// </summary>
		public string SkillName{ get; private set;}

		/// <summary>
		/// スキルデータ
		/// </summary>
		public CardSkill CardSkillInfo{
			get{
				if (SkillId > 0) {
					// The skill is looked up once and cached; a failed lookup leaves the cache
					// null, so it is retried and logged on every access, while a SkillId of 0 or
					// less logs and returns null without any lookup.
					if(cardSkillInfo == null){
						cardSkillInfo = AllCsvList.instance.GetCardSkill2Id(SkillId);
					}
					if (cardSkillInfo == null) {
						Debug.LogError ("CardSkillNotFound:Card_id=" + this.CardId + "skill_id=" + SkillId);
					}
					return cardSkillInfo;
				}
				Debug.LogError ("CardSkillNotFound:Card_id=" + this.CardId + "skill_id=" + SkillId);
				return null;
			}
		}
		private CardSkill cardSkillInfo;				// CardSkill 参照用

		/// <summary>
		/// スキル説明（書き出し用）
		/// </summary>
		public string SkillText
		{
			get{
				// Empty when the card has no resolvable skill.
				return CardSkillInfo == null ? string.Empty: CardSkillInfo.SkillText();
			}
		}

		/// <summary>
		/// 属性テキスト（書き出し用）
		/// </summary>
		public string AttrName{
			get {
				return GetAttrText (Attr, 1);
			}
		}

		/// <summary>
		/// レア度テキスト（書き出し用）
		/// </summary>
		public string RarityName {
			get {
				return GetRarityText (Rare, 1);
			}
		}

		/// <summary>
		/// タイプテキスト（書き出し用）
		/// </summary>
		public string TypeName {
			get {
				return GetTypeText ((int)Ctype, 1);
			}
		}

		public static string GetAttrText(CardBase.Attribute request, int no) {
			// The attribute, type and rarity texts sit at fixed base ids plus the enum value: Blue
			// (3) reads 50000003 and SuperRare (5) reads 50000025.
			return AllCsvList.instance.GetText (50000000+(int)request, no);
		}
		public static string GetRarityText(CardBase.Rarity request, int no) {
			return AllCsvList.instance.GetText (50000020+(int)request, no);
		}
		public static string GetAttrText(int request, int no) {
			return AllCsvList.instance.GetText (50000000+request, no);
		}
		public static string GetRarityText(int request, int no) {
			return AllCsvList.instance.GetText (50000020+request, no);
		}
		public static string GetTypeText(int request, int no) {
			return AllCsvList.instance.GetText (50000010 + request, no);
		}

		/// <summary>
		/// カード絵柄ファイル名
		/// </summary>
		public string CardFileName {
			get {
				return KotodamaCommon.CardFileName (ImageNo);
			}
		}
		/// <summary>
		/// カード大絵柄ファイル名
		/// </summary>
		public string CardLsizeFileName {
			get {
				return KotodamaCommon.CardLsizeFileName (ImageNo);
			}
		}
		/// <summary>
		/// 音声ファイル名
		/// </summary>
		public string VoiceFileName {
			get {
				return KotodamaCommon.VoiceFileName (Voice);
			}
		}
		/// <summary>
		/// バースト音声ファイル名
		/// </summary>
		public string VoiceFileNameBurst {
			get {
				return KotodamaCommon.VoiceFileName (VoiceBurst);
			}
		}

		/// <summary>
		/// シーンファイル名
		/// </summary>
		public string SceneFileName {
			get {
				// The scene name pairs the model character, not the card's own character, with the
				// motion id from the presentation row.
				return CardSceneFileName (ModelCharaNo, MotionId);
			}
		}
		/// <summary>
		/// シーンファイル名（バースト）
		/// </summary>
		public string SceneFileNameBurst {
			get {
				return CardSceneFileName (ModelCharaNo, MotionIdBurst);
			}
		}

		/// <summary>
		/// シーンファイル名
		/// </summary>
		public static string CardSceneFileName(int model_chara_no, int motion_id) {
			return KotodamaCommon.SceneFileName (model_chara_no, motion_id);
		}

		/// <summary>
		/// リバース画面カード属性
		/// </summary>
		public string ReverseAttrSpriteName{
			get {
				return "CardBG0000";
			}
		}
		/// <summary>
		/// カードコスト文字列
		/// </summary>
		public string CostIconSpriteName{
			get {
				// Cost is zero-padded to four digits, so cost 3 gives CardCost0003.
				return "CardCost" + string.Format ("{0:0000}", Cost);
			}
		}
		/// <summary>
		/// カード希少度文字列
		/// </summary>
		public string RareIconSpriteName{
			get {
				return RareAtlasSpriteName (Rare);
			}
		}
		/// <summary>
		/// カード希少度文字列
		/// </summary>
		public static string RareAtlasSpriteName(CardBase.Rarity rarity) {
			return "CardRare" + string.Format ("{0:0000}", (int)rarity);
		}
		/// <summary>
		/// 番組固有ID指定
		/// </summary>
		/// <returns>カードレアorカードタイプにより指定ファイル名提供</returns>
		private string FinishModeSpriteId(int param1, int param2)
		{
			// The result is a two-digit attribute followed by a two-digit rarity, so Blue and
			// SuperRare give 0305; finish cards replace the rarity part with 99 (0399), and a
			// param2 of 0 yields the four-digit attribute alone (0003).
			if (IsFinishCard) {
				return string.Format("{0:00}", param1) + "99";
			}
			if (param2 > 0) {
				return string.Format("{0:00}", param1) + string.Format("{0:00}", param2);
			}
			return string.Format("{0:0000}", param1);
		}

		/// <summary>
		/// カード属性種別　／　特別指定（15枚必ず所持)／通常
		/// </summary>
		public string AttrSpriteName{
			get {
				return "CardBG" + FinishModeSpriteId ((int)Attr, (int)Rare);
			}
		}
		/// <summary>
		/// カード所属　／　特別指定（15枚必ず所持)／通常
		/// </summary>
		public string BandIconSpriteName{
			get {
				return "CardBand" + FinishModeSpriteId ((int)Attr, (int)Rare);
			}
		}
		/// <summary>
		/// カード所属（人間）　／　特別指定（15枚必ず所持)／通常
		/// </summary>
		public string CatIconSpriteName{
			get {
				// Passing 0 drops the rarity, so cards other than finish cards share one category
				// icon per attribute, while finish cards still get the 99 form.
				return "CardCat" + FinishModeSpriteId ((int)Attr, 0);
			}
		}
		/// <summary>
		/// カードタイプアイコン
		/// </summary>
		public string TypeIconSpriteName{
			get {
				return "TypeIcon" + string.Format ("{0:0000}", (int)Ctype);
			}
		}

		/// <summary>
		/// カードタイプ別得点
		/// </summary>
		public Kotodama.CharaTypeParam FinishScoreAddParam {
			get;
			private set;
		}

		/// <summary>
		/// カード衣装データ
		/// </summary>
		public Kotodama.DressSet DressSetData{
			get{ 
				// Each read builds a new DressSet from the data type and the dress set id.
				return new Kotodama.DressSet (DataType, DressSetId);
			}
		}

		/// <summary>
		/// カードタイプによるスコア
		/// </summary>
		/// <param name="type_param">判定結果</param>
		public int GetCompatibilityScore(CharaTypeParam type_param) {
			return type_param.TypeParamGet (this.Ctype);
		}

		/// <summary>
		/// カード属性による比較
		/// </summary>
		/// <param name="check_card">参照するカードとの比較結果</param>
		/// <param name="attr_reverse">属性差による補正判定</param>
		public AttrResult CheckAttrResult(Kotodama.Card check_card, bool attr_reverse) {
			// With no card to compare against, the result is First.
			if (check_card == null) {
				return AttrResult.First;
			}
			if (this.Attr == check_card.Attr) {
				return AttrResult.Draw;
			}
			// Red beats Green, Green beats Blue and Blue beats Red; attr_reverse swaps Win and
			// Lost but leaves Draw and First unchanged, so Green against Red is Lost, or Win when
			// reversed.
			if((Attr == Kotodama.CardBase.Attribute.Red && check_card.Attr == Kotodama.CardBase.Attribute.Green)
				|| (Attr == Kotodama.CardBase.Attribute.Green && check_card.Attr == Kotodama.CardBase.Attribute.Blue) 
				|| (Attr == Kotodama.CardBase.Attribute.Blue && check_card.Attr == Kotodama.CardBase.Attribute.Red)) {
				if(attr_reverse) {
					return AttrResult.Lost;
				}
				return AttrResult.Win;
			}
			if(attr_reverse) {
				return AttrResult.Win;
			}
			return AttrResult.Lost;
		}

		/// <summary>
		/// フレンドリーカード設定補正反映する。ゲーム途中から変更しない（一律）
		/// </summary>
		public void SetFriendCard()
		{
			isFriend = true;
		}

		/// <summary>
		/// スコア値（加点対象計算後）
		/// </summary>
		public int Score{
			get{
				int score = BaseScore;
				// The friend adjustment applies only after SetFriendCard and when the revise is
				// nonzero; it multiplies by revise over BaseCalcRate, so a revise of one and a
				// half times BaseCalcRate turns 115 into 172 through integer division.
				if (isFriend && KotodamaDataManager.m_general.friendScoreRevise != 0) {
					score = score * KotodamaDataManager.m_general.friendScoreRevise / KotodamaCommon.BaseCalcRate;
				}
				return score;
			}
		}

		/// <summary>
		/// スコア値（コストをスコアで補正する）
		/// </summary>
		public int ScoreCost{
			get{
				// Cost 0 divides by 10000 instead of by zero; a Score of 115 at cost 3 gives 38.
				int cost = Cost != 0 ? Cost : 10000;
				return this.Score / cost;
			}
		}
	}
}
