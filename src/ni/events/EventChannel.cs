/*
 * Keeps the listener holders for one event type and delivers events to them. registerListener
 * wraps a callback in a strong holder with a fresh id and returns an EventRouter.EventListener
 * that can remove or re-add that same holder. fireEvent copies live holders into a pooled list,
 * pruning dead ones, then invokes the copy, so listeners may register or unregister during
 * delivery; an exception from one listener goes to the error manager and the rest still run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Config;
using ni.algo.cache;

namespace ni.events
{
	/// <summary>
	/// A channel as the router fires it, whatever the static type of the event.
	/// </summary>
	internal interface IEventChannel
	{
		void fireEvent(AbstractEvent anEvent);
	}

	internal class EventChannel<T> : IEventChannel where T : AbstractEvent
	{
		private readonly ArrayList myListeners = new ArrayList();

		/// <summary>
		/// Creates and empties the pooled lists that fireEvent uses as its snapshot of listeners.
		/// </summary>
		private class ListPoolManager : ICreator, IDisposer
		{
			public object create(string allocator)
			{
				return new List<IEventCallbackHolder<T>>();
			}

			public object create()
			{
				return new List<IEventCallbackHolder<T>>();
			}

			public string getAllocatorName()
			{
				return string.Empty;
			}

			public void dispose(object obj)
			{
				((List<IEventCallbackHolder<T>>) obj).Clear();
			}
		}

		private static readonly ListPoolManager manager = new ListPoolManager();

		private static readonly ObjectsPool myListPool = new ObjectsPool(4, manager, null, manager);

		/// <summary>
		/// Static per closed generic type, so ids are unique among all channels for one event type
		/// T, shared by every EventRouter, and start at 1 because the counter is raised before use.
		/// </summary>
		private static ulong __id = 0;

		public IListenerHolder registerListener(EventCallback<T> value)
		{
			__id++;
			var holder = new StrongEventCallbackHolder<T>(value, __id);
			myListeners.Add(holder);
			return new EventRouter.EventListener<T>(__id, holder, this);
		}

		/// <summary>
		/// Adds the object as given; it must implement IEventCallbackHolder&lt;T&gt;, because
		/// unregisterListener and fireEvent cast every entry, and calling this twice stores it
		/// twice.
		/// </summary>
		public void registerListener(object callbackHolder)
		{
			myListeners.Add(callbackHolder);
		}

		public void unregisterListener(ulong id)
		{
			// Walks backwards so RemoveAt never shifts entries still to be visited; it prunes dead
			// holders it passes and stops at the first id match, so a holder stored twice needs
			// two calls.
			for (int i = myListeners.Count - 1; i >= 0; i--)
			{
				IEventCallbackHolder<T> h = (IEventCallbackHolder<T>) myListeners[i];
				if (h.equals(id))
				{
					myListeners.RemoveAt(i);
					return;
				}
				if (!h.isAlive())
				{
					myListeners.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Lets EventRouter fire without knowing T; the cast holds because the router picks the
		/// channel by the event's runtime type.
		/// </summary>
		void IEventChannel.fireEvent(AbstractEvent anEvent)
		{
			fireEvent((T) anEvent);
		}

		public void fireEvent(T anEvent)
		{
			List<IEventCallbackHolder<T>> copy = (List<IEventCallbackHolder<T>>) myListPool.allocPooledObject();
			
			// Iterating backwards keeps the removals safe but fills the copy in reverse, so
			// listeners run newest registration first.
			for (int i = myListeners.Count - 1; i >= 0; i--)
			{
				IEventCallbackHolder<T> holder = (IEventCallbackHolder<T>) myListeners[i];
				if (!holder.isAlive())
				{
					myListeners.RemoveAt(i);
				}
				else
				{
					copy.Add(holder);
				}
			}
			
			for (int i = 0; i < copy.Count; i++)
			{
				IEventCallbackHolder<T> holder = copy[i];
				try
				{
					holder.invoke(anEvent);
				}
				catch (Exception e)
				{
					GameServices.errorManager.registerException(e);
				}
			}
			
			// The pool was built with ListPoolManager, whose dispose empties a list before it is
			// reused.
			myListPool.dispose(copy);
		}
	}
}
