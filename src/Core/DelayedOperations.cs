/*
 * Applies entity adds and removes at once, or queues them as pooled PendingOperation records while
 * the owner reports IsDelayed. ProcessOperations replays the queue in call order, hands each
 * record back to the pool and empties the list. Queued changes reach the engine only when some
 * caller runs ProcessOperations.
 */
using System.Collections.Generic;
using Support;

namespace Core {

	public class DelayedOperations
	{
		/// <summary>
		/// Asked again on every AddEntity and RemoveEntity call, so one entity can be applied at
		/// once and the next queued if the owner's state changes between calls.
		/// </summary>
		private DelayedOperationsOwner myDelayed;
		private OperationPool myOperationPool = new OperationPool();
		private List<PendingOperation> myOperations = new List<PendingOperation>(8);

		public DelayedOperations(DelayedOperationsOwner owner)
		{
			myDelayed = owner;
		}

		public void AddEntity(EntityBase entity)
		{
			if (myDelayed.IsDelayed())
			{
				PendingOperation operation = (PendingOperation)myOperationPool.allocPooledObject();
				operation.SetAdd(entity);
				myOperations.Add(operation);
			}
			else
			{
				entity.AddToEngine();
			}
		}

		public void RemoveEntity(EntityBase entity)
		{
			if (myDelayed.IsDelayed())
			{
				PendingOperation operation = (PendingOperation)myOperationPool.allocPooledObject();
				operation.SetRemove(entity);
				myOperations.Add(operation);
			}
			else
			{
				entity.RemoveFromEngine();
			}
		}

		public bool HasPendingOperations()
		{
			return myOperations.Count > 0;
		}

		public void ProcessOperations()
		{
			// Count is read on each pass, so an operation queued during replay, such as an
			// AddEntity made from AddToEngine while the owner is still delayed, also runs in this
			// same pass.
			for (int i = 0; i < myOperations.Count; i++)
			{
				PendingOperation operation = myOperations[i];
				switch (operation.type)
				{
					case PendingOperation.Type.Add:
						operation.entity.AddToEngine();
						break;
					case PendingOperation.Type.Remove:
						operation.entity.RemoveFromEngine();
						break;
				}
				myOperationPool.dispose(operation);
			}
			// Runs after the loop so that operations appended during replay are not lost partway
			// through.
			myOperations.Clear();
		}
	}
}
