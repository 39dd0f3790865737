/*
 * Checks single rules that screens rest on, each time by writing user rows, master rows or CSV
 * text directly and then reading back the value or label that depends on them.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static StartTests;

/// <summary>Slips in the first-commit rules that jobs rest on, each seen to give a wrong result before its mend.</summary>
public class FaultTests
{
	[Fact]
	public void TextRowsWithoutAnIdDoNotShiftTheRowsAfterThem()
	{
		// A CsvLoader on a new GameObject, fed its lines directly rather than from a file.
		CsvLoader csv = new GameObject("csv").AddComponent<CsvLoader>();
		// A row with a non-number id and a row with id 0 sit between the others; ids 1 to 3 must
		// still give their own text in column 1.
		csv.CsvSetStrArray(new[] { "id,text1", "1,one", "note,no id", "0,zero", "2,two", "3,three" });
		Assert.Equal("one", csv.GetParam2Id(1, 1));
		Assert.Equal("two", csv.GetParam2Id(2, 1));
		Assert.Equal("three", csv.GetParam2Id(3, 1));
	}

	[Fact]
	public void BondGaugeIsFullAtTheCapOfTheCharacterLevel()
	{
		NewUser(NewDir(), Office());
		Go("room");
		Until(() => One<RoomStatus>() != null);
		u_Chara c = KotodamaDataManager.u_chara;
		// The bond cap comes from the master row for the character's level; the exp is set to the
		// master exp of the level just below the cap.
		int cap = KotodamaDataManager.getMst<m_CharaLv>().Single(l => l.id == c.lv).maxRelashipLv;
		c.relashipLv = cap;
		c.relashipExp = KotodamaDataManager.getMst<m_RerashipLv>().Single(l => l.id == cap - 1).exp;
		RoomStatus status = One<RoomStatus>();
		status.BaseParamDisp();
		Assert.True(status.relashipMaxIcon.activeSelf);
		// At that cap the max icon shows and the gauge is full at 1.
		Assert.Equal(1f, status.relashipGaugeSprite.fillAmount);
	}

	[Fact]
	public void ShopSetWithoutItsOwnImageShowsItsFirstPrize()
	{
		NewUser(NewDir(), Office());
		Go("shop");
		ShopGameObject shop = One<ShopGameObject>();
		Until(() => shop.shopTopList.ItemList.Count > 0 && !shop.IsActive);
		// The first lineup whose prize set holds more than one prize, then that set's first prize.
		m_ShopLineup set = KotodamaDataManager.getMst<m_ShopLineup>().First(l => KotodamaDataManager.getMst<m_PrizeSet>().Count(p => p.no == l.prizeSetId) > 1);
		m_Prize first = KotodamaDataManager.getMst<m_Prize>().Single(p => p.id == KotodamaDataManager.getMst<m_PrizeSet>().First(s => s.no == set.prizeSetId).prizeId);
		ShopInfomation2 info = shop.GetComponent<ShopInfomation2>();
		// A new lineup carrying only these fields, so it has no image of its own.
		info.PurchaseInfomation(new m_ShopLineup { id = set.id, shopCateId = set.shopCateId, resourceKind = set.resourceKind, resourceVol = set.resourceVol, prizeSetId = set.prizeSetId, textId = set.textId }, 1);
		string icon = KotodamaIconKind.IconName(first.kind, first.prm1, first.prm2);
		// Passes once the first prize's icon appears under itemIcon, named after its file with
		// (Clone).
		Until(() => info.itemIcon.GetChildren(true).Any(o => o.name == System.IO.Path.GetFileName(icon) + "(Clone)"));
	}

	[Fact]
	public void LeagueWeekPointsAreThoseOfTheWeekInUse()
	{
		NewUser(NewDir(), Office());
		Go("league");
		LeagueMain league = null;
		Until(() => (league = One<LeagueMain>()) != null && league.leagueGameObject.rankingData != null && !league.leagueGameObject.IsActive);
		u_League points = KotodamaDataManager.getUser<u_League>()[0];
		points.pointWeek1 = 11;
		points.pointWeek2 = 22;
		// Week 2 is made the one in use, and the two weeks get different points, so the label
		// shows which one was read.
		KotodamaDataManager.getUser<s_LeagueSwitch>()[0].weekSwitchNo = 2;
		league.leagueGameObject.rankPrize.pointNumLabel.SetTextId(50000193);	// "@param1@..." as the scene file holds
		Until(() => league.lPrize.prizeScrollView.ItemList.Count == 5, "tap prizeButton");
		// The label holds week 2's 22.
		Assert.Contains("22", league.leagueGameObject.rankPrize.pointNumLabel.GetComponent<UILabel>().text);
	}
}
