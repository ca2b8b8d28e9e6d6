using System.Collections.Generic;

namespace App.Config
{
    /// <summary>
    /// A map read by insertion index as well as by key. Put on an existing key replaces its value
    /// in place; Get on a missing key gives default(V).
    /// </summary>
    public class OrderedMap<K, V>
    {
        private readonly List<K> myKeys = new List<K>();
        private readonly Dictionary<K, V> myValues = new Dictionary<K, V>();

        public OrderedMap(bool flag, string name)
        {
        }

        public void Clear()
        {
            this.myKeys.Clear();
            this.myValues.Clear();
        }

        public int Count()
        {
            return this.myKeys.Count;
        }

        public V Get(K key)
        {
            V value;
            return this.myValues.TryGetValue(key, out value) ? value : default(V);
        }

        public IReadOnlyList<K> GetKeys()
        {
            return this.myKeys;
        }

        public K GetKeyAt(int i)
        {
            return this.myKeys[i];
        }

        public V GetValueAt(int i)
        {
            return this.myValues[this.myKeys[i]];
        }

        public void Put(K key, V value)
        {
            if (!this.myValues.ContainsKey(key))
            {
                this.myKeys.Add(key);
            }
            this.myValues[key] = value;
        }
    }
}
