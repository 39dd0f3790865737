/*
 * Provides an on-screen debug panel that sends each game server request by hand and logs what
 * comes back. Start either runs a first-access call and waits for its callback, or enables the
 * panel at once, and OnGUI draws nothing until existsUserData is true. Once enabled, OnGUI lays
 * out buttons on a running x/y cursor, and three text fields supply the parameters that most
 * request methods parse. Most completion callbacks log the response as JSON and then call putUser
 * to dump the cached user data. putMst, putUser and putEnemy each build one text block in logMsg
 * through puti, putu, pute and putm, and put writes it to the log and empties the buffer.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;


public class ElnenoDebug : MonoBehaviour {
    #region 宣言
    /// <summary>
    /// Gates all drawing in OnGUI. It is set true in Start when no first access is needed, or later
    /// in onFinishFirstAccess once the first-access call completes.
    /// </summary>
    bool existsUserData = false; //ユーザーデータが存在するか？

    /// <summary>
    /// Status text drawn as a label under the first button row. It is set by the delete button,
    /// MstUpdate, GetNewChara and their callbacks, and it keeps its value until the next of these
    /// writes it.
    /// </summary>
    string msg = string.Empty;
    /// <summary>
    /// Buffer shared by putMst, putUser, putEnemy and the put helpers. Each dump assigns its header
    /// first, so any text left in the buffer is discarded, and put empties it after logging.
    /// </summary>
    string logMsg = string.Empty;
    /// <summary>
    /// First text field. Many handlers pass it to int.Parse, which throws FormatException on empty
    /// or non-numeric text before any request is sent. Others split it on commas, and a few send it
    /// unchanged as a string.
    /// </summary>
    string txt = string.Empty;
    /// <summary>
    /// Second text field, used as a second int or string parameter. friend_Agree and league_Ranking
    /// instead compare it with "1" to get a bool.
    /// </summary>
    string txt2 = string.Empty;
    /// <summary>
    /// Third text field, parsed as an int or cast to an enum by lesson_attend, work_EndMiniGame and
    /// league_BattleEnd.
    /// </summary>
    string txt3 = string.Empty;
    #endregion
    #region 初期設定
    #endregion
    #region 毎フレーム更新
    #endregion
    #region デストラクタ
    #endregion
    #region 関数
    /// <summary>
    /// First access runs only when the "registerdiddata" file exists under "data" and no u_user is
    /// loaded yet. If the file is missing, or a user is already loaded, the panel is enabled
    /// immediately without any server call.
    /// </summary>
    void Start()
    {
        // Both conditions must hold. If either is false, control falls to the else branch and the
        // panel appears on the first OnGUI call.
        if (KotodamaFileManager.fileExists("data", "registerdiddata") && KotodamaDataManager.u_user == null)
        {
            // 登録処理
            KotodamaVersionUp.FirstAccess(onFinishFirstAccess);
        }
        else
        {
            // No network round trip is needed here, so the panel is usable from the first OnGUI
            // call.
            existsUserData = true;
        }
    }
    /// <summary>
    /// Completion callback for the startup first access. It ignores the registered flag and enables
    /// the panel from the next OnGUI call. It returns 0 because the callback signature requires an
    /// int.
    /// </summary>
    public int onFinishFirstAccess(bool registered)
    {
        // Only written to the log here. OnGUI draws nothing before this point, so the label first
        // appears with this text.
        msg = "初期通信完了。";
        existsUserData = true;
        Debug.Log(msg);



        return 0;
    }

    /// <summary>
    /// Unity may call this several times per frame. GUI.Button returns true only during the event
    /// in which it is clicked, so each request method runs once per click. Positions come from a
    /// running cursor: the first row uses 100x40 buttons, and the later rows use 100x30 buttons
    /// spaced 20 apart, with each row 40 below the last.
    /// </summary>
    void OnGUI()
    {
        // ユーザーデータが存在しない場合は処理をしない
        if (existsUserData == false) return;

        //マスタ更新ボタン
        int button_x = 30;
        // The first row is placed at y=30. Every later row is positioned relative to it, so
        // changing this value shifts the whole panel.
        int button_y = 30;
        int button_width = 100;
        int button_height = 40;

        //マスタ更新ボタン
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "マスタ更新"))
        {
            // Starts the master re-download. The label text changes right away and changes again
            // when the callback arrives.
            MstUpdate();
        }

        // Moves the cursor for the next button: 30 + 100 + 30 puts the delete button at x=160.
        button_x += button_width + 30;

        //データクリアボタン
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "データ削除"))
        {
            // Checks that the directory exists first, so delDir is only called on a directory that
            // is present.
            if (KotodamaFileManager.dirExists("data") == true)
            {
                // Removes the whole local data directory, including the "registerdiddata" file
                // that Start checks. The message therefore asks for a restart rather than
                // reloading the data.
                KotodamaFileManager.delDir("data");
            }
            // Also shown when the directory did not exist, because msg is set outside the if.
            msg = "データ削除しました。ゲームを再起動して下さい。";
        }

        //log
        button_x = 30;
        // The label row starts at 30 + 40 + 10 = 80.
        button_y += button_height + 10;

        // This wider width is used for the label and the three text fields that follow.
        button_width = 400;
        button_height = 30;

        // Shows msg every repaint, so status changes from callbacks appear on the next OnGUI call.
        GUI.Label(new Rect(button_x, button_y, button_width, button_height), msg);

        // 接続情報
        button_x = 30;
        // The text fields start at 80 + 30 + 10 = 120. Each field is 20 high and sits 5 below the
        // last, giving y values of 120, 145 and 170.
        button_y += button_height + 10;

        button_width = 400;
        button_height = 20;
        // GUI.TextField returns the edited string, so it must be assigned back to txt or typed
        // input is lost on the next repaint.
        txt = GUI.TextField(new Rect(button_x, button_y, button_width, button_height), txt);

        button_y += button_height + 5;
        txt2 = GUI.TextField(new Rect(button_x, button_y, button_width, button_height), txt2);

        button_y += button_height + 5;
        txt3 = GUI.TextField(new Rect(button_x, button_y, button_width, button_height), txt3);

        // その他
        button_x = 30;
        // The button grid starts at 170 + 20 + 10 = 200.
        button_y += button_height + 10;
        // These sizes are kept for every later row. With a 20 gap, a six-button row ends at x = 30
        // + 5*120 + 100 = 730.
        button_width = 100;
        button_height = 30;
        // The "\n" in a label breaks the button caption into two lines, one for the category and
        // one for the action.
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "account\nRegist"))
            account_Regist();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "account\nRestore"))
            account_Restore();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "audition\nAssistUserList"))
            audition_AssistUserList();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "audition\nstart"))
            audition_start();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "audition\nend"))
            audition_end();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "audition\nCancel"))
            audition_Cancel();

        // Each new row resets x to 30 and moves y down by 30 + 10 = 40.
        button_x = 30;
        button_y += button_height + 10;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "chara\nAllotStatus"))
            chara_AllotStatus();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "chara\nPresentToChara"))
            chara_PresentToChara();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "chara\nStaminaRecover"))
            chara_StaminaRecover();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "dress\nChangeDress"))
            dress_ChangeDress();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "dress\nDeleteAbility"))
            dress_DeleteAbility();

        button_x = 30;
        button_y += button_height + 10;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "friend\nList"))
            friend_List();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "friend\nOfferList"))
            friend_OfferList();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "friend\nOfferedList"))
            friend_OfferedList();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "friend\nSearch"))
            friend_Search();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "friend\nOffer"))
            friend_Offer();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "friend\nOfferCancel"))
            friend_OfferCancel();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "friend\nAgree"))
            friend_Agree();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "friend\nBreak"))
            friend_Break();

        button_x = 30;
        button_y += button_height + 10;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "dress\nSetAbility"))
            dress_SetAbility();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "manager\nEdit"))
            manager_Edit();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "report\nList"))
            report_List();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "report\nReceive"))
            report_Receive();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "report\nDelete"))
            report_Delete();

        button_x = 30;
        button_y += button_height + 10;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "lesson\nattend"))
            lesson_attend();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "serial\nuse"))
            serial_Use();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "serif\ndeck"))
            serif_deck();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "serif\ndispose"))
            serif_dispose();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "home\nRegular"))
            home_Regular();

        button_x = 30;
        button_y += button_height + 10;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "shop\nbuy"))
            shop_buy();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "start\nInvite"))
            start_Invite();
        button_x += button_width + 20;
        // This "story Look" button calls shop_Look, which sends a comma-separated id list taken
        // from txt.
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "story\nLook"))
            shop_Look();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "story\nclear"))
            story_clear();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "story\nclearedList"))
            story_clearedList();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "work\nstart"))
            work_start();

        button_x = 30;
        button_y += button_height + 10;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "work\nend"))
            work_end();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "work\ncancel"))
            work_cancel();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "work\nTimeShortening"))
            work_TimeShortening();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "work\nUpScheduleLimit"))
            work_UpScheduleLimit();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "work\nStartMiniGame"))
            work_StartMiniGame();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "work\nEndMiniGame"))
            work_EndMiniGame();

        button_x = 30;
        button_y += button_height + 10;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "data\nGetEnemyData"))
            data_GetEnemyData();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "data\nSendTutorialProgress"))
            data_SendTutorialProgress();

        button_x = 30;
        button_y += button_height + 10;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "league\nEnemyList"))
            league_EnemyList();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "league\nBattleStart"))
            league_BattleStart();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "league\nBattleEnd"))
            league_BattleEnd();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "league\nRanking"))
            league_Ranking();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "league\nTop"))
            league_Top();

        button_x = 30;
        button_y += button_height + 10;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "purchase\nAgeSelect"))
            purchase_AgeSelect();

        button_x = 30;
        button_y += button_height + 10;
        // The last row holds the full first-access sequence, the three dump methods and the time
        // test. None of them need the text fields.
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "FirstAccess"))
            FirstAccess();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "putMst"))
            putMst();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "putUser"))
            putUser();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "putEnemy"))
            putEnemy();
        button_x += button_width + 20;
        if (GUI.Button(new Rect(button_x, button_y, button_width, button_height), "test"))
            test();
    }

    /// <summary>
    /// マスタデータの更新
    /// </summary>
    void MstUpdate() {
        // Set before the request so the label shows progress until onFinishMstUpdate overwrites
        // it.
        msg = "マスタデータ更新中...";
        // Reuses the same first-access call as Start, but with a callback that only updates the
        // label.
        KotodamaVersionUp.FirstAccess(onFinishMstUpdate);
    }
    /// <summary>
    /// Ignores the registered flag. The message tells the user to restart playback so that the new
    /// master data is picked up.
    /// </summary>
    int onFinishMstUpdate(bool registered) {
        msg = "マスタデータを更新しました。再生し直すと反映されます。";
        return 0;
    }

    /// <summary>
    /// Shows the requested id in the label at once. The callback then reports the id taken from the
    /// response.
    /// </summary>
    void GetNewChara(int charaId) {
        msg = "キャラ取得中... ID=" + charaId;
        KotodamaHttpAccessor.start_GetNewChara(charaId, onFinishGetNewChara);
    }
    int onFinishGetNewChara(HttpRecvData_start_GetNewChara recvData) {
        // Uses recvData.charaId from the server rather than the charaId argument.
        msg = "キャラを取得しました。 ID=" + recvData.charaId;
        return 0;
    }

    #region 全PHP
    #region account
    /// <summary>
    /// Sends the raw first field as the only string argument. No parsing is done, so an empty
    /// string is sent unchanged.
    /// </summary>
    void account_Regist() {
        KotodamaHttpAccessor.account_Regist(txt, OnFinishaccount_Regist);
    }
    /// <summary>
    /// Logs the response, then dumps the cached user data so the log shows the state after
    /// registration.
    /// </summary>
    int OnFinishaccount_Regist(HttpRecvData_account_Regist recvData) {
        Debug.Log(JsonMapper.ToJson(recvData));

        Debug.Log("********** AFTER **********");
        putUser();
        return 0;
    }

    /// <summary>
    /// Both fields are sent as raw strings, first txt and then txt2.
    /// </summary>
    void account_Restore() {
        KotodamaHttpAccessor.account_Restore(txt, txt2, OnFinishaccount_Restore);
    }
    int OnFinishaccount_Restore(HttpRecvData_account_Restore recvData) {
        Debug.Log(JsonMapper.ToJson(recvData));

        Debug.Log("********** AFTER **********");
        putUser();
        return 0;
    }
    #endregion
    #region audition
    /// <summary>
    /// Takes no input. The callback logs the response followed by a user dump.
    /// </summary>
    void audition_AssistUserList() {
        KotodamaHttpAccessor.audition_AssistUserList(OnFinishaudition_AssistUserList);
    }
    int OnFinishaudition_AssistUserList(HttpRecvData_audition_AssistUserList recvData) {
        Debug.Log(JsonMapper.ToJson(recvData));

        Debug.Log("********** AFTER **********");
        putUser();
        return 0;
    }

    /// <summary>
    /// Only the first comma-separated value is used; for example, "12,3" sends 12. The second
    /// argument is fixed at 1.
    /// </summary>
    void audition_start() {
        string[] test_array = txt.Split(',');

        KotodamaHttpAccessor.audition_Start(int.Parse(test_array[0]), 1, OnFinishaudition_start);
    }
    int OnFinishaudition_start(HttpRecvData_audition_Start recvData) {
        Debug.Log("********** AFTER **********");
        Debug.Log(JsonMapper.ToJson(recvData));

        putUser();
        return 0;
    }

    /// <summary>
    /// Dumps the user before the request, and the callback dumps it again after. The BEFORE and
    /// AFTER markers bracket the change in the log.
    /// </summary>
    void audition_end() {
        Debug.Log("********** BEFORE **********");
        putUser();

        string[] test_array = txt.Split(',');

        // Expects at least ten comma-separated integers in the first text field; index 9 is cast
        // to BattleResult, and indices 10 and up are ignored. Fewer values throw
        // IndexOutOfRangeException and no request is sent.
        KotodamaHttpAccessor.audition_End(int.Parse(test_array[0]), "sample", int.Parse(test_array[1]), int.Parse(test_array[2]), int.Parse(test_array[3]), int.Parse(test_array[4]), int.Parse(test_array[5]), int.Parse(test_array[6]), int.Parse(test_array[7]), int.Parse(test_array[8]), (KotodamaSetting.BattleResult)int.Parse(test_array[9]), OnFinishaudition_end);
    }
    /// <summary>
    /// Logs the response JSON before the AFTER marker and the user dump.
    /// </summary>
    int OnFinishaudition_end(HttpRecvData_audition_End recvData) {
        Debug.Log(JsonMapper.ToJson(recvData));

        Debug.Log("********** AFTER **********");
        putUser();
        return 0;
    }

    /// <summary>
    /// The whole first field must be one integer. Comma lists are not split here.
    /// </summary>
    void audition_Cancel() {
        KotodamaHttpAccessor.audition_Cancel(int.Parse(txt), OnFinishaudition_cancel);
    }
    /// <summary>
    /// Does not log the response body, only the marker and the user dump.
    /// </summary>
    int OnFinishaudition_cancel(HttpRecvData_audition_Cancel recvData) {
        Debug.Log("********** AFTER **********");
        putUser();
        return 0;
    }
    #endregion
    #region chara
    void chara_AllotStatus() {
        // All eight arguments are fixed literals. The text fields have no effect on this request.
        KotodamaHttpAccessor.chara_AllotStatus(4, 5, 6, 7, 8, 9, 10, 11, OnFinishchara_AllotStatus);
    }
    int OnFinishchara_AllotStatus(HttpRecvData_chara_AllotStatus recvData) {
        putUser();
        return 0;
    }

    void chara_PresentToChara() {

        // The first field is parsed as a single integer argument.
        KotodamaHttpAccessor.chara_PresentToChara(int.Parse(txt), OnFinishchara_PresentToChara);
    }
    int OnFinishchara_PresentToChara(HttpRecvData_chara_PresentToChara recvData) {
        putUser();
        return 0;
    }

    void chara_StaminaRecover() {

        // The whole first field must parse as one int, or the request is not sent.
        KotodamaHttpAccessor.chara_StaminaRecover(int.Parse(txt), OnFinishchara_StaminaRecover);
    }
    int OnFinishchara_StaminaRecover(HttpRecvData_chara_StaminaRecover recvData) {
        putUser();
        return 0;
    }
    #endregion
    #region dress
    void dress_ChangeDress() {

        // Sends fixed arguments: 0, a null reference and 3.
        KotodamaHttpAccessor.dress_ChangeDress(0, null, 3, OnFinishdress_ChangeDress);
    }
    int OnFinishdress_ChangeDress(HttpRecvData_dress_ChangeDress recvData) {
        putUser();
        return 0;
    }

    void dress_DeleteAbility() {

        // Both ids are fixed literals, so editing the text fields does not change this request.
        KotodamaHttpAccessor.dress_DeleteAbility(120010011, 132020106, OnFinishdress_DeleteAbility);
    }
    int OnFinishdress_DeleteAbility(HttpRecvData_dress_DeleteAbility recvData) {
        putUser();
        return 0;
    }

    void dress_SetAbility() {
        // Sends a list holding one fixed ability id for the same fixed dress id used by
        // dress_DeleteAbility.
        List<int> abilityList = new List<int>(){ 102060241};

        KotodamaHttpAccessor.dress_SetAbility(120010011, abilityList, OnFinishdress_SetAbility);
    }
    int OnFinishdress_SetAbility(HttpRecvData_dress_SetAbility recvData) {
        // Logs only the abilityRank field of the response, not the whole object.
        Debug.Log(recvData.abilityRank);
        putUser();
        return 0;
    }
    #endregion
    #region friend
    /// <summary>
    /// The friend requests log only the response. None of their callbacks dump user data.
    /// </summary>
    void friend_List() {
        KotodamaHttpAccessor.friend_List(OnFinishfriend_List);
    }
    int OnFinishfriend_List(HttpRecvData_friend_List recvData) {
        Debug.Log(JsonMapper.ToJson(recvData));
        return 0;
    }

    void friend_OfferList() {
        KotodamaHttpAccessor.friend_OfferList(OnFinishfriend_OfferList);
    }
    int OnFinishfriend_OfferList(HttpRecvData_friend_OfferList recvData) {
        Debug.Log(JsonMapper.ToJson(recvData));
        return 0;
    }

    void friend_OfferedList() {
        KotodamaHttpAccessor.friend_OfferedList(OnFinishfriend_OfferedList);
    }
    int OnFinishfriend_OfferedList(HttpRecvData_friend_OfferedList recvData) {
        Debug.Log(JsonMapper.ToJson(recvData));
        return 0;
    }

    void friend_Search() {
        // The first field is sent unparsed as the search string.
        KotodamaHttpAccessor.friend_Search(txt, OnFinishfriend_Search);
    }
    int OnFinishfriend_Search(HttpRecvData_friend_Search recvData) {
        Debug.Log(JsonMapper.ToJson(recvData));
        return 0;
    }

    void friend_Offer() {
        // The first field must be a single integer.
        KotodamaHttpAccessor.friend_Offer(int.Parse(txt), OnFinishfriend_Offer);
    }
    int OnFinishfriend_Offer(HttpRecvData_friend_Offer recvData) {
        Debug.Log(JsonMapper.ToJson(recvData));
        return 0;
    }

    void friend_OfferCancel() {
        KotodamaHttpAccessor.friend_OfferCancel(int.Parse(txt), OnFinishfriend_OfferCancel);
    }
    int OnFinishfriend_OfferCancel(HttpRecvData_friend_OfferCancel recvData) {
        Debug.Log(JsonMapper.ToJson(recvData));
        return 0;
    }

    void friend_Agree() {
        // Only the exact text "1" gives true. Anything else, including "true", " 1" or an empty
        // field, sends false.
        KotodamaHttpAccessor.friend_Agree(int.Parse(txt), txt2 == "1" ? true : false, OnFinishfriend_Agree);
    }
    int OnFinishfriend_Agree(HttpRecvData_friend_Agree recvData) {
        Debug.Log(JsonMapper.ToJson(recvData));
        return 0;
    }

    void friend_Break() {
        // Uses the same single-integer parsing as the other friend actions.
        KotodamaHttpAccessor.friend_Break(int.Parse(txt), OnFinishfriend_Break);
    }
    int OnFinishfriend_Break(HttpRecvData_friend_Break recvData) {
        Debug.Log(JsonMapper.ToJson(recvData));
        return 0;
    }
    #endregion
    #region manager
    void manager_Edit() {
        // Both fields are sent as raw strings, with txt first and txt2 second.
        KotodamaHttpAccessor.manager_Edit(txt, txt2, OnFinishmanager_Edit);
    }
    int OnFinishmanager_Edit(HttpRecvData_manager_Edit recvData) {
        Debug.Log(JsonMapper.ToJson(recvData));
        putUser();
        return 0;
    }
    #endregion
    #region report
    void report_List() {
        Debug.Log("********** BEFORE **********");
        putUser();

        // The cast to u_Prize.Cate does not check the value, so any integer typed into the first
        // field is passed through.
        KotodamaHttpAccessor.report_List((u_Prize.Cate)int.Parse(txt), OnFinishreport_List);
    }
    int OnFinishreport_List(HttpRecvData_report_List recvData) {
        Debug.Log("********** AFTER **********");
        Debug.Log(JsonMapper.ToJson(recvData));

        putUser();
        return 0;
    }

    void report_Receive() {
        Debug.Log("********** BEFORE **********");
        putUser();

        // Splits on commas and parses each piece; for example, "3,5,8" gives [3,5,8]. An empty
        // field, or a trailing comma, leaves an empty piece that int.Parse rejects, so nothing is
        // sent.
        string[] test_array = txt.Split(',');
        List<int> list = new List<int>();
        foreach (string t in test_array) {
            list.Add(int.Parse(t));
        }

        // The category is fixed to Report whatever the fields hold.
        KotodamaHttpAccessor.report_Receive(u_Prize.Cate.Report, list, OnFinishreport_Receive);
    }
    int OnFinishreport_Receive(HttpRecvData_report_Receive recvData) {
        Debug.Log("********** AFTER **********");
        Debug.Log(JsonMapper.ToJson(recvData));

        putUser();
        return 0;
    }

    void report_Delete() {
        Debug.Log("********** BEFORE **********");
        putUser();

        // Takes no input from the fields and always uses the Report category.
        KotodamaHttpAccessor.report_Delete(u_Prize.Cate.Report, OnFinishreport_Delete);
    }
    int OnFinishreport_Delete(HttpRecvData_report_Delete recvData) {
        Debug.Log("********** AFTER **********");
        Debug.Log(JsonMapper.ToJson(recvData));

        putUser();
        return 0;
    }
    #endregion
    #region lesson
    void lesson_attend() {
        Debug.Log("********** BEFORE **********");
        putUser();

        // All three fields must hold integers. A failure in any one of them stops the request.
        KotodamaHttpAccessor.lesson_Attend(int.Parse(txt), int.Parse(txt2), int.Parse(txt3), OnFinishlesson_attend);
    }
    int OnFinishlesson_attend(HttpRecvData_lesson_Attend recvData) {
        Debug.Log(JsonMapper.ToJson(recvData));

        Debug.Log("********** AFTER **********");
        putUser();
        return 0;
    }
    #endregion
    #region serial
    void serial_Use() {
        Debug.Log("********** BEFORE **********");
        putUser();

        // The serial code is sent exactly as typed.
        KotodamaHttpAccessor.serial_Use(txt, OnFinishserial_Use);
    }
    int OnFinishserial_Use(HttpRecvData_serial_Use recvData) {
        Debug.Log(JsonMapper.ToJson(recvData));

        Debug.Log("********** AFTER **********");
        putUser();
        return 0;
    }
    #endregion
    #region serif
    void serif_deck() {

        // Maps a key to a list of ids. Key 1 gets an empty list, and keys 2 and 5 get fixed id
        // lists. Dictionary.Add throws on a repeated key, so each key may be added only once.
        Dictionary<int, List<int>> dict = new Dictionary<int, List<int>>();

        dict.Add(1, new List<int>());
        dict.Add(2, new List<int>(){ 201020011, 201020012, 201020013, 201030011});
        dict.Add(5, new List<int>(){ 201010011, 201010012, 201010013});

        KotodamaHttpAccessor.serif_DeckMulti(dict, OnFinishserif_deck);
    }
    int OnFinishserif_deck(HttpRecvData_serif_Deck recvData) {
        putUser();
        return 0;
    }

    void serif_dispose() {
        Debug.Log("********** BEFORE **********");
        putUser();

        // Uses the same comma parsing as report_Receive, with the dispose type fixed to Crystal.
        string[] test_array = txt.Split(',');
        List<int> list = new List<int>();
        foreach (string tmp in test_array) {
            list.Add(int.Parse(tmp));
        }

        KotodamaHttpAccessor.serif_Dispose(list, u_Serif.DisposeType.Crystal, OnFinishserif_dispose);
    }
    int OnFinishserif_dispose(HttpRecvData_serif_Dispose recvData) {
        Debug.Log("********** AFTER **********");
        putUser();
        return 0;
    }
    #endregion
    #region shop
    void shop_buy() {

        // The first field is parsed as a single integer id.
        KotodamaHttpAccessor.shop_Buy(int.Parse(txt), OnFinishshop_buy);
    }
    int OnFinishshop_buy(HttpRecvData_shop_Buy recvData) {
        putUser();
        return 0;
    }
    #endregion
    #region start
    void start_Invite() {


        // The first field is sent as a raw string.
        KotodamaHttpAccessor.start_Invite(txt, OnFinishstart_Invite);
    }
    int OnFinishstart_Invite(HttpRecvData_start_Invite recvData) {
        putUser();
        return 0;
    }
    #endregion
    #region story
    void shop_Look() {

        // Every comma-separated piece must be an integer. For example, "4,9" sends [4,9].
        string[] test_array = txt.Split(',');
        List<int> list = new List<int>();
        foreach (string tmp in test_array) {
            list.Add(int.Parse(tmp));
        }

        KotodamaHttpAccessor.shop_Look(list, OnFinishshop_Look);
    }
    int OnFinishshop_Look(HttpRecvData_shop_Look recvData) {
        putUser();
        return 0;
    }

    void story_clear() {

        // For example, txt "3" and txt2 "7" send storyNo 3, playType 0 and the id list [0,7].
        int storyNo = int.Parse(txt);
        int playType = 0;

        List<int> idList = new List<int>();
        // The list always has two entries: a fixed 0 followed by the value from the second field.
        idList.Add(0);
        idList.Add(int.Parse(txt2));


        KotodamaHttpAccessor.story_Clear(storyNo, playType, idList, OnFinishstory_Clear);
    }
    int OnFinishstory_Clear(HttpRecvData_story_Clear recvData) {
        Debug.Log(JsonMapper.ToJson(recvData));

        putUser();
        return 0;
    }

    void story_clearedList() {
        KotodamaHttpAccessor.story_ClearedList(OnFinishstory_ClearedList);
    }
    int OnFinishstory_ClearedList(HttpRecvData_story_ClearedList recvData) {
        Debug.Log(JsonMapper.ToJson(recvData));
        return 0;
    }
    #endregion
    #region work
    void work_start() {

        // Each work request below parses the first field as its integer id.
        KotodamaHttpAccessor.work_Start(int.Parse(txt), OnFinishwork_Start);
    }
    int OnFinishwork_Start(HttpRecvData_work_Start recvData) {
        putUser();
        return 0;
    }

    void work_end() {

        KotodamaHttpAccessor.work_End(int.Parse(txt), OnFinishwork_End);
    }
    int OnFinishwork_End(HttpRecvData_work_End recvData) {
        Debug.Log(JsonMapper.ToJson(recvData));

        Debug.Log("********** AFTER **********");
        putUser();
        return 0;
    }

    void work_cancel() {

        KotodamaHttpAccessor.work_Cancel(int.Parse(txt), OnFinishwork_Cancel);
    }
    int OnFinishwork_Cancel(HttpRecvData_work_Cancel recvData) {
        putUser();
        return 0;
    }

    void work_TimeShortening() {

        KotodamaHttpAccessor.work_TimeShortening(int.Parse(txt), OnFinishwork_TimeShortening);
    }
    int OnFinishwork_TimeShortening(HttpRecvData_work_TimeShortening recvData) {
        putUser();
        return 0;
    }

    void work_UpScheduleLimit() {

        // Takes no input and only dumps the user afterwards.
        KotodamaHttpAccessor.work_UpScheduleLimit(OnFinishwork_UpScheduleLimit);
    }
    int OnFinishwork_UpScheduleLimit(HttpRecvData_work_UpScheduleLimit recvData) {
        putUser();
        return 0;
    }

    void work_StartMiniGame() {

        // Two integer arguments, taken from the first and second fields.
        KotodamaHttpAccessor.work_StartMiniGame(int.Parse(txt), int.Parse(txt2), OnFinishwork_StartMiniGame);
    }
    int OnFinishwork_StartMiniGame(HttpRecvData_work_StartMiniGame recvData) {
        putUser();
        Debug.Log(JsonMapper.ToJson(recvData));
        return 0;
    }

    void work_EndMiniGame() {

        // The third field is cast to the Result enum without a range check.
        KotodamaHttpAccessor.work_EndMiniGame(int.Parse(txt), int.Parse(txt2), (HttpSendData_work_EndMiniGame.Result)int.Parse(txt3), OnFinishwork_EndMiniGame);
    }
    int OnFinishwork_EndMiniGame(HttpRecvData_work_EndMiniGame recvData) {
        putUser();
        Debug.Log(JsonMapper.ToJson(recvData));
        return 0;
    }
    #endregion
    #region data
    void data_GetEnemyData() {

        // The first field is parsed as the enemy id to fetch.
        KotodamaHttpAccessor.data_GetEnemyData(int.Parse(txt), OnFinishdata_GetEnemyData);
    }
    int OnFinishdata_GetEnemyData(HttpRecvData_data_GetEnemyData recvData) {
        // Dumps the cached enemy data instead of the user's.
        putEnemy();
        return 0;
    }

    void data_SendTutorialProgress() {

        // The update call takes no progress argument, so the value is stored first and the request
        // is issued after it.
        KotodamaHttpAccessor.setTutoProgress(int.Parse(txt));
        KotodamaHttpAccessor.data_UpdateTutoProgress(OnFinishddata_SendTutorialProgress);
    }
    /// <summary>
    /// Does nothing with the response.
    /// </summary>
    int OnFinishddata_SendTutorialProgress(HttpRecvData_data_UpdateTutoProgress recvData) {
        return 0;
    }
    #endregion
    #region league
    void league_BattleStart() {

        // Two integer arguments, from the first and second fields.
        KotodamaHttpAccessor.league_BattleStart(int.Parse(txt), int.Parse(txt2), OnFinishleague_BattleStart);
    }
    int OnFinishleague_BattleStart(HttpRecvData_league_BattleStart recvData) {
        Debug.Log(JsonMapper.ToJson(recvData));
        putUser();
        return 0;
    }

    void league_BattleEnd() {

        // The third field becomes a BattleResult by an unchecked enum cast.
        KotodamaHttpAccessor.league_BattleEnd(int.Parse(txt), int.Parse(txt2), (KotodamaSetting.BattleResult)int.Parse(txt3), OnFinishleague_BattleEnd);
    }
    int OnFinishleague_BattleEnd(HttpRecvData_league_BattleEnd recvData) {
        Debug.Log(JsonMapper.ToJson(recvData));
        putUser();
        return 0;
    }

    void league_EnemyList() {
        KotodamaHttpAccessor.league_EnemyList(OnFinishleague_EnemyList);
    }
    int OnFinishleague_EnemyList(HttpRecvData_league_EnemyList recvData) {
        Debug.Log(JsonMapper.ToJson(recvData));
        // After the response, also logs the league enemy list held in the data manager.
        Debug.Log(JsonMapper.ToJson(KotodamaDataManager.getUser<u_LeagueEnemyMinUserDataSet>()));
        return 0;
    }
    void league_Ranking() {

        // Each flag is true only when its field is exactly "1".
        LeagueHttpAccessor.league_Ranking(txt == "1" ? true : false, txt2 == "1" ? true : false, OnFinishleague_Ranking);
    }
    int OnFinishleague_Ranking(HttpRecvData_league_Ranking recvData) {
        Debug.Log(JsonMapper.ToJson(recvData));
        return 0;
    }

    void league_Top() {
        LeagueHttpAccessor.league_Top(OnFinishleague_Top);
    }
    int OnFinishleague_Top(HttpRecvData_league_Top recvData) {
        // Logs only the cached ranking from the data manager, not the response object.
        Debug.Log(JsonMapper.ToJson(KotodamaDataManager.getUser<u_LeagueMyRanking>()));
        return 0;
    }
    #endregion
    #region purchase
    void purchase_AgeSelect() {
        // Any integer is accepted, because the enum cast does not validate the value.
        u_User.Age age = (u_User.Age)int.Parse(txt);

        KotodamaHttpAccessor.purchase_AgeSelect(age, OnFinishpurchase_AgeSelect);
    }
    int OnFinishpurchase_AgeSelect(HttpRecvData_purchase_AgeSelect recvData) {
        Debug.Log(JsonMapper.ToJson(recvData));

        Debug.Log("********** AFTER **********");
        putUser();
        return 0;
    }
    #endregion
    #region home
    void home_Regular() {

        // Takes no input. The request goes through HomeHttpAccessor rather than
        // KotodamaHttpAccessor.
        HomeHttpAccessor.home_Regular(OnFinishhome_Regular);
    }
    int OnFinishhome_Regular(HttpRecvData_home_Regular recvData) {
        Debug.Log(JsonMapper.ToJson(recvData));

        Debug.Log("********** AFTER **********");
        putUser();
        return 0;
    }
    #endregion
    #region test
    /// <summary>
    /// Sets nowTime to a fixed value and logs it as a formatted date. It then asks for an update
    /// and logs again in the callback, so the two log lines compare the fixed value with the
    /// refreshed one.
    /// </summary>
    void test() {
        KotodamaDataManager.nowTime = 1234567890;
        Debug.Log(CommonUtil.ut2dt(KotodamaDataManager.nowTime).ToString("yyyy-MM-dd HH:mm:ss"));
        KotodamaDataManager.updateNowTime(onFinishUpdateNowTime);

    }
    /// <summary>
    /// Uses the same format string as test, so the two log lines line up.
    /// </summary>
    void onFinishUpdateNowTime()
    {
        Debug.Log(CommonUtil.ut2dt(KotodamaDataManager.nowTime).ToString("yyyy-MM-dd HH:mm:ss"));
    }
    #endregion
    #endregion

    /// <summary>
    /// Runs the full first-access call and dumps its results through OnFinishFirstAccess.
    /// </summary>
    void FirstAccess() {
        KotodamaVersionUp.FirstAccess(OnFinishFirstAccess);
    }
    /// <summary>
    /// Master data is always dumped, but the user data only when registered is true.
    /// </summary>
    int OnFinishFirstAccess(bool registered) {
        putMst();
        if (registered)
            putUser();
        return 0;
    }

    /// <summary>
    /// Writes one line per master type, each holding the JSON of that type's data. All lines go
    /// into one log entry, emitted by the final put.
    /// </summary>
    void putMst() {
        logMsg = "*****マスタデータ*****\n";
        putm<m_AbVer>();
        putm<m_Audition>();
        putm<m_AuditionPrize>();
        putm<m_Bg>();
        putm<m_BrowserUrl>();
        putm<m_Chara>();
        putm<m_Cost>();
        putm<m_Deck>();
        putm<m_DetailAction>();
        putm<m_Dress>();
        putm<m_Effect>();
        putm<m_GeneralSetting>();
        putm<m_Gift>();
        putm<m_Hate>();
        putm<m_InfoListSetting>();
        putm<m_Item>();
        putm<m_Judge>();
        putm<m_League>();
        putm<m_LeagueEvent>();
        putm<m_LeaguePrize>();
        putm<m_LeagueRank>();
        putm<m_Lesson>();
        putm<m_LoginBonus>();
        putm<m_LoginBonusPrize>();
        putm<m_MiniGame>();
        putm<m_NpcList>();
        putm<m_Prize>();
        putm<m_PrizeSet>();
        putm<m_Reaction>();
        putm<m_ReactionSet>();
        putm<m_RerashipLv>();
        putm<m_RoomBg>();
        putm<m_SerialCate>();
        putm<m_Serif>();
        putm<m_SerifChara>();
        putm<m_SerifCrystalNum>();
        putm<m_SerifGrow>();
        putm<m_ShopCate>();
        putm<m_ShopLineup>();
        putm<m_ShopPriceReviDress>();
        putm<m_ShopPurchaseLineup>();
        putm<m_Skill>();
        putm<m_Story>();
        putm<m_Text>();
        putm<m_TutorialButtonControl>();
        putm<m_TutorialWindowControl>();
        putm<m_Work>();
        putm<m_WorkEvent>();
        putm<s_LeagueSwitch>();
        put();
    }
    /// <summary>
    /// Scalar balances come first through puti, then one JSON line per user data type.
    /// </summary>
    void putUser() {
        logMsg = "*****ユーザデータ*****\n";
        puti("coin", KotodamaDataManager.coin);
        puti("money", KotodamaDataManager.money);
        puti("crystal", KotodamaDataManager.crystal);
        puti("stamina", KotodamaDataManager.stamina);
        puti("bp", KotodamaDataManager.bp);
        puti("pvpBp", KotodamaDataManager.pvpBp);
        puti("leagueDaySwitchNo", KotodamaDataManager.leagueDaySwitchNo);
        puti("leagueWeekSwitchNo", KotodamaDataManager.leagueWeekSwitchNo);
        putu<u_User>();
        putu<u_Chara>();
        putu<u_Ability>();
        putu<u_Account>();
        putu<u_AssistMinUserDataSet>();
        putu<u_Audition>();
        putu<u_AuditionStat>();
        putu<u_ConditionFlag>();
        putu<u_Coordi>();
        putu<u_Deck>();
        putu<u_Dress>();
        putu<u_Friend>();
        putu<u_HomeParameter>();
        putu<u_Invite>();
        putu<u_Item>();
        putu<u_League>();
        putu<u_Lesson>();
        putu<u_LoginBonus>();
        putu<u_Point>();
        putu<u_Prize>();
        putu<u_SerialCode>();
        putu<u_Serif>();
        putu<u_Shop>();
        putu<u_ShopBuyNum>();
        putu<u_Story>();
        putu<u_Work>();
        putu<u_WorkState>();
        putu<u_LeagueEnemyMinUserDataSet>();
        putu<s_LeagueSwitch>();
        put();
    }
    /// <summary>
    /// Dumps the cached enemy data with the same format as putUser. The FriendState line uses
    /// element 0, so an empty list throws before put runs and the log entry is not written.
    /// </summary>
    void putEnemy() {
        logMsg = "*****敵ユーザデータ*****\n";
        pute<u_User>();
        pute<u_Chara>();
        pute<u_AuditionStat>();
        pute<u_Ability>();
        pute<u_Coordi>();
        pute<u_Deck>();
        pute<u_Dress>();
        pute<u_Friend>();
        pute<u_Serif>();
        UserDataSet.FriendState state = KotodamaDataManager.getEnemy<UserDataSet.FriendState>()[0];
        // Appends the enum name of the first FriendState in the same "Type=value" shape as the
        // other lines.
        logMsg += typeof(UserDataSet.FriendState).Name + "=" + state.ToString() + "\n";
        put();
    }
    /// <summary>
    /// Appends a line such as "coin=120".
    /// </summary>
    void puti(string name, int i) {
        logMsg += name + "=" + i + "\n";
    }
    /// <summary>
    /// Appends the type name and the JSON of the cached list, such as "u_Chara=[...]".
    /// </summary>
    void putu<T>() where T : new() {
        List<T> list = KotodamaDataManager.getUser<T>();
        logMsg += typeof(T).Name + "=" + JsonMapper.ToJson(list) + "\n";
    }
    /// <summary>
    /// Same format as putu, but reads the enemy cache.
    /// </summary>
    void pute<T>() where T : new() {
        List<T> list = KotodamaDataManager.getEnemy<T>();
        logMsg += typeof(T).Name + "=" + JsonMapper.ToJson(list) + "\n";
    }
    /// <summary>
    /// Same format, but serializes whatever getMst returns for the type.
    /// </summary>
    void putm<T>() where T : new() {
        logMsg += typeof(T).Name + "=" + JsonMapper.ToJson(KotodamaDataManager.getMst<T>()) + "\n";
    }
    /// <summary>
    /// Logs the whole block as one Debug.Log entry, then clears the buffer for the next dump.
    /// </summary>
    void put() {
        Debug.Log(logMsg);
        logMsg = string.Empty;
    }
    #endregion
}
