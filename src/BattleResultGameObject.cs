/*
 * Holds the audition, league and tutorial result panels and switches among them for
 * BattleResultMain. Init stores the main controller once, each Chang method shows one panel and
 * starts it, and each End method asks that panel to close. IsActive tells the main controller
 * whether any panel is still busy.
 */
using UnityEngine;

public class BattleResultGameObject : MonoBehaviour {
    public BattleResultAudition resultAudition;
    public BattleResultLeague resultLeague;
    public BattleResultTutorial resultTutorial;

    BattleResultMain bResultMain;

    bool isInit = false;

    /// <summary>
    /// True while any of the three panels reports itself active. A panel that has not been
    /// initialised reports false.
    /// </summary>
    public bool IsActive {
        get {
            if (resultAudition.IsActive) return true;
            if (resultLeague.IsActive) return true;
            if (resultTutorial.IsActive) return true;
            return false;
        }
    }

    public void Init(BattleResultMain b_result_main) {
        if (isInit) return;
        isInit = true;

        bResultMain = b_result_main;
    }

    public void ChangAudition() {
        resultAudition.gameObject.SetActive(true);
        resultAudition.Init(bResultMain);
        resultAudition.ChangStep1();
    }

    public void EndAudition() {
        resultAudition.EndScene();
    }

    public void ChangLeague() {
        resultLeague.gameObject.SetActive(true);
        resultLeague.Init(bResultMain);
        resultLeague.ChangStep1();
    }

    public void EndLeague() {
        resultLeague.EndScene();
    }

    public void ChangTutorial() {
        resultTutorial.gameObject.SetActive(true);
        resultTutorial.Init(bResultMain);
        resultTutorial.ChangStep1();
    }

    public void EndTutorial() {
        resultTutorial.EndScene();
    }
}
