using System.Collections.Generic;
using Components;

namespace Core
{
	/// <summary>
	/// Holds the entities and updates them each frame. While it updates, adds and removes wait in
	/// its DelayedOperations and run once the pass is over.
	/// </summary>
	public class EntityEngine : DelayedOperationsOwner
	{
		private readonly List<EntityBase> myEntities = new List<EntityBase>();
		private readonly DelayedOperations myOperations;
		private bool myIsUpdating;

		public EntityEngine()
		{
			myOperations = new DelayedOperations(this);
		}

		public override bool IsDelayed()
		{
			return myIsUpdating;
		}

		public List<EntityBase> getEntities()
		{
			return myEntities;
		}

		public void addEntity(EntityBase entity)
		{
			entity.myEngine = this;
			myOperations.AddEntity(entity);
		}

		public void removeEntity(EntityBase entity)
		{
			myOperations.RemoveEntity(entity);
		}

		/// <summary>
		/// A new component of type T, keyed by the index that T declares.
		/// </summary>
		public object createComponent<T>() where T : new()
		{
			return new ComponentKey((int)typeof(T).GetField("index").GetValue(null), new T());
		}

		public void update()
		{
			myIsUpdating = true;
			for (int i = 0; i < myEntities.Count; i++)
			{
				myEntities[i].update();
			}
			myIsUpdating = false;
			myOperations.ProcessOperations();
		}
	}
}
