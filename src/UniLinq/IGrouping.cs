/*
 * Declares a keyed sequence: one group's elements plus their shared Key.
 */
using System.Collections.Generic;

namespace UniLinq
{
	public interface IGrouping<TKey, TElement> : IEnumerable<TElement>
	{
		TKey Key { get; }
	}
}
