/*
 * alloc pops the most recently returned free object or, when none is free, asks the creator for a
 * new one, and the allocator prepares either. dispose resets the object through the disposer, then
 * keeps it only while fewer than limit objects are free.
 */
using System.Collections.Generic;

namespace ni.algo.cache
{
	/// <summary>
	/// Hands out objects made by its creator, reusing returned ones; it keeps at most limit free
	/// objects.
	/// </summary>
	public class ObjectsPool
	{
		private readonly Stack<object> myFree = new Stack<object>();
		private string myName;
		private int myLimit;
		private ICreator myCreator;
		private IAllocator myAllocator;
		private IDisposer myDisposer;

		public ObjectsPool()
		{
		}

		public ObjectsPool(int limit, ICreator creator, IAllocator allocator, IDisposer disposer)
		{
			_init(string.Empty, limit, creator, allocator, disposer);
		}

		protected void _init(string name, int limit, ICreator creator, IAllocator allocator, IDisposer disposer)
		{
			myName = name;
			myLimit = limit;
			myCreator = creator;
			myAllocator = allocator;
			myDisposer = disposer;
		}

		public object allocPooledObject()
		{
			object obj;
			if (myFree.Count > 0)
			{
				obj = myFree.Pop();
			}
			else
			{
				// An empty name calls the creator's parameterless create. A subclass that calls
				// _init with a name gets the named overload.
				obj = string.IsNullOrEmpty(myName) ? myCreator.create() : myCreator.create(myName);
			}
			if (myAllocator != null)
			{
				myAllocator.allocate(obj);
			}
			return obj;
		}

		public void dispose(object obj)
		{
			if (myDisposer != null)
			{
				myDisposer.dispose(obj);
			}
			// With limit 0 nothing is kept. With limit 2 and two objects already free, a third
			// returned object is still disposed but then dropped.
			if (myFree.Count < myLimit)
			{
				myFree.Push(obj);
			}
		}
	}
}
