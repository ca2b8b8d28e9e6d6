/*
 * Each unSerialize replaces the condition list. startListen then subscribes once to each condition
 * variable that LogicManager already has and checks at once, and each later change rechecks every
 * condition. A condition whose variable is not added yet gets no subscription, so its own changes
 * cause no recheck, but it still blocks completion.
 */
using System.Collections.Generic;
using App.Config;
using ni.game.logic.events;
using ni.serialization;
using ni.utils.calc;
using ni.utils.str;

namespace ni.game.logic
{
	/// <summary>
	/// Conditions on logic variables ("name" reaches "value"), read from JSON with the action and
	/// parameter to report. While it listens, the first time all conditions hold it fires
	/// TriggerCompletedEvent and stops listening.
	/// </summary>
	public class Trigger : ISerializable
	{
		private readonly LogicManager myLogicManager;
		private string myAction;
		private object myParameter;
		private readonly List<KeyValuePair<Str, float>> myConditions = new List<KeyValuePair<Str, float>>();
		/// <summary>
		/// Listener ids from addValueListener, keyed by variable so each one is removed with its
		/// own id.
		/// </summary>
		private readonly Dictionary<CalcVarBase, ulong> myListeners = new Dictionary<CalcVarBase, ulong>();

		public Trigger(LogicManager logicManager, bool flag)
		{
			myLogicManager = logicManager;
		}

		public void setParameter(int parameter)
		{
			myParameter = parameter;
		}

		public void serialize(JsonSerializer serializer)
		{
		}

		public void unSerialize(JsonSerializer serializer)
		{
			myAction = serializer.getString("action");
			// This replaces any value that setParameter put here with the JSON string.
			myParameter = serializer.getString("parameter");
			myConditions.Clear();
			JsonSerializer.Array conditions = serializer.getArray("conditions");
			for (int i = 0; conditions != null && i < conditions.size(); i++)
			{
				JsonSerializer condition = conditions.getItem(i);
				myConditions.Add(new KeyValuePair<Str, float>(condition.getStr("name"), condition.getFloat("value")));
			}
		}

		public void startListen()
		{
			// Drops earlier subscriptions, so a repeated call does not double them.
			stopListen();
			foreach (var condition in myConditions)
			{
				CalcVarBase variable = myLogicManager.tryGetVariable(condition.Key);
				if (variable != null && !myListeners.ContainsKey(variable))
				{
					myListeners.Add(variable, variable.addValueListener(onValueChanged));
				}
			}
			check();
		}

		public void stopListen()
		{
			foreach (var pair in myListeners)
			{
				pair.Key.removeValueListener(pair.Value);
			}
			myListeners.Clear();
		}

		private void onValueChanged(CalcVarBase calcVar, float oldValue, float newValue)
		{
			check();
		}

		private void check()
		{
			foreach (var condition in myConditions)
			{
				CalcVarBase variable = myLogicManager.tryGetVariable(condition.Key);
				// A condition holds at or above its value: for 3, a variable at 3 passes and one
				// at 2.9 fails. With no conditions the loop passes and the trigger fires at once.
				if (variable == null || variable.getValue() < condition.Value)
				{
					return;
				}
			}
			// Unsubscribing first keeps a handler that changes these variables from firing the
			// trigger again.
			stopListen();
			GameServices.eventRouter.fireEvent(new TriggerCompletedEvent(myAction, myParameter));
		}
	}
}
