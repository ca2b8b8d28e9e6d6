/*
 * Event base types; the generic form holds a read-only payload set once.
 */
namespace ni.events
{
	public abstract class AbstractEvent
	{
	}

	public abstract class AbstractEventWithData<T> : AbstractEvent
	{
		public readonly T Data;

		protected AbstractEventWithData(T data)
		{
			Data = data;
		}
	}
}
