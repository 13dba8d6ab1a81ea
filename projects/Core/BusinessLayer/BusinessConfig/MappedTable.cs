/*
 * Pairs a prefix with a property name for a mapped table, either set through the setters or loaded
 * from an XML node by BusinessLayerConfig.LoadFromNode.
 */
using System.Xml;
using Quaretix.ValleTra.Misc.Xml;

namespace Quaretix.ValleTra.BusinessLayer.BusinessConfig
{
	public class MappedTable
	{
		private string _Prefix;
		private string _Property;
		

		public MappedTable()
		{
		}

		public MappedTable( XmlNode Node )
		{
			BusinessLayerConfig.LoadFromNode( this, Node );
		}

		public string Prefix
		{
			get { return _Prefix; }
			set { _Prefix = value; }
		}

		public string Property
		{
			get { return _Property; }
			set { _Property = value; }
		}
	}
}
