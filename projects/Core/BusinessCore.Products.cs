using System;

namespace Quaretix.ValleTra.BusinessLayer
{
    /// <summary>
    /// What the products module asks of the business core.
    /// </summary>
    public partial class BusinessCore
    {
        /// <summary>
        /// The root of the category tree (the store), or null.
        /// </summary>
        public Level GetLevelRoot()
        {
            return Level.GetRoot(this);
        }

        public Level GetLevel(int IDLevel, bool ForCurrentLang)
        {
            return new Level(this, IDLevel);
        }

        /// <summary>
        /// A new product added today.
        /// </summary>
        public Product CreateNewProduct()
        {
            Product product = new Product(this);
            product.AddedOn = DateTime.Now;
            return product;
        }
    }
}

namespace Quaretix.ValleTra.Modules.PriceModule
{
    using Quaretix.ValleTra.BusinessLayer;

    public partial class PriceModule
    {
        private GlobalSettSection _PaymentSetting;
        private Country _ActiveVatCountry;

        /// <summary>
        /// The payment settings (rounding of prices).
        /// </summary>
        public GlobalSettSection PaymentSetting
        {
            get { return _PaymentSetting ?? (_PaymentSetting = new GlobalSettSection(_BusinessCore, "PAYMENTSETTING")); }
        }

        /// <summary>
        /// The country whose VAT rates apply: the default country, else the first one (a new one,
        /// without rates, when there is none).
        /// </summary>
        public Country ActiveVatCountry
        {
            get
            {
                if (_ActiveVatCountry == null)
                {
                    CountryCollection countries = _BusinessCore.GetCountries();
                    _ActiveVatCountry = DefaultCountry ?? (countries.Count > 0 ? countries[0] : new Country(_BusinessCore));
                }
                return _ActiveVatCountry;
            }
        }
    }
}
