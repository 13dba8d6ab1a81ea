/*
 * Static string helpers: null and empty defaults, inclusive substrings, diacritic removal, Unicode
 * normalization driven by NormalizationOptions, bracket wrapping, extraction and splitting,
 * dividing at a separator or position, lenient parsing, path splitting and joining. Normalize
 * decomposes its input to FormD, sends each character by Unicode category through
 * ProcessCharacter, and recomposes the output to FormC. DivideByBrackets and GetTextFromBrackets
 * build on the bracket lookup methods and on CopySubstring. The only shared state is the constant
 * NormalChars set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Quaretix.ValleTra.Misc.General
{
	/// <summary>
	/// Settings read by Normalize: one ConversionAction per Unicode category, a case conversion for
	/// letters, and the strings written when an action is Replace. All fields are public and keep
	/// their type defaults unless set.
	/// </summary>
	public class NormalizationOptions
	{
		/// <summary>
		/// Applies only to lowercase and uppercase letters, which have no ConversionAction of their
		/// own, so letters of those two cases are never removed or replaced.
		/// </summary>
		public CharactersCase CaseConversion;
		/// <summary>
		/// Written by Replace for every category except the line, paragraph and space separators,
		/// which use SpacesSubstitute instead.
		/// </summary>
		public string SymbolsSubstitute;
		public string SpacesSubstitute;
		public ConversionAction ClosePunctuation;
		public ConversionAction ConnectorPunctuation;
		public ConversionAction Control;
		public ConversionAction CurrencySymbol;
		public ConversionAction DashPunctuation;
		public ConversionAction DecimalDigitNumber;
		public ConversionAction EnclosingMark;
		public ConversionAction FinalQuotePunctuation;
		public ConversionAction Format;
		public ConversionAction InitialQuotePunctuation;
		public ConversionAction LetterNumber;
		public ConversionAction LineSeparator;
		public ConversionAction MathSymbol;
		public ConversionAction ModifierLetter;
		public ConversionAction ModifierSymbol;
		public ConversionAction NonSpacingMark;
		public ConversionAction OpenPunctuation;
		public ConversionAction OtherLetter;
		public ConversionAction OtherNotAssigned;
		public ConversionAction OtherNumber;
		public ConversionAction OtherPunctuation;
		public ConversionAction OtherSymbol;
		public ConversionAction ParagraphSeparator;
		public ConversionAction PrivateUse;
		public ConversionAction SpaceSeparator;
		public ConversionAction SpacingCombiningMark;
		public ConversionAction Surrogate;
		public ConversionAction TitlecaseLetter;
		/// <summary>
		/// Action taken in place of KeepUnchanged for an other-punctuation character listed in
		/// ForbiddenOtherPunctuation; the forbidden list is passed for no other category.
		/// </summary>
		public ConversionAction Forbidden;		
		public List<char> ForbiddenOtherPunctuation;

		public NormalizationOptions()
		{
			ForbiddenOtherPunctuation = new List<char>();
		}
	}

	public static class StringUtils
	{
		/// <summary>
		/// Normalize copies these characters through before looking at their category, so hyphen,
		/// underscore and dot survive whatever the dash, connector and other punctuation actions
		/// say.
		/// </summary>
		private static string NormalChars = "-_.";

		/// <summary>
		/// Casts rather than converts, so a non-null value that is not a string throws
		/// InvalidCastException.
		/// </summary>
		public static string IsNull(object Str, string Default)
		{
			if (Str == null)
				return Default;
			else
				return (string)Str;
		}

		public static string IsNullOrEmpty(string Str, string Default)
		{
			if (string.IsNullOrEmpty(Str))
				return Default;
			else
				return Str;
		}

		/// <summary>
		/// Unlike IsNull, this accepts any type: null stays null, and anything else is formatted
		/// with ToString.
		/// </summary>
		public static string SafeToString(Object Obj)
		{
			if (Obj == null)
				return null;
			else
				return Obj.ToString();
		}

		/// <summary>
		/// Inclusive range: returns characters StartPos through EndPos, raising StartPos to 0 and
		/// lowering EndPos to the last index; e.g. "abcdef", 2, 10 gives length 5 - 2 + 1 = 4, so
		/// "cdef". Empty input or StartPos greater than EndPos gives "".
		/// </summary>
		public static string CopySubstring(string Str, int StartPos, int EndPos)
		{
			if (string.IsNullOrEmpty(Str) || StartPos > EndPos)
				return "";
			else
			{
				int iStart = Math.Max(StartPos, 0);
				return Str.Substring(iStart, Math.Min(EndPos, Str.Length - 1) - iStart + 1);
			}
		}

		/// <summary>
		/// FormD splits accented letters into a base letter plus combining marks, and the loop
		/// drops every NonSpacingMark, so "é" becomes "e". The result is not recomposed, and a null
		/// s throws when Normalize is called on it.
		/// </summary>
		public static StringBuilder RemoveDiacritics(string s)
		{
			s = s.Normalize(NormalizationForm.FormD);

			StringBuilder sb = new StringBuilder();

			for (int i = 0; i < s.Length; i++)
			{
				if (CharUnicodeInfo.GetUnicodeCategory(s[i]) != UnicodeCategory.NonSpacingMark)
					sb.Append(s[i]);
			}

			return (sb);
		}

		public static string RemoveDiacriticsStr(string s)
		{
			return RemoveDiacritics(s).ToString();
		}

		/// <summary>
		/// Applies one action to one character: KeepUnchanged appends it unless it is in
		/// ForbiddenChars, Remove drops it, and Replace appends Substitute. A forbidden character
		/// is run again with ForbiddenAction and a null list, so the recursion goes only one level
		/// deep; if ForbiddenAction is itself KeepUnchanged, the character is kept.
		/// </summary>
		private static void ProcessCharacter(char C, StringBuilder SB, ConversionAction Action, string Substitute, List<char> ForbiddenChars, 
			ConversionAction ForbiddenAction)
		{
			switch (Action)
			{
				case ConversionAction.KeepUnchanged:
					if (ForbiddenChars == null)
						SB.Append(C);
					else
					{
						if (ForbiddenChars.Contains(C))
							ProcessCharacter(C,SB,ForbiddenAction,Substitute,null,ConversionAction.Remove);
						else
							SB.Append(C);
					}
					break;

				case ConversionAction.Remove:
					break;

				case ConversionAction.Replace:
					// A null substitute makes Replace drop the character, just as Remove does.
					if (Substitute != null)
						SB.Append(Substitute);
					break;

				// An action value not handled above appends nothing.
				default:
					break;
			}
		}

		/// <summary>
		/// The FormD step splits accents off as separate NonSpacingMark characters, so the
		/// NonSpacingMark action decides whether accents survive. With Remove, "Čas" becomes "Cas".
		/// With KeepUnchanged, the marks stay and the final FormC step joins them back onto their
		/// letters.
		/// </summary>
		public static string Normalize(string S, NormalizationOptions Options)
		{
			StringBuilder sb = new StringBuilder();
			char c;
			UnicodeCategory cat;

			// Null or empty input returns an empty string, never null, and Options is not read.
			if (string.IsNullOrEmpty(S))
				return string.Empty;
			
			string s = S.Normalize(NormalizationForm.FormD);

			for(int i = 0; i < s.Length; i++)
			{
				c = s[i];

				cat = char.GetUnicodeCategory(c);

				// pokud je to povoleny specialni znak, tak ho proste vlozime dovnitr
				if (NormalChars.IndexOf(c) >= 0)
					sb.Append(c);
				else
				{										
					switch (cat)
					{
						case UnicodeCategory.ClosePunctuation:
							ProcessCharacter(c, sb, Options.ClosePunctuation, Options.SymbolsSubstitute, null, Options.Forbidden);
							break;

						case UnicodeCategory.ConnectorPunctuation:
							ProcessCharacter(c, sb, Options.ConnectorPunctuation, Options.SymbolsSubstitute, null, Options.Forbidden);
							break;

						case UnicodeCategory.Control:
							ProcessCharacter(c, sb, Options.Control, Options.SymbolsSubstitute, null, Options.Forbidden);
							break;

						case UnicodeCategory.CurrencySymbol:
							ProcessCharacter(c, sb, Options.CurrencySymbol, Options.SymbolsSubstitute, null, Options.Forbidden);
							break;

						case UnicodeCategory.DashPunctuation:
							ProcessCharacter(c, sb, Options.DashPunctuation, Options.SymbolsSubstitute, null, Options.Forbidden);
							break;

						case UnicodeCategory.DecimalDigitNumber:
							ProcessCharacter(c, sb, Options.DecimalDigitNumber, Options.SymbolsSubstitute, null, Options.Forbidden);
							break;

						case UnicodeCategory.EnclosingMark:
							ProcessCharacter(c, sb, Options.EnclosingMark, Options.SymbolsSubstitute, null, Options.Forbidden);
							break;

						case UnicodeCategory.FinalQuotePunctuation:
							ProcessCharacter(c, sb, Options.FinalQuotePunctuation, Options.SymbolsSubstitute, null, Options.Forbidden);
							break;

						case UnicodeCategory.Format:
							ProcessCharacter(c, sb, Options.Format, Options.SymbolsSubstitute, null, Options.Forbidden);
							break;

						case UnicodeCategory.InitialQuotePunctuation:
							ProcessCharacter(c, sb, Options.InitialQuotePunctuation, Options.SymbolsSubstitute, null, Options.Forbidden);
							break;

						case UnicodeCategory.LetterNumber:
							ProcessCharacter(c, sb, Options.LetterNumber, Options.SymbolsSubstitute, null, Options.Forbidden);
							break;

						// Separators use SpacesSubstitute, so with Replace and SpacesSubstitute
						// "_" a space separator turns "a b" into "a_b" while symbols get
						// SymbolsSubstitute.
						case UnicodeCategory.LineSeparator:
							ProcessCharacter(c, sb, Options.LineSeparator, Options.SpacesSubstitute, null, Options.Forbidden);
							break;

						case UnicodeCategory.LowercaseLetter:
							// Uses invariant casing, so the result does not depend on the current
							// culture; CharactersCase values other than Uppercase leave lowercase
							// letters as they are.
							if (Options.CaseConversion == CharactersCase.Uppercase)
								sb.Append(char.ToUpperInvariant(c));
							else
								sb.Append(c);
							break;

						case UnicodeCategory.MathSymbol:
							ProcessCharacter(c, sb, Options.MathSymbol, Options.SymbolsSubstitute, null, Options.Forbidden);
							break;

						case UnicodeCategory.ModifierLetter:
							ProcessCharacter(c, sb, Options.ModifierLetter, Options.SymbolsSubstitute, null, Options.Forbidden);
							break;

						case UnicodeCategory.ModifierSymbol:
							ProcessCharacter(c, sb, Options.ModifierSymbol, Options.SymbolsSubstitute, null, Options.Forbidden);
							break;

						// The combining marks split off by the FormD step reach this case.
						case UnicodeCategory.NonSpacingMark:
							ProcessCharacter(c, sb, Options.NonSpacingMark, Options.SymbolsSubstitute, null, Options.Forbidden);
							break;

						case UnicodeCategory.OpenPunctuation:
							ProcessCharacter(c, sb, Options.OpenPunctuation, Options.SymbolsSubstitute, null, Options.Forbidden);
							break;

						case UnicodeCategory.OtherLetter:
							ProcessCharacter(c, sb, Options.OtherLetter, Options.SymbolsSubstitute, null, Options.Forbidden);
							break;

						// The default label shares this case, so any category not listed here gets
						// the OtherNotAssigned action.
						case UnicodeCategory.OtherNotAssigned:
						default:
							ProcessCharacter(c, sb, Options.OtherNotAssigned, Options.SymbolsSubstitute, null, Options.Forbidden);
							break;

						case UnicodeCategory.OtherNumber:
							ProcessCharacter(c, sb, Options.OtherNumber, Options.SymbolsSubstitute, null, Options.Forbidden);
							break;

						case UnicodeCategory.OtherPunctuation:
							// Only this category passes ForbiddenOtherPunctuation, so a listed
							// character gets the Forbidden action when OtherPunctuation is
							// KeepUnchanged. '.' never reaches this point because NormalChars
							// catches it first.
							ProcessCharacter(c, sb, Options.OtherPunctuation, Options.SymbolsSubstitute, Options.ForbiddenOtherPunctuation, Options.Forbidden);
							break;

						case UnicodeCategory.OtherSymbol:
							ProcessCharacter(c, sb, Options.OtherSymbol, Options.SymbolsSubstitute, null, Options.Forbidden);
							break;

						case UnicodeCategory.ParagraphSeparator:
							ProcessCharacter(c, sb, Options.ParagraphSeparator, Options.SpacesSubstitute, null, Options.Forbidden);
							break;

						case UnicodeCategory.PrivateUse:
							ProcessCharacter(c, sb, Options.PrivateUse, Options.SymbolsSubstitute, null, Options.Forbidden);
							break;

						case UnicodeCategory.SpaceSeparator:
							ProcessCharacter(c, sb, Options.SpaceSeparator, Options.SpacesSubstitute, null, Options.Forbidden);
							break;

						case UnicodeCategory.SpacingCombiningMark:
							ProcessCharacter(c, sb, Options.SpacingCombiningMark, Options.SymbolsSubstitute, null, Options.Forbidden);
							break;

						case UnicodeCategory.Surrogate:
							// Each half of a surrogate pair is a separate char and gets this
							// action on its own, so Replace writes the substitute twice per pair.
							ProcessCharacter(c, sb, Options.Surrogate, Options.SymbolsSubstitute, null, Options.Forbidden);
							break;

						case UnicodeCategory.TitlecaseLetter:
							ProcessCharacter(c, sb, Options.TitlecaseLetter, Options.SymbolsSubstitute, null, Options.Forbidden);
							break;

						case UnicodeCategory.UppercaseLetter:
							// Uses invariant lowercasing, the mirror of the lowercase case above.
							if (Options.CaseConversion == CharactersCase.Lowercase)
								sb.Append(char.ToLowerInvariant(c));
							else
								sb.Append(c);
							break;
					}
				}
			} // end of for

			// Recomposing joins kept base letters and kept combining marks back into precomposed
			// characters.
			return sb.ToString().Normalize(NormalizationForm.FormC);
		}

		/// <summary>
		/// A null FileName counts as empty, and the dot is added only for a non-empty Extension:
		/// ("report", "txt") gives "report.txt" and ("report", "") gives "report". An extension
		/// that already starts with a dot gets a second one.
		/// </summary>
		public static string CombineFileNameExtension(string FileName, string Extension)
		{
			if (string.IsNullOrEmpty(Extension))
				return IsNull(FileName, "");
			else
				return IsNull(FileName, "") + '.' + Extension;
		}

		/// <summary>
		/// A null Str counts as empty, so Parenthesis gives "()"; unknown enum values are treated
		/// like NoBrackets.
		/// </summary>
		public static string EncloseIntoBrackets(string Str, BracketsType Brackets)
		{
			string s = IsNull(Str, "");

			switch (Brackets)
			{
				case BracketsType.NoBrackets:
					return s;

				case BracketsType.Parenthesis:
					return '(' + s + ')';

				case BracketsType.Brackets:
					return '[' + s + ']';

				case BracketsType.Braces:
					return '{' + s + '}';

				case BracketsType.Chevrons:
					return '<' + s + '>';

				default:
					return s;
			}
		}

		/// <summary>
		/// Uses the last opening and the last closing bracket of the chosen type, so nesting is not
		/// tracked: "a(b(c)d)" gives "c)d" and "x(y)" gives "y". "()" gives an empty string, while
		/// a missing bracket, or a closing bracket before the opening one, gives null.
		/// </summary>
		public static string GetTextFromBrackets(string Str, BracketsType Brackets)
		{
			if (Str == null)
				return null;

			if (Brackets == BracketsType.NoBrackets)
			{
				return Str;
			}

			int iStartPos = Str.LastIndexOf(GetStartingBracket(Brackets));
			int iEndPos = Str.LastIndexOf(GetEndingBracket(Brackets));

			if (iStartPos >= 0 && iEndPos >= 0 && iEndPos > iStartPos)
			{
				return StringUtils.CopySubstring(Str, iStartPos + 1, iEndPos - 1);
			}

			return null;
		}

		/// <summary>
		/// NoBrackets and unknown values map to a space instead of throwing; GetTextFromBrackets
		/// returns before it could search for that space.
		/// </summary>
		public static char GetStartingBracket(BracketsType Bracket)
		{
			switch (Bracket)
			{
				case BracketsType.NoBrackets:
					return ' ';

				case BracketsType.Parenthesis:
					return '(';

				case BracketsType.Brackets:
					return '[';

				case BracketsType.Braces:
					return '{';

				case BracketsType.Chevrons:
					return '<';

				default:
					return ' ';
			}
		}

		public static char GetEndingBracket(BracketsType Bracket)
		{
			switch (Bracket)
			{
				case BracketsType.NoBrackets:
					return ' ';

				case BracketsType.Parenthesis:
					return ')';

				case BracketsType.Brackets:
					return ']';

				case BracketsType.Braces:
					return '}';

				case BracketsType.Chevrons:
					return '>';

				default:
					return ' ';
			}
		}

		/// <summary>
		/// Accepts only opening brackets; any other character, a closing bracket included, throws
		/// ArgumentException.
		/// </summary>
		public static char GetEndingBracket(char StartingBracket)
		{
			switch (StartingBracket)
			{
				case '(':
					return ')';

				case '[':
					return ']';

				case '{':
					return '}';

				case '<':
					return '>';

				default:
					throw new ArgumentException("Argument '" + StartingBracket + "' neni uvozovaci zavorka.");
			}
		}

		/// <summary>
		/// Maps either half of a pair to its type, and any other character to NoBrackets.
		/// </summary>
		public static BracketsType GetBracketType(char Bracket)
		{
			switch (Bracket)
			{
				case '(':
				case ')':
					return BracketsType.Parenthesis;

				case '[':
				case ']':
					return BracketsType.Brackets;

				case '{':
				case '}':
					return BracketsType.Braces;

				case '<':
				case '>':
					return BracketsType.Chevrons;

				default:
					return BracketsType.NoBrackets;
			}
		}

		/// <summary>
		/// Throws ArgumentException for any character that is not one of the eight brackets, so
		/// callers must filter first; DivideByBrackets calls it only on characters found by
		/// IndexOfAny over those eight.
		/// </summary>
		public static bool IsStartingBracket(char Bracket)
		{
			switch (Bracket)
			{
				case '(':
				case '<':
				case '[':
				case '{':
					return true;

				case ')':
				case '>':
				case ']':
				case '}':
					return false;

				default:
					throw new ArgumentException("Argument '" + Bracket + "' neni zavorka.");
			}
		}
		/// <summary>
		/// Rozdeli retezec podle daneho oddelovace - pokud se sam retezec presne opakuje na vice mistech, tak je vzit treba od konce
		/// </summary>
		public static bool Divide(string Str, string Divider, bool FromBeginning, out string FirstPart, out string SecondPart)
		{
			// Returns true only when Divider is found. E.g. ("a.b.c", ".", false) gives "a.b" and
			// "c". When Divider is empty or not found, the whole string goes to FirstPart if
			// FromBeginning is true and to SecondPart otherwise, and the result is false. Null Str
			// counts as empty and yields two empty parts.
			string s = IsNull(Str, "");
			string div = IsNull(Divider, "");

			if (s == string.Empty)
			{
				FirstPart = string.Empty;
				SecondPart = string.Empty;
				return false;
			}

			if (div == string.Empty)
			{
				// pokud se nema nic delit, tak se part vyplni;
				if (FromBeginning)
				{
					FirstPart = s;
					SecondPart = string.Empty;
				}
				else
				{
					FirstPart = string.Empty;
					SecondPart = s;
				}
				return false;
			}


			int pos;

			if (FromBeginning)
				pos = s.IndexOf(div);
			else
				pos = s.LastIndexOf(div);

			if (pos >= 0)
			{
				FirstPart = s.Substring(0, pos);
				// The second part starts after the whole divider, so a multi-character divider is
				// removed entirely; e.g. "key::val" with "::" gives "key" and "val".
				SecondPart = s.Substring(pos + div.Length, s.Length - pos - div.Length);
				return true;
			}

			// pokud se nema delit podle chtenyho delice, tak se part stejne vyplni;
			if (FromBeginning)
			{
				FirstPart = s;
				SecondPart = string.Empty;
			}
			else
			{
				FirstPart = string.Empty;
				SecondPart = s;
			}

			return false;
		}


		/// <summary>
		/// Cuts out DividerLength characters starting at DividerPos and keeps what lies on either
		/// side, e.g. "abcdef", 2, 1 gives "ab" and "def". Positions outside the string give empty
		/// or whole parts rather than throwing, and the result is false only for null or empty Str.
		/// </summary>
		public static bool Divide(string Str, int DividerPos, int DividerLength, out string FirstPart, out string SecondPart)
		{
			string s = IsNull(Str, "");			
			bool breturn = false;

			if (s == string.Empty)
			{
				FirstPart = string.Empty;
				SecondPart = string.Empty;
				return false;
			}

			breturn = true;

			if (DividerPos <= 0)
			{
				FirstPart = string.Empty;
			}
			else 
			{
				if (DividerPos >= s.Length)
					FirstPart = s;
				else
					FirstPart = s.Substring(0, DividerPos);
			}

			// The end of the divider is checked first, so a divider that reaches or passes the end
			// leaves SecondPart empty even when DividerPos is negative.
			if (DividerPos + DividerLength >= s.Length)
			{
				SecondPart = string.Empty;
			}
			else
			{
				if (DividerPos + DividerLength <= 0)
					SecondPart = s;
				else
					SecondPart = s.Substring(DividerPos + DividerLength, s.Length - DividerPos - DividerLength);
			}

			return breturn;
		}

		public static string CharToString(char C)
		{
			return "" + C;
		}

		/// <summary>
		/// Records the latest opening position of each bracket type. A closing bracket whose type
		/// has a recorded opening adds the text before that opening as a NoBrackets piece, then the
		/// enclosed text tagged with the bracket's type. E.g. "a(b)c[d]" gives "a", "b"
		/// (Parenthesis), "c", "d" (Brackets). Unmatched closing brackets stay in the text, and
		/// whatever follows the last match becomes a final NoBrackets piece. Null or empty input
		/// gives an empty list.
		/// </summary>
		public static List<StringInBrackets> DivideByBrackets(string Str)
		{
			List<StringInBrackets> Strings = new List<StringInBrackets>();
			char[] aBrackets = new char[] { '(', '[', '{', '<', '>', ')', ']', '}' };
			int StartPos = 0;
			int Pos = -1;
			int iRoundBracketPos = -1;
			int iSquareBracketPos = -1;
			int iCurlyBracketPos = -1;
			int iAngleBracketPos = -1;
			int iEndPos = -1;
			bool bLastStringSpecified = false;

			if (Str == null)
				return Strings;

			// Pos starts at -1 so the first search begins at index 0; in practice the loop ends
			// when IndexOfAny finds no further bracket.
			while (!bLastStringSpecified && Pos < Str.Length)
			{
				Pos = Str.IndexOfAny(aBrackets, Pos + 1);

				if (Pos >= 0)
				{
					if (IsStartingBracket(Str[Pos]))
					{
						switch (StringUtils.GetBracketType(Str[Pos]))
						{
							case BracketsType.Parenthesis:
								iRoundBracketPos = Pos;
								break;

							case BracketsType.Brackets:
								iSquareBracketPos = Pos;
								break;

							case BracketsType.Braces:
								iCurlyBracketPos = Pos;
								break;

							case BracketsType.Chevrons:
								iAngleBracketPos = Pos;
								break;

							default:
								break;
						}
					}
					else
					{
						bool bExists = false;

						switch (GetBracketType(Str[Pos]))
						{
							case BracketsType.Parenthesis:
								if (iRoundBracketPos >= 0)
								{
									iEndPos = iRoundBracketPos;
									bExists = true;
								}
								break;

							case BracketsType.Brackets:
								if (iSquareBracketPos >= 0)
								{
									iEndPos = iSquareBracketPos;
									bExists = true;
								}
								break;

							case BracketsType.Braces:
								if (iCurlyBracketPos >= 0)
								{
									iEndPos = iCurlyBracketPos;
									bExists = true;
								}
								break;

							case BracketsType.Chevrons:
								if (iAngleBracketPos >= 0)
								{
									iEndPos = iAngleBracketPos;
									bExists = true;
								}
								break;

							default:
								break;
						}

						if (bExists)
						{
							// Skips the leading piece when the opening bracket sits right at
							// StartPos, so "(x)" yields only the bracketed piece; an empty pair
							// "()" still adds an empty bracketed piece.
							if (StartPos < iEndPos)
								Strings.Add(new StringInBrackets(StringUtils.CopySubstring(Str, StartPos, iEndPos - 1), BracketsType.NoBrackets));

							Strings.Add(new StringInBrackets(StringUtils.CopySubstring(Str, iEndPos + 1, Pos - 1), GetBracketType(Str[Pos])));

							// All four types are cleared, not just the matched one, so the outer
							// of two nested pairs is lost: "[a(b)c]" gives "[a", "b" (Parenthesis)
							// and "c]".
							iRoundBracketPos = -1;
							iSquareBracketPos = -1;
							iCurlyBracketPos = -1;
							iAngleBracketPos = -1;

							StartPos = Pos + 1;
						}
					}
				}
				else
				{
					//Poslednim stringem je zbyle
					bLastStringSpecified = true;
				}
			}

			if (StartPos < Str.Length)
			{
				Strings.Add(new StringInBrackets(StringUtils.CopySubstring(Str, StartPos, Str.Length - 1), BracketsType.NoBrackets));
			}

			return Strings;
		}

		/// <summary>
		/// Null, empty or unparsable text gives null instead of throwing; e.g. "42" gives 42 and
		/// "4.2" gives null.
		/// </summary>
		public static int? ToNullableInt(string S)
		{
			if (string.IsNullOrEmpty(S))
				return null;

			int i;

			if (int.TryParse(S, out i))
				return i;

			return null;
		}

		/// <summary>
		/// B is written only on success; on failure the caller's value stays and the result is
		/// false. "True" and "false" parse, while "1" or "yes" fail.
		/// </summary>
		public static bool ConvertToBool(string S, ref bool B)
		{
			bool bExists = true;

			try
			{
				B = Convert.ToBoolean(S);
			}
			catch 
			{
				bExists = false;	
			}
						
			return bExists;
		}

		/// <summary>
		/// Succeeds only for a string of exactly one character; any other input turns the
		/// conversion's exception into false and leaves C unchanged.
		/// </summary>
		public static bool ConvertToChar(string S, ref char C)
		{
			bool bExists = true;

			try
			{
				C = Convert.ToChar(S);
			}
			catch
			{
				bExists = false;
			}

			return bExists;
		}

		public static bool ConvertToInt(string S, ref int I)
		{
			bool bExists = true;

			try
			{
				I = Convert.ToInt32(S);
			}
			catch
			{
				bExists = false;
			}

			return bExists;
		}

		/// <summary>
		/// Empty entries are dropped, so leading, trailing and doubled slashes vanish: "/a//b/"
		/// gives "a" and "b". A null Path gives an empty array, and backslashes are not treated as
		/// separators.
		/// </summary>
		public static string[] SeparatePathParts(string Path)
		{
			string s = IsNull(Path, string.Empty);

			return s.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
		}

		// http://stackoverflow.com/questions/3585046/joining-strings-in-c-sharp-with-quotes
		public static string Join(string Separator, string Quotes, IEnumerable Objects)
		{
			// Wraps each item in Quotes and puts Separator between items, leaving out either one
			// when it is null or empty: (", ", "'", {1, 2}) gives "'1', '2'". Every item is
			// formatted with ToString, so items must not be null.
			StringBuilder sb = new StringBuilder();
			bool first = true;
			bool bSeparate = !string.IsNullOrEmpty(Separator);
			bool bQuote = !string.IsNullOrEmpty(Quotes);

			foreach (var o in Objects)
			{
				if (bSeparate)
				{
					if (first)
					{
						first = false;
					}
					else
					{
						sb.Append(Separator);
					}
				}

				if(bQuote)
					sb.Append(Quotes);

				sb.Append(o.ToString());

				if (bQuote)
					sb.Append(Quotes);
			}

			return sb.ToString();
		}

		/// <summary>
		/// Position must lie within 0 to Text.Length, as StringBuilder.Insert requires; e.g.
		/// ("abc", "X", 1) gives "aXbc".
		/// </summary>
		public static string Insert(string Text, string Substring, int Position)
		{
			StringBuilder sb = new StringBuilder(Text);
			sb.Insert(Position, Substring);
			return (sb.ToString());			
		}
	}
}
