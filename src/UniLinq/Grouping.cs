/*
 * Pairs a key with the sequence it was given and enumerates that sequence directly through the
 * stored reference. Key can be reassigned after construction.
 */
using System.Collections;
using System.Collections.Generic;

namespace UniLinq
{
	internal class Grouping<K, T> : IGrouping<K, T>
	{
		private K key;
		private IEnumerable<T> group;

		public Grouping(K key, IEnumerable<T> group)
		{
			this.group = group;
			this.key = key;
		}

		public K Key {
			get {
				return key;
			} set {
				key = value;
			}
		}

		public IEnumerator<T> GetEnumerator()
		{
			return group.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return group.GetEnumerator();
		}
	}
}
