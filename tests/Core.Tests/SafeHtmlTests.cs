using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Quaretix.ValleTra.Misc.General;
using Xunit;

namespace Core.Tests
{
	public class SafeHtmlTests
	{
		[Fact]
		public void AdvancedFilter_KeepsOnlyWhitelist()
		{
			// The input mixes allowed tags with an event attribute, an unlisted tag, a comment, a
			// javascript link, an ftp image and a style attribute.
			string text = "<p onclick=\"x()\">Hi <b>bold</b><span>gone</span><!-- c -->"
				+ "<a href=\"javascript:alert(1)\" title=\"t\">bad</a><a href=\"HTTPS://ok\">ok</a>"
				+ "<img src=\"ftp://h/i.png\" alt=\"a\" style=\"s\"></p>";
			bool modified = false;
			SafeHtml.AdvancedFilter(ref text, ref modified);

			Assert.True(modified);
			// Attributes outside the whitelist are removed. The span is dropped together with its
			// text, and the javascript href becomes #blocked. The scheme check ignores case and
			// lets ftp through, and the img is written self-closed.
			Assert.Equal("<p>Hi <b>bold</b><a href=\"#blocked\">bad</a><a href=\"HTTPS://ok\">ok</a>"
				+ "<img src=\"ftp://h/i.png\" alt=\"a\" /></p>", text);

			string clean = "<p>fine <em>text</em></p>";
			// modified starts true to show that the filter sets it to false when nothing changes.
			modified = true;
			SafeHtml.AdvancedFilter(ref clean, ref modified);
			Assert.False(modified);
			Assert.Equal("<p>fine <em>text</em></p>", clean);
		}

		[Fact]
		public void ParseHtmlHead_ReadsTitleMetasLinksAndScripts()
		{
			// A title inside body is ignored, and tags inside meta content are stripped.
			Hashtable head = SafeHtml.ParseHtmlHead("<html><head><title>Shop</title>"
				+ "<meta name=\"description\" content=\"<b>Best</b> shop\"><meta property=\"og:title\" content=\"OG\">"
				+ "<link rel=\"stylesheet\" href=\"s.css\"><script>var a;</script><base href=\"/\"></head>"
				+ "<body><title>ignored</title></body></html>");

			Assert.Equal("Shop", ((HtmlTitle)head["title"]).Text);
			var metas = (List<HtmlMeta>)head["metas"];
			Assert.Equal("description", metas[0].Name);
			Assert.Equal("Best shop", metas[0].Content);
			Assert.Equal("og:title", metas[1].Attributes["property"]);
			Assert.Equal("OG", metas[1].Content);
			Assert.Equal("s.css", ((List<HtmlLink>)head["links"])[0].Attributes["href"]);
			// Scripts and other head elements go under "others".
			string script = ((List<LiteralControl>)head["others"])[0].Text;
			Assert.StartsWith("<script>", script);
			Assert.Contains("var a;", script);
		}

		[Fact]
		public void ParseHtml_ReadsTitleMetasAndLinks()
		{
			Hashtable page = SafeHtml.ParseHtml("<html><title>T</title><meta http-equiv=\"refresh\" content=\"5\"><script></script></html>");
			Assert.Equal("T", ((HtmlTitle)page["title"]).Text);
			Assert.Equal("refresh", ((List<HtmlMeta>)page["metas"])[0].HttpEquiv);
			// A key exists only when something of that kind was found.
			Assert.False(page.ContainsKey("links"));

			Assert.Equal("T", ((HtmlTitle)SafeHtml.ParseHtml("<html><head><title>T</title></head></html>")["title"]).Text);
		}

		[Fact]
		public void HTMLToPlainText_DropsTagsScriptsAndDecodesEntities()
		{
			string nl = Environment.NewLine;
			// A p opens with two newlines and each li starts a new line. &amp; is decoded.
			Assert.Equal(nl + nl + "Hello & World" + nl + "one" + nl + "two",
				SafeHtml.HTMLToPlainText("<p>Hello &amp; <b>World</b></p><script>x()</script><ul><li>one</li><li>two</li></ul>"));
			// A "<" that starts no tag is kept as text.
			Assert.Equal("a < b", SafeHtml.HTMLToPlainText("a < b"));
			// Style content is dropped, td becomes a tab and &copy; becomes "(c)".
			Assert.Equal("x\t(c)", SafeHtml.HTMLToPlainTextByRegex("<style>p{}</style>x<td>&copy;"));
		}
	}
}
