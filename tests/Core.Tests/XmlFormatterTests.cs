using System;
using System.Globalization;
using System.Threading;
using Quaretix.ValleTra.Misc.Xml;
using Xunit;

namespace Core.Tests
{
	public class XmlFormatterTests
	{
		[Fact]
		public void FormatAndParse_RoundTripUnderCzechCulture()
		{
			CultureInfo saved = Thread.CurrentThread.CurrentCulture;
			// Czech culture uses a decimal comma, so this shows that formatting ignores the thread
			// culture.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("cs-CZ");
			try
			{
				object[] values = { "text", 42, (short)-7, 1234567890123L, 1.5m, 0.1, 1.25f, new DateTime(2024, 3, 5, 14, 30, 0) };
				foreach (object value in values)
					Assert.Equal(value, XmlFormatter.Parse(XmlFormatter.Format(value), value.GetType()));

				Assert.Equal("1.25", XmlFormatter.Format(1.25f));
				Assert.Equal("0.1", XmlFormatter.Format(0.1));
				// Dates are written in ISO form without an offset.
				Assert.Equal("2024-03-05T14:30:00", XmlFormatter.Format(new DateTime(2024, 3, 5, 14, 30, 0)));
				Assert.Null(XmlFormatter.Format(null));
				// Double also accepts a decimal comma.
				Assert.Equal(1.5, XmlFormatter.Parse("1,5", typeof(double)));
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = saved;
			}
		}

		[Fact]
		public void Parse_BoolRulesAndFailures()
		{
			Assert.Equal(true, XmlFormatter.Parse("TRUE", typeof(bool)));
			// Any nonzero number counts as true and blank text as false. Words other than true and
			// false throw.
			Assert.Equal(true, XmlFormatter.BoolParse("2"));
			Assert.Equal(false, XmlFormatter.BoolParse(" "));
			Assert.Throws<FormatException>(() => XmlFormatter.BoolParse("yes"));

			bool b;
			// Surrounding spaces are trimmed.
			Assert.True(XmlFormatter.TryBoolParse(" 1 ", out b) && b);
			Assert.False(XmlFormatter.TryBoolParse(null, out b));

			object o;
			// A thousands separator is rejected for int, and the output is null on failure.
			Assert.False(XmlFormatter.TryParse("1,000", typeof(int), out o));
			Assert.Null(o);
		}
	}
}
