using System.Collections.Generic;
using System.Globalization;
using ni.utils.str;

namespace ni.utils.calc
{
	public delegate void CalcVarValueListener(CalcVarBase calcVar, float oldValue, float newValue);

	/// <summary>
	/// A named number with a default value and an optional range "min..max" that bounds it. Its
	/// value listeners are called on every change, with the old and the new value.
	/// </summary>
	public abstract class CalcVarBase
	{
		private readonly Str myName;
		private float myValue;
		private readonly float myDefaultValue;
		private float myMin = float.MinValue;
		private float myMax = float.MaxValue;
		private readonly List<KeyValuePair<ulong, CalcVarValueListener>> myListeners = new List<KeyValuePair<ulong, CalcVarValueListener>>();
		private ulong myLastListenerId;

		protected CalcVarBase(Str name, float value, float defaultValue)
		{
			myName = name;
			myValue = round(value);
			myDefaultValue = defaultValue;
		}

		/// <summary>
		/// A value with a decimal point makes a float variable, any other an int one.
		/// </summary>
		public static CalcVarBase createFromStringValue(Str name, string value)
		{
			if (value != null && value.Contains("."))
			{
				float f = float.Parse(value, CultureInfo.InvariantCulture);
				return new CalcVarFloat(name, f, f);
			}
			int i = string.IsNullOrEmpty(value) ? 0 : int.Parse(value, CultureInfo.InvariantCulture);
			return new CalcVarInt(name, i);
		}

		/// <summary>
		/// Int variables drop the fraction; float ones keep it.
		/// </summary>
		protected abstract float round(float value);

		public Str getName()
		{
			return myName;
		}

		public float getValue()
		{
			return myValue;
		}

		public float getDefaultValue()
		{
			return myDefaultValue;
		}

		public void setRange(string range)
		{
			if (string.IsNullOrEmpty(range))
			{
				return;
			}
			string[] bounds = range.Split("..");
			myMin = float.Parse(bounds[0], CultureInfo.InvariantCulture);
			myMax = float.Parse(bounds[1], CultureInfo.InvariantCulture);
			setValue(myValue);
		}

		public void setValue(float value)
		{
			float oldValue = myValue;
			myValue = round(System.Math.Clamp(value, myMin, myMax));
			if (oldValue == myValue)
			{
				return;
			}
			// A copy, so a listener may remove itself while the others are called.
			var listeners = myListeners.ToArray();
			for (int i = 0; i < listeners.Length; i++)
			{
				listeners[i].Value(this, oldValue, myValue);
			}
		}

		public void inc(float delta)
		{
			setValue(myValue + delta);
		}

		public ulong addValueListener(CalcVarValueListener listener)
		{
			myLastListenerId++;
			myListeners.Add(new KeyValuePair<ulong, CalcVarValueListener>(myLastListenerId, listener));
			return myLastListenerId;
		}

		public void removeValueListener(ulong id)
		{
			myListeners.RemoveAll(pair => pair.Key == id);
		}
	}

	public class CalcVarInt : CalcVarBase
	{
		public CalcVarInt(Str name, int value) : base(name, value, value)
		{
		}

		protected override float round(float value)
		{
			return (int)value;
		}
	}

	public class CalcVarFloat : CalcVarBase
	{
		public CalcVarFloat(Str name, float value, float defaultValue) : base(name, value, defaultValue)
		{
		}

		protected override float round(float value)
		{
			return value;
		}
	}
}
