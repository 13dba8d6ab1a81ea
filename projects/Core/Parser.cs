#region NAMESPACES

using System;

#endregion

namespace Quaretix.ValleTra.ShopManager
{
	/// <summary>
	/// State of the expression parser that the operators touch. Only the flag set by ShopOperator
	/// is kept here.
	/// </summary>
	public class Parser
	{
		private bool _isShopTag;

		/// <summary>
		/// True once a "shop" operator has been created for this parser.
		/// </summary>
		public bool IsShopTag
		{
			get {return _isShopTag;}
			set {_isShopTag = value;}
		}
	}
}
