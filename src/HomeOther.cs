/*
 * Handlers for the home other menu. Some play the confirm sound and change scene through GameMain,
 * some open a server page in the HomeOtherObject web viewer, and TakeOverIdClick registers a new
 * takeover password and shows it. webViewer and gameMain are looked up again on every access
 * rather than cached.
 */
using UnityEngine;

/// <summary>
/// ホームの「その他」メニューの各項目 (HomeOtherObject が行のボタンに付ける)。
/// 画面のあるものはそのシーンへ、サーバのページは webViewer で開く
/// </summary>
public class HomeOther : MonoBehaviour
{
	/// <summary>
	/// FindObjectOfType runs on each use, so a HomeOtherObject must be in the scene whenever a web
	/// page is opened.
	/// </summary>
	KotodamaWebViewer webViewer { get { return FindObjectOfType<HomeOtherObject>().webViewer; } }

	GameMain gameMain { get { return SingletonMonoBehaviour<GameMain>.instance; } }

	void CallScene(GameScene scene)
	{
		KotodamaSound.PlaySE(KotodamaSound.SeList.FixOk);
		gameMain.CallScene(scene);
	}

	/// <summary>キャラ着せ替え: ルームへ</summary>
	public void CharaChangeClick()
	{
		KotodamaSound.PlaySE(KotodamaSound.SeList.FixOk);
		gameMain.toRoom.Clear();
		gameMain.toRoom.Home2Room();
	}

	/// <summary>プロデューサー情報: 自分のマネージャー画面へ</summary>
	public void ManagerInfoClick()
	{
		KotodamaSound.PlaySE(KotodamaSound.SeList.FixOk);
		gameMain.toManager.Clear();
		gameMain.toManager.ChangeScene(GameScene.manager, GameScene.home);
	}

	public void ItemClick() { CallScene(GameScene.item_list); }
	public void OptionClick() { CallScene(GameScene.option); }
	/// <summary>各種告知・お知らせ</summary>
	public void InfoClick() { CallScene(GameScene.infomation); }
	public void SerialCodeClick() { CallScene(GameScene.serial); }
	public void TitleClick() { CallScene(GameScene.title); }

	public void HelperClick() { webViewer.OpenWindow(m_BrowserUrl.Id.Others, "help"); }
	/// <summary>引き継ぎ: パスワードを発行して (account_Regist) 事務所名と一緒に見せる。別の端末の引き継ぎで入力する</summary>
	public void TakeOverIdClick()
	{
		// Random.Range with ints excludes the upper bound, so pw is always an 8-digit number from
		// 10000000 to 99999999.
		string pw = Random.Range(10000000, 100000000).ToString();
		KotodamaHttpAccessor.account_Regist(pw, recv => {
			AllCsvList text = SingletonMonoBehaviour<AllCsvList>.instance;
			// The dialog appears only on Success; row 2 of text 50908030 has @param1@ replaced by
			// the production name and @param2@ by the new password.
			if (recv.r == HttpRecvDataBase.RCode.Success) FindObjectOfType<HomeOtherObject>().systemWindow.SystemWindowOpen(text.GetText(50908030, 1),
				text.GetText(50908030, 2).Replace("@param1@", KotodamaDataManager.u_user.productionName).Replace("@param2@", pw), text.GetText(50908030, 3));
			return 0;
		});
	}
	public void InquiryClick() { webViewer.OpenWindow(m_BrowserUrl.Id.Others, "inquiry"); }
	/// <summary>法定表記 (特定商取引法に基づく表記)</summary>
	public void LegalNotationClick() { webViewer.OpenWindow(m_BrowserUrl.Id.TradeLaw); }

	/// <summary>オープニングムービー (再生は同じボタンの KotodamaMovie.MovieOP): BGM を止める</summary>
	public void OpMovieClick()
	{
		KotodamaSound.StopBGM();
	}
}
