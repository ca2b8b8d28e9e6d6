/*
 * Routes events to one EventChannel per event type, created on first registration and kept in a
 * dictionary keyed by Type. Unregistering or firing a type that has no channel does nothing.
 * EventListener is the handle returned for one registration: unlisten removes its holder by id and
 * listen adds that same holder back to the channel.
 */
using System;
using System.Collections.Generic;

namespace ni.events
{
	public class EventRouter
	{
		private readonly Dictionary<Type, object> myChannels;

		public EventRouter()
		{
			myChannels = new Dictionary<Type, object>();
		}

		public IListenerHolder registerListener<T>(EventCallback<T> value) where T : AbstractEvent
		{
			var type = typeof(T);
			if (!myChannels.ContainsKey(type))
			{
				myChannels.Add(type, new EventChannel<T>());
			}

			// The cast holds because this method alone stores channels, always an EventChannel<T>
			// under typeof(T).
			var channel = (EventChannel<T>)myChannels[type];
			return channel.registerListener(value);
		}

		public void unregisterListener<T>(ulong id) where T : AbstractEvent
		{
			var type = typeof(T);
			if (myChannels.ContainsKey(type))
			{
				var channel = (EventChannel<T>) myChannels[type];
				channel.unregisterListener(id);
			}
		}

		public void fireEvent<T>(T anEvent) where T : AbstractEvent
		{
			// Uses the runtime type, so an event fired as its base type reaches its own listeners.
			var type = anEvent.GetType();
			if (myChannels.ContainsKey(type))
			{
				var channel = (IEventChannel) myChannels[type];
				channel.fireEvent(anEvent);
			}
		}
		
		internal class EventListener<TL> : IListenerHolder where TL : AbstractEvent
		{
			private readonly ulong __id;
			private readonly object myCallbackHolder;
			private readonly EventChannel<TL> myChannel;

			public EventListener(ulong id, object callbackHolder, EventChannel<TL> channel)
			{
				__id = id;
				myCallbackHolder = callbackHolder;
				myChannel = channel;
			}

			public void unlisten()
			{
				// Removes by id only; a later listen re-adds the same holder object with the same
				// id.
				myChannel.unregisterListener(__id);
			}

			public void listen()
			{
				myChannel.registerListener(myCallbackHolder);
			}
		}
	}
}
