/*
 * Copies the source into an array and sorts a parallel index array with Array.Sort, using the
 * context as the comparer. It then yields elements in sorted index order, so the elements
 * themselves are never moved.
 */
using System;
using System.Collections.Generic;

namespace UniLinq
{
	internal class QuickSort<TElement>
	{
		private TElement[] elements;
		private int[] indexes;
		private SortContext<TElement> context;

		private QuickSort(IEnumerable<TElement> source, SortContext<TElement> context)
		{
			List<TElement> list = new List<TElement>();
			foreach( TElement element in source )
				list.Add(element);

			this.elements = list.ToArray();
			this.indexes = CreateIndexes(elements.Length);
			this.context = context;
		}

		private static int[] CreateIndexes(int length)
		{
			int[] result = new int[length];
			for( int i = 0; i < length; i++ )
				result[i] = i;
			return result;
		}

		private void PerformSort()
		{
			// With zero or one element there is nothing to order, and the context is never
			// initialised.
			if( elements.Length <= 1 )
				return;

			context.Initialize(elements);
			Array.Sort<int>(indexes, context);
		}

		/// <summary>
		/// This is an iterator, so the copy and the sort run on the first MoveNext, not when Sort
		/// is called.
		/// </summary>
		public static IEnumerable<TElement> Sort(IEnumerable<TElement> source, SortContext<TElement> context)
		{
			QuickSort<TElement> sorter = new QuickSort<TElement>(source, context);
			sorter.PerformSort();

			for( int i = 0; i < sorter.elements.Length; i++ )
				yield return sorter.elements[sorter.indexes[i]];
		}
	}
}
