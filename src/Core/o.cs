namespace Core
{
	/// <summary>
	/// Owner of a DelayedOperations: A() tells whether entity operations must wait.
	/// </summary>
	public abstract class o
	{
		public abstract bool A();
	}
}
