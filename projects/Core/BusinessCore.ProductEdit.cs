using System.Collections.Generic;

namespace Quaretix.ValleTra.BusinessLayer
{
    /// <summary>
    /// What the product edit form asks of the business core.
    /// </summary>
    public partial class BusinessCore
    {
        private BusinessEventListener _EventListener = new BusinessEventListener();

        public PriceList GetPriceList(int IDPriceList)
        {
            return new PriceList(this, IDPriceList);
        }

        public DiscountCollection GetDiscounts()
        {
            return new DiscountCollection(this, "Discounts");
        }

        public bool EventListenerEnabled { get; set; }

        public BusinessEventListener EventListener
        {
            get { return _EventListener; }
        }
    }

    /// <summary>
    /// The collections an editor shows while it shows them.
    /// </summary>
    public class BusinessEventListener
    {
        private List<BasicCollection> _Registered = new List<BasicCollection>();

        public void RegisterObject(BasicCollection Collection)
        {
            if (!_Registered.Contains(Collection))
                _Registered.Add(Collection);
        }

        public void UnRegisterObject(BasicCollection Collection)
        {
            _Registered.Remove(Collection);
        }
    }

    public abstract partial class BaseBusinessObject
    {
        /// <summary>
        /// Whether the object has texts in the language; objects without texts have none.
        /// </summary>
        public virtual bool ExistLangTexts(Language Language)
        {
            return false;
        }

        /// <summary>
        /// Copies the default language's texts into the language; objects without texts have none.
        /// </summary>
        public virtual void CopyLangTexts(Language Language)
        {
        }

        /// <summary>
        /// Drops the object's row from the core's cache, so that it is read again.
        /// </summary>
        internal void RemoveFromCache()
        {
            _BusinessCore.Cache.Remove(CacheKey, PrimaryKey.ToString());
        }
    }
}

namespace Quaretix.ValleTra.Modules.PriceModule
{
    using Quaretix.ValleTra.BusinessLayer;

    public partial class PriceModule
    {
        /// <summary>
        /// Whether products have buying prices (payment setting BASIC/USINGBUYINGPRICE).
        /// </summary>
        public bool UsingBuyingPrice
        {
            get { return true.Equals(PaymentSetting.FindValue("BASIC", "USINGBUYINGPRICE")); }
        }

        /// <summary>
        /// Whether products have recommended prices (BASIC/USINGRECOMMENDEDPRICE).
        /// </summary>
        public bool UsingRecommendedPrice
        {
            get { return true.Equals(PaymentSetting.FindValue("BASIC", "USINGRECOMMENDEDPRICE")); }
        }

        /// <summary>
        /// Whether end prices are checked against a minimal margin over the buying price
        /// (BASIC/CHECKBUYINGPRICE).
        /// </summary>
        public bool CheckBuyingPriceEnabled
        {
            get { return true.Equals(PaymentSetting.FindValue("BASIC", "CHECKBUYINGPRICE")); }
        }

        public DiscountTypeCollection DiscountTypes
        {
            get { return new DiscountTypeCollection(_BusinessCore, "DiscountTypes"); }
        }
    }

    public partial class CalcPrice
    {
        /// <summary>
        /// Multiplies the prices that are set.
        /// </summary>
        public void Multiply(double Factor)
        {
            if (_Value != int.MinValue)
                _Value *= Factor;
            if (_ValueWithVat != int.MinValue)
                _ValueWithVat *= Factor;
        }
    }
}
