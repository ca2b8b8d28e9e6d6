using System;

namespace ni.game.based
{
	/// <summary>
	/// Makes the object registered for a path.
	/// </summary>
	public abstract class BaseObjectFabric
	{
		public abstract BaseObject create();
	}

	public class BaseObjectFabric<T> : BaseObjectFabric where T : BaseObject
	{
		public BaseObjectFabric(bool flag1, bool flag2)
		{
		}

		/// <summary>
		/// The object comes without its onCreated call, which its creator makes once it is set
		/// up.
		/// </summary>
		public override BaseObject create()
		{
			return BaseObject.allocObject(typeof(T));
		}
	}
}
