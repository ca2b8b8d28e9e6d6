/*
 * An ObjectsPool of Bits objects, with 2048 as its size argument, that passes itself to _init as
 * both creator and allocator; allocate clears a Bits object.
 */
using ni.algo.cache;
using ni.utils.bits;

namespace Support
{
	public class BitsPool : ObjectsPool, ICreator, IAllocator
	{
		public void allocate(object obj)
		{
			((Bits)obj).clear();
		}

		public BitsPool()
		{
			_init(string.Empty, 2048, this, this, null);
		}

		public object create(string name)
		{
			return new Bits();
		}

		public object create()
		{
			return new Bits();
		}

		public string getAllocatorName()
		{
			return string.Empty;
		}
	}
}
