#region NAMESPACES

using System;
using System.Globalization;

#endregion

namespace Quaretix.ValleTra.ShopManager
{
	public class OperandProvider
	{
		/// <summary>
		/// Converts an operand's raw value for the operand arithmetic and logic. Text is read with
		/// the invariant culture; for double either "." or "," is the decimal separator, so "3.5"
		/// and "3,5" both give 3.5. A bool comes only from "true"/"false" (any case) or a number
		/// (non-zero is true). A value that does not convert throws.
		/// </summary>
		public static object ConvertToType(object Value, Type type)
		{
			string text = Value as string;

			if (text != null && type == typeof(double))
				return double.Parse(text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);

			return Convert.ChangeType(Value, type, CultureInfo.InvariantCulture);
		}
	}
}
