#region NAMESPACES

using System;
using System.Collections;
using System.Text.RegularExpressions;

#endregion

namespace Quaretix.ValleTra.ShopManager
{
	public class Token
	{
		private string _tokenValue;

		public Token(string strValue)
		{
			_tokenValue = strValue;
		}

		public string Value
		{
			get 
			{
				return _tokenValue;
			}
		}
	}

	public class Tokenizer : IEnumerable
	{
		private string _expression;
		private ArrayList _tokensArray;

		public Tokenizer(string strExpression, Regex regex)
		{
			_expression = strExpression;

			if (_expression.Trim().ToLower().StartsWith("http://") || _expression.Trim().ToLower().StartsWith("www."))
			{
				_tokensArray = new ArrayList();
				_tokensArray.Add(_expression);
			}
			else
			{
				// Regex.Split also puts the text of any capturing groups in its result, so a
				// pattern with a group keeps the separators as tokens.
				_tokensArray = (regex != null)?TokenizeByRegex(_expression, regex):TokenizeByStringSplit(_expression);	
			}
		}

		public Tokenizer(string strExpression)
		{
			_expression = strExpression;
			
			if (_expression.Trim().ToLower().StartsWith("http://") || _expression.Trim().ToLower().StartsWith("www."))
			{
				_tokensArray = new ArrayList();
				_tokensArray.Add(_expression);
			}
			else
				_tokensArray = TokenizeByStringSplit(_expression);	
		}

		/// <summary>
		/// Out-of-range indexes, negative ones included, give null instead of throwing.
		/// </summary>
		public Token GetToken(int index)
		{
			if (index >= _tokensArray.Count || index < 0)
				return null;
			else
				return new Token((string)_tokensArray[index]);
		}

		public IEnumerator GetEnumerator()
		{
			return new TokenEnumerator(_tokensArray);
		}

		private ArrayList TokenizeByRegex(string _expression, Regex regex)
		{
			string [] strArray = regex.Split(_expression);
			return new ArrayList(strArray);
		}

		/// <summary>
		/// Each separator in turn splits every piece so far, except separator tokens (so "&lt;="
		/// and "&lt;&gt;" stay whole), and is kept as its own token between the parts. Separators
		/// at the ends or side by side leave empty tokens, so "(a)" gives "", "(", "a", ")", "".
		/// Spaces become tokens as well.
		/// </summary>
		private ArrayList TokenizeByStringSplit(string strSplit)
		{
			// The order matters: "<>", "<=" and ">=" are split out before "=", "<" and ">". So
			// "a<=b" first becomes "a", "<=", "b", and the later "=" pass skips "<=" because it is
			// itself a separator.
			string [] strItemSplitter = new string [] {" ", ":", "(", ")", ",", "+", "-", "*", "/", "%", "<>", "<=", ">=", "=", "<", ">", "!", "&&", "||"};

			ArrayList items = new ArrayList();
			items.Add(strSplit);

			string []strSplitter = new string [1];			
			ArrayList tmpItems = new ArrayList();
			foreach (string strSplitItem in strItemSplitter)
			{
				strSplitter[0] = strSplitItem;
				tmpItems.Clear();
				foreach (string strItem in items)
				{
					string [] tmpSplitted = (string [])strItem.Split(strSplitter, StringSplitOptions.None);
					if (tmpSplitted.Length > 1 && Array.IndexOf(strItemSplitter, strItem) == -1)
					{
						for(int i = 0; i < tmpSplitted.Length; i++)
						{
							tmpItems.Add(tmpSplitted[i]);
							if (i < (tmpSplitted.Length - 1))
								tmpItems.Add(strSplitItem.ToString());	
						}
					}
					else	
						tmpItems.Add(strItem);
				}
				items.Clear();
				items.AddRange(tmpItems);
			}
			return items;
		}
	}
}
