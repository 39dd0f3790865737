/*
 * Maps keys to groupings built from a dictionary of lists. Elements with a null key are kept in a
 * separate grouping because Dictionary cannot hold a null key. When that null grouping exists, it
 * adds one to Count and is always yielded first by GetEnumerator and ApplyResultSelector, before
 * the dictionary's groups in their enumeration order.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UniLinq
{
	public class Lookup<TKey, TElement> : ILookup<TKey, TElement>
	{
		private IGrouping<TKey, TElement> nullGrouping;
		private Dictionary<TKey, IGrouping<TKey, TElement>> groups;

		internal Lookup(Dictionary<TKey, List<TElement>> lookup, IEnumerable<TElement> nullKeyElements)
		{
			// Reuses the source dictionary's comparer, so key equality matches the equality used
			// when the lists were built.
			groups = new Dictionary<TKey, IGrouping<TKey, TElement>>(lookup.Comparer);
			foreach( KeyValuePair<TKey, List<TElement>> entry in lookup )
				groups.Add(entry.Key, new Grouping<TKey, TElement>(entry.Key, entry.Value));

			if( nullKeyElements != null )
				nullGrouping = new Grouping<TKey, TElement>(default(TKey), nullKeyElements);
		}

		public int Count {
			get {
				if( nullGrouping != null )
					return groups.Count + 1;
				return groups.Count;
			}
		}

		public IEnumerable<TElement> this[TKey key] {
			get {
				// A null key with no null grouping falls through both checks and returns the empty
				// array.
				if( key == null && nullGrouping != null )
					return nullGrouping;

				IGrouping<TKey, TElement> group;
				if( key != null && groups.TryGetValue(key, out group) )
					return group;

				// An unknown key yields an empty sequence instead of throwing.
				return new TElement[0];
			}
		}

		public IEnumerable<TResult> ApplyResultSelector<TResult>(Func<TKey, IEnumerable<TElement>, TResult> resultSelector)
		{
			if( nullGrouping != null )
				yield return resultSelector(nullGrouping.Key, nullGrouping);

			foreach( IGrouping<TKey, TElement> group in groups.Values )
				yield return resultSelector(group.Key, group);
		}

		public bool Contains(TKey key)
		{
			if( key == null )
				return nullGrouping != null;
			return groups.ContainsKey(key);
		}

		public IEnumerator<IGrouping<TKey, TElement>> GetEnumerator()
		{
			if( nullGrouping != null )
				yield return nullGrouping;

			foreach( IGrouping<TKey, TElement> group in groups.Values )
				yield return group;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
