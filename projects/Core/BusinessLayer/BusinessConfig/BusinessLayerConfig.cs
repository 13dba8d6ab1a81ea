using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using Quaretix.ValleTra.Misc.Xml;

namespace Quaretix.ValleTra.BusinessLayer.BusinessConfig
{
    /// <summary>
    /// The business layer's configuration, read from BusinessConfig.xml in the server config folder:
    /// business objects (table, key, mapped columns, procedures), collection queries and constraints.
    /// Each XML attribute sets the property of the same name; each child element is filled into the
    /// object that the parent's AddNew&lt;element name&gt;() method adds.
    /// </summary>
    public class BusinessLayerConfig
    {
        public const string FileName = "BusinessConfig.xml";

        private Hashtable _BusinessObjects = new Hashtable();
        private List<DynSqlConfig> _Queries = new List<DynSqlConfig>();
        private List<ConstraintDef> _Constraints = new List<ConstraintDef>();

        public BusinessLayerConfig(string configDir)
        {
            XmlDocument document = new XmlDocument();
            document.Load(Path.Combine(configDir, FileName));
            LoadFromNode(this, document.DocumentElement);
        }

        /// <summary>
        /// Business objects by upper-case name.
        /// </summary>
        public Hashtable BusinessObjects
        {
            get { return _BusinessObjects; }
        }

        public BusinessObjectConfig AddNewBusinessObject()
        {
            return new BusinessObjectConfig(this);
        }

        internal void Register(BusinessObjectConfig boConfig)
        {
            _BusinessObjects[boConfig.Name.ToUpper()] = boConfig;
        }

        public DynSqlConfig AddNewQuery()
        {
            DynSqlConfig query = new DynSqlConfig(this);
            _Queries.Add(query);
            return query;
        }

        /// <summary>
        /// The collection query of this name, or null.
        /// </summary>
        public DynSqlConfig GetQuery(string name)
        {
            foreach (DynSqlConfig query in _Queries)
                if (string.Equals(query.Name, name, StringComparison.OrdinalIgnoreCase))
                    return query;
            return null;
        }

        public ConstraintDef AddNewConstraint()
        {
            ConstraintDef constraint = new ConstraintDef(this);
            _Constraints.Add(constraint);
            return constraint;
        }

        public ConstraintDef GetConstraint(string name)
        {
            foreach (ConstraintDef constraint in _Constraints)
                if (string.Equals(constraint.Name, name, StringComparison.OrdinalIgnoreCase))
                    return constraint;
            throw new EConstraintMissing(string.Format("Constraint {0} is not defined in the business configuration.", name));
        }

        /// <summary>
        /// The business object whose class is the given type, or null.
        /// </summary>
        public BusinessObjectConfig GetBusinessObject(Type type)
        {
            foreach (BusinessObjectConfig boConfig in _BusinessObjects.Values)
                if (boConfig.Type == type.FullName)
                    return boConfig;
            return null;
        }

        public static void LoadFromNode(object target, XmlNode node)
        {
            LoadAttributesFromNode(target, node);
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.NodeType != XmlNodeType.Element)
                    continue;
                MethodInfo addNew = target.GetType().GetMethod("AddNew" + child.Name, Type.EmptyTypes);
                if (addNew == null)
                    throw new XmlException(string.Format("{0} has no element {1}.", target.GetType().Name, child.Name));
                LoadFromNode(addNew.Invoke(target, null), child);
            }
            BusinessObjectConfig boConfig = target as BusinessObjectConfig;
            if (boConfig != null)
                boConfig.Config.Register(boConfig);
        }

        public static void LoadAttributesFromNode(object target, XmlNode node)
        {
            foreach (XmlAttribute attribute in node.Attributes)
            {
                PropertyInfo property = target.GetType().GetProperty(attribute.Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property == null || !property.CanWrite)
                    throw new XmlException(string.Format("{0} has no property {1}.", target.GetType().Name, attribute.Name));
                property.SetValue(target, XmlFormatter.Parse(attribute.Value, property.PropertyType), null);
            }
        }
    }

    /// <summary>
    /// One business object: its class, its table and key, its mapped columns and procedures. A
    /// column maps to the attribute field named as the column without its lower-case type prefix
    /// (intIDAccount - IDAccount, strName - Name).
    /// </summary>
    public class BusinessObjectConfig : ObjectBaseConfig
    {
        private string _TableName;
        private string _PrimaryKey;
        private string _Type;
        private int _ISObjectType = int.MinValue;
        private List<MappedColumn> _MappedColumns = new List<MappedColumn>();
        private List<SimpleProcedure> _Procedures = new List<SimpleProcedure>();

        public BusinessObjectConfig(BusinessLayerConfig Config)
        {
            _Config = Config;
        }

        internal BusinessLayerConfig Config
        {
            get { return _Config; }
        }

        public string TableName
        {
            get { return _TableName; }
            set { _TableName = value; }
        }

        /// <summary>
        /// The key column.
        /// </summary>
        public string PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }

        /// <summary>
        /// The full name of the business object class.
        /// </summary>
        public string Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        /// <summary>
        /// The class named by Type (in Assembly when one is given).
        /// </summary>
        public System.Type ObjectType
        {
            get { return System.Type.GetType(string.IsNullOrEmpty(Assembly) ? _Type : _Type + ", " + Assembly, true); }
        }

        /// <summary>
        /// The ISObject type number of an ISObjectBase object.
        /// </summary>
        public int ISObjectType
        {
            get { return _ISObjectType; }
            set { _ISObjectType = value; }
        }

        public List<MappedColumn> MappedColumns
        {
            get { return _MappedColumns; }
        }

        public MappedColumn AddNewMappedColumn()
        {
            MappedColumn column = new MappedColumn();
            _MappedColumns.Add(column);
            return column;
        }

        public SimpleProcedure AddNewProcedure()
        {
            SimpleProcedure procedure = new SimpleProcedure();
            _Procedures.Add(procedure);
            return procedure;
        }

        public SimpleProcedure GetProcedure(string type)
        {
            foreach (SimpleProcedure procedure in _Procedures)
                if (string.Equals(procedure.Type, type, StringComparison.OrdinalIgnoreCase))
                    return procedure;
            throw new EConstraintMissing(string.Format("Procedure {0} is not defined for {1}.", type, Name));
        }

        /// <summary>
        /// The column that holds the given attribute field, or null.
        /// </summary>
        public string GetColumn(string field)
        {
            foreach (MappedColumn column in _MappedColumns)
                if (string.Equals(column.Name.TrimStart("abcdefghijklmnopqrstuvwxyz".ToCharArray()), field, StringComparison.OrdinalIgnoreCase))
                    return column.Name;
            return null;
        }
    }

    public class MappedColumn
    {
        private string _Name;

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
    }

    /// <summary>
    /// A field a query offers to select besides its mapped columns.
    /// </summary>
    public class AvalaibleSelectField : QueryConstraint
    {
    }

    /// <summary>
    /// A node of a where tree: its constraints are joined with Operator (AND, OR).
    /// </summary>
    public class BindOperator : ITreeNode
    {
        private string _Operator;

        public BindOperator(string Operator)
        {
            _Operator = Operator;
        }

        public string Operator
        {
            get { return _Operator; }
        }

        public string GetLabel()
        {
            return _Operator;
        }
    }

    /// <summary>
    /// A node of a where tree that can be shown.
    /// </summary>
    public interface ITreeNode
    {
        string GetLabel();
    }
}

namespace Quaretix.ValleTra.BusinessLayer.BusinessConfig.Schemes
{
    /// <summary>
    /// Marks the properties of a schema setup item that the setup screen shows.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SchemaSetuperItemAttribute : Attribute
    {
    }
}
