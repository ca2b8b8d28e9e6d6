/*
 * Keeps an ordered list of HookHandler callbacks and runs them in the order they were added; a
 * handler added with a key can also be looked up and removed by that key. Also declares the holder
 * interface that event channels call.
 */
using System.Collections.Generic;
using ni.utils.str;

namespace ni.events
{
	internal interface IEventCallbackHolder<T> where T : AbstractEvent
	{
		bool isAlive();
		void invoke(T evt);
		bool equals(ulong id);
	}

	public class Hook
	{
		private List<HookHandler> myDestroyHandlers = new List<HookHandler>();
		private Collections.KeyedStore<Str, HookHandler> myDestroyHandlersMap = new Collections.KeyedStore<Str, HookHandler>();

		public void addHandler(HookHandler destroyHandler, Str key = null)
		{
			myDestroyHandlers.Add(destroyHandler);
			
			if (key != null)
			{
				// A keyed handler sits in both collections: the list decides what runs, the map
				// serves only getHandlerAndRemove.
				myDestroyHandlersMap.put(key, destroyHandler);
			}
		}

		public HookHandler getHandlerAndRemove(Str key)
		{
			HookHandler handler = myDestroyHandlersMap.at(key);
			
			if (handler != null)
			{
				removeHandler(handler);
				myDestroyHandlersMap.remove(key);
			}
			
			return handler;
		}

		public void removeHandler(HookHandler destroyHandler)
		{
			// List.Remove drops only the first matching entry and leaves any keyed map entry in
			// place.
			myDestroyHandlers.Remove(destroyHandler);
		}
        
		public void processHandlers()
		{
			// Count is read on each pass, so a handler added while the loop runs also runs in it.
			for (int i = 0; i < myDestroyHandlers.Count; i++)
			{
				myDestroyHandlers[i]();
			}
		}
	}
}
