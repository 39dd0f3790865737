/*
 * Controls one row of the prize list. The row holds three reward blocks (rank, ranking and event
 * score), and LeaguePrize shows exactly one of them by calling SetRank, SetRanking or
 * SetEventScore. Only SetRank also sets the class badges.
 */
using UnityEngine;

public class LeaguePrizeList : MonoBehaviour
{
	//-------------------------------------------------------------
	//
	//	Inspector
	//
	//-------------------------------------------------------------

    public GameObject objRank;
    public GameObject objRanking;
    public GameObject objEventScore;

	//----------リーグ段位---------
	//アイアン
	public GameObject objClass01;

	//ブロンズ
	public GameObject objClass02;

	//シルバー
	public GameObject objClass03;

    // ランク報酬のオブジェクト
    public GameObject rankReward01;
    public GameObject rankReward02;
    public GameObject rankReward03;

    // ランキング報酬のオブジェクト
    public GameObject rankingReward01;
    public GameObject rankingReward02;
    public GameObject rankingReward03;

    //イベント始点報酬のオブジェクト
    public GameObject eventReward01;
    public GameObject eventReward02;
    public GameObject eventReward03;



	//-------------------------------------------------------------
	//
	//	メンバ関数
	//
	//-------------------------------------------------------------

    public void SetRank()
    {
        // Shows the rank block and is the only setter that touches the badges, showing the first
        // and hiding the other two.
        objRank.SetActive(true);
        objRanking.SetActive(false);
        objEventScore.SetActive(false);
        objClass01.SetActive(true);
        objClass02.SetActive(false);
        objClass03.SetActive(false);
    }

    public void SetRanking()
    {
        // Badges are left as they were, so a row switched from rank to ranking still shows the
        // first badge.
        objRank.SetActive(false);
        objRanking.SetActive(true);
        objEventScore.SetActive(false);
    }

    public void SetEventScore()
    {
        // As with SetRanking, the badges keep their previous state.
        objRank.SetActive(false);
        objRanking.SetActive(false);
        objEventScore.SetActive(true);
    }


	//-------------------------------------------------------------
	//
	//	Unity描画イベント関数
	//
	//-------------------------------------------------------------

	/// <summary>Start</summary>
	void Start()
	{

	}

	/// <summary>Update</summary>
	void Update()
	{

	}
} // class LeaguePrizeList : MonoBehaviour
