using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.ImageSelector;
using Quaretix.ValleTra.Designer.Modules;
using Quaretix.ValleTra.Designer.SQLFS;

namespace Products.Tests
{
    /// <summary>
    /// A small shop: two currencies, end and buying price lists, a VAT rate of 21 % in the country,
    /// rounding settings, a department with a categorization of two categories, a second
    /// department, products with prices (one with a picture and thumbnail, one built in, one in no
    /// category) and a related product.
    /// </summary>
    public class Catalogue
    {
        public Currency Czk, Eur;
        public PriceList EndList, BuyingList;
        public VATRate Vat;
        public Level Root, Clothes, Kinds, Shirts, Trousers, Electronics, Brands, Phones;
        public Product BlueShirt, RedShirt, Jeans, Phone, Voucher, Loose;

        /// <summary>
        /// Needs at least one language in the database: the first one becomes active and every name
        /// below is written in it. Currencies, price lists and the VAT rate are set before any
        /// product, because NewProduct reads those fields.
        /// </summary>
        public Catalogue(BusinessCore core)
        {
            core.ActiveLanguage = core.GetLanguages()[0];
            Czk = Named(new Currency(core) { Symbol = "Kč", RootCurrencyExchangeRate = 1, IsDefault = true }, core, "CZK");
            // Czk is the default root currency at rate 1, and Eur's rate of 25 is given against
            // it.
            Eur = Named(new Currency(core) { Symbol = "€", RootCurrencyExchangeRate = 25 }, core, "EUR");
            EndList = Named(new PriceList(core) { Name = "Koncové ceny" }, core, "END");
            BuyingList = Named(new PriceList(core) { Name = "Nákupní ceny" }, core, "BUY");
            Vat = Named(new VATRate(core) { Description = "21 %", Value = 21 }, core, "VAT21");
            Country country = new Country(core) { Name = "Česko", Code = "CZ" };
            country.Save();
            // The country's own rate for VAT21 is the same 21 as the rate itself.
            country.CountryVATRates.Add(new CountryVATRate(core) { IDVATRate = Vat.IDVATRate, Value = 21 });
            country.CountryVATRates.SaveCollection(false);
            GlobalSettSection payment = new GlobalSettSection(core, "PAYMENTSETTING");
            payment.SetValue("BASIC", "COMPONENTROUNDINGMASK", 1.0);
            payment.SetValue("BASIC", "COMPONENTROUNDINGTYPE", (int)Quaretix.ValleTra.Modules.PriceModule.CalcPrice.EnumRoundType.Mathematical);
            payment.Save();

            Root = core.GetLevelRoot();
            // Two branches: Clothes → Kinds → Shirts, Trousers, and Electronics → Brands → Phones.
            // Each level is saved as it is made.
            Clothes = Sub(Root, "Oblečení");
            Kinds = Sub(Clothes, "Podle druhu");
            Shirts = Sub(Kinds, "Trička");
            Trousers = Sub(Kinds, "Kalhoty");
            Electronics = Sub(Root, "Elektronika");
            Brands = Sub(Electronics, "Značky");
            Phones = Sub(Brands, "Telefony");

            // Each price with VAT is the net price times 1.21: 100 → 121, 4000 → 4840, 10 → 12.1.
            BlueShirt = NewProduct(core, "Tričko modré", "T-001", Shirts, 100, 121);
            RedShirt = NewProduct(core, "Tričko červené", "T-002", Shirts, 200, 242);
            Jeans = NewProduct(core, "Kalhoty černé", "K-001", Trousers, 500, 605);
            Phone = NewProduct(core, "Mobilní telefon", "M-001", Phones, 4000, 4840);
            Voucher = NewProduct(core, "Dárkový poukaz", "D-001", Shirts, 1000, 1210);
            Loose = NewProduct(core, "Nezařazený produkt", "N-001", null, 10, 12.1);
            // Marked built in directly in the database, after its save has given it an ISObject
            // row.
            core.DBEngineMod.ExecuteNonQuery(CommandType.Text, "UPDATE [ISObject] SET [bitBuiltIn] = 1 WHERE [intIDISObject] = " + Voucher.ISObject.IDISObject);
            // The blue shirt gets the jeans (K-001) as its related product, with relation type 0
            // and ordering 1.
            core.DBEngineMod.ExecuteNonQuery(CommandType.Text, "INSERT INTO [CoupledProduct] ([intIDProduct], [intIDBandedProduct], [intRelationType], [intOrdering]) VALUES ("
                + BlueShirt.IDProduct + ", " + Jeans.IDProduct + ", 0, 1)");
        }

        /// <summary>
        /// Gives the product a picture (a coloured bitmap) and a thumbnail in the SQL file system.
        /// </summary>
        public static void AddPicture(DesignerInfrastructure infrastructure, Product product, Color colour, int pictureWidth = 320, int pictureHeight = 240)
        {
            // One file per catalogue number in the temp folder, overwritten when the same product
            // gets a picture again.
            string file = Path.Combine(Path.GetTempPath(), product.CatalogueNumber + ".png");
            using (Bitmap bitmap = new Bitmap(pictureWidth, pictureHeight))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                    graphics.Clear(colour);
                bitmap.Save(file, ImageFormat.Png);
            }
            SQLFileSystem files = new SQLFileSystem(infrastructure);
            // Two stored files come from the same picture. The first becomes the product's picture
            // and the second its thumbnail, named with "_thumb", e.g. T-001.png and
            // T-001_thumb.png.
            foreach (bool thumbnail in new[] { false, true })
            {
                SQLFile sqlFile = files.CreateFile(SQLLevels.Products, product.IDProduct);
                MemoryStream preview = new MemoryStream();
                int width, height, size;
                // Each pass makes its own preview from the file, and the width and height it
                // returns become the stored file's size.
                ImageProcessor.CreateThumbnailFromFile(file, preview, infrastructure, out width, out height, out size);
                sqlFile.AssignThumbnailFromStream(preview);
                sqlFile.AssignDataFromFile(file);
                sqlFile.OriginalFileName = Path.GetFileNameWithoutExtension(file) + (thumbnail ? "_thumb" : "");
                sqlFile.OriginalExtension = ".png";
                sqlFile.DataWidth = width;
                sqlFile.DataHeight = height;
                if (thumbnail)
                {
                    product.IDThumbnail = sqlFile.ID.ToString();
                    product.Thumbnail = sqlFile.OriginalFileName + ".png";
                }
                else
                {
                    product.IDPicture = sqlFile.ID.ToString();
                    product.Picture = sqlFile.OriginalFileName + ".png";
                }
            }
            // The files are stored before the product, which refers to them by ID, is saved.
            files.ApplyChanges();
            product.Save();
        }

        /// <summary>
        /// On a database as the start command makes it (login.sql: the language, the currency, the
        /// price list and the rounding): a VAT rate of 21 % and the category Svetry with products
        /// ("Svetr 0", ...) of the net prices given in the seeded price list.
        /// </summary>
        public static Level NewShop(BusinessCore core, params double[] prices)
        {
            // With no prices, only the category is made. Each product gets only a net price, in
            // the first currency and price list; e.g. the first price gives "Svetr 0" with
            // catalogue number S-0.
            core.ActiveLanguage = core.GetLanguages()[0];
            VATRate vat = Named(new VATRate(core) { Description = "21 %", Value = 21 }, core, "VAT21");
            Level level = Sub(core.GetLevelRoot(), "Svetry");
            for (int i = 0; i < prices.Length; i++)
            {
                Product product = core.CreateNewProduct();
                product.AddNewProductAttrs(core.ActiveLanguage).Name = "Svetr " + i;
                product.CatalogueNumber = "S-" + i;
                product.VATRate = vat;
                product.AddNewLevel(level);
                product.AddNewPrice(core.GetCurrencies()[0], core.GetPriceLists()[0]).Value = prices[i];
                product.Save();
            }
            return level;
        }

        /// <summary>
        /// Name and text ID are the same string. The active language must already be set, because
        /// the name is added in it.
        /// </summary>
        private static T Named<T>(T item, BusinessCore core, string textID) where T : ISObjectBase
        {
            ((LanguageAttrs)item.AddNewLanguageAttrs(core.ActiveLanguage)).Name = textID;
            item.ISObject.TextID = textID;
            item.Save();
            return item;
        }

        private static Level Sub(Level parent, string name)
        {
            Level level = parent.CreateSubLevel();
            level.Name = name;
            level.Save();
            // Refreshed so that the parent's child list holds the new level for later lookups.
            parent.ChildLevels.Refresh();
            return level;
        }

        /// <summary>
        /// Both prices are stored as given, not worked out from the VAT rate. A null level leaves
        /// the product in no category, and every product starts with 5 in store.
        /// </summary>
        private Product NewProduct(BusinessCore core, string name, string number, Level level, double price, double priceWithVat)
        {
            Product product = core.CreateNewProduct();
            product.AddNewProductAttrs(core.ActiveLanguage).Name = name;
            product.CatalogueNumber = number;
            product.VATRate = Vat;
            product.EndPriceList = EndList;
            product.AmountInStore = 5;
            if (level != null)
                product.AddNewLevel(level);
            Price end = product.AddNewPrice(Czk, EndList);
            end.Value = price;
            end.ValueWithVat = priceWithVat;
            product.Save();
            return product;
        }
    }
}
