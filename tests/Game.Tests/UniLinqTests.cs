/*
 * Checks that UniLinq's ordering and grouping keep the orders that the game relies on. A fixed
 * list of six items, each with a name, cost and score, is sorted by cost, highest first, and
 * results are compared as concatenated names.
 */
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
		// Costs 9, 5 and 1 hold two, three and one items, which gives ties for the second key to
		// break.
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
	public void ThenByBreaksTiesOfTheFirstKey()
	{
		// Sorted by cost, highest first: b, d (9), then a, c, f (5), then e (1).
		IOrderedEnumerable<Item> ordered = Items().OrderByDescending(p => p.Cost);
		// With scores ascending inside each cost, d(20) comes before b(30) and a(10), f(20), c(30)
		// follow, giving "dbafce". With scores descending the result is "bdcfae".
		Assert.Equal("dbafce", Names(ordered.CreateOrderedEnumerable(p => p.Score, null, false)));
		Assert.Equal("bdcfae", Names(ordered.CreateOrderedEnumerable(p => p.Score, null, true)));
	}

	[Fact]
	public void GroupByKeepsFirstAppearanceOrderOfKeysAndElements()
	{
		// As Deck groups cards sorted by cost, highest first, then takes each group's head in turn.
		List<IGrouping<int, Item>> groups = Items().OrderByDescending(p => p.Cost).ToList().GroupBy(p => p.Cost).ToList();
		// The keys follow their first appearance in the sorted list, and each group keeps the
		// sorted order, so cost 5 yields "acf".
		Assert.Equal(new[] { 9, 5, 1 }, groups.Select(g => g.Key).ToArray());
		Assert.Equal(new[] { "bd", "acf", "e" }, groups.Select(g => Names(g)).ToArray());
	}
}
