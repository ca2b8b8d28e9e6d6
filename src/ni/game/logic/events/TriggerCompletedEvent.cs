using ni.events;

namespace ni.game.logic.events
{
	/// <summary>
	/// A trigger's conditions hold: TRIGGER_ACTION names what to do, myParameter what with.
	/// </summary>
	public class TriggerCompletedEvent : AbstractEvent
	{
		public string TRIGGER_ACTION;
		public object myParameter;

		public TriggerCompletedEvent(string action, object parameter)
		{
			TRIGGER_ACTION = action;
			myParameter = parameter;
		}
	}
}
