/*
 * Gathers game-wide shortcuts and resource path builders. The status and deck properties read
 * through GameMain.instance on every access, so they follow whatever UserStatus is stored there,
 * including one swapped in by SeiyuChange. The time helpers turn second counts into DateTime
 * values from two fixed bases. Most other methods join fixed folder and file prefixes with
 * zero-padded numbers; the ADV group shares AdvPath, and an @ADV@ marker passes between
 * AdvVoiceFileNameLabelSet and VoiceFileName.
 */
using System; 
using System.Collections.Generic;
using System.Text;

namespace Kotodama
{
    public class KotodamaCommon
    {
        /// <summary>
        /// 所持上限数値
        /// </summary>
        public static int MAX_MONEY   = 9999999;

        public static int MAX_CRYSTAL = 9999999;

        public static int BaseCalcRate = 1000;

        /// <summary>
        /// Base for timestamp seconds: midnight on 1 January 1970 plus nine hours, so
        /// GetDateTime(0) returns 1970-01-01 09:00:00 and GetDateTime(3600) returns 10:00 on the
        /// same day.
        /// </summary>
        private static readonly DateTime dateTime = new DateTime(1970, 1, 1, 9, 0, 0);
        /// <summary>
        /// Base for durations: DateTime.MinValue, so a second count becomes a time of day that
        /// formats as an elapsed time, e.g. 3725 seconds becomes 01:02:05 with format HH:mm:ss.
        /// </summary>
        private static readonly DateTime timeSpan = new DateTime(0);

        //モデル
        public    static int ICON_ASSET_BUNDLE_GREATER_ID = 100;

        /// <summary>
        /// Evaluated on every access, so after SeiyuChange these shortcuts return the new
        /// UserStatus and its deck, dress set and ability.
        /// </summary>
        public static UserStatus myStatus { get { return GameMain.instance.myStatus; } }
        public static CardDeckSet myCardDeck { get { return myStatus.MyCardDeckSet; } }

        public static DressSetList myDressSetList { get { return myStatus.MyDressSetList; } }
        public static UserAbility myAbility { get { return myStatus.MyAbility; } }

        /// <summary>
        /// 声優変更時の初期化
        /// </summary>
        public static void SeiyuChange()
        {
            // Replaces the whole status object before initialising its cards and decks; any
            // reference taken from myStatus earlier still points at the old instance.
            GameMain.instance.myStatus = new UserStatus();
            GameMain.instance.myStatus.InitCardAndDeck();
        }

        public static int NowCharaNo { get { return GameMain.instance.myStatus.GetSeiyu().CharaNo; } }

        //--------------------------------------------
        
        public static UserStatus enemyStatus
        {
            get { return GameMain.instance.enemyStatus; }
            set { GameMain.instance.enemyStatus = value; }
        }

        /// <summary>
        /// Reads through enemyStatus each time, so it follows whatever status was last assigned
        /// through the setter.
        /// </summary>
        public static CardDeckSet enemyCardDeck { get { return enemyStatus.MyCardDeckSet; } }

        /// <summary>
        /// 指定のタイムスタンプからの時刻を取得
        /// </summary>
        public static DateTime GetDateTime(int add_sec)
        {
            return dateTime.AddSeconds(add_sec);
        }

        public static DateTime GetTimeSpan(int add_sec)
        {
            // add_sec must not be negative, because a result before DateTime.MinValue throws
            // ArgumentOutOfRangeException; durations of a day or more roll into the date part,
            // which a time-only format does not show.
            return timeSpan.AddSeconds(add_sec);
        }

        /// <summary>
        /// 指定のタイムスタンプからの時刻を取得
        /// </summary>
        public static String GetDateTimeString(int add_sec, String format)
        {
            // Same base as GetDateTime, e.g. GetDateTimeString(0, "yyyy-MM-dd HH:mm") gives
            // 1970-01-01 09:00.
            return dateTime.AddSeconds(add_sec).ToString(format);
        }

        public static String GetTimeSpanString(int add_sec, String format)
        {
            return timeSpan.AddSeconds(add_sec).ToString(format);
        }

        /// <summary>
        /// 現在時刻取得
        /// </summary>
        public static DateTime NowDateTime()
        {
            // KotodamaDataManager.nowTime is taken as seconds from the same base, so the current
            // time is only as fresh as that value.
            return GetDateTime(KotodamaDataManager.nowTime);
        }

        public static UiHttpAccess uiHttpAccess { get { return KotodamaUiAccess.instance.uiHttpAccess; } }

        public static TutorialSystem uiTutorial { get { return KotodamaUiAccess.instance.tutorialSystem; } }

        public static String GameSceneName(GameScene scene)
        {
           // Resolves the enum type by name at run time and returns the name of the member equal
           // to scene, or null if no member has that value.
           return Enum.GetName(Type.GetType("GameScene"), scene);
        }

        /// <summary>
        /// Resource名 贅肉
        /// </summary>
        public static String BaseAnimationName(int ch_no)
        {
       		// {0:00} pads to at least two digits without truncating, so ch_no 3 gives
       		// Motion/Common/CH03/acCh03MotionGeneral and 123 gives CH123.
       		return "Motion/Common/CH" + String.Format("{0:00}", ch_no)  + "/acCh" + String.Format("{0:00}", ch_no) + "MotionGeneral" ;
        }

        //-----------------------------------------------------
        // Kotodamaフォルダの全員に在る想定
        //-----------------------------------------------------

        //1
        /// <summary>
        /// Resource名 BodyAnimation
        /// </summary>
        public static String BaseAnimationNameBody(int ch_no)
        {
       		return "Motion/Common/CH" + String.Format("{0:00}", ch_no)  + "/acCh" + String.Format("{0:00}", ch_no) + "MotionBody" ;
        }

        //2
        /// <summary>
        /// Resource名 FaceAnimation
        /// </summary>
        public static String BaseAnimationNameFace(int ch_no)
        {
       		return "Motion/Common/CH" + String.Format("{0:00}", ch_no)  + "/acCh" + String.Format("{0:00}", ch_no) + "MotionFace" ;
        }

        /// <summary>
        /// Resource名
        /// </summary>
        public static String LoginBonusPatternName(int id)
        {
            return "LoginBonusPattern/Pattern" + String.Format("{0:0000}", id) ;
        }

        /// <summary>
        /// Resource名
        /// </summary>
        public static String HomeBannerName(String filename)
        {
            return "HomeBanner/" + filename;
        }

        /// <summary>
        /// Resource名
        /// </summary>
        public static String TutorialImageName(int id,int no)
        {
            // id is padded to eight digits and no to two, e.g. (12, 3) gives
            // Tutorial/Image00000012_03.
            return "Tutorial/Image" + String.Format("{0:00000000}", id) + "_" + String.Format("{0:00}", no);
        }

        /// <summary>
        /// Resource名
        /// </summary>
        public static String GachaImgName(int id)
        {
            return "GachaImg/GachaImg" + String.Format("{0:00000000}", id);
        }

        /// <summary>
        /// Resource名
        /// </summary>
        public static String GachaStagingFileName(int id)
        {
            return "Staging/Staging" + String.Format("{0:00000000}", id);
        }

        /// <summary>
        /// Resource名
        /// </summary>
        public static String  IconName(int id)
        {
        	// Four-digit padding, so the IconEtc, IconPlus and IconMinus shortcuts below resolve
        	// to Icon/Icon0020, Icon/Icon0021 and Icon/Icon0022.
        	return "Icon/Icon" + String.Format("{0:0000}", id);
        }

        public static String IconEtc   { get { return IconName(20); } }

        public static String IconPlus  { get { return IconName(21); } }

        public static String IconMinus { get { return IconName(22); } }

        /// <summary>
        /// Resource名
        /// </summary>
        public static String IconTextureName(int id)
        {
            return "IconTexture/IconTexture" + String.Format("{0:0000}", id);
        }

        //-----------------------------------------------------
        public static String AuditionLogoName(int id)
        {
            // Returns a bare name with no folder, e.g. id 7 gives AuditionLogo0007.
            return "AuditionLogo" + String.Format("{0:0000}", id);
        }

        /// <summary>
        /// Resource名
        /// </summary>
        public static String EffectObjectFileName(int id)
        {
        	return "Effect/Effect" + String.Format("{0:0000}", id);
        }

        /// <summary>
        /// Resource名
        /// </summary>
        public static String BgmListFileName { get { return "BGMList/bgm_list"; } }

        /// <summary>
        /// Resource名
        /// </summary>
        public static String SeFileName(int id)
        {
            return "SE/se" + String.Format("{0:0000}", id);
        }

        public static String SeLoopFileName(int id)
        {
            // Loop sounds use their own folder but keep the se prefix, e.g. id 15 gives
            // SELoop/se0015_Loop.
            return "SELoop/se" + String.Format("{0:0000}", id) + "_Loop";
        }

        /// <summary>
        /// Resource名
        /// </summary>
        public static String BgmFileName(int id)
        {
            return "BGM/BGM" + String.Format("{0:0000}", id) + "_Loop";
        }

        /// <summary>
        /// Resource名
        /// </summary>
        public static String EnvFileName(int id)
        {
        	return "Env/env" + String.Format("{0:0000}", id);
        }

        /// <summary>
        /// Resource名
        /// </summary>
        public static String VoiceFileName(String filename)
        {
            // The @ADV@ marker, added by AdvVoiceFileNameLabelSet, means filename already holds a
            // scenario path; Replace strips every occurrence and Voice/ is not prepended.
            if (filename.IndexOf("@ADV@") >= 0)
            {
                String ret_str = filename.Replace("@ADV@", String.Empty);
                return ret_str;
            }

            return "Voice/" + filename;
        }

        public static String VoiceLipFileName(String filename)
        {
            // The _LIP suffix goes after the resolved name, so a marked name gives
            // Scenario/Scenario00012/Voice/v001_LIP while v001 gives Voice/v001_LIP.
            return VoiceFileName(filename) + "_LIP";
        }

        /// <summary>
        /// Resource名(LabelSet用Voice)
        /// </summary>
        public static String AdvVoiceFileNameLabelSet(int id, String filename)
        {
         // Builds a marked path that VoiceFileName later unwraps, e.g. (12, "v001") gives
         // @ADV@Scenario/Scenario00012/Voice/v001.
         return "@ADV@" + AdvPath(id) + "Voice/" + filename;
        }

        #region ADV

        private static String AdvPath(int id)
        {
            // Folder for one scenario, padded to five digits with a trailing slash so callers
            // append a file name directly, e.g. 12 gives Scenario/Scenario00012/.
            return "Scenario/Scenario" + String.Format("{0:00000}", id) + "/";
        } 

        /// <summary>
        /// Resource名
        /// </summary>
        public static String AdvWorkTextFileName()
        {
            return "Scenario/ScTxtWork";
        } 

        /// <summary>
        /// Resource名
        /// </summary>
        public static String AdvTextFileName(int id)
        {
            // e.g. id 12 gives Scenario/Scenario00012/ScTxt00012; the folder and the file use the
            // same number.
            return AdvPath(id) + "ScTxt" + String.Format("{0:00000}", id);
        } 

        /// <summary>
        /// Resource名
        /// </summary>
        public static String AdvScriptFileName(int id)
        {
            return AdvPath(id) + "Script" + String.Format("{0:00000}", id);
        }

        /// <summary>
        /// Resource名
        /// </summary>
        public static String AdvTitleFileName(int id)
        {
            return AdvPath(id) + "ScenarioTitle" + String.Format("{0:00000}", id);
        } 

        /// <summary>
        /// Resource名
        /// </summary>
        public static String AdvBGFileName(int id)
        {
       		return "BG/BG" + String.Format("{0:0000}", id) ;
        } 

        /// <summary>
        /// Resource名
        /// </summary>
        public static String NextTrailerFileName(int scene_id, int id)
        {
       		// The folder comes from scene_id and the file number from id, so (12, 4) gives
       		// Scenario/Scenario00012/NextTrailer00004.
       		return AdvPath(scene_id) + "NextTrailer" + String.Format("{0:00000}", id);
        }
        
        #endregion ADV

        /// <summary>
        /// Resource名
        /// </summary>
        public static String BGMaterialFileName(int id)
        {
        	return "BGMaterial/BG" + String.Format("{0:0000}", id);
        }

        /// <summary>
        /// Resource名
        /// </summary>
        public static String BGThumbnailFileName(int id)
        {
        	return "BGThumbnail/BG" + String.Format("{0:0000}", id) + "_s";
        }

        /// <summary>
        /// Resource名
        /// </summary>
        public static String DressCategoryIconFileName(int categ_no)
        {
            return "DressCategory/Category" + string.Format("{0:00}", categ_no);
        }
        
        /// <summary>
        /// Resource名
        /// </summary>
        public static String DressIconFileName(int id)
        {
            return "DressIcon/DressIcon" + String.Format("{0:000000000}", id);
        }

        /// <summary>
        /// Resource名
        /// </summary>
        public static String SceneFileName(int ch_no, int id)
        {
        	// Uses the character's CH folder with an acCM file named by the nine-digit id, e.g.
        	// (2, 42) gives Motion/Append/CH02/acCM000000042.
        	StringBuilder sb = new StringBuilder();
        	sb.Append("Motion/Append/CH");
        	sb.Append(String.Format("{0:00}", ch_no));
        	sb.Append("/acCM");
        	sb.Append(String.Format("{0:000000000}", id));
        	return sb.ToString();
        }
        
        /// <summary>
        /// Resource名
        /// </summary>
        public static String CardFileName(int id)
        {
         return "CardImg/CARD" + String.Format("{0:000000000}", id);
        }

        /// <summary>
        /// Resource名
        /// </summary>
        public static String CardLsizeFileName(int id)
		{
			return "CardImgLsize/CARD" + String.Format("{0:000000000}", id);
		}

        /// <summary>
        /// Resource名
        /// </summary>
        public static String ModelFileName(int ch_id, int category, int model_id)
        {
            String chStr    = "CH" + String.Format("{0:00}" ,ch_id);
      		String categStr = String.Format("{0:00}" ,category);
      		
      		StringBuilder sb = new StringBuilder();
      		sb.Append("Model/");
        	sb.Append(chStr);
        	sb.Append("/");
        	sb.Append(chStr);
        	sb.Append("_");
       		sb.Append(categStr);
        	sb.Append("/");
        	sb.Append(chStr);
        	sb.Append("_MDL");
        	sb.Append(categStr);
       		sb.Append("_");
        	sb.Append(String.Format("{0:00000}" , model_id));
        	// e.g. (1, 2, 345) gives Model/CH01/CH01_02/CH01_MDL02_00345; ModelFileName2Category
        	// reads the category back from this layout.
        	return sb.ToString();
        }

        public static int ModelFileName2Category(String model_filename)
        {
            // Locates the first _MDL marker; the category is the two characters right after it.
            int start = model_filename.IndexOf("_MDL");
            // Drops everything up to and including _MDL, so CH01_MDL02_00345 becomes 02_00345.
            String str_1  = model_filename.Remove(0,  start + 4);
            // Keeps exactly two characters, 02 here, so the result is 2; the method relies on the
            // two-digit category that ModelFileName writes.
            String str_2 = str_1.Remove(2);
            return int.Parse(str_2);
        }

        /// <summary>
        /// ローカル座標リセットして、親に設定
        /// </summary>
        public static void SetParent(UnityEngine.GameObject obj, UnityEngine.Transform t_parent)
        {
            // Assigning the parent first means the local values below are measured in the new
            // parent's space, placing obj at its origin with unit scale and no rotation.
            obj.transform.parent = t_parent;
            obj.transform.localPosition = UnityEngine.Vector3.zero;
            obj.transform.localScale = UnityEngine.Vector3.one;
            obj.transform.localRotation = UnityEngine.Quaternion.identity;
        }
    }
}
