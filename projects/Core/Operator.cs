/*
 * Defines the operators and operand types of an expression evaluator. OperatorProvider turns a
 * token into a ShopOperator, MonadicOperator or BinaryOperator, and ranks operator tokens by their
 * position in one list so a parser can order evaluation; BINDOperatorProvider ranks word operators
 * the same way. BinaryOperator.Eval looks at the exact runtime type of its left operand and
 * converts the right operand to the same kind. It then hands both to that operand class's method
 * for the operator, so DigitOperand works in doubles and BoolOperand in booleans. The Digit and
 * Bool methods return new operand objects; tokens with no meaning for an operand kind give null.
 */
#region NAMESPACES

using System;


#endregion

namespace Quaretix.ValleTra.ShopManager
{
	#region OPERATOR

	/// <summary>
	/// Base of all operators: it only stores the token. Each of its three Eval overloads (no
	/// operand, one, two) returns null, so a subclass answers only for the arity it overrides;
	/// calling the one-operand Eval on a BinaryOperator, for instance, gives null.
	/// </summary>
	public class Operator
	{
		/// <summary>
		/// The operator token as passed in; CreateOperator passes it trimmed. ToString and every
		/// subclass switch call ToString on it, so it must not be null.
		/// </summary>
		protected object _operatorValue;

		public Operator(object strOperator)
		{
			this._operatorValue = strOperator;
		}

		public object Value
		{
			get {return _operatorValue;}
			set {_operatorValue = value;}
		}

		public override string ToString()
		{
			return _operatorValue.ToString();
		}

		public virtual object Eval()
		{
			return null;
		}

		public virtual object Eval(object operand)
		{
			return null;
		}

		public virtual object Eval(object op1, object op2)
		{
			return null;
		}
	}

	public class MonadicOperator : Operator
	{
		public MonadicOperator(object strOperator): base(strOperator){}

		public override string ToString()
		{
			return Value.ToString();
		}

		/// <summary>
		/// Applies a sign prefix to a number by text, not by arithmetic: "_" yields a new
		/// DigitOperand whose value is "-" followed by the operand's text, and "#" one with "+" in
		/// front, so 5 becomes the string "-5". Any other token, or an operand whose runtime type
		/// is not exactly DigitOperand, gives null.
		/// </summary>
		public override object Eval(object operand)
		{
			if (operand.GetType() == typeof(DigitOperand))
			{	
				switch (_operatorValue.ToString())
				{
					case "_":
						return new DigitOperand("-" + ((DigitOperand)operand).Value.ToString());
					case "#":
						return new DigitOperand("+" + ((DigitOperand)operand).Value.ToString());
				}
				
				return null;
			}
			else
				return null;
		}
	}

	public class BinaryOperator : Operator
	{

		public BinaryOperator(object strOperator): base(strOperator){}

		public override string ToString()
		{
			return Value.ToString();
		}

		/// <summary>
		/// Evaluates a two-operand expression by first normalising the operands and then choosing a
		/// branch from the exact runtime type of the left side. The right side is converted to the
		/// left side's kind, and the matching method of that operand class does the work. Non-null
		/// sides must be Operand instances, since several steps cast them to Operand. A left side
		/// of any other type throws.
		/// </summary>
		public override object Eval(object leftSide, object rightSide)
		{			
			// Missing sides are treated as empty strings, which lets the next steps decide the
			// kind.
			if (leftSide == null)
				leftSide = new StringOperand(string.Empty);
			if (rightSide == null)
				rightSide = new StringOperand(string.Empty);

			// A NOOPOperand on the right sends the whole pair to the NOOP branch by rewrapping the
			// left side's value, whatever its kind was.
			if (rightSide.GetType() == typeof(NOOPOperand))		
				leftSide = new NOOPOperand(((Operand)leftSide).Value);		

			// An empty string on the left facing a number is replaced by int.MinValue so the Digit
			// branch runs; an empty left side with "-" and 3 is therefore computed as int.MinValue
			// minus 3.
			if (leftSide.GetType() == typeof(StringOperand) 
				&& (string) ((StringOperand)leftSide).Value == string.Empty 
				&& rightSide.GetType() == typeof(DigitOperand))				
			{
				leftSide = new DigitOperand(int.MinValue);				
			}

			if (leftSide.GetType() == typeof(DigitOperand))
			{									
				if (rightSide == null)
					rightSide = new DigitOperand(int.MinValue);
				// A non-number right side is rewrapped as a DigitOperand over the same value, so
				// "+" with 2 and a StringOperand "3" adds 2 and 3, as long as that value converts
				// to double.
				if (rightSide.GetType() != typeof(DigitOperand))
				{							
					rightSide = new DigitOperand(((Operand)rightSide).Value);					
				}					

				// Arithmetic tokens return a new DigitOperand and comparison tokens a BoolOperand;
				// any other token, such as "&&", falls through to null.
				switch (_operatorValue.ToString())
				{
					case "+":
						return ((DigitOperand)leftSide).Plus((DigitOperand)rightSide);
					case "-":
						return ((DigitOperand)leftSide).Minus((DigitOperand)rightSide);
					case "*":
						return ((DigitOperand)leftSide).Multiply((DigitOperand)rightSide);
					case "/":
						return ((DigitOperand)leftSide).Divide((DigitOperand)rightSide);
					case "%":
						return ((DigitOperand)leftSide).Modulo((DigitOperand)rightSide);
					case "=":
						return ((DigitOperand)leftSide).EqualTo((DigitOperand)rightSide);
					case "<>":
						return ((DigitOperand)leftSide).NotEqualTo((DigitOperand)rightSide);
					case "<":
						return ((DigitOperand)leftSide).LessThan((DigitOperand)rightSide);
					case "<=":
						return ((DigitOperand)leftSide).LessThanOrEqualTo((DigitOperand)rightSide);
					case ">":
						return ((DigitOperand)leftSide).GreaterThan((DigitOperand)rightSide);
					case ">=":
						return ((DigitOperand)leftSide).GreaterThanOrEqualTo((DigitOperand)rightSide);
				}
				
				return null;

			}
			else if (leftSide.GetType() == typeof(StringOperand))
			{
				// The right side is rewrapped as a StringOperand, and any exception thrown on the
				// way or inside the StringOperand method is caught below.
				try
				{					
					if (rightSide == null)
						rightSide = new StringOperand(string.Empty);
				
					if (rightSide.GetType() != typeof(StringOperand))						
						rightSide = new StringOperand(((Operand)rightSide).Value);

					// A right value of exactly "EMPTY" (case-sensitive) is replaced by an empty
					// string. The assignment changes the Value of the operand object itself, so a
					// StringOperand passed in by the caller is left holding an empty value too.
					if (string.Compare(((Operand)rightSide).Value.ToString(), "EMPTY", false) == 0)
						((Operand)rightSide).Value = string.Empty;

					// Strings have no "*", "/" or "%"; those tokens return null.
					switch (_operatorValue.ToString())
					{
						case "+":
							return ((StringOperand)leftSide).Plus((StringOperand)rightSide);
						case "-":
							return ((StringOperand)leftSide).Minus((StringOperand)rightSide);
						case "=":
							return ((StringOperand)leftSide).EqualTo((StringOperand)rightSide);
						case "<>":
							return ((StringOperand)leftSide).NotEqualTo((StringOperand)rightSide);
						case "<":
							return ((StringOperand)leftSide).LessThan((StringOperand)rightSide);
						case "<=":
							return ((StringOperand)leftSide).LessThanOrEqualTo((StringOperand)rightSide);
						case ">":
							return ((StringOperand)leftSide).GreaterThan((StringOperand)rightSide);
						case ">=":
							return ((StringOperand)leftSide).GreaterThanOrEqualTo((StringOperand)rightSide);
				
					}
				
					return null;
				}
				catch
				{
					// On any failure the result is a StringOperand made of the text of the left
					// side, the operator token and the right side, in that order.
					return new StringOperand(leftSide.ToString() + _operatorValue.ToString() + rightSide.ToString());
				}
			}
			else if (leftSide.GetType() == typeof(BoolOperand))	
			{
					
				if (rightSide == null)
				{
					rightSide = new BoolOperand(false);					
				}
				// Any other kind on the right is rewrapped as a BoolOperand over its value. AND
				// and OR then convert both values through OperandProvider.ConvertToType, while "="
				// compares their text.
				if (rightSide.GetType() != typeof(BoolOperand))
				{											
					rightSide = new BoolOperand(((Operand)rightSide).Value);					
				}
				switch (_operatorValue.ToString())
				{
					case "&&":
						return ((BoolOperand)leftSide).AND((BoolOperand)rightSide);
					case "||":
						return ((BoolOperand)leftSide).OR((BoolOperand)rightSide);
					case "=":
						return ((BoolOperand)leftSide).EqualTo((BoolOperand)rightSide);
				}
				
				// Unlike the other branches, an unknown token here yields false rather than null.
				return new BoolOperand(false);

			}
			else if (leftSide.GetType() == typeof(NullOperand))
			{		
				// NullOperand gets the right side as a plain Operand without conversion, so its
				// methods decide what a mixed pair means; any exception becomes null.
				try
				{
					if (string.Compare(((Operand)rightSide).Value.ToString(), "EMPTY", false) == 0)
						((Operand)rightSide).Value = string.Empty;

					switch (_operatorValue.ToString())
					{
						case "+":
							return ((NullOperand)leftSide).Plus((Operand)rightSide);
						case "-":
							return ((NullOperand)leftSide).Minus((Operand)rightSide);
						case "*":
							return ((NullOperand)leftSide).Multiply((Operand)rightSide);
						case "/":
							return ((NullOperand)leftSide).Divide((Operand)rightSide);
						case "%":
							return ((NullOperand)leftSide).Modulo((Operand)rightSide);
						case "=":
							return ((NullOperand)leftSide).EqualTo((Operand)rightSide);
						case "<>":
							return ((NullOperand)leftSide).NotEqualTo((Operand)rightSide);
						case "<":
							return ((NullOperand)leftSide).LessThan((Operand)rightSide);
						case "<=":
							return ((NullOperand)leftSide).LessThanOrEqualTo((Operand)rightSide);
						case ">":
							return ((NullOperand)leftSide).GreaterThan((Operand)rightSide);
						case ">=":
							return ((NullOperand)leftSide).GreaterThanOrEqualTo((Operand)rightSide);
					}
				
					return null;
				}
				catch
				{
					return null;
				}
			}
			else if (leftSide.GetType() == typeof(NOOPOperand))
			{	
				// Same handling as the NullOperand branch, including the in-place "EMPTY"
				// replacement, plus "&&" and "||".
				try
				{		
					if (string.Compare(((Operand)rightSide).Value.ToString(), "EMPTY", false) == 0)
						((Operand)rightSide).Value = string.Empty;

					switch (_operatorValue.ToString())
					{
						case "+":
							return ((NOOPOperand)leftSide).Plus((Operand)rightSide);
						case "-":
							return ((NOOPOperand)leftSide).Minus((Operand)rightSide);
						case "*":
							return ((NOOPOperand)leftSide).Multiply((Operand)rightSide);
						case "/":
							return ((NOOPOperand)leftSide).Divide((Operand)rightSide);
						case "%":
							return ((NOOPOperand)leftSide).Modulo((Operand)rightSide);
						case "=":
							return ((NOOPOperand)leftSide).EqualTo((Operand)rightSide);
						case "<>":
							return ((NOOPOperand)leftSide).NotEqualTo((Operand)rightSide);
						case "<":
							return ((NOOPOperand)leftSide).LessThan((Operand)rightSide);
						case "<=":
							return ((NOOPOperand)leftSide).LessThanOrEqualTo((Operand)rightSide);
						case ">":
							return ((NOOPOperand)leftSide).GreaterThan((Operand)rightSide);
						case ">=":
							return ((NOOPOperand)leftSide).GreaterThanOrEqualTo((Operand)rightSide);
						case "&&":
							return ((NOOPOperand)leftSide).AND((Operand)rightSide);
						case "||":
							return ((NOOPOperand)leftSide).OR((Operand)rightSide);
						default:
							return null;
					}					
				}
				catch
				{
					return null;
				}
			}
			else
				throw new Exception("Unsupported operand type.");
		}
	}

	/// <summary>
	/// Operator for the "shop" token. It has no evaluation of its own: its no-operand Eval returns
	/// null, as do the inherited overloads.
	/// </summary>
	public class ShopOperator : Operator
	{
		public ShopOperator(object strOperator, Parser Parser) : base(strOperator)
		{		
			// Constructing one marks the parser as handling a shop tag, so CreateOperator with
			// "shop" has this side effect even if the result is discarded.
			Parser.IsShopTag = true;
		}

		public override string ToString()
		{
			return Value.ToString(); 
		}
		
		public override object Eval()
		{
			return null;
		}
	}

	public class OperatorProvider
	{
		#region IsOperator

		/// <summary>
		/// Priority comes from position in this list: a later entry ranks higher, so "||" (index 0)
		/// is lowest and "shop" (index 19) highest. Each token has its own rank, so "-" (12) ranks
		/// above "+" (11) and "*" (13) above both; moving an entry changes precedence.
		/// </summary>
		private static string[] _allOperatorsList = new string[] {"||", "&&", "|", "^", "&", "=", "<>",	"<", "<=", ">",	">=", "+", "-", "*", "/", "%", ",", "(", ")", "shop"};
		
		/// <summary>
		/// Matches the trimmed token against the list exactly, so " &amp;&amp; " counts, but "AND"
		/// and the monadic "#" and "_" do not.
		/// </summary>
		public static bool IsOperator(string strToken)
		{
			if (Array.IndexOf(_allOperatorsList, strToken.Trim()) == -1)
				return false;
			else
				return true;
		}

		#endregion

		#region CreateOperator

		/// <summary>
		/// Builds the operator object for a token after trimming it. The order of checks matters:
		/// "shop" first, then the two monadic tokens, then anything containing one of the binary
		/// characters. A token matching none, such as "^" or ",", becomes an equality operator.
		/// </summary>
		public static Operator CreateOperator(object objOperator, Parser Parser)
		{
			string strOperator = objOperator.ToString().Trim();
			string strBinaryOP = "+-*/%()=<>!&|";

			// In the monadic test below, the product of the two CompareTo results is zero only
			// when one of them is zero, that is, when the token is exactly "#" or "_".
			if (strOperator.CompareTo("shop") == 0)
				return new ShopOperator(strOperator, Parser);
			else if (strOperator.CompareTo("#")*strOperator.CompareTo("_") == 0)
				return new MonadicOperator(strOperator);
			else if (strOperator.IndexOfAny(strBinaryOP.ToCharArray()) > -1)
				return new BinaryOperator(strOperator);
			else 
				return new BinaryOperator("="); 
		}

		#endregion

		#region FOR LEXICAL PARSER 

		/// <summary>
		/// True when currOp ranks below prevOp, e.g. IsLowerPriority("+", "*") is true because 11
		/// &lt; 13. Tokens are compared exactly, without trimming, and an unknown one throws.
		/// </summary>
		public static bool IsLowerPriority(string currOp, string prevOp)
		{				
			int currIdx, prevIdx;

			GetCurrentAndPreviousIndex(_allOperatorsList, currOp, prevOp, out currIdx, out prevIdx);

			if (currIdx < prevIdx)
			{	
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Mirror of IsLowerPriority: IsHigherPriority("-", "+") is true since 12 &gt; 11.
		/// </summary>
		public static bool IsHigherPriority(string currOp, string prevOp)
		{	
			int currIdx, prevIdx;

			GetCurrentAndPreviousIndex(_allOperatorsList, currOp, prevOp, out currIdx, out prevIdx);

			if (currIdx > prevIdx)
			{	
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Equal only for the same token, because every list entry has its own index; "+" and "-"
		/// are not equal.
		/// </summary>
		public static bool IsEqualPriority(string currOp, string prevOp)
		{
			int currIdx, prevIdx;

			GetCurrentAndPreviousIndex(_allOperatorsList, currOp, prevOp, out currIdx, out prevIdx);

			if (currIdx == prevIdx)
			{	
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Finds both indexes in one pass over the given list (the parameter, not the static field
		/// of the same name) and stops as soon as both are known. A missing token throws with that
		/// token in the message, the current one checked first.
		/// </summary>
		private static void GetCurrentAndPreviousIndex(string[] _allOperatorsList, string currOp, string prevOp, out int currIdx, out int prevIdx)
		{
			currIdx = -1;
			prevIdx = -1;
			for (int i = 0; i < _allOperatorsList.Length; i++)
			{
				if (_allOperatorsList[i] == currOp)
				{	
					currIdx = i;
				}	
				if (_allOperatorsList[i] == prevOp)
				{	
					prevIdx = i;
				}	
				if(prevIdx != -1 && currIdx != -1)
				{
					break;
				}
			}
			if (currIdx == -1)
			{
				throw new Exception("Unknown operator - " + currOp);
			}
			if (prevIdx == -1)
			{
				throw new Exception("Unknown operator - " + prevOp);
			}
		}

		/// <summary>
		/// Lets the caller skip a token that would otherwise be an operator: while the current
		/// parameter is "property" (any case), a "-" is ignored. Every other pairing returns false.
		/// </summary>
		public static bool IsIgnoredOperator(string currParameter, string strToken)
		{
			switch (currParameter.ToLower())
			{
				case "property":
					switch (strToken.ToLower())
					{
						case "-":	//mobil-service
							return true;
					}
					break;
			}
			return false;
		}

		#endregion
	}

	#endregion

	#region OPERANDS

	/// <summary>
	/// Same priority scheme for the word operators: "OR" is lowest and ")" highest. Names match
	/// case-sensitively, so "and" is not recognised and would throw in the priority lookups.
	/// </summary>
	public class BINDOperatorProvider
	{
		public BINDOperatorProvider() { }

		#region IsOperator
		private static string[] _BINDOperatorsList = new string[] { "OR", "AND", "NOT", "XOR", "XAND", "NAND", "(", ")" };

		/// <summary>
		/// Trims before the exact lookup, whereas the priority methods below compare untrimmed.
		/// </summary>
		public static bool IsBINDOperator(string strToken)
		{
			if (Array.IndexOf(_BINDOperatorsList, strToken.Trim()) == -1)
				return false;
			else
				return true;
		}
		#endregion

		#region FOR LEXICAL PARSER
			
		/// <summary>
		/// Ranked by position in the list, e.g. IsLowerPriority("OR", "AND") is true as 0 &lt; 1,
		/// and IsHigherPriority("NAND", "XOR") is true as 5 &gt; 3.
		/// </summary>
		public static bool IsLowerPriority(string currOp, string prevOp)
		{				
			int currIdx, prevIdx;

			GetCurrentAndPreviousIndex(_BINDOperatorsList, currOp, prevOp, out currIdx, out prevIdx);

			if (currIdx < prevIdx)
			{	
				return true;
			}
			else
				return false;
		}

		public static bool IsHigherPriority(string currOp, string prevOp)
		{	
			int currIdx, prevIdx;

			GetCurrentAndPreviousIndex(_BINDOperatorsList, currOp, prevOp, out currIdx, out prevIdx);

			if (currIdx > prevIdx)
			{	
				return true;
			}
			else
				return false;
		}

		public static bool IsEqualPriority(string currOp, string prevOp)
		{
			int currIdx, prevIdx;

			GetCurrentAndPreviousIndex(_BINDOperatorsList, currOp, prevOp, out currIdx, out prevIdx);

			if (currIdx == prevIdx)
			{	
				return true;
			}
			else
				return false;
		}			

		/// <summary>
		/// Same single-pass lookup as in OperatorProvider, over the word list; an unknown token
		/// throws.
		/// </summary>
		private static void GetCurrentAndPreviousIndex(string[] _BINDOperatorsList, string currOp, string prevOp, out int currIdx, out int prevIdx)
		{
			currIdx = -1;
			prevIdx = -1;
			for (int i = 0; i < _BINDOperatorsList.Length; i++)
			{
				if (_BINDOperatorsList[i] == currOp)
				{	
					currIdx = i;
				}	
				if (_BINDOperatorsList[i] == prevOp)
				{	
					prevIdx = i;
				}	
				if(prevIdx != -1 && currIdx != -1)
				{
					break;
				}
			}
			if (currIdx == -1)
			{
				throw new Exception("Unknown operator - " + currOp);
			}
			if (prevIdx == -1)
			{
				throw new Exception("Unknown operator - " + prevOp);
			}
		}

		#endregion
	}

	/// <summary>
	/// Base wrapper for a value taking part in an expression. Its IConvertible members pass Value
	/// to the matching Convert method and ignore the format provider, except GetTypeCode and
	/// ToType, which throw.
	/// </summary>
	public class Operand : IConvertible
	{
		protected object _operandValue;

		public Operand(object strToken)
		{
			_operandValue = strToken;
		}

		public virtual object Value
		{
			get{return _operandValue;}
			set { _operandValue = value; }
		}

		/// <summary>
		/// Value must be non-null, since both ToString overloads call ToString on it.
		/// </summary>
		public override string ToString()
		{
			return _operandValue.ToString();		
		}

		#region Type convert methods

		public TypeCode GetTypeCode()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public bool ToBoolean(IFormatProvider provider)
		{
			return Convert.ToBoolean(Value);
		}

		public byte ToByte(IFormatProvider provider)
		{
			return Convert.ToByte(Value);
		}

		public char ToChar(IFormatProvider provider)
		{
			return Convert.ToChar(Value);
		}

		public DateTime ToDateTime(IFormatProvider provider)
		{
			return Convert.ToDateTime(Value);
		}

		public decimal ToDecimal(IFormatProvider provider)
		{
			return Convert.ToDecimal(Value);
		}

		public double ToDouble(IFormatProvider provider)
		{
			return (Double) Convert.ToDouble(Value);
		}

		public short ToInt16(IFormatProvider provider)
		{
			return Convert.ToInt16(Value);
		}

		public int ToInt32(IFormatProvider provider)
		{
			return Convert.ToInt32(Value);
		}

		public long ToInt64(IFormatProvider provider)
		{
			return Convert.ToInt64(Value);
		}

		public sbyte ToSByte(IFormatProvider provider)
		{
			return Convert.ToSByte(Value);
		}

		public float ToSingle(IFormatProvider provider)
		{
			return (Single)Convert.ToSingle(Value);
		}

		public string ToString(IFormatProvider provider)
		{
			return Value.ToString();
		}

		public object ToType(Type conversionType, IFormatProvider provider)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public ushort ToUInt16(IFormatProvider provider)
		{
			return Convert.ToUInt16(Value);
		}

		public uint ToUInt32(IFormatProvider provider)
		{
			return Convert.ToUInt32(Value);
		}

		public ulong ToUInt64(IFormatProvider provider)
		{
			return Convert.ToUInt64(Value);
		}

		#endregion
	}

	/// <summary>
	/// Numeric operand whose arithmetic is done in double: each operator converts both values
	/// through OperandProvider.ConvertToType to double and wraps the result. So 7 and 2 give 9.0,
	/// 5.0, 14.0, 3.5 and 1.0 for "+", "-", "*", "/" and "%". Every method rejects a right side
	/// that is not a DigitOperand, though a subclass passes this check.
	/// </summary>
	public class DigitOperand : Operand, IConvertible
	{
		#region CONSTRUCTORS

		public DigitOperand(object strToken) : base(strToken)
		{
		}

		#endregion

		public override string ToString()
		{
			return _operandValue.ToString();
		}

		#region MATHEMTICAL, COMPARISIONAL METHODS

		public Operand Plus(Operand rs)
		{
			if (!(rs is DigitOperand))
				throw new Exception("Argument invalid in DigitOperand.Plus : rs");

			DigitOperand ret = new DigitOperand((double)OperandProvider.ConvertToType(this.Value,typeof(double))
				+ (double)OperandProvider.ConvertToType(rs.Value,typeof(double)));
			return ret;
		}

		public Operand Minus(Operand rs)
		{
			if (!(rs is DigitOperand))
				throw new Exception("Argument invalid in DigitOperand.Minus : rs");

			DigitOperand ret = new DigitOperand((double)OperandProvider.ConvertToType(this.Value,typeof(double))
				- (double)OperandProvider.ConvertToType(rs.Value,typeof(double)));
			return ret;
		}

		public Operand Multiply(Operand rs)
		{
			if (!(rs is DigitOperand))
				throw new Exception("Argument invalid in DigitOperand.Multiply : rs");

			DigitOperand ret = new DigitOperand((double)OperandProvider.ConvertToType(this.Value,typeof(double))
				* (double)OperandProvider.ConvertToType(rs.Value,typeof(double)));
			return ret;
		}

		/// <summary>
		/// Double division: a zero divisor gives positive or negative infinity, or NaN for 0/0,
		/// rather than an exception.
		/// </summary>
		public Operand Divide(Operand rs)
		{
			if (!(rs is DigitOperand))
				throw new Exception("Argument invalid in DigitOperand.Divide : rs");

			DigitOperand ret = new DigitOperand((double)OperandProvider.ConvertToType(this.Value,typeof(double))
				/ (double)OperandProvider.ConvertToType(rs.Value,typeof(double)));
			return ret;
		}

		/// <summary>
		/// The double remainder takes the sign of the left operand, so -7 % 2 is -1; a zero divisor
		/// gives NaN.
		/// </summary>
		public Operand Modulo(Operand rs)
		{
			if (!(rs is DigitOperand))
				throw new Exception("Argument invalid in DigitOperand.Modulo : rs");

			DigitOperand ret = new DigitOperand((double)OperandProvider.ConvertToType(this.Value,typeof(double))
				% (double)OperandProvider.ConvertToType(rs.Value,typeof(double)));
			return ret;
		}

		public object EqualTo(Operand rs)
		{
			if (!(rs is DigitOperand))
				throw new Exception("Argument invalid in DigitOperand.== : rs");

			BoolOperand ret = new BoolOperand((double)OperandProvider.ConvertToType(this.Value,typeof(double)) == 
				(double)OperandProvider.ConvertToType(rs.Value,typeof(double)));

			return ret;
		}

		/// <summary>
		/// True unless the two doubles are equal, and therefore true whenever either side is NaN.
		/// </summary>
		public object NotEqualTo(Operand rs)
		{
			if (!(rs is DigitOperand))
				throw new Exception("Argument invalid in DigitOperand.!= : rs");

			BoolOperand ret = new BoolOperand((double)OperandProvider.ConvertToType(this.Value,typeof(double)) == 
				(double)OperandProvider.ConvertToType(rs.Value,typeof(double))?false:true);

			return ret;
		}

		/// <summary>
		/// This and the other three ordering comparisons are false when either side is NaN.
		/// </summary>
		public object LessThan(Operand rs)
		{
			if (!(rs is DigitOperand))
				throw new Exception("Argument invalid in DigitOperand.< : rs");
			
			BoolOperand ret = new BoolOperand((double)OperandProvider.ConvertToType(this.Value,typeof(double)) <
				(double)OperandProvider.ConvertToType(rs.Value,typeof(double))?true:false);

			return ret;
		}

		public object LessThanOrEqualTo(Operand rs)
		{
			if (!(rs is DigitOperand))
				throw new Exception("Argument invalid in DigitOperand.<= : rs");

			BoolOperand ret = new BoolOperand((double)OperandProvider.ConvertToType(this.Value,typeof(double)) <=
				(double)OperandProvider.ConvertToType(rs.Value,typeof(double))?true:false);

			return ret;
		}

		public object GreaterThan(Operand rs)
		{
			if (!(rs is DigitOperand))
				throw new Exception("Argument invalid in DigitOperand.> : rs");

			BoolOperand ret = new BoolOperand((double)OperandProvider.ConvertToType(this.Value,typeof(double)) >
				(double)OperandProvider.ConvertToType(rs.Value,typeof(double))?true:false);

			return ret;
		}

		public object GreaterThanOrEqualTo(Operand rs)
		{
			if (!(rs is DigitOperand))
				throw new Exception("Argument invalid in DigitOperand.>= : rs");

			BoolOperand ret = new BoolOperand((double)OperandProvider.ConvertToType(this.Value,typeof(double)) >=
				(double)OperandProvider.ConvertToType(rs.Value,typeof(double))?true:false);

			return ret;
		}

		#endregion

		#region Type convert methods

		System.TypeCode System.IConvertible.GetTypeCode()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		bool System.IConvertible.ToBoolean(IFormatProvider provider)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		byte System.IConvertible.ToByte(IFormatProvider provider)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		char System.IConvertible.ToChar(IFormatProvider provider)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		DateTime System.IConvertible.ToDateTime(IFormatProvider provider)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		decimal System.IConvertible.ToDecimal(IFormatProvider provider)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		double System.IConvertible.ToDouble(IFormatProvider provider)
		{
			return Convert.ToDouble(Value);
		}

		short System.IConvertible.ToInt16(IFormatProvider provider)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		int System.IConvertible.ToInt32(IFormatProvider provider)
		{
			// When Value holds a double, Convert.ToInt32 rounds to the nearest integer with halves
			// to even, so 2.5 becomes 2.
			return Convert.ToInt32(Value);
		}

		long System.IConvertible.ToInt64(IFormatProvider provider)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		sbyte System.IConvertible.ToSByte(IFormatProvider provider)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		float System.IConvertible.ToSingle(IFormatProvider provider)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		string System.IConvertible.ToString(IFormatProvider provider)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		object System.IConvertible.ToType(Type conversionType, IFormatProvider provider)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		ushort System.IConvertible.ToUInt16(IFormatProvider provider)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		uint System.IConvertible.ToUInt32(IFormatProvider provider)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		ulong System.IConvertible.ToUInt64(IFormatProvider provider)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion
	}

	/// <summary>
	/// Boolean operand. AND and OR convert both values through OperandProvider.ConvertToType to
	/// bool, while EqualTo compares the values as text. Its public IConvertible members hide
	/// Operand's, so through a BoolOperand or IConvertible reference only ToBoolean works and the
	/// rest throw; through an Operand reference, Operand's versions run.
	/// </summary>
	public class BoolOperand : Operand, IConvertible
	{		
		#region CONSTRUCTORS

		public BoolOperand(object strToken): base(strToken)
		{
		}

		#endregion

		public override string ToString()
		{
			return this.Value.ToString();
		}

		#region LOGICAL METHODS

		public Operand AND(Operand rs)
		{
			if (!(rs is BoolOperand))
				throw new Exception("Argument invalid in BoolOperand.&& : rs");

			BoolOperand ret = new BoolOperand((bool)OperandProvider.ConvertToType(this.Value,typeof(bool)) && 
				(bool)OperandProvider.ConvertToType(rs.Value,typeof(bool))?true:false);

			return ret;
		}

		public Operand OR(Operand rs)
		{
			if (!(rs is BoolOperand))
				throw new Exception("Argument invalid in BoolOperand.|| : rs");

			BoolOperand ret = new BoolOperand((bool)OperandProvider.ConvertToType(this.Value,typeof(bool)) || 
				(bool)OperandProvider.ConvertToType(rs.Value,typeof(bool))?true:false);

			return ret;
		}

		public Operand EqualTo(Operand rs)
		{
			if (!(rs is BoolOperand))
				throw new Exception("Argument invalid in BoolOperand.== : rs");

			// Case-insensitive text comparison, so a value true and a string "TRUE" are equal, but
			// "1" and true are not.
			BoolOperand ret = new BoolOperand(string.Compare(this.Value.ToString(), rs.Value.ToString(), true)==0?true:false);

			return ret;
		}

		#endregion

		#region Type convert methods

		public TypeCode GetTypeCode()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Any text other than "true" in some casing, such as "1" or "yes", gives false; a null
		/// Value throws.
		/// </summary>
		public bool ToBoolean(IFormatProvider provider)
		{
			if (Value.ToString().ToLower() == "true")
				return true;
			else
				return false;
		}

		public byte ToByte(IFormatProvider provider)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public char ToChar(IFormatProvider provider)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public DateTime ToDateTime(IFormatProvider provider)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public decimal ToDecimal(IFormatProvider provider)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public double ToDouble(IFormatProvider provider)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public short ToInt16(IFormatProvider provider)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public int ToInt32(IFormatProvider provider)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public long ToInt64(IFormatProvider provider)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public sbyte ToSByte(IFormatProvider provider)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public float ToSingle(IFormatProvider provider)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public string ToString(IFormatProvider provider)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public object ToType(Type conversionType, IFormatProvider provider)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public ushort ToUInt16(IFormatProvider provider)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public uint ToUInt32(IFormatProvider provider)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public ulong ToUInt64(IFormatProvider provider)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion
	}

	#endregion
}
