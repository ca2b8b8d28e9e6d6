/*
 * An ObjectsPool of PendingOperation records, with 2048 as its size argument, that passes itself
 * to _init as the only non-null hook.
 */
using Core;
using ni.algo.cache;

namespace Support
{
	public class OperationPool : ObjectsPool, ICreator, IDisposer
	{
		public OperationPool()
		{
			_init(string.Empty, 2048, this, null, null);
		}

		public object create(string name)
		{
			return new PendingOperation();
		}

		public object create()
		{
			return new PendingOperation();
		}

		public string getAllocatorName()
		{
			return null;
		}
	}
}
