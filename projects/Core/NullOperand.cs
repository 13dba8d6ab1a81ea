#region NAMESPACES

using System;

#endregion

namespace Quaretix.ValleTra.ShopManager
{
	/// <summary>
	/// A missing value. Arithmetic with it gives a NullOperand again. In comparisons it equals
	/// only an empty right side (null or empty text, which "EMPTY" becomes) and sorts below
	/// anything else.
	/// </summary>
	public class NullOperand : Operand
	{
		public NullOperand() : base(null)
		{
		}

		private static bool IsEmpty(Operand rs)
		{
			return rs == null || rs.Value == null || rs.Value.ToString() == string.Empty;
		}

		public Operand Plus(Operand rs)
		{
			return new NullOperand();
		}

		public Operand Minus(Operand rs)
		{
			return new NullOperand();
		}

		public Operand Multiply(Operand rs)
		{
			return new NullOperand();
		}

		public Operand Divide(Operand rs)
		{
			return new NullOperand();
		}

		public Operand Modulo(Operand rs)
		{
			return new NullOperand();
		}

		public object EqualTo(Operand rs)
		{
			return new BoolOperand(IsEmpty(rs));
		}

		public object NotEqualTo(Operand rs)
		{
			return new BoolOperand(!IsEmpty(rs));
		}

		public object LessThan(Operand rs)
		{
			return new BoolOperand(!IsEmpty(rs));
		}

		public object LessThanOrEqualTo(Operand rs)
		{
			return new BoolOperand(true);
		}

		public object GreaterThan(Operand rs)
		{
			return new BoolOperand(false);
		}

		public object GreaterThanOrEqualTo(Operand rs)
		{
			return new BoolOperand(IsEmpty(rs));
		}
	}
}
