using System;
using System.Xml;
using Quaretix.ValleTra.Misc.General;
using Quaretix.ValleTra.Misc.Xml;

namespace Quaretix.ValleTra.Misc.XML
{
	public static class XmlNodeExtensions
	{
		/// <summary>
		/// Same as StaticFunctions.GetAttributeValue(Node, Name, Type, Default).
		/// </summary>
		public static object GetAttributeValue(this XmlNode Node, string Name, Type Type, object Default)
		{
			return StaticFunctions.GetAttributeValue(Node, Name, Type, Default);
		}

		/// <summary>
		/// Adds or overwrites the attribute with the value written by XmlFormatter.Format. Node
		/// must be an element.
		/// </summary>
		public static void SetAttributeValue(this XmlNode Node, string Name, object Value)
		{
			((XmlElement)Node).SetAttribute(Name, XmlFormatter.Format(Value));
		}
	}
}
