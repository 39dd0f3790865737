/*
 * Declares a collection of groups, looked up by key, with a count.
 */
using System.Collections.Generic;

namespace UniLinq
{
	public interface ILookup<TKey, TElement> : IEnumerable<IGrouping<TKey, TElement>>
	{
		int Count { get; }

		IEnumerable<TElement> this[TKey key] { get; }

		bool Contains(TKey key);
	}
}
