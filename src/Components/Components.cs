using System;
using Support;
using UnityEngine;

namespace Components
{
	/// <summary>
	/// A component made by the entity engine, with the index it is kept under on an entity.
	/// </summary>
	public class ComponentKey
	{
		public readonly int index;
		public readonly object component;

		public ComponentKey(int index, object component)
		{
			this.index = index;
			this.component = component;
		}
	}

	public class JobSpeedComponent
	{
		public static int index = 0;

		public Func<float> myJobSpeedCoeff;
	}

	public class RunSpeedComponent
	{
		public static int index = 1;

		public Func<float> getValue;
	}

	/// <summary>
	/// The position and scale of an entity's transform.
	/// </summary>
	public class TransformDataComponent
	{
		public static int index = 2;

		private readonly Transform myTransform;
		public float scaleX = 1;
		public float scaleY = 1;

		public TransformDataComponent(Transform transform)
		{
			myTransform = transform;
		}

		public float x
		{
			get { return myTransform.localPosition.x; }
		}

		public float y
		{
			get { return myTransform.localPosition.y; }
		}

		public float z
		{
			get { return myTransform.localPosition.z; }
		}

		public Transform getTransform()
		{
			return myTransform;
		}

		public void setPosition(Vector3 pos)
		{
			myTransform.localPosition = pos;
		}

		public void setScale(float x, float y)
		{
			scaleX = x;
			scaleY = y;
		}
	}

	/// <summary>
	/// Plays an animation sequence, once or looped.
	/// </summary>
	public class AnimatorComponent
	{
		public static int index = 3;

		public string myAnimation;
		public string mySequence;
		public bool myIsLooped = true;

		public void setLooped(bool looped)
		{
			myIsLooped = looped;
		}
	}

	public class GameObjectDescriptorComponent
	{
		public GameObjectDescriptor myGameObjectDescriptor;
	}
}
