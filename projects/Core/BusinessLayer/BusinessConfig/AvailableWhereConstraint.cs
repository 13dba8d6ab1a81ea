/*
 * Adds a settable AsParameter flag, false by default, to a query constraint; the XML constructor
 * passes the node to the base type for loading.
 */
using System.Xml;

namespace Quaretix.ValleTra.BusinessLayer.BusinessConfig
{
	public class AvailableWhereConstraint : QueryConstraint
	{
		bool _AsParameter = false;

		public AvailableWhereConstraint()
        {
        }

        public AvailableWhereConstraint(XmlNode node)
            : base(node)
        {
        }

		public bool AsParameter
		{
			get { return _AsParameter; }
			set { _AsParameter = value; }
		}

    }
}
