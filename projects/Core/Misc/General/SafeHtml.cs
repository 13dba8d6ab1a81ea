using System;
using System.Text.RegularExpressions;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using HtmlAgilityPack;
using System.Collections;
using System.Collections.Generic;
using System.Web;

namespace Quaretix.ValleTra.Misc.General
{
	/// <summary>
	/// HTML helpers: SimpleFilter encodes everything and adds links, AdvancedFilter keeps an
	/// allowed subset, and the rest extract head data or plain text.
	/// </summary>
	public static class SafeHtml
	{
		#region Konstanty

		/// <summary>
		/// Read with Split(), which splits on whitespace. Entries must be lowercase because names
		/// are lowercased before they are compared.
		/// </summary>
		const string AllowedElements = "a img b i cite strong em p br code blockquote";
		const string AllowedUrlProtocols = "http:// https:// ftp:// mailto: news:";
		const string AllowedImgAttributes = "alt title width height";

		#endregion
		
		#region Methods

		/// <summary>
		/// Zjisti zda retezec obsahuje nejake HTML elementy
		/// </summary>
		/// <param name="text">Retezec</param>
		public static bool IsHtml(string text)
		{
			// Any "<…>" pair counts, so "x < y > z" is reported as HTML.
			return Regex.IsMatch(text, "<[^>]*>");
		}
		/// <summary>
		/// Zjisti zda retezec obsahuje atribut nejakyho HTML tagu
		/// </summary>
		/// <param name="text">Retezec</param>
		public static bool IsHtmlTagAttrValue(string text)
		{
			// True when the text ends inside an unfinished attribute of an opening tag, e.g. <a
			// href=" or <img alt='x' src=.
			return Regex.IsMatch(text, @"<\w+[ \t\r\n]+(\w+[ \t\r\n]*=[ \t\r\n]*((""[^""]*"")|('[^']*'))[ \t\r\n]+)*\w+[ \t\r\n]*=[ \t\r\n]*[""']*$");
		}
		public static string SimpleFilter(string text, bool doHtmlParagraph)
		{
			System.Text.StringBuilder partResult = new System.Text.StringBuilder();
			// Lines are split on Environment.NewLine only, so a lone "\n" on Windows stays inside
			// one line.
			string[] textArray = text.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);

			// Empty or whitespace-only input returns an empty string. Null throws at the Split
			// above.
			if (!string.IsNullOrEmpty(text.Trim()))
			{
				for(int arrayIdx =0;arrayIdx < textArray.Length;arrayIdx++)
				{
					string linePart = textArray[arrayIdx];
					if (linePart == null)
						linePart = string.Empty;

					// Each line is encoded before links are inserted, so the generated anchor tags
					// are not encoded themselves.
					linePart = HttpUtility.HtmlEncode(linePart.Trim());

					if (linePart != string.Empty)
					{
						linePart = Regex.Replace(linePart, @"\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*",
							@"<a href=""mailto:$0"">$0</a>");

						linePart = Regex.Replace(linePart, @"(http|https|ftp)\://[a-zA-Z0-9\-\.]+\.[a-zA-Z]{2,3}(:[a-zA-Z0-9]*)?/?([a-zA-Z0-9\-\._\?\,\'/\\\+&%\$#\=~;])*[^\.\,\)\(\s]",
						new MatchEvaluator(EvaluateHyperlink));

						string mask = string.Empty;

						// A single line is not wrapped. With several lines, each non-blank line
						// becomes <p>…</p>, or without paragraphs gets " <br />" unless it is the
						// last line. Blank lines append "<br />" with no "\r\n" separator.
						if (textArray.Length > 1)
						{
							if (arrayIdx == textArray.Length - 1)
								mask = doHtmlParagraph == true ? "<p>{0}</p>" : "{0}";
							else
								mask = doHtmlParagraph == true ? "<p>{0}</p>" : "{0} <br />";
						}
						else
						{
							mask = "{0}";
						}

						linePart = string.Format(mask, linePart);

						if (partResult.Length > 0)
							partResult.Append("\r\n");

						partResult.Append(linePart);
					}
					else
						partResult.Append("<br />");
				}
			}
			return partResult.ToString();
		}
		public static string SimpleFilter(string text)
		{
			return SimpleFilter(text, true);
		}
		static string EvaluateHyperlink(Match M)
		{
			string Label = M.Value;
			// Only the visible label is shortened: a 75-character URL shows its first 60
			// characters plus "...", while href and title keep the full URL.
			if (Label.Length > 60) Label = Label.Remove(60) + "...";
			return string.Format(@"<a href=""{0}"" title=""{0}"">{1}</a>", M.Value, Label);
		}

		/// <summary>
		/// Filters HTML
		/// Uses HtmlAgilityPack.
		/// </summary>
		public static void AdvancedFilter(ref string Text, ref bool WasModified)
		{
			HtmlDocument doc = new HtmlDocument();
			doc.LoadHtml(Text);
			doc.OptionOutputAsXml = true;
			WasModified = false;
			// Walk backwards because ProcessElement can detach the node from its parent; a forward
			// walk would skip the sibling that shifts into the freed index.
			for (int nodeIdx = doc.DocumentNode.ChildNodes.Count - 1; nodeIdx >= 0; nodeIdx--)
			{
				ProcessElement(doc.DocumentNode.ChildNodes[nodeIdx], ref WasModified);
			}
			// Only the document node's children are returned. WasModified tells whether an
			// attribute or element was removed or blocked.
			Text = doc.DocumentNode.InnerHtml;
		}

		/// <summary>
		/// Rozebere vstupni HTML dokument a klicove elementy priradi do objektu.
		/// Uspesnost neni 100%.
		/// </summary>
		/// <param name="Text">HTML dokument</param>
		/// <returns>Hashtable</returns>
		public static Hashtable ParseHtml(string Text)
		{
			Hashtable ret = new Hashtable();

			HtmlDocument doc = new HtmlDocument();
			doc.LoadHtml(Text);
			doc.OptionOutputAsXml = true;

			HtmlTitle title = null;
			List<HtmlMeta> metas = null;
			List<HtmlLink> links = null;

			// Descendants walks every level, so a title anywhere is used, and with several titles
			// the last one wins.
			foreach (HtmlNode node in doc.DocumentNode.Descendants())
			{
				switch (node.Name.ToLower())
				{
					case "title":
						title = new HtmlTitle();
						title.Text = node.InnerText;
						break;
					case "meta":
						HtmlMeta meta = new HtmlMeta();
						foreach (HtmlAttribute attr in node.Attributes)
						{
							switch (attr.Name.ToLower())
							{
								case "http-equiv": meta.HttpEquiv = attr.Value; break;
								case "name": meta.Name = IsHtml(attr.Value) == false ? attr.Value : HTMLToPlainText(attr.Value); break;
								case "content": meta.Content = IsHtml(attr.Value) == false ? attr.Value : HTMLToPlainText(attr.Value); break;
							}
						}
						if (metas == null) metas = new List<HtmlMeta>();
						metas.Add(meta);
						break;
					case "link":
						HtmlLink link = new HtmlLink();
						foreach (HtmlAttribute attr in node.Attributes)
						{
							link.Attributes.Add(attr.Name, attr.Value);
						}
						if (links == null) links = new List<HtmlLink>();
						links.Add(link);
						break;
					case "base": continue;
				}
			}

			// A key is added only when something was found, so callers must check for it rather
			// than expect an empty list.
			if (title != null) ret.Add("title", title);
			if (metas != null) ret.Add("metas", metas);
			if (links != null) ret.Add("links", links);

			return ret;
		}
		/// <summary>
		/// Rozebere vstupni HTML dokument a klicove elementy priradi do objektu.
		/// </summary>
		/// <param name="Text">HTML dokument</param>
		/// <returns>Hashtable</returns>
		public static Hashtable ParseHtmlHead(string Text)
		{
			Hashtable ret = new Hashtable();

			HtmlDocument doc = new HtmlDocument();
			doc.LoadHtml(Text);
			doc.OptionOutputAsXml = true;

			HtmlTitle title = null;
			List<HtmlMeta> metas = null;
			List<HtmlLink> links = null;
			List<LiteralControl> others = null;

			foreach (HtmlNode node in doc.DocumentNode.Descendants())
			{
				// Only direct children of each head element are analyzed. Several head elements
				// all contribute.
				if (node.Name.ToLower() == "head")
				{
					foreach (HtmlNode subNode in node.ChildNodes)
					{
						AnalyzeHtmlHead(ref title, ref metas, ref links, ref others, subNode);
					}
				}
			} // endforeach

			if (title != null) ret.Add("title", title);
			if (metas != null) ret.Add("metas", metas);
			if (links != null) ret.Add("links", links);
			if (others != null) ret.Add("others", others);

			return ret;
		}
		private static void AnalyzeHtmlHead(ref HtmlTitle title, ref List<HtmlMeta> metas, ref List<HtmlLink> links, ref List<LiteralControl> others, HtmlNode node)
		{
			switch (node.Name.ToLower())
			{
				case "title":
					title = new HtmlTitle();
					title.Text = node.InnerText;
					break;
				case "meta":
					HtmlMeta meta = new HtmlMeta();
					foreach (HtmlAttribute attr in node.Attributes)
					{
						switch (attr.Name.ToLower())
						{
							case "http-equiv": meta.HttpEquiv = attr.Value; break;
							case "name": meta.Name = IsHtml(attr.Value) == false ? attr.Value : HTMLToPlainText(attr.Value); break;
							case "content": meta.Content = IsHtml(attr.Value) == false ? attr.Value : HTMLToPlainText(attr.Value); break;
							// Unlike ParseHtml, property is also kept, in the meta's Attributes
							// collection.
							case "property": meta.Attributes["property"] = IsHtml(attr.Value) == false ? attr.Value : HTMLToPlainText(attr.Value); break;
						}
					}
					if (metas == null) metas = new List<HtmlMeta>();
					metas.Add(meta);
					break;
				case "link":
					HtmlLink link = new HtmlLink();
					foreach (HtmlAttribute attr in node.Attributes)
					{
						link.Attributes.Add(attr.Name, attr.Value);
					}
					if (links == null) links = new List<HtmlLink>();
					links.Add(link);
					break;
				// Scripts in head are kept verbatim as literal markup under "others".
				case "script":
					LiteralControl script = new LiteralControl(node.OuterHtml);
					if (others == null) others = new List<LiteralControl>();
					others.Add(script);
					break;
				case "base": break;
			}
		}

		/// <summary>
		/// Filters HTML
		/// </summary>
		public static string AdvancedFilter(string Text)
		{
			bool WasModified = false;
			AdvancedFilter(ref Text, ref WasModified);
			return Text;
		}

		static void ProcessElement(HtmlNode Node, ref bool WasModified)
		{
			Node.Name = Node.Name.ToLower();
			// Backwards for the same reason: attributes are removed from this collection while it
			// is being walked.
			for (int attrIdx = Node.Attributes.Count - 1; attrIdx >= 0; attrIdx--)
			{
				HtmlAttribute Attribute = Node.Attributes[attrIdx];
				Attribute.Name = Attribute.Name.ToLower();
				// Only a.href and img.src keep a value, and it becomes "#blocked" unless it starts
				// with an allowed protocol. img keeps only attributes listed in
				// AllowedImgAttributes. Every other attribute on every element is dropped.
				if ((Node.Name == "a" && Attribute.Name == "href") || (Node.Name == "img" && Attribute.Name == "src"))
				{
					if (!ValidateUrl(Attribute.Value))
					{
						Attribute.Value = "#blocked";
						WasModified = true;
					}
				}
				else if (Node.Name == "img")
				{
					if (Array.IndexOf(AllowedImgAttributes.Split(), Attribute.Name) == -1)
					{
						Node.Attributes.Remove(Attribute);
						WasModified = true;
					}
				}
				else
				{
					Node.Attributes.Remove(Attribute);
					WasModified = true;
				}
			}
			// Elements outside AllowedElements are detached from their parent. Comments are
			// detached too, but that does not set WasModified. Text nodes stay.
			if (Node.NodeType == HtmlNodeType.Element && Array.IndexOf(AllowedElements.Split(), Node.Name) == -1)
			{
				Node.ParentNode.RemoveChild(Node);
				WasModified = true;
			}
			else if (Node.NodeType == HtmlNodeType.Comment)
			{
				Node.ParentNode.RemoveChild(Node);
			}

			for (int childIdx = Node.ChildNodes.Count - 1; childIdx >= 0; childIdx--)
			{
				ProcessElement(Node.ChildNodes[childIdx], ref WasModified);
			}
		}

		static bool ValidateUrl(string Url)
		{
			Url = Url.ToLower();
			foreach (string Protocol in AllowedUrlProtocols.Split())
                if (Url.StartsWith(Protocol))
					return true;
			return false;
		}

		/// <summary>
		/// Metoda pro vytahnuti klicovych textu z HTML.
		/// Neni 100% garantovana.
		/// </summary>
		/// <param name="text">HTML</param>
		/// <returns></returns>
		public static string HTMLToPlainTextByRegex(string text)
		{
			try
			{
				// Text without any tag is returned unchanged, entities included. Any exception
				// below also returns the input unchanged.
				if (IsHtml(text) == false)
					return text;

				// Line breaks are flattened first because the non-greedy .*? below runs without
				// Singleline and cannot cross a newline. Every newline in the result comes from
				// the tag replacements that follow.
				string result = RemoveTextFormating(text);

				//Head
				result = Regex.Replace(result, @"<( )*head([^>])*>", "<head>", RegexOptions.IgnoreCase);
				result = Regex.Replace(result, @"(<( )*(/)( )*head( )*>)", "</head>", RegexOptions.IgnoreCase);
				result = Regex.Replace(result, @"(<head>).*?(</head>)", string.Empty, RegexOptions.IgnoreCase);

				//Javascripts
				result = Regex.Replace(result, @"<( )*script([^>])*>", "<script>", RegexOptions.IgnoreCase);
				result = Regex.Replace(result, @"(<( )*(/)( )*script( )*>)", "</script>", RegexOptions.IgnoreCase);
				result = Regex.Replace(result, @"(<script>).*?(</script>)", string.Empty, RegexOptions.IgnoreCase);

				//StyleSheets
				result = Regex.Replace(result, @"<( )*style([^>])*>", "<style>", RegexOptions.IgnoreCase);
				result = Regex.Replace(result, @"(<( )*(/)( )*style( )*>)", "</style>", RegexOptions.IgnoreCase);
				result = Regex.Replace(result, @"(<style>).*?(</style>)", string.Empty, RegexOptions.IgnoreCase);

				// Replace special tags: 
				result = Regex.Replace(result, @"<( )*td([^>])*>", "\t", RegexOptions.IgnoreCase);
				result = Regex.Replace(result, @"<( )*br( )*>", Environment.NewLine, RegexOptions.IgnoreCase);
				result = Regex.Replace(result, @"<( )*li( )*>", Environment.NewLine, RegexOptions.IgnoreCase);
				result = Regex.Replace(result, @"<( )*div([^>])*>", Environment.NewLine + Environment.NewLine, RegexOptions.IgnoreCase);
				result = Regex.Replace(result, @"<( )*tr([^>])*>", Environment.NewLine + Environment.NewLine, RegexOptions.IgnoreCase);
				result = Regex.Replace(result, @"<( )*p([^>])*>", Environment.NewLine + Environment.NewLine, RegexOptions.IgnoreCase);

				// Remove all others HTML tags.
				result = Regex.Replace(result, @"<[^>]*>", string.Empty, RegexOptions.IgnoreCase);

				// Entities are replaced only after all tags are stripped, so a decoded "&lt;b&gt;"
				// survives as the text "<b>".
				result = ReplaceSpecialChars(result);
				result = RemoveRedundantWhiteSpaces(result);

				return result;
			}
			catch
			{
				return text;
			}
		}
		private static string ReplaceSpecialChars(string text)
		{
			text = Regex.Replace(text, @"&nbsp;", " ", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"&bull;", " * ", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"&lsaquo;", @"<", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"&rsaquo;", @">", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"&trade;", "(tm)", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"&frasl;", "/", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"&lt;", "<", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"&gt;", ">", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"&copy;", @"(c)", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"&reg;", @"(r)", RegexOptions.IgnoreCase);
			// Any remaining entity with 2 to 6 characters between & and ; is dropped, for example
			// "&amp;" becomes an empty string.
			text = Regex.Replace(text, @"&(.{2,6});", string.Empty, RegexOptions.IgnoreCase);
			return text;
		}
		private static string RemoveRedundantWhiteSpaces(string text)
		{
			// Whitespace-only gaps between line breaks and tabs are collapsed, and the last step
			// caps any run of line breaks at two.
			text = Regex.Replace(text, @"(" + Environment.NewLine + ")( )+(" + Environment.NewLine + ")", Environment.NewLine + Environment.NewLine, RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"(\t)( )+(\t)", "\t\t", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"(\t)( )+(" + Environment.NewLine + ")", "\t" + Environment.NewLine, RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"(" + Environment.NewLine + ")( )+(\t)", Environment.NewLine + "\t", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"(" + Environment.NewLine + ")(\t)+(" + Environment.NewLine + ")", Environment.NewLine + Environment.NewLine, RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"(" + Environment.NewLine + ")(\t)+", Environment.NewLine + "\t", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"(" + Environment.NewLine + ")(" + Environment.NewLine + ")+", Environment.NewLine + Environment.NewLine, RegexOptions.IgnoreCase);
			return text;
		}
		/// <summary>
		/// Odstrani z textu vice bilych znaku a znaky pro novy radek.
		/// </summary>
		public static string RemoveTextFormating(string text)
		{
			// For example "a\r\n\tb" becomes "a b": breaks turn into spaces, tabs vanish, and runs
			// of spaces collapse.
			string result = text.Replace("\r", " ");
			result = result.Replace("\n", " ");
			result = result.Replace("\t", string.Empty);
			result = Regex.Replace(result, @"( )+", " ");
			return result;
		}
		/// <summary>
		/// Metoda pro vytahnuti klicovych textu z HTML.
		/// Je uspechem nez pouziti regularnich vyrazu 
		/// </summary>
		/// <param name="text">HTML</param>
		/// <returns></returns>
		public static string HTMLToPlainText(string text)
		{
			try
			{
				if (IsHtml(text) == false)
					return text;

				string result = string.Empty;
				HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();

				// Source formatting is removed before parsing, so line breaks in the result come
				// only from ProcessElementStart.
				doc.LoadHtml(RemoveTextFormating(text));
				foreach (HtmlNode node in doc.DocumentNode.ChildNodes)
				{
					ProcessNode(node, ref result);
				}

				result = RemoveRedundantWhiteSpaces(result);

				return result;
			}
			catch
			{
				return text;
			}
		}

		private static void ProcessNode(HtmlNode node, ref string result)
		{
			string name = node.Name.ToLower();
			// Script and style subtrees are skipped entirely, including their text.
			if (name == "script" || name == "style")
				return;
			
			ProcessNodeStart(node, ref result);

			foreach (HtmlNode subNode in node.ChildNodes)
			{
				ProcessNode(subNode, ref result);
			}

			ProcessNodeEnd(node, ref result);
		}

		private static void ProcessNodeStart(HtmlAgilityPack.HtmlNode node, ref string text)
		{
			switch (node.NodeType)
			{
				case HtmlNodeType.Document:
					break;
				case HtmlNodeType.Element:
					ProcessElementStart(node, ref text);
					break;
				case HtmlNodeType.Comment:
					break;
				case HtmlNodeType.Text:
					ProcessText(node, ref text);
					break;
			}//switch
		}

		private static void ProcessText(HtmlAgilityPack.HtmlNode node, ref string text)
		{
			// Text is HTML-decoded, so "&lt;" appears as "<" in the plain output.
			text += HttpUtility.HtmlDecode(node.InnerHtml);
		}

		private static void ProcessNodeEnd(HtmlAgilityPack.HtmlNode node, ref string text)
		{
			switch (node.NodeType)
			{
				case HtmlNodeType.Document:
					break;
				case HtmlNodeType.Element:
					ProcessElementEnd(node, ref text);
					break;
				case HtmlNodeType.Comment:
					break;
				case HtmlNodeType.Text:
					break;
			}//switch
		}
		private static void ProcessElementStart(HtmlAgilityPack.HtmlNode node, ref string text)
		{
			string name = node.Name.ToLower();
			switch (name)
			{
				case "td": text += "\t"; break;
				// Block elements emit two newlines before their content, td a tab, br and li one.
				// Nothing is added at the element end.
				case "div": case "tr": case "p": text += Environment.NewLine + Environment.NewLine; break;
				case "br": case "li": text += Environment.NewLine; break;
			}//switch
		}
		private static void ProcessElementEnd(HtmlAgilityPack.HtmlNode node, ref string text)
		{
			string name = node.Name.ToLower();
		}
		#endregion
	}
}
