namespace ni.algo.cache
{
	public interface ICreator
	{
		object create();
		object create(string allocatorName);
		string getAllocatorName();
	}

	/// <summary>
	/// Prepares a pooled object each time it is handed out.
	/// </summary>
	public interface IAllocator
	{
		void allocate(object obj);
	}

	/// <summary>
	/// Resets an object as it goes back to its pool.
	/// </summary>
	public interface IDisposer
	{
		void dispose(object obj);
	}
}
