using ni.utils.str;

namespace ni.utils.calc.context
{
	public interface ICalcVarContext
	{
		CalcVarBase getVariable(Str name);
	}

	/// <summary>
	/// One change of a variable by an expression; rollback undoes what commit did.
	/// </summary>
	public abstract class CalcVarOperation
	{
		protected readonly CalcVarBase myTarget;
		protected readonly Expression myExpression;

		protected CalcVarOperation(CalcVarBase target, Expression e)
		{
			myTarget = target;
			myExpression = e;
		}

		public abstract void commit();

		public abstract void rollback();

		/// <summary>
		/// Sets the variable to the expression's value; rollback restores the value it had.
		/// </summary>
		public class Set : CalcVarOperation
		{
			private float myOldValue;

			public Set(CalcVarBase target, Expression e) : base(target, e)
			{
			}

			public override void commit()
			{
				myOldValue = myTarget.getValue();
				myTarget.setValue(myExpression.calculate().getValue());
			}

			public override void rollback()
			{
				myTarget.setValue(myOldValue);
			}
		}

		/// <summary>
		/// Adds the expression's value; rollback takes the same amount off again.
		/// </summary>
		public class Increment : CalcVarOperation
		{
			private float myDelta;

			public Increment(CalcVarBase target, Expression e) : base(target, e)
			{
			}

			public override void commit()
			{
				myDelta = myExpression.calculate().getValue();
				myTarget.inc(myDelta);
			}

			public override void rollback()
			{
				myTarget.inc(-myDelta);
			}
		}
	}
}
