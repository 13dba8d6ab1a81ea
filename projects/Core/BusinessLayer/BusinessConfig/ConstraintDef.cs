/*
 * Holds one named constraint definition with a description and a SQL-style type string that
 * defaults to "Int". Instances are built only inside the assembly, either empty or filled from an
 * XML node by BusinessLayerConfig.LoadFromNode.
 */
using System;

namespace Quaretix.ValleTra.BusinessLayer.BusinessConfig
{
	public class ConstraintDef
	{
		private BusinessLayerConfig _Config;
		private string _Name;
		
		public string Name
		{
			get{ return _Name;}
			set{ _Name = value;}
		}

		private string _Description;
		public string Description
		{
			get{ return _Description;}
			set{ _Description = value;}
		}

		private string _ConstraintType = "Int";

		/// <summary>
		/// Default constructor is internal so no one outside of this assembly could instantiate it directly and then abuse
		/// </summary>
		internal ConstraintDef( BusinessLayerConfig Config )
		{
			_Config = Config;
		}

		internal ConstraintDef( BusinessLayerConfig Config, System.Xml.XmlNode node )
		{
			_Config = Config;
			
			Quaretix.ValleTra.BusinessLayer.BusinessConfig.BusinessLayerConfig.LoadFromNode( this, node ); 
		}

		public string ConstraintType
		{
			get{ return _ConstraintType;}
			set{ _ConstraintType = value;}
		}

		public bool IsTextConstraint()
		{
			// The prefix test ignores case, so "NVarChar(50)" and "ntext" count as text while
			// "varchar" and the default "Int" do not; a null type yields false.
			return ConstraintType != null && ( ConstraintType.ToLower().StartsWith( "nvarchar" ) || ConstraintType.ToLower().StartsWith( "ntext" ) );
		}

	}
}
