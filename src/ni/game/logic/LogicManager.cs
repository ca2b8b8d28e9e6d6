using System.Collections.Generic;
using Core;
using ni.utils.calc;
using ni.utils.str;

namespace ni.game.logic
{
	/// <summary>
	/// Owns the game's logic variables by name, each with its tag.
	/// </summary>
	public class LogicManager
	{
		private readonly Dictionary<Str, CalcVarBase> myVariables = new Dictionary<Str, CalcVarBase>();
		private readonly Dictionary<Str, Str> myTags = new Dictionary<Str, Str>();

		/// <summary>
		/// A name that is already there keeps its variable, its value and its listeners.
		/// </summary>
		public CalcVarBase addVariableInt(Str name, Str tag, int def = 0, string range = null)
		{
			return addVariable(new CalcVarInt(name, def), tag, range);
		}

		public CalcVarBase addVariableFloat(Str name, Str tag, float def, string range)
		{
			return addVariable(new CalcVarFloat(name, def, def), tag, range);
		}

		private CalcVarBase addVariable(CalcVarBase variable, Str tag, string range)
		{
			CalcVarBase existing = tryGetVariable(variable.getName());
			if (existing != null)
			{
				return existing;
			}
			variable.setRange(range);
			myVariables.Add(variable.getName(), variable);
			myTags[variable.getName()] = tag;
			return variable;
		}

		public CalcVarBase tryGetVariable(Str name)
		{
			CalcVarBase res;
			myVariables.TryGetValue(name, out res);
			return res;
		}

		public CalcVarBase getVariable(Str name)
		{
			CalcVarBase res = tryGetVariable(name);
			if (res == null)
			{
				throw new GameException("Unknown logic variable " + name);
			}
			return res;
		}

		public bool isVariableTagged(Str name, Str tag)
		{
			Str res;
			return myTags.TryGetValue(name, out res) && res == tag;
		}

		/// <summary>
		/// Puts the variables of the tag back to their default values.
		/// </summary>
		public void resetTaggedVariables(Str tag)
		{
			foreach (var pair in myTags)
			{
				if (pair.Value == tag)
				{
					myVariables[pair.Key].setValue(myVariables[pair.Key].getDefaultValue());
				}
			}
		}

		public void setVariableValue(Str name, int value)
		{
			getVariable(name).setValue(value);
		}

		public int getVariableValueAsInt(Str name)
		{
			return (int)getVariable(name).getValue();
		}
	}
}
