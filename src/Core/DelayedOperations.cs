using Support;

namespace Core {

	/// <summary>
	/// Queues entity add and remove calls while the owner reports delayed mode; otherwise they run
	/// at once.
	/// </summary>
	public class DelayedOperations
	{
		private o myDelayed;
		private OperationPool myOperationPool = new OperationPool();
		private global::C.ta<PendingOperation> myOperations = new global::C.ta<PendingOperation>(8);

		public DelayedOperations(o owner)
		{
			myDelayed = owner;
		}

		public void AddEntity(EntityBase entity)
		{
			if (myDelayed.A())
			{
				PendingOperation operation = (PendingOperation)myOperationPool.allocPooledObject();
				operation.SetAdd(entity);
				myOperations.b(operation);
			}
			else
			{
				entity.F();
			}
		}

		public void RemoveEntity(EntityBase entity)
		{
			if (myDelayed.A())
			{
				PendingOperation operation = (PendingOperation)myOperationPool.allocPooledObject();
				operation.SetRemove(entity);
				myOperations.b(operation);
			}
			else
			{
				entity.f();
			}
		}

		public bool HasPendingOperations()
		{
			return myOperations.A() > 0;
		}

		public void ProcessOperations()
		{
			// The count is read on each pass, so operations queued during processing also run in
			// this pass.
			for (int i = 0; i < myOperations.A(); i++)
			{
				PendingOperation operation = myOperations.a(i);
				switch (operation.type)
				{
					case PendingOperation.Type.Add:
						operation.entity.F();
						break;
					case PendingOperation.Type.Remove:
						operation.entity.f();
						break;
				}
				// Each operation goes back to the pool after it runs; the list is emptied only at
				// the end.
				myOperationPool.dispose(operation);
			}
			myOperations.b();
		}
	}
}
