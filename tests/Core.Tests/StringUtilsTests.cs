using System;
using System.Linq;
using Quaretix.ValleTra.Misc.General;
using Xunit;

namespace Core.Tests
{
	public class StringUtilsTests
	{
		[Fact]
		public void Normalize_MapsCategoriesAndKeepsNormalChars()
		{
			var options = new NormalizationOptions
			{
				CaseConversion = CharactersCase.Lowercase,
				NonSpacingMark = ConversionAction.Remove,
				SpaceSeparator = ConversionAction.Replace,
				SpacesSubstitute = "-",
				Forbidden = ConversionAction.Replace,
				SymbolsSubstitute = "_",
				MathSymbol = ConversionAction.Replace,
			};
			options.ForbiddenOtherPunctuation.Add('!');

			// Accents dropped, space replaced, "!" forbidden, "?" kept, "." always kept, "+" substituted.
			Assert.Equal("zlutoucky-kun?_.a_b", StringUtils.Normalize("Žluťoučký Kůň?!.A+B", options));

			// KeepUnchanged on marks recomposes the accented letters; Uppercase converts.
			var keep = new NormalizationOptions { CaseConversion = CharactersCase.Uppercase };
			Assert.Equal("ÉČ", StringUtils.Normalize("éč", keep));
			// Null gives an empty string rather than an exception.
			Assert.Equal(string.Empty, StringUtils.Normalize(null, keep));
		}

		[Fact]
		public void RemoveDiacritics_StripsMarks_AndThrowsOnNull()
		{
			Assert.Equal("Prilis zlutoucky kun", StringUtils.RemoveDiacriticsStr("Příliš žluťoučký kůň"));
			// Unlike Normalize, RemoveDiacritics does not accept null.
			Assert.Throws<NullReferenceException>(() => StringUtils.RemoveDiacritics(null));
		}

		[Fact]
		public void Brackets_EncloseExtractAndReject()
		{
			Assert.Equal("{x}", StringUtils.EncloseIntoBrackets("x", BracketsType.Braces));
			// Null text gives an empty pair.
			Assert.Equal("<>", StringUtils.EncloseIntoBrackets(null, BracketsType.Chevrons));
			// The last pair wins: "c", not "b".
			Assert.Equal("c", StringUtils.GetTextFromBrackets("a(b)(c)", BracketsType.Parenthesis));
			// An empty pair gives "". A closing bracket before the opening one counts as no pair
			// and gives null.
			Assert.Equal("", StringUtils.GetTextFromBrackets("[]", BracketsType.Brackets));
			Assert.Null(StringUtils.GetTextFromBrackets(")a(", BracketsType.Parenthesis));
			// Characters that are not brackets throw instead of returning a default.
			Assert.Throws<ArgumentException>(() => StringUtils.GetEndingBracket('x'));
			Assert.Throws<ArgumentException>(() => StringUtils.IsStartingBracket('a'));
		}

		[Fact]
		public void DivideByBrackets_SplitsPairs_WithoutNesting()
		{
			Func<string, string> show = s => string.Join("|",
				StringUtils.DivideByBrackets(s).Select(p => p.Brackets + ":" + p.Text));

			// A closing bracket with no opening one stays in the plain text.
			Assert.Equal("NoBrackets:a|Parenthesis:b|Brackets:c|NoBrackets:d)e", show("a(b)[c]d)e"));
			// The inner pair closes first and resets the outer opening bracket.
			Assert.Equal("NoBrackets:(a|Brackets:b|NoBrackets:)", show("(a[b])"));
			Assert.Empty(StringUtils.DivideByBrackets(null));
		}

		[Fact]
		public void Divide_ByText_FromEitherEnd()
		{
			string first, second;
			// false splits at the last divider, true at the first.
			Assert.True(StringUtils.Divide("a.b.c", ".", false, out first, out second));
			Assert.Equal(new[] { "a.b", "c" }, new[] { first, second });
			Assert.True(StringUtils.Divide("a.b.c", ".", true, out first, out second));
			Assert.Equal(new[] { "a", "b.c" }, new[] { first, second });

			// A missing divider leaves the whole text on the side it would be searched from.
			Assert.False(StringUtils.Divide("abc", "-", false, out first, out second));
			Assert.Equal(new[] { "", "abc" }, new[] { first, second });
			Assert.False(StringUtils.Divide(null, ".", true, out first, out second));
			// Null text gives two empty parts and false.
			Assert.Equal(new[] { "", "" }, new[] { first, second });
		}

		[Fact]
		public void Divide_ByPosition_ClampsOutOfRange()
		{
			string first, second;
			// Position 2 with width 1 keeps "ab", drops "c" and returns "def".
			Assert.True(StringUtils.Divide("abcdef", 2, 1, out first, out second));
			Assert.Equal(new[] { "ab", "def" }, new[] { first, second });
			// Out-of-range positions give two empty parts and still return true.
			Assert.True(StringUtils.Divide("abc", -1, 10, out first, out second));
			Assert.Equal(new[] { "", "" }, new[] { first, second });
		}
	}
}
