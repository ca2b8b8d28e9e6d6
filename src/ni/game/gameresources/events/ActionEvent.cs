/*
 * An event named by an action string with an optional target object; check compares that string
 * using ordinal string equality.
 */
using ni.events;
using ni.game.based;

namespace ni.game.gameresources.events
{
	public class ActionEvent : AbstractEvent
	{
		public string ACTION = string.Empty;
		public BaseObject myTarget;

		public ActionEvent(string action)
		{
			ACTION = action;
		}

		public ActionEvent(string action, BaseObject target)
		{
			ACTION = action;
			myTarget = target;
		}

		public bool check(string action)
		{
			return ACTION == action;
		}
	}
}
