namespace ni.events
{
	public delegate void EventCallback<T>(T evt) where T : AbstractEvent;

	public delegate void HookHandler();

	/// <summary>
	/// A registered listener that can be taken off its channel and put back.
	/// </summary>
	public interface IListenerHolder
	{
		void listen();
		void unlisten();
	}
}
