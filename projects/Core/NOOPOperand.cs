#region NAMESPACES

using System;

#endregion

namespace Quaretix.ValleTra.ShopManager
{
	/// <summary>
	/// An operand that switches the operator off: every operation returns this operand, so its
	/// value passes through unchanged. BinaryOperator turns the left side into one when the right
	/// side is a NOOPOperand, so "x op NOOP" gives x.
	/// </summary>
	public class NOOPOperand : Operand
	{
		public NOOPOperand(object strToken) : base(strToken)
		{
		}

		public Operand Plus(Operand rs) {return this;}

		public Operand Minus(Operand rs) {return this;}

		public Operand Multiply(Operand rs) {return this;}

		public Operand Divide(Operand rs) {return this;}

		public Operand Modulo(Operand rs) {return this;}

		public Operand EqualTo(Operand rs) {return this;}

		public Operand NotEqualTo(Operand rs) {return this;}

		public Operand LessThan(Operand rs) {return this;}

		public Operand LessThanOrEqualTo(Operand rs) {return this;}

		public Operand GreaterThan(Operand rs) {return this;}

		public Operand GreaterThanOrEqualTo(Operand rs) {return this;}

		public Operand AND(Operand rs) {return this;}

		public Operand OR(Operand rs) {return this;}
	}
}
