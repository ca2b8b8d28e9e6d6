using ni.events;

namespace c
{
	/// <summary>
	/// The screen's size changed.
	/// </summary>
	public class ScreenSizeChangedEvent : AbstractEvent
	{
	}
}
