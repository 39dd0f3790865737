/*
 * A sorted sequence that CreateOrderedEnumerable can extend with another key, comparer and
 * direction.
 */
using System;
using System.Collections.Generic;

namespace UniLinq
{
	public interface IOrderedEnumerable<TElement> : IEnumerable<TElement>
	{
		IOrderedEnumerable<TElement> CreateOrderedEnumerable<TKey>(Func<TElement, TKey> selector, IComparer<TKey> comparer, bool descending);
	}
}
