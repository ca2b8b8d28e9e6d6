using System.Collections.Generic;

namespace ni.utils.bits
{
	/// <summary>
	/// A growable set of bits, all clear at first.
	/// </summary>
	public class Bits
	{
		private readonly List<ulong> myWords = new List<ulong>();

		public void set(int index)
		{
			while (myWords.Count <= index / 64)
			{
				myWords.Add(0);
			}
			myWords[index / 64] |= 1UL << (index % 64);
		}

		public bool get(int index)
		{
			return index / 64 < myWords.Count && (myWords[index / 64] & (1UL << (index % 64))) != 0;
		}

		public void clear()
		{
			myWords.Clear();
		}
	}
}
