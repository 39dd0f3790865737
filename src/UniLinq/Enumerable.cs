/*
 * LINQ-style extension methods over IEnumerable, none of which check the source or the delegates
 * for null. GroupBy runs through the private ToLookup, which builds a dictionary of lists, and the
 * two ordering methods only wrap the source in an OrderedSequence with a null comparer.
 */
using System;
using System.Collections.Generic;

namespace UniLinq
{
	/// <summary>
	/// The query operators the game calls. Where, Select, Distinct, OrderBy and GroupBy are
	/// deferred and read the source anew on each enumeration; the others read it at once.
	/// </summary>
	public static class Enumerable
	{
		/// <summary>
		/// Reads at most one element and disposes the enumerator, so a long or endless source is
		/// not run through.
		/// </summary>
		public static bool Any<TSource>(this IEnumerable<TSource> source)
		{
			using( IEnumerator<TSource> e = source.GetEnumerator() )
				return e.MoveNext();
		}

		/// <summary>
		/// Stops at the first match; an empty source gives false.
		/// </summary>
		public static bool Any<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> predicate)
		{
			foreach( TSource element in source )
				if( predicate(element) )
					return true;
			return false;
		}

		/// <summary>
		/// Uses the stored Count of any ICollection&lt;T&gt;, such as a List or array, and walks
		/// other sources to the end.
		/// </summary>
		public static int Count<TSource>(this IEnumerable<TSource> source)
		{
			ICollection<TSource> collection = source as ICollection<TSource>;
			if( collection != null )
				return collection.Count;

			int count = 0;
			using( IEnumerator<TSource> e = source.GetEnumerator() )
				while( e.MoveNext() )
					count++;
			return count;
		}

		/// <summary>
		/// Equality uses HashSet's default comparer, so classes without an Equals override are
		/// compared by reference.
		/// </summary>
		public static IEnumerable<TSource> Distinct<TSource>(this IEnumerable<TSource> source)
		{
			// The first of equal elements is kept, in source order.
			HashSet<TSource> seen = new HashSet<TSource>();
			foreach( TSource element in source )
				if( seen.Add(element) )
					yield return element;
		}

		/// <summary>
		/// An empty source throws here, while FirstOrDefault returns default, which is null or
		/// zero.
		/// </summary>
		public static TSource First<TSource>(this IEnumerable<TSource> source)
		{
			foreach( TSource element in source )
				return element;
			throw new InvalidOperationException("The sequence is empty.");
		}

		public static TSource FirstOrDefault<TSource>(this IEnumerable<TSource> source)
		{
			foreach( TSource element in source )
				return element;
			return default(TSource);
		}

		public static IEnumerable<IGrouping<TKey, TSource>> GroupBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
		{
			// Groups come in the order their keys first appear; the null-key group, if any, first.
			foreach( IGrouping<TKey, TSource> group in ToLookup(source, keySelector) )
				yield return group;
		}

		public static TSource Last<TSource>(this IEnumerable<TSource> source)
		{
			// The flag is needed because default may be a real last element, such as 0 in an int
			// list.
			bool empty = true;
			TSource last = default(TSource);
			foreach( TSource element in source ) {
				last = element;
				empty = false;
			}
			if( empty )
				throw new InvalidOperationException("The sequence is empty.");
			return last;
		}

		public static IOrderedEnumerable<TSource> OrderBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
		{
			return new OrderedSequence<TSource, TKey>(source, keySelector, null, SortDirection.Ascending);
		}

		public static IOrderedEnumerable<TSource> OrderByDescending<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
		{
			return new OrderedSequence<TSource, TKey>(source, keySelector, null, SortDirection.Descending);
		}

		public static IEnumerable<TResult> Select<TSource, TResult>(this IEnumerable<TSource> source, Func<TSource, TResult> selector)
		{
			foreach( TSource element in source )
				yield return selector(element);
		}

		/// <summary>
		/// Goes through a List, so the source is read exactly once.
		/// </summary>
		public static TSource[] ToArray<TSource>(this IEnumerable<TSource> source)
		{
			return new List<TSource>(source).ToArray();
		}

		/// <summary>
		/// A null key also throws, as Dictionary.Add rejects null keys.
		/// </summary>
		public static Dictionary<TKey, TSource> ToDictionary<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
		{
			// A repeated key throws, as Dictionary.Add does.
			Dictionary<TKey, TSource> dictionary = new Dictionary<TKey, TSource>();
			foreach( TSource element in source )
				dictionary.Add(keySelector(element), element);
			return dictionary;
		}

		/// <summary>
		/// Always a new list, even when the source already is one.
		/// </summary>
		public static List<TSource> ToList<TSource>(this IEnumerable<TSource> source)
		{
			return new List<TSource>(source);
		}

		public static IEnumerable<TSource> Where<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> predicate)
		{
			foreach( TSource element in source )
				if( predicate(element) )
					yield return element;
		}

		/// <summary>
		/// Dictionary keys can't be null, so null keys go to a separate list handed to Lookup next
		/// to the dictionary.
		/// </summary>
		private static Lookup<TKey, TSource> ToLookup<TSource, TKey>(IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
		{
			Dictionary<TKey, List<TSource>> groups = new Dictionary<TKey, List<TSource>>();
			List<TSource> nullKeyElements = null;
			foreach( TSource element in source ) {
				TKey key = keySelector(element);
				List<TSource> list;
				// For a non-nullable value-type key this is always false, so every key goes to the
				// dictionary.
				if( key == null ) {
					if( nullKeyElements == null )
						nullKeyElements = new List<TSource>();
					list = nullKeyElements;
				} else if( !groups.TryGetValue(key, out list) ) {
					list = new List<TSource>();
					groups.Add(key, list);
				}
				list.Add(element);
			}
			return new Lookup<TKey, TSource>(groups, nullKeyElements);
		}
	}
}
