/*
 * Defines a business object for one node of a select-condition tree, plus two input-condition
 * collections. A node keeps its values in a SelectConditionNodeAttributes instance, which the base
 * class reaches through Attributes. The scalar properties call CheckAttributes before a read and
 * pass each write through SetAttrribute. The parent node is held both as a cached object and as
 * its key, IDSelectConditionNodeParent. The parent property reads the cached object from that key
 * and passes both to SetProperty on writes.
 */
namespace Quaretix.ValleTra.LayoutModule
{
    using System;
    using Quaretix.ValleTra.BusinessLayer;
    using Quaretix.ValleTra.MicroCore;

    public class SelectConditionNode : BaseBusinessObject
    {
        /// <summary>
        /// Cached parent object. Each read of SelectConditionNodeParent overwrites it with what
        /// GetPropertyValue returns for IDSelectConditionNodeParent.
        /// </summary>
        private SelectConditionNode _SelectConditionNodeParent;
        private SelectConditionNodeCollection _SelectConditionNodes;

        private Filter _Filter;
        private SelectConditionCollection _SelectConditions;

        /// <summary>
        /// The initializer runs before the base constructor, so every constructor has an attribute
        /// store before any base code or property touches it.
        /// </summary>
        private SelectConditionNodeAttributes _Attributes = new SelectConditionNodeAttributes();



        public SelectConditionNode(BusinessCore inBusinessCore, int PrimaryKey)
            :
            base(inBusinessCore, PrimaryKey)
        {
        }
        /// <summary>
        /// Builds a node without a BusinessCore and keeps only the numeric value of the bind
        /// operator, narrowed to Int16 by the cast.
        /// </summary>
        public SelectConditionNode(Quaretix.ValleTra.BusinessLayer.DynSql.EnumBindOperator BindOperator)
        {
            _Attributes = new SelectConditionNodeAttributes();
            Operator = (short)BindOperator;
        }
        public SelectConditionNode(BusinessCore inBusinessCore, ObjectData Data, string Property)
            :
            base(inBusinessCore, Data, Property)
        {
        }
        public SelectConditionNode(BusinessCore inBusinessCore)
            :
            base(inBusinessCore)
        {
        }

        /// <summary>
        /// Gives the base class the same attribute store that the typed properties use, so base
        /// helpers and these properties share one set of values.
        /// </summary>
        protected override BaseAttributes Attributes
        {
            get
            {
                return _Attributes;
            }
        }

        /// <summary>
        /// Like the other scalar properties, a read first calls CheckAttributes with the property's
        /// own name. A write stores whatever SetAttrribute returns from the old and new values.
        /// </summary>
        public Int32 IDSelectConditionNode
        {
            get
            {
                CheckAttributes("IDSelectConditionNode");

                return _Attributes.IDSelectConditionNode;
            }
            set
            {
                _Attributes.IDSelectConditionNode = SetAttrribute(_Attributes.IDSelectConditionNode, value);
            }
        }

        public Int16 Operator
        {
            get
            {
                CheckAttributes("Operator");

                return _Attributes.Operator;
            }
            set
            {
                _Attributes.Operator = SetAttrribute(_Attributes.Operator, value);
            }
        }

        public Int32 IDSelectConditionNodeParent
        {
            get
            {
                CheckAttributes("IDSelectConditionNodeParent");

                return _Attributes.IDSelectConditionNodeParent;
            }
            set
            {
                _Attributes.IDSelectConditionNodeParent = SetAttrribute(_Attributes.IDSelectConditionNodeParent, value);
            }
        }

        public SelectConditionNode SelectConditionNodeParent
        {
            get
            {
                // The lookup result is assigned back to the field before it is returned, so each
                // read refreshes the cache.
                return _SelectConditionNodeParent = (SelectConditionNode)GetPropertyValue("SelectConditionNode", _SelectConditionNodeParent, IDSelectConditionNodeParent);
            }
            set
            {
                // Passes the key field by reference together with the new parent's
                // IDSelectConditionNode, or Int32.MinValue when the parent is set to null, so
                // SetProperty receives both the object and its key.
                _SelectConditionNodeParent = (SelectConditionNode)SetProperty(_SelectConditionNodeParent, value, ref _Attributes.IDSelectConditionNodeParent, value != null ? value.IDSelectConditionNode : Int32.MinValue);
            }
        }
        public SelectConditionNodeCollection SelectConditionNodes
        {
            get { return _SelectConditionNodes; }
        }
        public SelectConditionCollection SelectConditions { get { return _SelectConditions; } }
    }

    public class InputConditionCollection : BasicCollection
    {
        public InputConditionCollection(BusinessCore inpBussinessCore, string inpName) : base(inpBussinessCore, inpName) { }
        /// <summary>
        /// This constructor is protected, so only a subclass can supply an owner Profile.
        /// InputConditionForProfileCollection's public constructor forwards to it.
        /// </summary>
        protected InputConditionCollection(BusinessCore inpBussinessCore, string inpName, Profile Owner) : base(inpBussinessCore, inpName, Owner) { }
        public InputConditionCollection(BasicCollection ParentCollection) : base(ParentCollection) { }
    }

    public class InputConditionForProfileCollection : InputConditionCollection
    {
        public InputConditionForProfileCollection(BusinessCore inpBussinessCore, string inpName, Profile Owner) : base (inpBussinessCore,inpName,Owner){}
    }
}
