using System.Data;
using System.Linq;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Modules.PriceModule;
using Xunit;

namespace Core.Tests
{
    /// <summary>
    /// The rules the products module rests on: prices with and without VAT and their rounding, the
    /// level tree and the products of a level, copies of products.
    /// </summary>
    public class ProductsTests : IClassFixture<SqlServerFixture>
    {
        /// <summary>
        /// Each test gets its own core from the shared SQL Server fixture.
        /// </summary>
        private readonly BusinessCore core;

        public ProductsTests(SqlServerFixture server)
        {
            // Product names are stored per language, so a language must exist and be active before
            // NewProduct runs. The first listed language is taken, so a database that already has
            // one reuses it.
            core = server.NewCore();
            if (core.GetLanguages().Count == 0)
                new Language(core) { Name = "Čeština", IsDefault = true }.Save();
            core.ActiveLanguage = core.GetLanguages()[0];
        }

        /// <summary>
        /// A null level leaves the product outside every level, as the loose product in the level
        /// test needs.
        /// </summary>
        private Product NewProduct(string name, Level level)
        {
            Product product = core.CreateNewProduct();
            product.AddNewProductAttrs(core.ActiveLanguage).Name = name;
            if (level != null)
                product.AddNewLevel(level);
            product.Save();
            return product;
        }

        private Level Sub(Level parent, string name)
        {
            Level level = parent.CreateSubLevel();
            level.Name = name;
            level.Save();
            // The parent's child collection is reloaded after the save so that it lists the new
            // level.
            parent.ChildLevels.Refresh();
            return level;
        }

        [Fact]
        public void PricesGetTheirVatEitherWayAndAreRoundedToAUnit()
        {
            CountryVATRate rate = new CountryVATRate(core) { Value = 21 };
            CalcPrice net = new CalcPrice(core, null, rate) { Value = 100 };
            // Net to gross at 21 %: 100 * 1.21 = 121.
            net.CalculatePricesForVat(rate);
            Assert.Equal(121, net.ValueWithVat);
            CalcPrice gross = new CalcPrice(core, null, rate) { ValueWithVat = 60.5 };
            // Gross to net: 60.5 / 1.21 = 50.
            gross.CalculatePricesForVat(rate);
            Assert.Equal(50, gross.Value);
            CalcPrice none = new CalcPrice(core, null, rate);
            // With neither value set, ValueWithVat stays at int.MinValue, which marks an unset
            // price.
            none.CalculatePricesForVat(rate);
            Assert.Equal(int.MinValue, none.ValueWithVat);

            Assert.Equal(13, CalcPrice.RoundValueEx(12.5, CalcPrice.EnumRoundType.Mathematical, 1));
            Assert.Equal(13, CalcPrice.RoundValueEx(12.1, CalcPrice.EnumRoundType.Up, 1));
            Assert.Equal(12, CalcPrice.RoundValueEx(12.9, CalcPrice.EnumRoundType.Down, 1));
            // Rounding goes to the nearest multiple of the unit: 12.3 to a unit of 0.5 gives 12.5.
            Assert.Equal(12.5, CalcPrice.RoundValueEx(12.3, CalcPrice.EnumRoundType.Mathematical, 0.5));
            // A unit of 0 leaves the value unrounded.
            Assert.Equal(12.34, CalcPrice.RoundValueEx(12.34, CalcPrice.EnumRoundType.Mathematical, 0));
            // The amount is multiplied by the rate: 110 * (1/25) = 4.4. It is compared to 6 places
            // because 1/25 is not exact as a double.
            Assert.Equal(4.4, CalcPrice.ExchangeCurrency(110, 1.0 / 25), 6);
        }

        [Fact]
        public void LevelsNestMoveAndListTheirProducts()
        {
            Level root = core.GetLevelRoot();
            Level shoes = Sub(root, "Boty");
            Level kinds = Sub(shoes, "Druhy");
            Level sandals = Sub(kinds, "Sandály");
            Level beach = Sub(sandals, "Plážové");
            Level bags = Sub(root, "Tašky");
            // The type follows depth under the root: the first level is a Department, the second a
            // Categorization, and any deeper level a Category.
            Assert.Equal(new short[] { (short)EnumLevelType.Department, (short)EnumLevelType.Categorization, (short)EnumLevelType.Category, (short)EnumLevelType.Category },
                new[] { shoes.Type, kinds.Type, sandals.Type, beach.Type });
            // Department is the ancestor directly under the root.
            Assert.Equal(shoes.IDLevel, beach.Department.IDLevel);

            // A descending LevelOrdering puts bags before shoes, which the assertion below relies
            // on.
            root.ChildLevels.ViewFilter.Ordering.Add(new Quaretix.ValleTra.BusinessLayer.DynSql.Ordering(core.Config.GetConstraint("LevelOrdering")) { IsDesc = true });
            Tree tree = root.ChildLevels.GetTree(int.MaxValue);
            string[] names = Enumerable.Range(0, tree.Count).Select(i => ((Level)tree.GetSubItem(i).Dataobject).Name).ToArray();
            Assert.True(System.Array.IndexOf(names, "Tašky") < System.Array.IndexOf(names, "Boty"));
            TreeItem bagsItem = tree.GetSubItem(System.Array.IndexOf(names, "Tašky"));
            // Bags has no children until kinds is moved under it, and the tree item must be
            // refreshed to show the move.
            Assert.Equal(0, bagsItem.Count);
            kinds.ParentLevel = bags;
            kinds.Save();
            bagsItem.Refresh();
            Assert.Equal("Druhy", ((Level)bagsItem.GetSubItem(0).Dataobject).Name);
            // Moving a level also moves its descendants to the new department.
            Assert.Equal(bags.IDLevel, beach.Department.IDLevel);

            Product sandal = NewProduct("Sandál", beach);
            NewProduct("Kabelka", bags);
            Product loose = NewProduct("Zbytek", null);
            ProductCollection store = root.ProductsInLevel;
            // The root's products include products that are in no level.
            Assert.Contains(loose.IDProduct, Enumerable.Range(0, store.Count).Select(i => store[i].IDProduct));
            // StartsWith only takes effect after Refresh. Here it narrows the list to the loose
            // product.
            store.ShowUnSorted = true;
            store.StartsWith = "Z";
            store.Refresh();
            Assert.Equal(new[] { loose.IDProduct }, Enumerable.Range(0, store.Count).Select(i => store[i].IDProduct));
            beach.ProductsInLevel.StartsWith = "K";
            Assert.Equal(0, beach.ProductsInLevel.Count);

            // Beach now belongs to the bags department, so deleting the product from that
            // department removes both its links. The table is checked directly to show that no row
            // is left.
            sandal.AddNewLevel(bags);
            sandal.DeleteFromDepartment(bags);
            sandal.Save();
            Assert.Equal(0L, System.Convert.ToInt64(core.DBEngineMod.ExecuteScalar(CommandType.Text, "SELECT COUNT(*) FROM [ProductInLevel] WHERE [intIDProduct] = " + sandal.IDProduct)));
        }

        [Fact]
        public void ACopyTakesThePricesLevelsAndTextsAndThePicturesOnlyWhenAsked()
        {
            Currency currency = new Currency(core) { Symbol = "Kč", RootCurrencyExchangeRate = 1 };
            currency.Save();
            PriceList list = new PriceList(core) { Name = "Koncové" };
            list.Save();
            Level level = Sub(core.GetLevelRoot(), "Hračky");
            Product original = NewProduct("Míč", level);
            original.IDPicture = "P1";
            original.Picture = "mic.png";
            original.GetLangAttrs(core.ActiveLanguage.IDLanguage).Title = "Míč na pláž";
            Price price = original.AddNewPrice(currency, list);
            price.Value = 50;
            price.ValueWithVat = 60.5;
            original.Save();

            // true also copies the picture fields. false leaves them empty but still copies
            // prices, levels and texts.
            Product copy = original.CloneItem(true);
            copy.Save();
            Product plain = original.CloneItem(false);
            plain.Save();
            Product loaded = new Product(core, copy.IDProduct);
            Assert.NotEqual(original.IDProduct, copy.IDProduct);
            Assert.Equal("Míč", loaded.Name);
            Assert.Equal("Míč na pláž", loaded.GetLangAttrs(core.ActiveLanguage.IDLanguage).Title);
            Assert.Equal("P1", loaded.IDPicture);
            Assert.Equal(60.5, loaded.Prices.FindPrice(currency.IDCurrency, list.IDPriceList).ValueWithVat);
            Assert.Equal(level.IDLevel, loaded.Inlevels[0].IDLevel);
            // Cloning leaves the original with its one price.
            Assert.Single(original.Prices);
            Product loadedPlain = new Product(core, plain.IDProduct);
            // Both picture fields are null or empty in the plain copy.
            Assert.Equal(string.Empty, loadedPlain.IDPicture + loadedPlain.Picture);
            Assert.Equal(50, loadedPlain.Prices[0].Value);
        }
    }
}
