using System.Collections.Generic;
using UniLinq;
using Xunit;

public class UniLinqTests
{
	class Item
	{
		public string Name;
		public int Cost;
		public int Score;
		public Item(string name, int cost, int score) { Name = name; Cost = cost; Score = score; }
	}

	static List<Item> Items()
	{
		return new List<Item> {
			new Item("a", 5, 10), new Item("b", 9, 30), new Item("c", 5, 30),
			new Item("d", 9, 20), new Item("e", 1, 30), new Item("f", 5, 20),
		};
	}

	static string Names(IEnumerable<Item> items)
	{
		return string.Concat(items.Select(p => p.Name));
	}

	[Fact]
	public void OrderByIsAscendingAndStableOnEqualKeys()
	{
		// As AuditionUtil orders serial codes by regTime: equal keys keep their source order.
		Assert.Equal("eacfbd", Names(Items().OrderBy(p => p.Cost)));
	}

	[Fact]
	public void OrderByDescendingKeepsSourceOrderOnEqualKeys()
	{
		// As Deck sorts cards by Score, highest first.
		Assert.Equal("bcedfa", Names(Items().OrderByDescending(p => p.Score).ToList()));
	}

	[Fact]
	public void ThenByBreaksTiesOfTheFirstKey()
	{
		IOrderedEnumerable<Item> ordered = Items().OrderByDescending(p => p.Cost);
		Assert.Equal("dbafce", Names(ordered.CreateOrderedEnumerable(p => p.Score, null, false)));
		Assert.Equal("bdcfae", Names(ordered.CreateOrderedEnumerable(p => p.Score, null, true)));
	}

	[Fact]
	public void OrderingIsRedoneOverTheSourceOnEachEnumeration()
	{
		List<Item> items = Items();
		IEnumerable<Item> ordered = items.OrderBy(p => p.Cost);
		items.Add(new Item("g", 0, 0));
		Assert.Equal("geacfbd", Names(ordered));
	}

	[Fact]
	public void GroupByKeepsFirstAppearanceOrderOfKeysAndElements()
	{
		// As Deck groups cards sorted by cost, highest first, then takes each group's head in turn.
		List<IGrouping<int, Item>> groups = Items().OrderByDescending(p => p.Cost).ToList().GroupBy(p => p.Cost).ToList();
		Assert.Equal(new[] { 9, 5, 1 }, groups.Select(g => g.Key).ToArray());
		Assert.Equal(new[] { "bd", "acf", "e" }, groups.Select(g => Names(g)).ToArray());
	}

	[Fact]
	public void GroupByPutsTheNullKeyGroupFirst()
	{
		string[] words = { "x", null, "y", null };
		List<IGrouping<string, string>> groups = words.GroupBy(w => w == null ? null : "k").ToList();
		Assert.Equal(2, groups.Count);
		Assert.Null(groups[0].Key);
		Assert.Equal(2, groups[0].Count());
		Assert.Equal(new[] { "x", "y" }, groups[1].ToArray());
	}

	[Fact]
	public void OperatorsReadAsTheCallersExpect()
	{
		List<Item> items = Items();
		Assert.Equal("c", items.Where(p => p.Cost == 5).Where(p => p.Score == 30).FirstOrDefault().Name);
		Assert.Null(items.Where(p => p.Cost == 2).FirstOrDefault());
		Assert.Equal(new[] { 5, 9, 1 }, items.Select(p => p.Cost).Distinct().ToList().ToArray());
		Assert.Equal(3, items.Where(p => p.Score == 30).Count());
		Assert.True(items.Any(p => p.Cost == 1));
		Assert.False(items.Where(p => p.Cost == 2).Any());
		Assert.Equal("a", items.First().Name);
		Assert.Equal("f", items.Last().Name);
		Assert.Equal("d", items.ToDictionary(p => p.Name)["d"].Name);
	}
}
