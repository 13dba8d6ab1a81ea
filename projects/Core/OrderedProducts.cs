using Quaretix.ValleTra.MicroCore;

namespace Quaretix.ValleTra.BusinessLayer
{
    // The lines of an order as the shop stored them: the ordered products and the components of
    // each; the product data of a line (name and number for the customer, pieces, prices, VAT, the
    // properties the customer decided) is its OrderedProductBase.

    public class OrderedProductBaseAttributes : BaseAttributes
    {
        /// <summary>
        /// int.MinValue until the line's product data has a key.
        /// </summary>
        public int IDOrderedProductBase = int.MinValue;
        public string ProductNameForCust = string.Empty;
        public string CatalogueNumber = string.Empty;
        public string MeasurementUnit = string.Empty;
        /// <summary>
        /// A double, so a line can hold part of a unit, e.g. 2.5 of its MeasurementUnit.
        /// </summary>
        public double Pieces = 0;
        public double PiecePrice = 0;
        public double PiecePriceWithVAT = 0;
        public double VATRateValue = 0;

        public override int GetPrimaryKey() { return IDOrderedProductBase; }
        public override void SetPrimaryKey(int Value) { IDOrderedProductBase = Value; }
    }

    public class OrderedProductBase : BaseBusinessObject
    {
        private OrderedProductBaseAttributes _Attributes = new OrderedProductBaseAttributes();
        private DecidedProductPropertyCollection _DecidedProductProperties;

        public OrderedProductBase(BusinessCore inBusinessCore) : base(inBusinessCore) { }

        public OrderedProductBase(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        public OrderedProductBase(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        /// <summary>
        /// The setter reads the current value through the getter, so the attributes are loaded
        /// before SetAttrribute gets the old value.
        /// </summary>
        public string ProductNameForCust { get { CheckAttributes("ProductNameForCust"); return _Attributes.ProductNameForCust; } set { _Attributes.ProductNameForCust = SetAttrribute(ProductNameForCust, value); } }

        public string CatalogueNumber { get { CheckAttributes("CatalogueNumber"); return _Attributes.CatalogueNumber; } set { _Attributes.CatalogueNumber = SetAttrribute(CatalogueNumber, value); } }

        public string MeasurementUnit { get { CheckAttributes("MeasurementUnit"); return _Attributes.MeasurementUnit; } set { _Attributes.MeasurementUnit = SetAttrribute(MeasurementUnit, value); } }

        public double Pieces { get { CheckAttributes("Pieces"); return _Attributes.Pieces; } set { _Attributes.Pieces = SetAttrribute(Pieces, value); } }

        public double PiecePrice { get { CheckAttributes("PiecePrice"); return _Attributes.PiecePrice; } set { _Attributes.PiecePrice = SetAttrribute(PiecePrice, value); } }

        public double PiecePriceWithVAT { get { CheckAttributes("PiecePriceWithVAT"); return _Attributes.PiecePriceWithVAT; } set { _Attributes.PiecePriceWithVAT = SetAttrribute(PiecePriceWithVAT, value); } }

        public double VATRateValue { get { CheckAttributes("VATRateValue"); return _Attributes.VATRateValue; } set { _Attributes.VATRateValue = SetAttrribute(VATRateValue, value); } }

        /// <summary>
        /// No rounding: 2.5 pieces at 40 give 100.
        /// </summary>
        public double AllPiecesPrice { get { return Pieces * PiecePrice; } }

        /// <summary>
        /// Uses the stored price with VAT per piece rather than applying VATRateValue: 2.5 pieces
        /// at 48.4 give 121.
        /// </summary>
        public double AllPiecesPriceWithVAT { get { return Pieces * PiecePriceWithVAT; } }

        public DecidedProductPropertyCollection DecidedProductProperties
        {
            // Made on first read, so a product data object whose properties were never read has no
            // collection.
            get { return _DecidedProductProperties ?? (_DecidedProductProperties = new DecidedProductPropertyCollection(_BusinessCore, "DecidedProductProperties", this)); }
        }
    }

    public class DecidedProductPropertyAttributes : BaseAttributes
    {
        public int IDDecidedProductProperty = int.MinValue;
        public int IDOrderedProductBase = int.MinValue;
        public string PropertyNameForCust = string.Empty;
        public string ValueForMerch = string.Empty;

        public override int GetPrimaryKey() { return IDDecidedProductProperty; }
        public override void SetPrimaryKey(int Value) { IDDecidedProductProperty = Value; }
    }

    /// <summary>
    /// A property value the customer chose for an ordered product.
    /// </summary>
    public class DecidedProductProperty : BaseBusinessObject
    {
        private DecidedProductPropertyAttributes _Attributes = new DecidedProductPropertyAttributes();

        public DecidedProductProperty(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        /// <summary>
        /// Read-only: a decided property is only loaded, never set here.
        /// </summary>
        public string PropertyNameForCust { get { CheckAttributes("PropertyNameForCust"); return _Attributes.PropertyNameForCust; } }

        public string ValueForMerch { get { CheckAttributes("ValueForMerch"); return _Attributes.ValueForMerch; } }
    }

    public class DecidedProductPropertyCollection : BasicCollection
    {
        public DecidedProductPropertyCollection(BusinessCore inpBussinessCore, string inpName, OrderedProductBase Owner) : base(inpBussinessCore, inpName, Owner) { }

        /// <summary>
        /// Hides the base indexer with a typed one; an item of another type fails the cast.
        /// </summary>
        public new DecidedProductProperty this[int index] { get { return (DecidedProductProperty)GetObject(index); } }
    }

    public class OrderedProductAttributes : BaseAttributes
    {
        public int IDOrderedProduct = int.MinValue;
        public int IDOrder = int.MinValue;
        public int IDOrderedProductBase = int.MinValue;

        public override int GetPrimaryKey() { return IDOrderedProduct; }
        public override void SetPrimaryKey(int Value) { IDOrderedProduct = Value; }
    }

    /// <summary>
    /// A product line of an order with the components chosen for it.
    /// </summary>
    public class OrderedProduct : BaseBusinessObject
    {
        private OrderedProductAttributes _Attributes = new OrderedProductAttributes();
        private OrderedProductBase _OrderedProductBase;
        private ComponentOfOrderedProductCollection _ComponentOfOrderedProducts;

        public OrderedProduct(BusinessCore inBusinessCore) : base(inBusinessCore) { }

        public OrderedProduct(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public OrderedProductBase OrderedProductBase
        {
            // The key is checked before it is read. The result is cached in _OrderedProductBase
            // and may be null, which OrderedProductBaseObject handles with a new one.
            get { CheckAttributes("IDOrderedProductBase"); return _OrderedProductBase = (OrderedProductBase)GetPropertyValue("OrderedProductBase", _OrderedProductBase, _Attributes.IDOrderedProductBase); }
        }

        /// <summary>
        /// The line's product data, a new one for a new line; saved with the line.
        /// </summary>
        public OrderedProductBase OrderedProductBaseObject
        {
            // The new object is kept in _OrderedProductBase, where GetPropertiesState and
            // SaveAttrs look for it; a new OrderedProductBase made on every read would never be
            // saved.
            get { return OrderedProductBase ?? (_OrderedProductBase = new OrderedProductBase(_BusinessCore)); }
        }

        protected override EnumSaveState GetPropertiesState()
        {
            EnumSaveState state = base.GetPropertiesState();
            // WriteSinglePropertyToSaveInfos runs whatever the line's own state is, so the product
            // data always gets its save info; a line whose own attributes are unchanged still
            // reports UPDATED when its product data changed, so saving it reaches SaveAttrs.
            return WriteSinglePropertyToSaveInfos(_OrderedProductBase, "OrderedProductBase") == EnumSaveState.UNCHANGED ? state : EnumSaveState.UPDATED;
        }

        protected override void SaveAttrs(bool CheckVersion)
        {
            if (_OrderedProductBase != null)
            {
                // The product data is saved before the line's row so that its key exists; taken
                // after base.SaveAttrs, a new line would be written with IDOrderedProductBase
                // still int.MinValue.
                _OrderedProductBase.Save(CheckVersion);
                _Attributes.IDOrderedProductBase = SetAttrribute(_Attributes.IDOrderedProductBase, _OrderedProductBase.PrimaryKey);
            }
            base.SaveAttrs(CheckVersion);
        }

        public ComponentOfOrderedProductCollection ComponentOfOrderedProducts
        {
            // Made on first read and owned by this line.
            get { return _ComponentOfOrderedProducts ?? (_ComponentOfOrderedProducts = new ComponentOfOrderedProductCollection(_BusinessCore, "ComponentOfOrderedProducts", this)); }
        }
    }

    public class OrderedProductCollection : BasicCollection
    {
        public OrderedProductCollection(BusinessCore inpBussinessCore, string inpName, Order Owner) : base(inpBussinessCore, inpName, Owner) { }

        public new OrderedProduct this[int index] { get { return (OrderedProduct)GetObject(index); } }
    }

    public class ComponentOfOrderedProductAttributes : BaseAttributes
    {
        public int IDComponentOfOrderedProduct = int.MinValue;
        public int IDOrderedProduct = int.MinValue;
        /// <summary>
        /// The component keeps its group's ID and customer name of its own, so it still reads as
        /// chosen even if the product's groups change later.
        /// </summary>
        public int IDComponentGroup = int.MinValue;
        public string ComponentGroupNameForCust = string.Empty;
        /// <summary>
        /// Each component has its own product data, loaded like a line's.
        /// </summary>
        public int IDOrderedProductBase = int.MinValue;

        public override int GetPrimaryKey() { return IDComponentOfOrderedProduct; }
        public override void SetPrimaryKey(int Value) { IDComponentOfOrderedProduct = Value; }
    }

    /// <summary>
    /// A component of an ordered product, from one of the product's component groups.
    /// </summary>
    public class ComponentOfOrderedProduct : BaseBusinessObject
    {
        private ComponentOfOrderedProductAttributes _Attributes = new ComponentOfOrderedProductAttributes();
        private OrderedProductBase _OrderedProductBase;

        public ComponentOfOrderedProduct(BusinessCore inBusinessCore, ObjectData Data, string Property) : base(inBusinessCore, Data, Property) { }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDComponentGroup { get { CheckAttributes("IDComponentGroup"); return _Attributes.IDComponentGroup; } }

        public string ComponentGroupNameForCust { get { CheckAttributes("ComponentGroupNameForCust"); return _Attributes.ComponentGroupNameForCust; } }

        public OrderedProductBase OrderedProductBase
        {
            // The key is checked before it is read, and the loaded object is cached in
            // _OrderedProductBase.
            get { CheckAttributes("IDOrderedProductBase"); return _OrderedProductBase = (OrderedProductBase)GetPropertyValue("OrderedProductBase", _OrderedProductBase, _Attributes.IDOrderedProductBase); }
        }
    }

    public class ComponentOfOrderedProductCollection : BasicCollection
    {
        public ComponentOfOrderedProductCollection(BusinessCore inpBussinessCore, string inpName, OrderedProduct Owner) : base(inpBussinessCore, inpName, Owner) { }

        public new ComponentOfOrderedProduct this[int index] { get { return (ComponentOfOrderedProduct)GetObject(index); } }
    }
}
