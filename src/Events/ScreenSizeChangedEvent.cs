using ni.events;

namespace Events
{
	/// <summary>
	/// The screen's size changed.
	/// </summary>
	public class ScreenSizeChangedEvent : AbstractEvent
	{
	}
}
