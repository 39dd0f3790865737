/*
 * Compares element indexes by keys that are computed once per element for one sort level. On ties
 * it defers to the next level, and the last level falls back to the original index order, which
 * makes the sort stable.
 */
using System;
using System.Collections.Generic;

namespace UniLinq
{
	internal class SortSequenceContext<TElement, TKey> : SortContext<TElement>
	{
		private Func<TElement, TKey> selector;
		private IComparer<TKey> comparer;
		private TKey[] keys;

		public SortSequenceContext(Func<TElement, TKey> selector, IComparer<TKey> comparer, SortDirection direction, SortContext<TElement> child_context)
			: base(direction, child_context)
		{
			this.selector = selector;
			this.comparer = comparer;
		}

		/// <summary>
		/// Initialises the whole chain first, so every level has its keys ready before Array.Sort
		/// starts comparing.
		/// </summary>
		public override void Initialize(TElement[] elements)
		{
			if( child_context != null )
				child_context.Initialize(elements);

			keys = new TKey[elements.Length];
			for( int i = 0; i < keys.Length; i++ )
				keys[i] = selector(elements[i]);
		}

		public override int Compare(int first_index, int second_index)
		{
			int result = comparer.Compare(keys[first_index], keys[second_index]);

			if( result == 0 )
			{
				// The child's result is returned unchanged, because the child has already applied
				// its own direction.
				if( child_context != null )
					return child_context.Compare(first_index, second_index);

				// Falls back to index order on the last level. With Descending the difference is
				// reversed here and negated again below, so tied elements keep source order either
				// way: for indexes 2 and 5, result is 3, the method returns -3, and 2 comes first.
				if( direction == SortDirection.Descending )
					result = second_index - first_index;
				else
					result = first_index - second_index;
			}

			if( direction == SortDirection.Descending )
				return -result;
			return result;
		}
	}
}
