/*
 * Walks a list of token strings from the start, handing out a new Token for each string;
 * Tokenizer.GetEnumerator supplies it.
 */
#region NAMESPACES

using System;
using System.Collections;

#endregion

namespace Quaretix.ValleTra.ShopManager
{
	public class TokenEnumerator : IEnumerator
	{
		private Token _token;
		private int _index;
		private ArrayList _tokensArray;

		public TokenEnumerator(ArrayList tokensArray)
		{
			_tokensArray = tokensArray;
			Reset();
		}

		/// <summary>
		/// Null until the first MoveNext; Reset leaves it at the last token.
		/// </summary>
		public object Current
		{
			get 
			{ 
				return _token;
			}
		}

		public bool MoveNext()
		{
			if (_index < _tokensArray.Count)
			{	
				_token = new Token((string)_tokensArray[_index]);
				_index = _index + 1;
				return true;
			}
			else
				return false;
		}

		public void Reset()
		{
			_index = 0;
		}
	}
}
