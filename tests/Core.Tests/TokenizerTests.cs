using System;
using System.Linq;
using System.Text.RegularExpressions;
using Quaretix.ValleTra.ShopManager;
using Xunit;

namespace Core.Tests
{
	public class TokenizerTests
	{
		private static string[] Tokens(Tokenizer t)
		{
			return t.Cast<Token>().Select(x => x.Value).ToArray();
		}

		[Fact]
		public void Tokenize_KeepsSeparatorsAsTokens()
		{
			// Separators are tokens too, so empty tokens appear between "+" and "(" and after the
			// closing ")".
			Assert.Equal(new[] { "a", "+", "", "(", "b", "*", "2", ")", "" }, Tokens(new Tokenizer("a+(b*2)")));
			// Two-character operators stay whole.
			Assert.Equal(new[] { "x", "<=", "1", "&&", "y", "<>", "z" }, Tokens(new Tokenizer("x<=1&&y<>z")));
			// Text containing "-", "/" and ":" in this form stays one token, with its outer spaces
			// kept.
			Assert.Equal(new[] { " http://a-b.cz/x " }, Tokens(new Tokenizer(" http://a-b.cz/x ")));
			// With a custom regex the separators are not returned.
			Assert.Equal(new[] { "a", "b" }, Tokens(new Tokenizer("a;b", new Regex(";"))));

			var t = new Tokenizer("a b");
			Assert.Equal("b", t.GetToken(2).Value);
			// An index past the last token gives null, not an exception.
			Assert.Null(t.GetToken(3));
		}

		[Fact]
		public void OperatorProvider_CreatesOperatorsAndRanksThem()
		{
			var parser = new Parser();
			// The name is trimmed, and creating the shop operator marks the parser.
			Assert.IsType<ShopOperator>(OperatorProvider.CreateOperator(" shop ", parser));
			Assert.True(parser.IsShopTag);
			Assert.IsType<MonadicOperator>(OperatorProvider.CreateOperator("_", parser));
			Assert.Equal("<=", OperatorProvider.CreateOperator("<=", parser).ToString());
			// "," creates the "=" operator.
			Assert.Equal("=", OperatorProvider.CreateOperator(",", parser).ToString());

			Assert.True(OperatorProvider.IsOperator(" <> "));
			// "!" is not a binary operator, so comparing its priority throws.
			Assert.False(OperatorProvider.IsOperator("!"));
			Assert.True(OperatorProvider.IsLowerPriority("+", "*"));
			Assert.True(OperatorProvider.IsHigherPriority("&&", "||"));
			Assert.Throws<Exception>(() => OperatorProvider.IsEqualPriority("+", "!"));
			Assert.True(OperatorProvider.IsIgnoredOperator("Property", "-"));
		}

		private static object Eval(string op, object left, object right)
		{
			object result = new BinaryOperator(op).Eval(left, right);
			// A null result passes through. Otherwise the operand's value is returned.
			return result == null ? null : ((Operand)result).Value;
		}

		[Fact]
		public void BinaryOperator_EvaluatesNumbers()
		{
			Assert.Equal(9.0, Eval("+", new DigitOperand("7"), new DigitOperand("2")));
			Assert.Equal(3.5, Eval("/", new DigitOperand("7"), new DigitOperand(2)));
			// The remainder keeps the sign of the left side: -7 % 3 = -1.
			Assert.Equal(-1.0, Eval("%", new DigitOperand(-7), new DigitOperand("3")));
			// "2,5" is read as 2.5, so the two sides are equal.
			Assert.Equal(true, Eval(">=", new DigitOperand("2.5"), new StringOperand("2,5")));
			// Empty text facing a number counts as int.MinValue.
			Assert.Equal(-2147483643.0, Eval("+", new StringOperand(""), new DigitOperand(5)));
			// A null left side compares as less.
			Assert.Equal(true, Eval("<", null, new DigitOperand(5)));
			// "&&" on numbers gives null.
			Assert.Null(Eval("&&", new DigitOperand(1), new DigitOperand(1)));
		}

		[Fact]
		public void BinaryOperator_EvaluatesText()
		{
			Assert.Equal("ab", Eval("+", new StringOperand("a"), new StringOperand("b")));
			// A failed text operation joins the sides with the operator.
			Assert.Equal("mobil-service", Eval("-", new StringOperand("mobil"), new StringOperand("service")));
			// "EMPTY" matches empty text only in upper case.
			Assert.Equal(true, Eval("=", new StringOperand(""), new StringOperand("EMPTY")));
			Assert.Equal(false, Eval("=", new StringOperand("empty"), new StringOperand("EMPTY")));
			Assert.Equal(true, Eval("<", new StringOperand("abc"), new StringOperand("abd")));
			// "*" on text gives null, while "-" joins the sides.
			Assert.Null(Eval("*", new StringOperand("a"), new StringOperand("b")));
			// An argument that is not an operand throws a plain Exception.
			Assert.Throws<Exception>(() => new BinaryOperator("+").Eval(new object(), new DigitOperand(1)));
		}

		[Fact]
		public void BinaryOperator_EmptyKeywordAndNoopRightSide()
		{
			Assert.Equal(true, Eval("=", new NullOperand(), new StringOperand("EMPTY")));
			// A NOOP right side switches the operator off and the left value passes through.
			Assert.Equal("7", Eval("*", new DigitOperand("7"), new NOOPOperand("x")));
		}

		[Fact]
		public void MonadicOperator_PrefixesSignToNumbersOnly()
		{
			Assert.Equal("-5", new MonadicOperator("_").Eval(new DigitOperand(5)).ToString());
			Assert.Equal("+5", new MonadicOperator("#").Eval(new DigitOperand("5")).ToString());
			// Text operands and unknown signs give null. A null operand throws.
			Assert.Null(new MonadicOperator("_").Eval(new StringOperand("5")));
			Assert.Null(new MonadicOperator("!").Eval(new DigitOperand(5)));
			Assert.Throws<NullReferenceException>(() => new MonadicOperator("_").Eval(null));
		}

		[Fact]
		public void BoolOperators_AndOrEqual()
		{
			Assert.Equal(false, Eval("&&", new BoolOperand(true), new BoolOperand("False")));
			// The left side is false, so 2 is converted and counts as true.
			Assert.Equal(true, Eval("||", new BoolOperand(false), new DigitOperand(2)));
			// The right side is not converted when the left decides the result.
			Assert.Equal(false, Eval("&&", new BoolOperand(false), new StringOperand("not a bool")));
			Assert.Throws<FormatException>(() => Eval("&&", new BoolOperand(true), new StringOperand("not a bool")));
			Assert.Equal(true, Eval("=", new BoolOperand(true), new StringOperand("TRUE")));
			// "+" on bools gives false.
			Assert.Equal(false, Eval("+", new BoolOperand(true), new BoolOperand(true)));
		}
	}
}
