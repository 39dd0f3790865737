/*
 * Gives each server API its own typed helper. The helper fills a send-data object and passes it to
 * Post, which forwards it to the KotodamaHttpServer singleton. On a Success code, Post first runs
 * the helper's own local cache update, then stores the response through KotodamaDataManager, then
 * settles the pending tutorial progress. onFinish runs afterwards whatever the result code is. The
 * only state shared between calls is sendProg, which a caller sets with setTutoProgress before the
 * request that should carry it.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// サーバAPI呼び出し。成功時は受信データをコールバック前に KotodamaDataManager へ保存する
/// </summary>
public static class KotodamaHttpAccessor
{
	// 次の通信で送るチュートリアル進行 (0:なし)
	private static int sendProg;

	/// <summary>チュートリアル進行を次の通信に載せる</summary>
	public static void setTutoProgress(int prog)
	{
		// The value stays pending until a request that carried it succeeds. Setting it again
		// before then replaces what the next Post sends.
		sendProg = prog;
	}

	/// <summary>
	/// 送信。成功時は onSuccess、受信データの保存、載せたチュートリアル進行の u_user 反映の後に onFinish
	/// </summary>
	public static void Post<T>(HttpSendDataBase data, Func<T, int> onFinish, Action<T> onSuccess = null) where T : HttpRecvDataBase, new()
	{
		// Captured at call time so the success handler can tell whether setTutoProgress was called
		// again while this request was in flight.
		int prog = sendProg;
		// Every request carries this field, with 0 when nothing is pending.
		data.tutoProgress = prog;
		SingletonMonoBehaviour<KotodamaHttpServer>.instance.PostWWWText<T>(data, recv => {
			if (recv.r == HttpRecvDataBase.RCode.Success) {
				// Runs before SetRecvData, so a handler that clears or trims cached tables (as
				// data_GetMstData and dress_SetAbility do) acts on the old cache, and the received
				// data is stored after it.
				if (onSuccess != null) onSuccess(recv);
				KotodamaDataManager.SetRecvData(recv);
				// 0 means no progress was attached, so neither sendProg nor the cached user is
				// touched.
				if (prog != 0) {
					// Clears the pending value only if it is still the one this request sent. For
					// example, send 5, then call setTutoProgress(6) before the reply, and 6 stays
					// queued for the next call.
					if (sendProg == prog) sendProg = 0;
					// Runs after SetRecvData, so the sent progress overrides any tutoProgress that
					// SetRecvData has just stored in the cached user.
					if (KotodamaDataManager.u_user != null) KotodamaDataManager.u_user.tutoProgress = prog;
				}
			}
			// Called for every result code, including errors. The int it returns is handed back to
			// PostWWWText as the callback's result.
			return onFinish(recv);
		});
	}

	// ユーザ登録・引継ぎ成功時: 以後の通信用にユーザID・鍵を保存
	private static void saveRegister(u_User u_user)
	{
		// Called only from the onSuccess of account_Restore and start_Regist, so the user is
		// written before the response reaches KotodamaDataManager.
		KotodamaFileManager.writeEncFile(u_user, "data", "registerdiddata");
	}

	#region account
	public static void account_Regist(string pw, Func<HttpRecvData_account_Regist, int> onFinish)
	{
		// No onSuccess here, so unlike account_Restore this does not write the register file.
		Post(new HttpSendData_account_Regist { pw = pw }, onFinish);
	}
	public static void account_Restore(string production_name, string pw, Func<HttpRecvData_account_Restore, int> onFinish)
	{
		// On success the restored user is written to the register file. A failed restore skips
		// saveRegister entirely.
		Post(new HttpSendData_account_Restore { productionName = production_name, pw = pw }, onFinish, r => saveRegister(r.u_user));
	}
	#endregion

	#region audition
	public static void audition_AssistUserList(Func<HttpRecvData_audition_AssistUserList, int> onFinish)
	{
		Post(new HttpSendData_audition_AssistUserList(), onFinish);
	}
	public static void audition_Start(int audition_id, int deck_no, Func<HttpRecvData_audition_Start, int> onFinish)
	{
		// Only the ids are sent; any local change comes from SetRecvData storing the response.
		Post(new HttpSendData_audition_Start { auditionId = audition_id, deckNo = deck_no }, onFinish);
	}
	public static void audition_Cancel(int audition_id, Func<HttpRecvData_audition_Cancel, int> onFinish)
	{
		Post(new HttpSendData_audition_Cancel { auditionId = audition_id }, onFinish);
	}
	public static void audition_End(int audition_id, string battle_log, int total_score, int max_card_score, int max_chain, int is_finish_play,
		int judge_clear_num, int friend_user_id, int friend_card_id, int total_life_damage, KotodamaSetting.BattleResult result, Func<HttpRecvData_audition_End, int> onFinish)
	{
		// Every battle value is copied straight into the send data; nothing is derived or checked
		// here.
		Post(new HttpSendData_audition_End {
			auditionId = audition_id, battleLog = battle_log, totalScore = total_score, maxCardScore = max_card_score, maxChain = max_chain,
			isFinishPlay = is_finish_play, judgeClearNum = judge_clear_num, friendUserId = friend_user_id, friendCardId = friend_card_id,
			totalLifeDamage = total_life_damage, result = result }, onFinish);
	}
	#endregion

	#region chara
	public static void chara_AllotStatus(int happy, int angry, int sorry, int funny, int love, int hate, int desire, int brave, Func<HttpRecvData_chara_AllotStatus, int> onFinish)
	{
		// The eight values are sent as given, so the caller works out the allotment.
		Post(new HttpSendData_chara_AllotStatus { happy = happy, angry = angry, sorry = sorry, funny = funny, love = love, hate = hate, desire = desire, brave = brave }, onFinish);
	}
	public static void chara_PresentToChara(int item_id, Func<HttpRecvData_chara_PresentToChara, int> onFinish)
	{
		Post(new HttpSendData_chara_PresentToChara { itemId = item_id }, onFinish);
	}
	public static void chara_StaminaRecover(int item_id, Func<HttpRecvData_chara_StaminaRecover, int> onFinish)
	{
		Post(new HttpSendData_chara_StaminaRecover { itemId = item_id }, onFinish);
	}
	#endregion

	#region data
	public static void data_GetMstData(Func<HttpRecvData_data_GetMstData, int> onFinish)
	{
		// Clears the cached master data in onSuccess, so the clear happens before SetRecvData
		// stores the new tables, not after.
		Post(new HttpSendData_data_GetMstData(), onFinish, r => KotodamaDataManager.ClearMst());
	}
	public static void data_GetUserData(Func<HttpRecvData_data_GetUserData, int> onFinish)
	{
		// Same order as data_GetMstData: the user cache is cleared, then the received user data is
		// stored.
		Post(new HttpSendData_data_GetUserData(), onFinish, r => KotodamaDataManager.ClearUser());
	}
	public static void data_GetEnemyData(int user_id, Func<HttpRecvData_data_GetEnemyData, int> onFinish)
	{
		// The enemy's data goes to SetEnemyData rather than the player's cache, and SetRecvData
		// still runs on the whole response afterwards.
		Post(new HttpSendData_data_GetEnemyData { userId = user_id }, onFinish, r => KotodamaDataManager.SetEnemyData(r.userDataSet));
	}
	public static void data_UpdateTutoProgress(Func<HttpRecvData_data_UpdateTutoProgress, int> onFinish)
	{
		// The send data has no fields of its own. The progress travels in tutoProgress, which Post
		// fills from sendProg, so call setTutoProgress first or 0 is sent.
		Post(new HttpSendData_data_UpdateTutoProgress(), onFinish);
	}
	#endregion

	#region debug
	public static void debug_DebugProcess(int ope, Func<HttpRecvData_debug_DebugProcess, int> onFinish)
	{
		Post(new HttpSendData_debug_DebugProcess { ope = ope }, onFinish);
	}
	#endregion

	#region dress
	public static void dress_ChangeDress(int no, List<int> dress_id_arr, int def_no, Func<HttpRecvData_dress_ChangeDress, int> onFinish)
	{
		Post(new HttpSendData_dress_ChangeDress { no = no, dressIdArr = dress_id_arr, defNo = def_no }, onFinish);
	}
	// 素材のカードは無くなる
	public static void dress_SetAbility(int dress_id, List<int> serif_id_arr, Func<HttpRecvData_dress_SetAbility, int> onFinish)
	{
		// On success, every card whose id the caller sent is removed from the cached u_Serif list.
		// This uses the caller's list, not the response.
		Post(new HttpSendData_dress_SetAbility { dressId = dress_id, serifIdArr = serif_id_arr }, onFinish,
			r => KotodamaDataManager.getUser<u_Serif>().RemoveAll(p => serif_id_arr.Contains(p.serifId)));
	}
	public static void dress_DeleteAbility(int dress_id, int ability_id, Func<HttpRecvData_dress_DeleteAbility, int> onFinish)
	{
		Post(new HttpSendData_dress_DeleteAbility { dressId = dress_id, abilityId = ability_id }, onFinish);
	}
	#endregion

	#region friend
	public static void friend_List(Func<HttpRecvData_friend_List, int> onFinish)
	{
		Post(new HttpSendData_friend_List(), onFinish);
	}
	public static void friend_OfferList(Func<HttpRecvData_friend_OfferList, int> onFinish)
	{
		Post(new HttpSendData_friend_OfferList(), onFinish);
	}
	public static void friend_OfferedList(Func<HttpRecvData_friend_OfferedList, int> onFinish)
	{
		Post(new HttpSendData_friend_OfferedList(), onFinish);
	}
	public static void friend_Search(string production_name, Func<HttpRecvData_friend_Search, int> onFinish)
	{
		Post(new HttpSendData_friend_Search { productionName = production_name }, onFinish);
	}
	public static void friend_Offer(int user_id, Func<HttpRecvData_friend_Offer, int> onFinish)
	{
		Post(new HttpSendData_friend_Offer { userId = user_id }, onFinish);
	}
	public static void friend_OfferCancel(int user_id, Func<HttpRecvData_friend_OfferCancel, int> onFinish)
	{
		Post(new HttpSendData_friend_OfferCancel { userId = user_id }, onFinish);
	}
	public static void friend_Agree(int user_id, bool agree, Func<HttpRecvData_friend_Agree, int> onFinish)
	{
		// Both accepting and refusing go through this one request, chosen by agree.
		Post(new HttpSendData_friend_Agree { userId = user_id, agree = agree }, onFinish);
	}
	public static void friend_Break(int user_id, Func<HttpRecvData_friend_Break, int> onFinish)
	{
		Post(new HttpSendData_friend_Break { userId = user_id }, onFinish);
	}
	#endregion

	#region league
	public static void league_EnemyList(Func<HttpRecvData_league_EnemyList, int> onFinish)
	{
		Post(new HttpSendData_league_EnemyList(), onFinish);
	}
	public static void league_BattleStart(int enemy_user_id, int enemy_chara_id, Func<HttpRecvData_league_BattleStart, int> onFinish)
	{
		Post(new HttpSendData_league_BattleStart { enemyUserId = enemy_user_id, enemyCharaId = enemy_chara_id }, onFinish);
	}
	public static void league_BattleEnd(int enemy_user_id, int enemy_chara_id, KotodamaSetting.BattleResult result, Func<HttpRecvData_league_BattleEnd, int> onFinish)
	{
		Post(new HttpSendData_league_BattleEnd { enemyUserId = enemy_user_id, enemyCharaId = enemy_chara_id, result = result }, onFinish);
	}
	public static void league_Ranking(bool for_event, Func<HttpRecvData_league_Ranking, int> onFinish)
	{
		Post(new HttpSendData_league_Ranking { forEvent = for_event }, onFinish);
	}
	public static void league_Top(Func<HttpRecvData_league_Top, int> onFinish)
	{
		Post(new HttpSendData_league_Top(), onFinish);
	}
	#endregion

	#region lesson
	public static void lesson_Attend(int lesson_id, int resource_type, int num, Func<HttpRecvData_lesson_Attend, int> onFinish)
	{
		Post(new HttpSendData_lesson_Attend { lessonId = lesson_id, resourceType = resource_type, num = num }, onFinish);
	}
	#endregion

	#region manager
	public static void manager_Edit(string name, string introduction, Func<HttpRecvData_manager_Edit, int> onFinish)
	{
		Post(new HttpSendData_manager_Edit { name = name, introduction = introduction }, onFinish);
	}
	#endregion

	#region purchase
	public static void purchase_AgeSelect(u_User.Age age, Func<HttpRecvData_purchase_AgeSelect, int> onFinish)
	{
		// Copies the age returned in the response, not the one sent, into the cached user before
		// the response is stored.
		Post(new HttpSendData_purchase_AgeSelect { age = age }, onFinish, r => KotodamaDataManager.u_user.age = r.age);
	}
	#endregion

	#region report
	public static void report_List(u_Prize.Cate cate, Func<HttpRecvData_report_List, int> onFinish)
	{
		// Cate is sent as its int value, as in the other report calls.
		Post(new HttpSendData_report_List { cate = (int)cate }, onFinish);
	}
	public static void report_Receive(u_Prize.Cate cate, List<int> u_prize_id_arr, Func<HttpRecvData_report_Receive, int> onFinish)
	{
		Post(new HttpSendData_report_Receive { cate = (int)cate, u_prizeIdArr = u_prize_id_arr }, onFinish);
	}
	public static void report_Delete(u_Prize.Cate cate, Func<HttpRecvData_report_Delete, int> onFinish)
	{
		Post(new HttpSendData_report_Delete { cate = (int)cate }, onFinish);
	}
	#endregion

	#region serial
	public static void serial_Use(string serial_code, Func<HttpRecvData_serial_Use, int> onFinish)
	{
		Post(new HttpSendData_serial_Use { serialCode = serial_code }, onFinish);
	}
	#endregion

	#region serif
	public static void serif_Deck(int deck_no, List<int> serif_id_list, Func<HttpRecvData_serif_Deck, int> onFinish)
	{
		// On success saveDeck rebuilds the cached deck rows from the response.
		Post(new HttpSendData_serif_Deck { deckNo = deck_no, serifIdList = serif_id_list }, onFinish, saveDeck);
	}

	/// <summary>複数デッキ (デッキ番号 -> カードID) をまとめて serif_Deck へ</summary>
	public static void serif_DeckMulti(Dictionary<int, List<int>> deck_dict, Func<HttpRecvData_serif_Deck, int> onFinish)
	{
		// Deck numbers are re-keyed as strings to fit serifIdListDict, and saveDeck turns them
		// back with int.Parse.
		Dictionary<string, List<int>> dict = new Dictionary<string, List<int>>();
		foreach (KeyValuePair<int, List<int>> d in deck_dict) {
			dict[d.Key.ToString()] = d.Value;
		}
		// deckNo and serifIdList are left unset, because the whole batch travels in
		// serifIdListDict.
		Post(new HttpSendData_serif_Deck { serifIdListDict = dict }, onFinish, saveDeck);
	}

	// 保存したデッキで u_Deck (選択キャラ分) を置き換える
	private static void saveDeck(HttpRecvData_serif_Deck recv)
	{
		// A multi-deck response carries the dictionary and a single-deck one does not, so the
		// single deck is wrapped as a one-entry dictionary keyed by deckNo.
		Dictionary<string, List<int>> dict = recv.serifIdListDict;
		if (dict == null) {
			dict = new Dictionary<string, List<int>> { { recv.deckNo.ToString(), recv.serifIdList } };
		}
		// Rows are written for the character selected when the reply arrives, taken from
		// u_user.charaId.
		int chara_id = KotodamaDataManager.u_user.charaId;
		List<u_Deck> decks = KotodamaDataManager.getUser<u_Deck>();
		foreach (KeyValuePair<string, List<int>> d in dict) {
			int no = int.Parse(d.Key);
			// Existing rows for this character and deck number are removed before adding, so the
			// deck is replaced, not merged. For example, key "2" with [10, 11] and charaId 3
			// leaves rows (3,2,10) and (3,2,11) for that deck.
			decks.RemoveAll(p => p.charaId == chara_id && p.no == no);
			// A null card list empties that deck instead of throwing.
			foreach (int serif_id in d.Value ?? new List<int>()) {
				decks.Add(new u_Deck { charaId = chara_id, no = no, serifId = serif_id });
			}
		}
	}

	public static void serif_Dispose(List<int> serif_id_list, u_Serif.DisposeType type, Func<HttpRecvData_serif_Dispose, int> onFinish)
	{
		// Removes only the ids listed in the response's serifIdList, not the list the caller sent.
		Post(new HttpSendData_serif_Dispose { serifIdList = serif_id_list, type = type }, onFinish,
			r => KotodamaDataManager.getUser<u_Serif>().RemoveAll(p => r.serifIdList.Contains(p.serifId)));
	}
	#endregion

	#region shop
	public static void shop_Buy(int shop_lineup_id, Func<HttpRecvData_shop_Buy, int> onFinish)
	{
		Post(new HttpSendData_shop_Buy { shopLineupId = shop_lineup_id }, onFinish);
	}
	public static void shop_Look(List<int> shop_lineup_id_arr, Func<HttpRecvData_shop_Look, int> onFinish)
	{
		Post(new HttpSendData_shop_Look { shopLineupIdArr = shop_lineup_id_arr }, onFinish, lookShop);
	}

	// 閲覧済みにする (レコードの無いラインナップも新着扱いなので作る)
	private static void lookShop(HttpRecvData_shop_Look recv)
	{
		List<u_Shop> shops = KotodamaDataManager.getUser<u_Shop>();
		// Works from the response's ids. A repeated id finds the row added for it earlier in the
		// loop instead of adding another.
		foreach (int id in recv.shopLineupIdArr) {
			u_Shop shop = shops.Find(p => p.shopLineupId == id);
			if (shop == null) {
				// A lineup with no row would still count as new, so a row is created just to hold
				// isNew false.
				shops.Add(shop = new u_Shop { shopLineupId = id });
			}
			shop.isNew = false;
		}
	}
	#endregion

	#region start
	public static void start_NameCheck(string name, string production_name, Func<HttpRecvData_start_NameCheck, int> onFinish)
	{
		Post(new HttpSendData_start_NameCheck { name = name, productionName = production_name }, onFinish);
	}
	public static void start_InviteCheck(string code, Func<HttpRecvData_start_InviteCheck, int> onFinish)
	{
		Post(new HttpSendData_start_InviteCheck { code = code }, onFinish);
	}
	public static void start_Regist(string name, string production_name, int chara_id, Func<HttpRecvData_start_Regist, int> onFinish)
	{
		// Delegates to the full overload with a null invite code.
		start_Regist(name, production_name, chara_id, null, onFinish);
	}
	public static void start_Regist(string name, string production_name, int chara_id, string invite_code, Func<HttpRecvData_start_Regist, int> onFinish)
	{
		// On success the new user is written to the register file, as in account_Restore.
		Post(new HttpSendData_start_Regist { name = name, productionName = production_name, charaId = chara_id, inviteCode = invite_code }, onFinish,
			r => saveRegister(r.u_user));
	}
	public static void start_Invite(string code, Func<HttpRecvData_start_Invite, int> onFinish)
	{
		Post(new HttpSendData_start_Invite { code = code }, onFinish);
	}
	public static void start_ChangeChara(int chara_id, Func<HttpRecvData_start_ChangeChara, int> onFinish)
	{
		Post(new HttpSendData_start_ChangeChara { charaId = chara_id }, onFinish);
	}
	public static void start_GetNewChara(int chara_id, Func<HttpRecvData_start_GetNewChara, int> onFinish)
	{
		Post(new HttpSendData_start_GetNewChara { charaId = chara_id }, onFinish);
	}
	#endregion

	#region story
	public static void story_Clear(int story_id, int u_work_id, List<int> adv_prm_arr, Func<HttpRecvData_story_Clear, int> onFinish)
	{
		Post(new HttpSendData_story_Clear { storyId = story_id, u_workId = u_work_id, advPrmArr = adv_prm_arr }, onFinish);
	}
	public static void story_ClearedList(Func<HttpRecvData_story_ClearedList, int> onFinish)
	{
		Post(new HttpSendData_story_ClearedList(), onFinish);
	}
	#endregion

	#region work
	public static void work_Start(int work_id, Func<HttpRecvData_work_Start, int> onFinish)
	{
		Post(new HttpSendData_work_Start { workId = work_id }, onFinish);
	}
	public static void work_End(int u_work_id, Func<HttpRecvData_work_End, int> onFinish)
	{
		Post(new HttpSendData_work_End { u_workId = u_work_id }, onFinish);
	}
	public static void work_Cancel(int u_work_id, Func<HttpRecvData_work_Cancel, int> onFinish)
	{
		Post(new HttpSendData_work_Cancel { u_workId = u_work_id }, onFinish);
	}
	public static void work_TimeShortening(int item_id, Func<HttpRecvData_work_TimeShortening, int> onFinish)
	{
		Post(new HttpSendData_work_TimeShortening { itemId = item_id }, onFinish);
	}
	public static void work_UpScheduleLimit(Func<HttpRecvData_work_UpScheduleLimit, int> onFinish)
	{
		Post(new HttpSendData_work_UpScheduleLimit(), onFinish);
	}
	public static void work_StartMiniGame(int u_work_id, int game_id, Func<HttpRecvData_work_StartMiniGame, int> onFinish)
	{
		Post(new HttpSendData_work_StartMiniGame { u_workId = u_work_id, gameId = game_id }, onFinish);
	}
	public static void work_EndMiniGame(int u_work_id, int game_id, HttpSendData_work_EndMiniGame.Result result, Func<HttpRecvData_work_EndMiniGame, int> onFinish)
	{
		Post(new HttpSendData_work_EndMiniGame { u_workId = u_work_id, gameId = game_id, result = result }, onFinish);
	}
	#endregion
}
