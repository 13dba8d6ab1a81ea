#region NAMESPACES

using System;

#endregion

namespace Quaretix.ValleTra.ShopManager
{
	/// <summary>
	/// Text operand. A null value counts as empty text. Comparisons are ordinal and case-sensitive.
	/// Each operation returns a new operand and leaves both inputs unchanged.
	/// </summary>
	public class StringOperand : Operand
	{
		public StringOperand(object strToken) : base(strToken)
		{
		}

		private string Text
		{
			get {return Convert.ToString(Value);}
		}

		private int CompareTo(StringOperand rs)
		{
			return string.CompareOrdinal(Text, rs.Text);
		}

		public Operand Plus(StringOperand rs)
		{
			return new StringOperand(Text + rs.Text);
		}

		/// <summary>
		/// Text cannot be subtracted, so both sides must read as numbers and the result is a
		/// DigitOperand; otherwise this throws and BinaryOperator joins the sides with "-".
		/// </summary>
		public Operand Minus(StringOperand rs)
		{
			return new DigitOperand((double)OperandProvider.ConvertToType(this.Value, typeof(double))
				- (double)OperandProvider.ConvertToType(rs.Value, typeof(double)));
		}

		public object EqualTo(StringOperand rs)
		{
			return new BoolOperand(CompareTo(rs) == 0);
		}

		public object NotEqualTo(StringOperand rs)
		{
			return new BoolOperand(CompareTo(rs) != 0);
		}

		public object LessThan(StringOperand rs)
		{
			return new BoolOperand(CompareTo(rs) < 0);
		}

		public object LessThanOrEqualTo(StringOperand rs)
		{
			return new BoolOperand(CompareTo(rs) <= 0);
		}

		public object GreaterThan(StringOperand rs)
		{
			return new BoolOperand(CompareTo(rs) > 0);
		}

		public object GreaterThanOrEqualTo(StringOperand rs)
		{
			return new BoolOperand(CompareTo(rs) >= 0);
		}
	}
}
