namespace Core
{
	/// <summary>
	/// An entity of the entity engine. F() puts it in its engine's list and f() takes it out; the
	/// engine decides when those run.
	/// </summary>
	public class EntityBase
	{
		public EntityEngine myEngine;

		public void F()
		{
			myEngine.getEntities().Add(this);
		}

		public void f()
		{
			myEngine.getEntities().Remove(this);
		}

		public virtual void update()
		{
		}
	}
}
