using Quaretix.ValleTra.Misc.Xml;
using Xunit;

namespace Core.Tests
{
	public class AddressFormatterTests
	{
		[Fact]
		public void Format_QuestionPieceNeedsBothNeighbours()
		{
			// The "[?, ]" piece is kept only when the pieces on both sides are non-empty. If
			// either one is empty, the separator goes too.
			const string fmt = "[{0}][?, ][{1}]";
			Assert.Equal("Praha, CZ", AddressFormatter.Format(fmt, new object[] { "Praha", "CZ" }));
			Assert.Equal("Praha", AddressFormatter.Format(fmt, new object[] { "Praha", "" }));
			Assert.Equal("CZ", AddressFormatter.Format(fmt, new object[] { "", "CZ" }));
		}

		[Fact]
		public void Format_BangPieceNeedsSingleLineNextPiece()
		{
			const string fmt = "{0}[!, ]{1}";
			Assert.Equal("Street 1, Brno", AddressFormatter.Format(fmt, new object[] { "Street 1", "Brno" }));
			Assert.Equal("Street 1", AddressFormatter.Format(fmt, new object[] { "Street 1", "" }));
			// A multi-line next piece drops the "[!, ]" separator but still prints the piece
			// itself. The result is "Street 1Brno\nCZ".
			Assert.Equal("Street 1Brno\nCZ", AddressFormatter.Format(fmt, new object[] { "Street 1", "Brno\nCZ" }));
			// The previous piece is not checked.
			Assert.Equal(", Brno", AddressFormatter.Format(fmt, new object[] { "", "Brno" }));
		}
	}
}
