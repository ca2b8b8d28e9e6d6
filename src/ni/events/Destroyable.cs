using ni.utils.str;

namespace ni.events
{
	/// <summary>
	/// Holds handlers that run when it is destroyed.
	/// </summary>
	public class Destroyable
	{
		private readonly Hook myHook = new Hook();

		public Destroyable(object arg)
		{
		}

		public void addHandler(HookHandler handler, Str key)
		{
			myHook.addHandler(handler, key);
		}

		public void destroy()
		{
			myHook.processHandlers();
		}
	}
}
