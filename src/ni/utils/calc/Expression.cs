/*
 * Builds calculations as trees of expressions over calc variables. A leaf hands back its own
 * variable. Each operation node first calculates its one or two child expressions, then writes the
 * combined value into its own result variable through setValue, so that variable's range and
 * listeners apply as they would to any other change.
 */
using System;

namespace ni.utils.calc
{
	/// <summary>
	/// A calculation over calc variables; calculate() leaves the result in the expression's result
	/// variable and returns it.
	/// </summary>
	public abstract class Expression
	{
		public abstract CalcVarBase calculate();
	}

	public class VariableExpression : Expression
	{
		private readonly CalcVarBase myVariable;

		public VariableExpression(CalcVarBase variable)
		{
			myVariable = variable;
		}

		public override CalcVarBase calculate()
		{
			// The caller gets the variable itself, not a copy of its value, so later changes to it
			// show through.
			return myVariable;
		}
	}

	/// <summary>
	/// Applies an operation to the values of one or two expressions.
	/// </summary>
	public abstract class ResultExpression : Expression
	{
		/// <summary>
		/// The result variable is filled on every calculate(); its range, if set, clamps what apply
		/// returns, and its listeners fire only when the stored value changes.
		/// </summary>
		private readonly CalcVarFloat myResult;
		private readonly Expression myA;
		private readonly Expression myB;

		protected ResultExpression(CalcVarFloat result, Expression a, Expression b)
		{
			myResult = result;
			myA = a;
			myB = b;
		}

		protected abstract float apply(float a, float b);

		public override CalcVarBase calculate()
		{
			float a = myA.calculate().getValue();
			// One-operand expressions pass null as b, so apply sees 0 there.
			float b = myB == null ? 0 : myB.calculate().getValue();
			myResult.setValue(apply(a, b));
			return myResult;
		}
	}

	public class AssignmentExpression : ResultExpression
	{
		public AssignmentExpression(CalcVarFloat result, Expression e) : base(result, e, null)
		{
		}

		protected override float apply(float a, float b)
		{
			return a;
		}
	}

	public class MulExpression : ResultExpression
	{
		public MulExpression(CalcVarFloat result, Expression a, Expression b) : base(result, a, b)
		{
		}

		protected override float apply(float a, float b)
		{
			return a * b;
		}
	}

	public class AddExpression : ResultExpression
	{
		public AddExpression(CalcVarFloat result, Expression a, Expression b) : base(result, a, b)
		{
		}

		protected override float apply(float a, float b)
		{
			return a + b;
		}
	}

	public class GuardNotNegativeExpression : ResultExpression
	{
		public GuardNotNegativeExpression(CalcVarFloat result, Expression e) : base(result, e, null)
		{
		}

		protected override float apply(float a, float b)
		{
			// Raises negatives to zero: -3 gives 0, while 5 stays 5.
			return Math.Max(a, 0);
		}
	}

	public class GuardMaxValueExpression : ResultExpression
	{
		public GuardMaxValueExpression(CalcVarFloat result, Expression e, Expression max) : base(result, e, max)
		{
		}

		protected override float apply(float a, float b)
		{
			// Caps at the max expression's value: 12 with a max of 10 gives 10.
			return Math.Min(a, b);
		}
	}
}
