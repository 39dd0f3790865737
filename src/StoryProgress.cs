using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Per-object view of released stories for the current character, with new and cleared state from
/// user data.
/// </summary>
public class StoryProgress : MonoBehaviour
{
    //********************************************************
    // M_Story参照
    //********************************************************
	private List<m_Story> storyMasterUserData;

	// ゲーム全体で許容しているデータ
	private List<m_Story> StoryMasterData
	{
		get
        {
			// Cached on first use; later clears or character changes are not reflected in this
			// instance.
			if( storyMasterUserData != null ) { return storyMasterUserData; }

            storyMasterUserData = new List<m_Story>();
			storyMasterUserData = StoryCalc.StoryReleasedMasterData;

            return storyMasterUserData;
		}
	}

    //********************************************************
    // u_Story参照
    //********************************************************
	private List<u_Story> StoryUserData
	{
		get
		{
			// Not cached: user rows are fetched again on every access.
			return KotodamaDataManager.getUser<u_Story>();
		}
	}
	
	// 話数ID
	public m_Story StoryId( int story_id )
    {
		// Null when the story is unknown or not released.
		return StoryMasterData.Where( p=> p.id == story_id ).FirstOrDefault();
	}

	// 連番ID
	public List<m_Story> StoryNo( StoryKind kind, int story_no )
	{
		// Parts come highest partNo first.
		var list = StoryMasterData
            .Where( p=> p.storyNo == story_no && p.kind == (int)kind )
            .OrderByDescending( p=> p.partNo ).ToList();
    
		return list;
	}

	private List<m_Story> StoryKindList( StoryKind kind )
	{
		// 連番を抜き取る
		var storyList = StoryMasterData
            .Where( p=> p.kind == (int)kind );

		var groupData = storyList.GroupBy( p=> p.storyNo );

		// バラけているリストをまとめる
		var list = new List<m_Story>();
		foreach( var group in groupData )
		{
			// The first row of each storyNo group, in master order, stands for the whole group.
			list.Add( group.FirstOrDefault() );
		}

		// 連番は日付順なので、逆順でリストを並べなおす
		list = list.OrderByDescending( p=> p.storyNo ).ToList();

		return list;
	}

	// メインリスト
	public List<m_Story> StoryMain()
	{
		return StoryKindList( StoryKind.Main );
	}

	// サブリスト
	public List<m_Story> StorySub()
	{
		return StoryKindList( StoryKind.Sub );
	}

	// イベントリスト
	public List<m_Story> StoryEvent()
	{
		return StoryKindList( StoryKind.Event );
	}

	// 話数にあるStoryの数
	public int StoryPartCount( StoryKind kind, int story_no )
	{
		List<m_Story> list = StoryNo( kind, story_no );
    
		return list.Count;
	}
	
	// 新規のストーリーがあるか
	public bool IsNewStory()
	{
		foreach( var ms in StoryMasterData )
		{
			if( StoryUserData.Any( p=> p.storyId == ms.scriptId && p.clearedTime == 0 ) == false ) { continue; }

			return true;
		}

		return false;
	}
	
	
	// 未読状態なストーリー一覧の1つ目なのか、なければ(null)返す
	// 未読状態なストーリー一覧には、解放条件を満たしていないストーリーは含まない
	// そのデータを返す
	public m_Story StoryUserNoReadStory( StoryKind kind )
	{
		// Ascending storyNo then partNo, so the earliest part is found, unlike the descending
		// order of StoryNo.
		var list = StoryMasterData
            .Where( p=> p.kind == (int)kind )
            .OrderBy( p=> p.storyNo )
            .ThenBy( p=> p.partNo );

        foreach( var ms in list )
		{
			if( StoryUserData.Any( p=> p.storyId == ms.scriptId && p.clearedTime == 0 ) == false ) { continue; }
    
			return ms;
		}

		return null;
	}

	// 指定したstory_noの中に未読(new)があるか
	public bool StoryUserNewCheck2StoryNo( StoryKind kind, int story_no )
	{
		var list = StoryNo( kind, story_no );

		foreach( var ms in list )
		{
			if( StoryUserNewCheck( ms.id ) )
			{
				return true;
			}
		}
		return false;
	}

	// ユーザストーリーに登録されているか(
	public bool StoryUserNewCheck( int story_id )
	{
		// A story with no user row is neither new nor cleared.
		if( StoryUserData.Any( p=> p.storyId == story_id && p.clearedTime == 0 ) == false )
		{
			return false;
		}
		
		return true;
	}

	// クリアしているか
	public bool StoryUserClear( int story_id )
	{
		if( StoryUserData.Any( p=> p.storyId == story_id && p.clearedTime != 0 ) == false )
		{
			return false;
		}
		
		return true;
	}

	// ストーリー読了条件チェック
	public bool CheckStoryRead( int story_id )
	{
		var ms = StoryId( story_id );

		return StoryCalc.CheckStoryRead( ms );
	} 
}
