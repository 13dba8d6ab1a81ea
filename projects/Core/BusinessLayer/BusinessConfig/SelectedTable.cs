/*
 * Names a business object type chosen for a query, together with an optional table alias and
 * column-name prefix. It turns the mapped columns of that object's configuration into an SQL
 * select list.
 */
using System.Xml;
using System.Text;
using Quaretix.ValleTra.Misc.Xml;

namespace Quaretix.ValleTra.BusinessLayer.BusinessConfig
{
	public class SelectedTable
	{
		private string _ObjectType;
		private string _Prefix;
		private string _TableAlias = string.Empty;
		
		public SelectedTable()
		{
		}

		public string ObjectType
		{
			get{ return _ObjectType;}
			set{ _ObjectType = value;}
		}

		public string GenerateFields(BusinessObjectConfig boCfg)
		{
			StringBuilder fields =new StringBuilder();
			
			foreach (MappedColumn col in boCfg.MappedColumns)
			{
				if ( fields.Length > 0)
					fields.Append( ",\n");
				if (TableAlias != null && TableAlias != string.Empty)
					fields.Append("[" + TableAlias + "].");
				// Each column becomes one entry, and entries are joined by a comma and a newline.
				// With alias "t" and prefix "p", column Id gives [t].[Id] as p_Id, and with
				// neither set it gives [Id] as Id. A configuration with no mapped columns yields
				// an empty string.
				fields.Append( "[" + col.Name + "] as ");
				if (Prefix != null && Prefix != string.Empty)
					fields.Append( Prefix + "_" );
				fields.Append( col.Name );
			}

			return fields.ToString();
		}

		public SelectedTable( XmlNode node )
		{
			BusinessLayerConfig.LoadFromNode( this, node );
		}

		public string Prefix
		{
			get{ return _Prefix;}
			set{ _Prefix = value;}
		}

		public string TableAlias
		{
			get{ return _TableAlias;}
			set{ _TableAlias = value;}
		}

	}
}
