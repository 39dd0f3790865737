/*
 * Holds one sort key with its comparer and direction, plus an optional parent for earlier keys.
 * Sorting builds the whole chain of comparison contexts and hands it to QuickSort together with
 * the original source.
 */
using System;
using System.Collections.Generic;

namespace UniLinq
{
	internal class OrderedSequence<TElement, TKey> : OrderedEnumerable<TElement>
	{
		private OrderedEnumerable<TElement> parent;
		private Func<TElement, TKey> selector;
		private IComparer<TKey> comparer;
		private SortDirection direction;

		internal OrderedSequence(IEnumerable<TElement> source, Func<TElement, TKey> key_selector, IComparer<TKey> comparer, SortDirection direction)
			: base(source)
		{
			this.selector = key_selector;
			// A null comparer falls back to Comparer<TKey>.Default.
			this.comparer = comparer ?? Comparer<TKey>.Default;
			this.direction = direction;
		}

		internal OrderedSequence(OrderedEnumerable<TElement> parent, IEnumerable<TElement> source, Func<TElement, TKey> keySelector, IComparer<TKey> comparer, SortDirection direction)
			: this(source, keySelector, comparer, direction)
		{
			this.parent = parent;
		}

		public override IEnumerator<TElement> GetEnumerator()
		{
			return base.GetEnumerator();
		}

		/// <summary>
		/// Wraps its own key around the context passed in, then lets the parent wrap that, so the
		/// first key ends up outermost. For a sort by a then b, the b level builds ctx_b with no
		/// child, and its parent returns ctx_a with child ctx_b, so items compare by a first and by
		/// b only on ties.
		/// </summary>
		public override SortContext<TElement> CreateContext(SortContext<TElement> current)
		{
			SortContext<TElement> context = new SortSequenceContext<TElement, TKey>(selector, comparer, direction, current);
			if( parent != null )
				return parent.CreateContext(context);
			return context;
		}

		protected override IEnumerable<TElement> Sort(IEnumerable<TElement> source)
		{
			return QuickSort<TElement>.Sort(source, CreateContext(null));
		}
	}
}
