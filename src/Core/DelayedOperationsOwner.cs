namespace Core
{
	/// <summary>
	/// Owner of a DelayedOperations: IsDelayed() tells whether entity operations must wait.
	/// </summary>
	public abstract class DelayedOperationsOwner
	{
		public abstract bool IsDelayed();
	}
}
