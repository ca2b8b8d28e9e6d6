using System.Collections.Generic;
using App.Config;
using ni.serialization;
using ni.utils.calc;
using ni.utils.str;

namespace ni.game.logic.actions
{
	/// <summary>
	/// A step that a feature runs; its type is the name it is registered under.
	/// </summary>
	public class ActionBase : ISerializable
	{
		protected Str myType = Str.Empty;

		public Str getType()
		{
			return myType;
		}

		/// <summary>
		/// A plain action does nothing.
		/// </summary>
		public virtual void run()
		{
		}

		public virtual void serialize(JsonSerializer serializer)
		{
		}

		public virtual void unSerialize(JsonSerializer serializer)
		{
		}

		/// <summary>
		/// A copy of this registered action, of the given type, read from JSON.
		/// </summary>
		public ActionBase createCopy(Str type, JsonSerializer serializer)
		{
			ActionBase action = (ActionBase)MemberwiseClone();
			action.myType = type;
			action.unSerialize(serializer);
			return action;
		}
	}

	/// <summary>
	/// Changes variables by the amounts it lists.
	/// </summary>
	public class ChangeVariablesAction : ActionBase
	{
		public List<CalcVarBase> myVariables = new List<CalcVarBase>();

		public override void run()
		{
			foreach (CalcVarBase variable in myVariables)
			{
				GameServices.logicManager.getVariable(variable.getName()).inc(variable.getValue());
			}
		}

		public override void unSerialize(JsonSerializer serializer)
		{
			myVariables = new List<CalcVarBase>();
			JsonSerializer.Array vars = serializer.getArray("vars");
			for (int i = 0; vars != null && i < vars.size(); i++)
			{
				myVariables.Add(CalcVarBase.createFromStringValue(vars.getItem(i).getStr("name"), vars.getItem(i).getString("value")));
			}
		}
	}

	/// <summary>
	/// The actions by type name.
	/// </summary>
	public static class ActionFabric
	{
		private static readonly Dictionary<Str, ActionBase> myActions = new Dictionary<Str, ActionBase>
		{
			{ SystemStrings.str_changeVariables, new ChangeVariablesAction() }
		};

		public static void registerAction(Str name, ActionBase action)
		{
			myActions[name] = action;
		}

		/// <summary>
		/// An unknown type gives a plain action of that type.
		/// </summary>
		public static ActionBase createAction(Str type, JsonSerializer serializer)
		{
			ActionBase action;
			if (!myActions.TryGetValue(type, out action))
			{
				action = new ActionBase();
			}
			return action.createCopy(type, serializer);
		}
	}
}
