namespace Core
{
	/// <summary>
	/// An entity of the entity engine. AddToEngine() puts it in its engine's list and
	/// RemoveFromEngine() takes it out; the engine decides when those run.
	/// </summary>
	public class EntityBase
	{
		public EntityEngine myEngine;

		public void AddToEngine()
		{
			myEngine.getEntities().Add(this);
		}

		public void RemoveFromEngine()
		{
			myEngine.getEntities().Remove(this);
		}

		public virtual void update()
		{
		}
	}
}
