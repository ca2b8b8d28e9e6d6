/*
 * Keeps key/value entries both in a list, for insertion order, and in a dictionary, for lookup,
 * with both pointing at the same Entry objects.
 */
using System.Collections;
using System.Collections.Generic;

namespace Collections
{
	/// <summary>
	/// A map kept in insertion order; enumerating it yields its entries. A missing key reads as
	/// default(V).
	/// </summary>
	public class KeyedStore<K, V> : IEnumerable
	{
		public class Entry
		{
			public K Key;
			public V Value;
		}

		private readonly List<Entry> myEntries = new List<Entry>();
		private readonly Dictionary<K, Entry> myMap = new Dictionary<K, Entry>();

		public void put(K key, V value)
		{
			Entry entry;
			// An existing key is updated in place and keeps its position.
			if (myMap.TryGetValue(key, out entry))
			{
				entry.Value = value;
				return;
			}
			entry = new Entry { Key = key, Value = value };
			myEntries.Add(entry);
			myMap.Add(key, entry);
		}

		public void atPut(K key, V value)
		{
			put(key, value);
		}

		public V at(K key)
		{
			Entry entry;
			return myMap.TryGetValue(key, out entry) ? entry.Value : default(V);
		}

		public void remove(K key)
		{
			Entry entry;
			if (myMap.TryGetValue(key, out entry))
			{
				myMap.Remove(key);
				// Removing from the list scans it, so this step is linear in the entry count.
				myEntries.Remove(entry);
			}
		}

		public bool containsKey(K key)
		{
			return myMap.ContainsKey(key);
		}

		public IEnumerator GetEnumerator()
		{
			// Yields the Entry objects themselves through a non-generic enumerator, so callers
			// cast each item.
			return myEntries.GetEnumerator();
		}
	}
}
