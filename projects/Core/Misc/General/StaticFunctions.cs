using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Quaretix.ValleTra.Misc.Xml;

namespace Quaretix.ValleTra.Misc.General
{
	public static class StaticFunctions
	{
		/// <summary>
		/// First child element of Parent named Name (case-sensitive), or null when there is none.
		/// </summary>
		public static XmlNode GetNode(XmlNode Parent, string Name)
		{
			foreach (XmlNode node in Parent.ChildNodes)
			{
				if (node.NodeType == XmlNodeType.Element && node.Name == Name)
					return node;
			}
			return null;
		}

		/// <summary>
		/// Value of the attribute, or null when the node has no such attribute.
		/// </summary>
		public static string GetAttributeValue(XmlNode Node, string Name)
		{
			return GetAttributeValue(Node, Name, (string)null);
		}

		public static string GetAttributeValue(XmlNode Node, string Name, string Default)
		{
			XmlAttribute attr = (Node == null || Node.Attributes == null) ? null : Node.Attributes[Name];
			return attr == null ? Default : attr.Value;
		}

		/// <summary>
		/// Reads the attribute as Type with XmlFormatter (en-US numbers, bool as true/false or an
		/// integer). A missing attribute gives Default; a value that does not parse throws.
		/// </summary>
		public static object GetAttributeValue(XmlNode Node, string Name, Type Type, object Default)
		{
			string value = GetAttributeValue(Node, Name);
			if (value == null)
				return Default;
			return XmlFormatter.Parse(value, Type);
		}

		/// <summary>
		/// Accepts both "." and "," as the decimal separator, whatever the current culture, so
		/// "1.5" and "1,5" both give 1.5. Thousands separators are not allowed.
		/// </summary>
		public static double ConvertToDouble(string Value)
		{
			return double.Parse(Value.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Encoding given by the file's byte order mark (UTF-8, UTF-16, UTF-32), otherwise the
		/// system's default ANSI encoding.
		/// </summary>
		public static Encoding GetFileEncoding(string FileName)
		{
			using (StreamReader reader = new StreamReader(FileName, Encoding.Default, true))
			{
				reader.Peek();
				return reader.CurrentEncoding;
			}
		}
	}
}
