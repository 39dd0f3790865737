/*
 * Plays the login bonuses one after another. Awake takes the home_Regular response from GameMain,
 * or builds sample data when none is given. Start matches each user bonus to its master record,
 * sorts them by descending priority and starts the BGM. When the animator reaches the patternStart
 * tag, Update calls CallPattermSet once. Each finished pattern calls EndAction, which shows the
 * next bonus or, once all have been shown, stops the BGM and calls ReturnScene. loginBonusCount is
 * the shared cursor, advanced in WaitPlay before each pattern is set.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

[RequireComponent(typeof(LoginbonusGameObject))]
public class LoginbonusMain : MonoBehaviour
{
    public AnimatorPlayController animCtrl;
    public KotodamaSound.BgmList playBgm = KotodamaSound.BgmList.BGM0014;

    /// <summary>
    /// The tag name is hashed once here, and Update compares this hash against the animator's tag.
    /// </summary>
    int TAG_PATTERNSTART = UnityEngine.Animator.StringToHash("patternStart");
    LoginbonusGameObject loginbonusGameObject;
    List<m_LoginBonus> mLoginBonusList;
    List<u_LoginBonus> uLoginBonusList;
    int loginBonusCount;
    HttpRecvData_home_Regular hrdHomeRegular;
    bool startFlag;

    void Awake()
    {
        Kotodama.Seiyu seiyu = Kotodama.KotodamaCommon.myStatus.GetSeiyu();
        Debug.Log(seiyu.Name);
        
        hrdHomeRegular = GameMain.instance.toLoginBonus.recvData;
        // 引数なければテスト用のデータを作る
        if (hrdHomeRegular == null)
        {
            // Sample data is built only when GameMain passed no response.
            hrdHomeRegular = CreatehrdHomeRegular();
        }
        mLoginBonusList = new List<m_LoginBonus>();
        loginbonusGameObject = GetComponent<LoginbonusGameObject>();
    }

    void Start()
    {
        // An id with no master entry is skipped, so the sort sees no null.
        uLoginBonusList = hrdHomeRegular.u_loginBonusArr;
        foreach (u_LoginBonus u_login_bonus in uLoginBonusList)
        {
            m_LoginBonus m_login_bonus =
                KotodamaDataManager.getMst<m_LoginBonus>().Where(p => p.id == u_login_bonus.loginBonusId).FirstOrDefault();
            if (m_login_bonus != null)
            {
                mLoginBonusList.Add(m_login_bonus);
            }
            
        }

        // With no matching master bonus, Start returns before sorting and before the BGM starts.
        if (mLoginBonusList.Count == 0)
        {
            //なければ終わり
            return;
        }

        // プライオリティが大きいものから表示する
        mLoginBonusList.Sort((a, b) => b.priority - a.priority);
        KotodamaSound.PlayBGM(playBgm);

    }
    void Update()
    {
        // startFlag makes only the first tag match start the chain; every later pattern is started
        // from EndAction.
        if (startFlag == false && animCtrl.TagCheck(TAG_PATTERNSTART) == true)
        {
            startFlag = true;
            CallPattermSet();
        }
    }

    public void EndAction()
    {
        if (CallPattermSet() == false)
        {
            KotodamaSound.StopBGM();
            GameMain.instance.toLoginBonus.ReturnScene();
        }
    }

    bool CallPattermSet()
    {
        // The cursor has reached the list size when every bonus has been shown; for example, with
        // 3 bonuses and loginBonusCount 3 this returns false.
        if (mLoginBonusList.Count <= loginBonusCount)
        {
            return false;
        }
        // Before each pattern the garbage collector runs and the Normal cache level is cleared,
        // and the next pattern is then loaded at that same level.
        GC.Collect();
        
        ResourceLoader.instance.ResourceClear(CacheLevel.Normal);

        // WaitPlay runs as a coroutine, so true is returned before the next pattern is actually
        // set.
        StartCoroutine(WaitPlay());
        return true;
    }

    System.Collections.IEnumerator WaitPlay()
    {
        //動作の問題で少し待たせてみる
        yield return new UnityEngine.WaitForSeconds(0.3f);

        //回数分繰り返す
        m_LoginBonus m_login_bonus = mLoginBonusList[loginBonusCount];
        // The master list was built from this user list, so a matching user record is expected for
        // every entry.
        u_LoginBonus u_login_bonus = uLoginBonusList.Find(x => x.loginBonusId == m_login_bonus.id);
        List<m_LoginBonusPrize> m_lb_prize_list =
            KotodamaDataManager.getMst<m_LoginBonusPrize>().Where(p => p.loginBonusId == m_login_bonus.id).ToList();

        // totalDay counts from 1: a totalDay of 6 picks index 5, the sixth prize for this bonus in
        // master order, and its sheetNo then selects the whole sheet shown that day.
        m_LoginBonusPrize m_lb_prize_today = m_lb_prize_list[u_login_bonus.totalDay - 1];
        List<m_LoginBonusPrize> m_lb_prize_todaysheet =
            KotodamaDataManager.getMst<m_LoginBonusPrize>().Where(p =>
                p.loginBonusId == m_login_bonus.id && p.sheetNo == m_lb_prize_today.sheetNo).ToList();

        //trueでカウントアップ
        loginBonusCount++;
        // The day passed on is the chosen prize's own day field, not totalDay.
        loginbonusGameObject.PatternSet(m_login_bonus, m_lb_prize_todaysheet, m_lb_prize_today.day);
    }


    /// <summary>
    /// The sample has three bonuses with ids 1, 3 and 2 and totalDay values 6, 1 and 2; master
    /// priority then decides the order they play in.
    /// </summary>
    HttpRecvData_home_Regular CreatehrdHomeRegular()
    {
        // テスト用のデータを作る
        HttpRecvData_home_Regular regular = new HttpRecvData_home_Regular();

        List<u_LoginBonus> bonusList = new List<u_LoginBonus>();

        u_LoginBonus bonus1 = new u_LoginBonus();
        bonus1.loginBonusId = 1;
        bonus1.time = 9999;
        bonus1.totalDay = 6;
        bonusList.Add(bonus1);

        u_LoginBonus bonus2 = new u_LoginBonus();
        bonus2.loginBonusId = 3;
        bonus2.time = 9999;
        bonus2.totalDay = 1;
        bonusList.Add(bonus2);

        u_LoginBonus bonus3 = new u_LoginBonus();
        bonus3.loginBonusId = 2;
        bonus3.time = 9999;
        bonus3.totalDay = 2;
        bonusList.Add(bonus3);

        regular.u_loginBonusArr = bonusList;

        regular.reportNum = 0;
        regular.presentNum = 0;

        return regular;
    }


}
