/*
 * Loads and shows one login bonus pattern. PatternSet stores the bonus, the day's prize sheet and
 * the day number, clears old pattern objects under patternYard, then starts an async load of the
 * pattern resource named from the bonus id. AsyncDelegate instantiates the loaded prefab under
 * patternYard and initialises it with the stored data, using LoginbonusMain.EndAction as its
 * finish callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoginbonusGameObject : MonoBehaviour
{

    LoginbonusMain loginbonusMain;
    public GameObject uiRootObject;
    public GameObject patternYard;
    m_LoginBonus mLoginBonus;
    List<m_LoginBonusPrize> mLoginBonusPrizeList;
    int today;

    void Awake()
    {
        loginbonusMain = GetComponent<LoginbonusMain>();
    }

    public void PatternSet(m_LoginBonus m_login_bonus, List<m_LoginBonusPrize> m_lb_prize_list, int day)
    {
        mLoginBonus = m_login_bonus;
        mLoginBonusPrizeList = m_lb_prize_list;
        today = day;

        // Earlier patterns are destroyed first so only the newly loaded one sits under
        // patternYard.
        foreach (var delGO in patternYard.GetChildren(true)) { Destroy(delGO); }

        ResourceLoader.instance.LoadResourceAsync(Kotodama.KotodamaCommon.LoginBonusPatternName(mLoginBonus.id), AsyncDelegate, CacheLevel.Normal);

    }

    void AsyncDelegate(ResourceData resData)
    {
        // A failed load calls EndAction at once, so the chain moves on to the next bonus or leaves
        // the scene instead of waiting on a pattern that never arrives.
        if (resData == null || resData.obj == null){
            UnityEngine.Debug.Log("ログインパターンが読み込めませんでした");
            loginbonusMain.EndAction();
            return;
        }
        // Unity's overloaded comparison makes this != null false for a destroyed component, so
        // nothing is created if this object was destroyed before the load finished.
        if (resData.obj == true && this != null) {
            GameObject patternObject = Instantiate(resData.obj) as GameObject;
            patternObject.SetParent(patternYard.transform);
            LoginbonusPattern loginbonusPattern = patternObject.GetComponent<LoginbonusPattern>();
            loginbonusPattern.Init(mLoginBonus, mLoginBonusPrizeList, today, loginbonusMain.EndAction);
        }
    }
}
