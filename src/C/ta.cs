using System.Collections.Generic;

namespace C
{
	/// <summary>
	/// A growable list: b(item) adds, a(i) reads, A() counts, b() empties.
	/// </summary>
	public class ta<T>
	{
		private readonly List<T> myItems;

		public ta(int capacity)
		{
			myItems = new List<T>(capacity);
		}

		public T a(int index)
		{
			return myItems[index];
		}

		public int A()
		{
			return myItems.Count;
		}

		public void b()
		{
			myItems.Clear();
		}

		public void b(T item)
		{
			myItems.Add(item);
		}
	}
}
