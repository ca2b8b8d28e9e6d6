/*
 * Two wrappers that a channel can store per listener, each tagged with an id that equals matches.
 * The weak holder keeps the method and only a WeakReference to the target object, rebuilding a
 * delegate on every invoke, so listening alone does not keep the target reachable. The strong
 * holder keeps the delegate itself and always reports alive.
 */
using System;
using System.Reflection;
using ni.utils.debug;

namespace ni.events
{
	internal class WeakEventCallbackHolder<T> : IEventCallbackHolder<T> where T : AbstractEvent
	{
		private readonly WeakReference myReference;
		private readonly MethodInfo myMethod;
		
		private readonly ulong __id;
		
		public WeakEventCallbackHolder(EventCallback<T> target, ulong id)
		{
			__id = id;
			
			Guard.NullLocalVariable(target.Method, "target.Method");
			// The target object is the only part held weakly, so a callback without one cannot be
			// tracked and the guard rejects it.
			Guard.NullLocalVariable(target.Target, "target.Target: Probably lambda is used for listening. Please, use member method");
			
			myMethod = target.Method;
			myReference = new WeakReference(target.Target);
		}

		/// <summary>
		/// Turns false once the target has been collected; EventChannel drops such holders the next
		/// time it fires or unregisters.
		/// </summary>
		public bool isAlive()
		{
			return myReference.IsAlive;
		}

		public void invoke(T evt)
		{
			EventCallback<T> callback = (EventCallback<T>) Delegate.CreateDelegate(typeof(EventCallback<T>), myReference.Target, myMethod);
			
			if (callback != null)
			{
				callback(evt);
			}
		}

		public bool equals(ulong id)
		{
			return __id == id;
		}
	}
	
	internal class StrongEventCallbackHolder<T> : IEventCallbackHolder<T> where T : AbstractEvent
	{
		private readonly EventCallback<T> myTarget;
		
		private readonly ulong __id;
		
		public StrongEventCallbackHolder(EventCallback<T> target, ulong id)
		{
			myTarget = target;
			__id = id;
		}

		public bool isAlive()
		{
			return true;
		}

		public void invoke(T evt)
		{
			myTarget(evt);
		}

		public bool equals(ulong id)
		{
			return __id == id;
		}
	}
}
