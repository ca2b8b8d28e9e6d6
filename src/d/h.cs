using ni.events;
using ni.utils.str;

namespace d
{
	/// <summary>
	/// Holds handlers that run when it is destroyed.
	/// </summary>
	public class h
	{
		private readonly Hook myHook = new Hook();

		public h(object arg)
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
