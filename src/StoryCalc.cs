/*
 * Answers story availability questions by combining m_Story master rows with the current user's
 * progress from KotodamaDataManager. A story is released when it is enabled, belongs to the
 * current character and its prerequisite story is cleared. CheckStoryRead then adds audition,
 * character level, relationship level and item requirements. CheckStoryReadTextId reports an unmet
 * requirement as a text ID, and CheckStoryReadText turns that ID into a message with its
 * placeholders filled. The int overloads first look up the master row by id.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class StoryCalc
{
	// テキストテーブルID
	private const int TEXT_ID_NEED_CHARA_LV = 52003020;
	private const int TEXT_ID_NEED_RELASHIP_LV = 52003021;
	private const int TEXT_ID_NEED_AUDITION = 52003022;

	/// <summary>
	/// FirstOrDefault gives null when no master row has this id.
	/// </summary>
	public static m_Story mStory2Id( int id )
	{
		return KotodamaDataManager.getMst<m_Story>().Where( p=> p.id == id ).FirstOrDefault();
	}

    public static bool StoryUserClear(int story_id)
    {
		// A story counts as cleared only when a u_Story row for it has a nonzero clearedTime.
		return KotodamaDataManager.getUserNow<u_Story>().Any( p=> p.storyId == story_id && p.clearedTime != 0 );
    }

	// ゲーム全体で許容しているストーリー
	public static List<m_Story> StoryReleasedMasterData
	{
		// Rebuilt from the whole master table on every access, so GetMainSubNotReadStory filters a
		// fresh list each of the two times it reads this.
		get
        {
            var data_list = new List<m_Story>();

			foreach( var ms in KotodamaDataManager.getMst<m_Story>() )
			{
				// 解放されているか
				if( CheckStoryReleased( ms ) == false )
				{
					continue;
				}

				data_list.Add( ms );
			}

            return data_list;
		}
	}

	// ゲーム全体で許容しているか
	public static bool CheckStoryReleased( m_Story ms )
	{
		// 使用可能か
		if( ms.enable == 0 ) { return false; }

		// 今のスタークルのストーリーか
		if( ms.charaId != Kotodama.KotodamaCommon.NowCharaNo ) { return false; }

		// その前に読了していないといけないストーリー
		if( ms.needStoryId != 0 )
		{
            // A needStoryId of 0 means there is no prerequisite story.
            if (!StoryUserClear(ms.needStoryId)) { return false; }
		}

		return true;
	}

	// メイン［チェンジ］・サブ未読了ストーリーの取得
	public static m_Story GetMainSubNotReadStory()
	{
        List<m_Story> list;

		// チェンジ
		list = StoryReleasedMasterData.Where( p=> p.kind == (int)StoryKind.Main ).ToList();
		// Main stories are scanned before sub stories, in master-table order, so an uncleared main
		// story is returned even when an uncleared sub story also exists.
		foreach( var s in list )
		{
            if (!StoryUserClear(s.id))
            {
				return s;
            }
		}

		// サブチェンジ
		list = StoryReleasedMasterData.Where( p=> p.kind == (int)StoryKind.Sub ).ToList();
		foreach( var s in list )
		{
            if (!StoryUserClear(s.id))
            {
				return s;
            }
		}

		// Reached when every released main and sub story is cleared, or none are released.
		return null;
	}

	// ストーリー読了条件チェック
	public static bool CheckStoryRead( int story_id )
	{
		var ms = StoryCalc.mStory2Id( story_id );

		return CheckStoryRead( ms );
	} 
	
	// ストーリー読了条件チェック
	public static bool CheckStoryRead( m_Story ms )
	{
		// クリアしている必要のあるオーディション
		if( ms.needAuditionId != 0 )
		{
			// Each requirement whose value is 0 is skipped, and the first unmet one returns false.
			if( KotodamaDataManager.getUser<u_Audition>().Any( p=> p.auditionId == ms.needAuditionId && p.clearedTime != 0 ) == false )
			{
				return false;
			}
		}

		// 必須スタークルLv
		if( ms.needCharaLv != 0 )
		{
			// Strict less-than: a needCharaLv of 5 passes at level 5 and fails at level 4.
			if( KotodamaDataManager.u_chara.lv < ms.needCharaLv ) { return false; }
		}

		// 必須関係性Lv
		if( ms.needRelashipLv != 0 )
		{
			if( KotodamaDataManager.u_chara.relashipLv < ms.needRelashipLv ) { return false; }
		}

		// アイテム
		if( ms.exPointKind != 0 )
		{
			// The item check passes exPointKind and exPointVol to CheckIconItem, and a false
			// result blocks reading.
			if( KotodamaIconKind.CheckIconItem( ms.exPointKind, 0, ms.exPointVol ) == false )
			{
				return false;
			}
		}

		return true;
	}

	// ストーリー読了チェック、返り値条件のテキストID
	public static int CheckStoryReadTextId( int story_id )
	{
		var ms = StoryCalc.mStory2Id( story_id );

		return CheckStoryReadTextId( ms );
	}

	// ストーリー読了チェック、返り値条件のテキストID
	public static int CheckStoryReadTextId( m_Story ms )
	{
		// 必須スタークルLv
		if( ms.needCharaLv != 0 )
		{
			// Levels are checked before the audition here, so if both the character level and the
			// audition are unmet, TEXT_ID_NEED_CHARA_LV is returned.
			if( KotodamaDataManager.u_chara.lv < ms.needCharaLv ) { return TEXT_ID_NEED_CHARA_LV; }
		}

		// 必須関係性Lv
		if( ms.needRelashipLv != 0 )
		{
			if( KotodamaDataManager.u_chara.relashipLv < ms.needRelashipLv ) { return TEXT_ID_NEED_RELASHIP_LV; }
		}

		// クリアしている必要のあるオーディション
		if( ms.needAuditionId != 0 )
		{
			if( KotodamaDataManager.getUser<u_Audition>().Any( p=> p.auditionId == ms.needAuditionId && p.clearedTime != 0 ) == false )
			{
				return TEXT_ID_NEED_AUDITION;
			}
		}

		// アイテム
		if( ms.exPointKind != 0 )
		{
			if( KotodamaIconKind.CheckIconItem( ms.exPointKind, 0, ms.exPointVol ) == false )
			{
				return 0;
			}
		}
		// 0 means neither level requirement nor the audition is unmet.
		return 0;
	}

	// ストーリー読了チェック、返り値条件のテキスト
	public static string CheckStoryReadText( int story_id )
	{
		var ms = StoryCalc.mStory2Id( story_id );

		return CheckStoryReadText( ms );
	}

	// ストーリー読了チェック、返り値条件のテキスト
	public static string CheckStoryReadText( m_Story ms )
	{
		int text_id = CheckStoryReadTextId( ms );
		// The text is looked up for whatever ID came back, and only the three known IDs get their
		// placeholders replaced below.
		string text = SingletonMonoBehaviour<AllCsvList>.instance.GetText( text_id, 2 );

		switch( text_id )
		{
		case TEXT_ID_NEED_CHARA_LV:
			text = text.Replace( "@param1@", ms.needCharaLv.ToString() );
			break;
    
		case TEXT_ID_NEED_RELASHIP_LV:
			text = text.Replace( "@param1@", ms.needRelashipLv.ToString() );
			break;
    
		case TEXT_ID_NEED_AUDITION:
			// If the audition master row is not found, the placeholders stay in the text.
			m_Audition ma = AuditionCalc.mAudition2Id( ms.needAuditionId );
			if( ma != null )
			{
				// param1 comes from the audition's textId, and param2 is its difficulty text.
				string param1 = SingletonMonoBehaviour<AllCsvList>.instance.GetText( ma.textId, 1 );
				string param2 = AuditionCalc.DifficultyText( ma );
				text = text.Replace( "@param1@", param1  );
				text = text.Replace( "@param2@", param2  );
			}
			break;
		}

		return text;

	}
}
