using System;
using App.Config;
using ni.events;
using ni.utils.str;
using UnityEngine;

namespace ni.game.based
{
	/// <summary>
	/// The root of the game's scene objects: a component on its own game object, with children
	/// kept through the transforms, and handlers that run when it is destroyed.
	/// </summary>
	public class BaseObject : MonoBehaviour
	{
		private readonly Hook myDestroyHandlers = new Hook();
		private bool myIsAlive = true;
		private Components.TransformDataComponent myTransformDataComponent;

		public RendererHolder rendererHolder;

		public Transform _sys_transform
		{
			get { return transform; }
		}

		public Components.TransformDataComponent TransformDataComponent
		{
			get
			{
				if (myTransformDataComponent == null)
				{
					myTransformDataComponent = new Components.TransformDataComponent(transform);
				}
				return myTransformDataComponent;
			}
		}

		public void initializeRendererHolder()
		{
			rendererHolder = new RendererHolder();
		}

		/// <summary>
		/// Creates the object on a new game object and calls its onCreated.
		/// </summary>
		public static T createObject<T>() where T : BaseObject
		{
			T obj = (T)allocObject(typeof(T));
			obj.notifyCreated();
			return obj;
		}

		/// <summary>
		/// Creates the object without calling onCreated, for callers that set it up first.
		/// </summary>
		public static BaseObject allocObject(Type type)
		{
			return (BaseObject)new GameObject(type.Name).AddComponent(type);
		}

		protected virtual void onCreated()
		{
		}

		public void notifyCreated()
		{
			onCreated();
		}

		public void addChild(BaseObject child, Vector3 localPos, bool flag = false)
		{
			addChild(child.transform, localPos);
		}

		public void addChild(Transform child, Vector3 localPos)
		{
			child.parent = transform;
			child.localPosition = localPos;
		}

		public BaseObject getChildByName(string name)
		{
			return getChildByName<BaseObject>(name);
		}

		/// <summary>
		/// Searches the whole subtree, depth first.
		/// </summary>
		public T getChildByName<T>(string name) where T : BaseObject
		{
			T found = null;
			forEachChildren<T>(child =>
			{
				if (child.name == name)
				{
					found = child;
				}
				return found == null;
			});
			return found;
		}

		/// <summary>
		/// Calls back for each descendant of type T, depth first, while the callback returns true.
		/// </summary>
		public void forEachChildren<T>(Func<T, bool> callback) where T : BaseObject
		{
			visitChildren(transform, callback);
		}

		private static bool visitChildren<T>(Transform parent, Func<T, bool> callback) where T : BaseObject
		{
			for (int i = 0; i < parent.childCount; i++)
			{
				Transform child = parent.GetChild(i);
				T obj = child.gameObject.GetComponent<T>();
				if (obj != null && !callback(obj))
				{
					return false;
				}
				if (!visitChildren(child, callback))
				{
					return false;
				}
			}
			return true;
		}

		public void setActive(bool isActive)
		{
			gameObject.SetActive(isActive);
		}

		public bool isActive()
		{
			return gameObject.activeSelf;
		}

		/// <summary>
		/// Active itself and through all its parents.
		/// </summary>
		public bool isActiveDeeply()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				if (!t.gameObject.activeSelf)
				{
					return false;
				}
			}
			return true;
		}

		public bool isAlive()
		{
			return myIsAlive;
		}

		public void addDestroyHandler(HookHandler handler, Str key = null)
		{
			myDestroyHandlers.addHandler(handler, key);
		}

		/// <summary>
		/// Listens while the object lives.
		/// </summary>
		public void listenEvents<T>(EventCallback<T> callback) where T : AbstractEvent
		{
			IListenerHolder holder = GameServices.eventRouter.registerListener(callback);
			addDestroyHandler(holder.unlisten);
		}

		/// <summary>
		/// Runs the destroy handlers, destroys the children, then takes the object out of the
		/// scene. A second call does nothing.
		/// </summary>
		public void destroy()
		{
			if (!myIsAlive)
			{
				return;
			}
			myIsAlive = false;
			myDestroyHandlers.processHandlers();
			for (int i = transform.childCount - 1; i >= 0; i--)
			{
				BaseObject child = transform.GetChild(i).gameObject.GetComponent<BaseObject>();
				if (child != null)
				{
					child.destroy();
				}
			}
			Destroy(gameObject);
		}
	}
}
