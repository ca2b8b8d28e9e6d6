// Stand-in for Unity's scene classes: the host engine is not on this machine. A game object
// holds components and a transform; a component's name is its game object's.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GameObject : Object
	{
		public readonly Transform transform;
		private readonly List<Component> myComponents = new List<Component>();
		private bool myActive = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
		}

		public bool activeSelf
		{
			get { return myActive; }
		}

		public void SetActive(bool value)
		{
			myActive = value;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			// Unlike Unity, which calls Awake and OnEnable on a MonoBehaviour added to an active
			// game object, this stub only creates the instance and lists it.
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			myComponents.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in myComponents)
			{
				if (component is T)
				{
					return (T)(object)component;
				}
			}
			return default(T);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}
	}

	public class MonoBehaviour : Component
	{
	}

	/// <summary>
	/// Position in its parent's space; there is no rotation or scale.
	/// </summary>
	public class Transform : Component
	{
		private Transform myParent;
		private readonly List<Transform> myChildren = new List<Transform>();

		public Vector3 localPosition;

		public Transform parent
		{
			get { return myParent; }
			set
			{
				if (myParent != null)
				{
					myParent.myChildren.Remove(this);
				}
				myParent = value;
				if (value != null)
				{
					value.myChildren.Add(this);
				}
			}
		}

		public int childCount
		{
			get { return myChildren.Count; }
		}

		public Transform GetChild(int index)
		{
			return myChildren[index];
		}

		public Vector3 position
		{
			get { return myParent == null ? localPosition : myParent.position + localPosition; }
			set { localPosition = myParent == null ? value : value - myParent.position; }
		}
	}
}
