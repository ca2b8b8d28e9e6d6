/*
 * Interns strings so each text maps to one shared Str, made on first request under a lock on the
 * table. Equality and hashing still go by the text.
 */
using System.Collections.Generic;

namespace ni.utils.str
{
	/// <summary>
	/// An interned string: one instance per text, compared by value, usable as a dictionary key.
	/// A null text gives Str.Empty.
	/// </summary>
	public class Str
	{
		private static readonly Dictionary<string, Str> myInterned = new Dictionary<string, Str>();

		/// <summary>
		/// Must stay below myInterned: static fields initialize in text order, and create needs the
		/// table.
		/// </summary>
		public static readonly Str Empty = create(string.Empty);

		private readonly string myString;

		private Str(string s)
		{
			myString = s;
		}

		public string String
		{
			get { return myString; }
		}

		public static Str create(string s)
		{
			if (s == null)
			{
				// Because null becomes Empty here, the private constructor only ever gets a
				// non-null text, so GetHashCode cannot fail.
				return Empty;
			}
			lock (myInterned)
			{
				Str res;
				if (!myInterned.TryGetValue(s, out res))
				{
					res = new Str(s);
					myInterned.Add(s, res);
				}
				return res;
			}
		}

		public static bool isNullOrEmpty(Str s)
		{
			// Casts to object so the null test does not call the overloaded operator.
			return (object)s == null || string.IsNullOrEmpty(s.myString);
		}

		public static bool operator ==(Str a, Str b)
		{
			// Casts to object so this operator does not call itself; two nulls are equal, and one
			// null against a Str is not.
			if ((object)a == null || (object)b == null)
			{
				return (object)a == (object)b;
			}
			return a.myString == b.myString;
		}

		public static bool operator !=(Str a, Str b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			Str other = obj as Str;
			return (object)other != null && other.myString == myString;
		}

		public override int GetHashCode()
		{
			return myString.GetHashCode();
		}

		public override string ToString()
		{
			return myString;
		}
	}
}
