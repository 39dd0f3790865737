/*
 * Base for sorted sequences. Each GetEnumerator call sorts the stored source anew through the
 * subclass's Sort, so nothing is sorted until enumeration. CreateOrderedEnumerable builds a
 * secondary sort that links this object as its parent over the same source, so the new key only
 * breaks ties left by earlier keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UniLinq
{
	internal abstract class OrderedEnumerable<TElement> : IOrderedEnumerable<TElement>
	{
		private IEnumerable<TElement> source;

		protected OrderedEnumerable(IEnumerable<TElement> source)
		{
			this.source = source;
		}

		public abstract SortContext<TElement> CreateContext(SortContext<TElement> current);

		protected abstract IEnumerable<TElement> Sort(IEnumerable<TElement> source);

		public virtual IEnumerator<TElement> GetEnumerator()
		{
			return Sort(source).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public IOrderedEnumerable<TElement> CreateOrderedEnumerable<TKey>(Func<TElement, TKey> selector, IComparer<TKey> comparer, bool descending)
		{
			SortDirection direction = descending ? SortDirection.Descending : SortDirection.Ascending;
			return new OrderedSequence<TElement, TKey>(this, source, selector, comparer, direction);
		}
	}
}
