using System;

namespace Quaretix.Utils
{
	public enum TokenKind
	{
		Word,
		QuotedString,
		Symbol,
		WhiteSpace,
		Finished
	}

	public class Token
	{
		private TokenKind kind;
		private string value;

		public Token(TokenKind kind, string value)
		{
			this.kind = kind;
			this.value = value;
		}

		public TokenKind Kind
		{
			get { return kind; }
		}

		public string Value
		{
			get { return value; }
		}
	}

	/// <summary>
	/// Rozdeli retezec na slova, retezce v uvozovkach (vcetne uvozovek), symboly ze SymbolChars
	/// a mezery; na konci vraci token Finished.
	/// </summary>
	public class StringTokenizer
	{
		private readonly string text;
		private int pos;
		private bool ignoreWhiteSpace;
		private char[] symbolChars = new char[0];

		public StringTokenizer(string text)
		{
			this.text = text ?? string.Empty;
		}

		public bool IgnoreWhiteSpace
		{
			get { return ignoreWhiteSpace; }
			set { ignoreWhiteSpace = value; }
		}

		public char[] SymbolChars
		{
			get { return symbolChars; }
			set { symbolChars = value ?? new char[0]; }
		}

		/// <summary>
		/// Each call consumes one token. At the end, every further call returns Finished with an
		/// empty value, so a reading loop must stop on that kind.
		/// </summary>
		public Token Next()
		{
			while (true)
			{
				if (pos >= text.Length)
					return new Token(TokenKind.Finished, string.Empty);

				int start = pos;
				char c = text[pos];
				// A whole run of whitespace makes one token. With IgnoreWhiteSpace the run is
				// skipped and the loop reads on.
				if (char.IsWhiteSpace(c))
				{
					while (pos < text.Length && char.IsWhiteSpace(text[pos]))
						pos++;
					if (ignoreWhiteSpace)
						continue;
					return new Token(TokenKind.WhiteSpace, text.Substring(start, pos - start));
				}
				// Symbols are tested before quotes, so a '"' in SymbolChars comes back as a Symbol
				// and never opens a quoted string.
				if (Array.IndexOf(symbolChars, c) >= 0)
				{
					pos++;
					return new Token(TokenKind.Symbol, c.ToString());
				}
				if (c == '"')
				{
					// The quoted string runs to the next quote (or the end) and keeps its quotes.
					int end = text.IndexOf('"', pos + 1);
					pos = end < 0 ? text.Length : end + 1;
					return new Token(TokenKind.QuotedString, text.Substring(start, pos - start));
				}
				// A word stops before whitespace, a quote or a symbol. It is never empty, because
				// c is none of these. With ',' as a symbol, ab,c gives ab, ',' and c.
				while (pos < text.Length && !char.IsWhiteSpace(text[pos]) && text[pos] != '"' && Array.IndexOf(symbolChars, text[pos]) < 0)
					pos++;
				return new Token(TokenKind.Word, text.Substring(start, pos - start));
			}
		}
	}
}
