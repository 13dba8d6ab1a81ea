/*
 * Fills a read-only product detail view from a Product: text boxes and labels, a flags line, a
 * price grid, a property grid, a category list and an image viewer on click. ShowProductInfo is
 * the entry point. It stores the product in shared fields, then fills its own fields and calls the
 * helper Show methods, which read this.product. Localized text falls back from the selected
 * language to the default language and then to a placeholder, and currencies and categories follow
 * a similar order. Numbers equal to int.MinValue count as unset and are shown in gray, as are
 * other missing values. ShowPrices needs cbCurrencies filled and selected by ShowCurrencies first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.Codebooks;
using Quaretix.ValleTra.Designer.Modules.Properties;
using Quaretix.ValleTra.Designer.SQLFS;
using Quaretix.ValleTra.Modules;
using Quaretix.ValleTra.Designer.ImageViewer;
using Quaretix.ValleTra.Designer.GUI.Components;

namespace Quaretix.ValleTra.Designer.Modules
{
    public partial class ProductFullDetail : UserControl
    {
        /// <summary>
        /// Fills the whole view from product: descriptions and keywords, catalogue data, type and
        /// kind labels, store, weight and packing values, then flags, prices, categories,
        /// relations, images and properties through the helper methods.
        /// </summary>
        public void ShowProductInfo(Product product)
        {
            // The test compares references, so passing the same object again does nothing even if
            // its values changed since the last call; a caller that needs a refresh must pass
            // another object or change oldProduct first.
            if (product == null || product == this.oldProduct)
                return;

            // The helpers called at the end read this.product rather than the parameter, so this
            // assignment must come before them.
            this.product = product;
            this.oldProduct = product;

            // Records where the description came from: 0 means the selected-language attributes, 1
            // the default-language entry found by the loop below, 2 no entry at all. It later
            // chooses the icon and the name color, and only 0 gets cube_brown_32 and normal text.
            Byte bDescriptionExists = 0;
            if (product.ProductBase.SelectedProductLangAttrs != null)//selected
            {
                this.tbProductName.Text = product.ProductBase.SelectedProductLangAttrs.Name;
                this.tbDescription.Text = product.ProductBase.SelectedProductLangAttrs.Description;
                this.tbEnhancedDescription.Text = product.ProductBase.SelectedProductLangAttrs.EnhancedDescription;
                // Keywords go through ShowKeywords, which sorts them and also sets the box color
                // and the empty-list text.
                ShowKeywords(product.ProductBase.SelectedProductLangAttrs.Keywords);
            }
            else
            {
                //no primary description found
                bDescriptionExists = 2;

                //search for default lang desc
                for (int i = 0; i <= this.product.ProductLangAttrs.Count - 1; i++)
                {
                    // Takes the first language entry whose language is the infrastructure default;
                    // the break stops at that match.
                    if (product.ProductLangAttrs[i].IDLanguage == infrastructure.DefaultLanguage.IDLanguage)
                    {
                        this.tbProductName.Text = product.ProductLangAttrs[i].Name;
                        this.tbDescription.Text = product.ProductLangAttrs[i].Description;
                        this.tbEnhancedDescription.Text = product.ProductLangAttrs[i].EnhancedDescription;
                        ShowKeywords(product.ProductLangAttrs[i].Keywords);

                        //default description found
                        bDescriptionExists = 1;
                        break;
                    }
                }
                //still no description! => set at least some basic data
                if (bDescriptionExists == 2)
                {
                    // With no usable language entry the name becomes a localized placeholder and
                    // the other texts are emptied. tbKeywords is cleared directly here, so it gets
                    // no NoKeywords text and keeps the color it had before.
                    this.tbProductName.Text = infrastructure.LanguageManager.GetString(GenericCodes.UnknownProductAbbrev);//unknown product
                    this.tbDescription.Text = String.Empty;
                    this.tbEnhancedDescription.Text = String.Empty;
                    this.tbKeywords.Text = String.Empty;
                }
            }

            // Example: a product with only a default-language entry ends with bDescriptionExists
            // 1, so it gets cube_bw_32 and a gray name although its texts are shown.
            pbImage.Image = (bDescriptionExists == 0 ? Resources.cube_brown_32 : Resources.cube_bw_32);
            // The description panel is hidden only when both description boxes are empty; text in
            // either keeps it visible.
            pnlDescriptions.Visible = !(this.tbDescription.Text == String.Empty && this.tbEnhancedDescription.Text == String.Empty);
            this.tbCatalogueNumber.Text = product.CatalogueNumber;
            this.tbProductName.ForeColor = (bDescriptionExists == 0 ? SystemColors.ControlText : SystemColors.GrayText);
            // A missing manufacturer or supplier shows the localized NotAvailable text in gray,
            // the same pattern used for most missing values below.
            this.leManufacturer.Text = (product.Manufacturer != null ? product.Manufacturer.Name : infrastructure.LanguageManager.GetString(GenericCodes.NotAvailable)); //nedefinovano
            this.leManufacturer.ForeColor = (product.Manufacturer == null ? SystemColors.GrayText : SystemColors.ControlText);
            this.leSupplier.Text = (product.Supplier  != null ? product.Supplier.Name : infrastructure.LanguageManager.GetString(GenericCodes.NotAvailable));  //nedefinovano
            this.leSupplier.ForeColor = (product.Supplier == null ? SystemColors.GrayText : SystemColors.ControlText);
            // An empty measurement unit counts as unset. The unit string is also passed to the
            // amount formatting below.
            this.leMernaJednotka.Text = (product.MeasurementUnit != String.Empty ? product.MeasurementUnit : infrastructure.LanguageManager.GetString(GenericCodes.NotAvailable));  //nedefinovano
            this.leMernaJednotka.ForeColor = (product.MeasurementUnit == String.Empty ? SystemColors.GrayText : SystemColors.ControlText);
            // int.MinValue marks an unset number; the color test checks for it, while the text is
            // whatever FormatNumber returns for the value.
            this.lePriceAmount.Text = infrastructure.LanguageManager.FormatNumber(product.AmountUnit, product.MeasurementUnit);
            this.lePriceAmount.ForeColor = (product.AmountUnit == int.MinValue ? SystemColors.GrayText : SystemColors.ControlText);
            this.leUnitAmount.Text = infrastructure.LanguageManager.FormatNumber(product.PieceAmount, product.MeasurementUnit);
            this.leUnitAmount.ForeColor = (product.PieceAmount == int.MinValue ? SystemColors.GrayText : SystemColors.ControlText);
            // ChangedOn uses the default ToString, while AddedOn below uses the long date form, so
            // the two dates are formatted differently.
            this.leChanedOn.Text = product.ChangedOn.ToString();

            // Type is cast to ProductCodes and mapped to a localized label. There is no default
            // branch, so a value other than the four listed leaves leType with its previous text.
            switch ((ProductCodes)(product.Type))
            {
                case ProductCodes.EnumProductTypeService:
                    this.leType.Text = infrastructure.LanguageManager.GetString(GenericCodes.ProductDetailProductTypeService);
                    break;
                case ProductCodes.EnumProductTypeStoreItem:
                    this.leType.Text = infrastructure.LanguageManager.GetString(GenericCodes.ProductDetailProductTypeStoreItem);
                    break;
                case ProductCodes.EnumProductTypeVirtual:
                    this.leType.Text = infrastructure.LanguageManager.GetString(GenericCodes.ProductDetailProductTypeVirtual);
                    break;
                case ProductCodes.EnumProductTypeUnknown:
                    this.leType.Text = infrastructure.LanguageManager.GetString(GenericCodes.ProductDetailProductTypeUnknown);
                    break;
            }

            // Kind is mapped the same way; a value other than the three listed leaves leKind
            // unchanged.
            switch ((ProductCodes)product.Kind)
            {
                case ProductCodes.EnumProductKindNew:
                    this.leKind.Text = infrastructure.LanguageManager.GetString(GenericCodes.ProductDetailProductKindNew);
                    break;
                case ProductCodes.EnumProductKindUsed:
                    this.leKind.Text = infrastructure.LanguageManager.GetString(GenericCodes.ProductDetailProductKindUsed);
                    break;
                case ProductCodes.EnumProductKindReconditioned:
                    this.leKind.Text = infrastructure.LanguageManager.GetString(GenericCodes.ProductDetailProductKindReconditioned);
                    break;
            }
            // Warranty months and delivery days pass the count to FormatCountString together with
            // a localized pattern; int.MinValue shows NotAvailable in gray instead.
            this.leWarranty.Text = (product.Guarantee != int.MinValue ? infrastructure.LanguageManager.FormatCountString(infrastructure.LanguageManager.GetString(GenericCodes.ProductDetailWarrantyMonth_s), product.Guarantee) : infrastructure.LanguageManager.GetString(GenericCodes.NotAvailable));//nedefinovano
            this.leWarranty.ForeColor = (product.Guarantee == int.MinValue ? SystemColors.GrayText : SystemColors.ControlText);
            this.leAddedOn.Text = product.AddedOn.ToLongDateString();
            this.leDeliveryTime.Text = (product.DeliveryTime != int.MinValue ? infrastructure.LanguageManager.FormatCountString(infrastructure.LanguageManager.GetString(GenericCodes.ProductDetailTermDay_s), product.DeliveryTime) : infrastructure.LanguageManager.GetString(GenericCodes.NotAvailable));//nedefinovano
            this.leDeliveryTime.ForeColor = (product.DeliveryTime == int.MinValue ? SystemColors.GrayText : SystemColors.ControlText);
            // A missing VAT rate shows an empty label rather than NotAvailable, and the label
            // color is not set here.
            this.leVATRate.Text = (product.VATRate != null ? product.VATRate.Description : String.Empty);

            // An unset store amount shows NotAvailable. Otherwise the amount is formatted with
            // #,##0.##, which adds group separators and at most two decimals without trailing
            // zeros, so 1234 shows as 1,234 under a culture that groups with commas; the number
            // and the unit then fill the localized pattern.
            if (product.AmountInStore == int.MinValue)
                this.leItemsInStore.Text = infrastructure.LanguageManager.GetString(GenericCodes.NotAvailable);//nedefinovano
            else
                this.leItemsInStore.Text = String.Format(infrastructure.LanguageManager.GetString(GenericCodes.ProductDetailAmountInStore_s03), product.AmountInStore.ToString("#,##0.##"), product.MeasurementUnit);

            this.leItemsInStore.ForeColor = (product.AmountInStore == int.MinValue ? SystemColors.GrayText : SystemColors.ControlText);
         
            // ShowFlags reads this.product, which was set at the top of this method.
            ShowFlags();

            // The weight unit label is looked up by the numeric value of EnumProductWeightUnit,
            // and 4 is passed to FormatNumber as an extra argument; int.MinValue turns the label
            // gray.
            this.leMass.Text = infrastructure.LanguageManager.FormatNumber(product.Weight, infrastructure.LanguageManager.GetString((((int)ProductCodes.EnumProductWeightUnit))), 4);
            this.leMass.ForeColor = (product.Weight == int.MinValue ? SystemColors.GrayText : SystemColors.ControlText);
            this.lePackageMass.Text = infrastructure.LanguageManager.FormatNumber(product.PackingWeight, infrastructure.LanguageManager.GetString((((int)ProductCodes.EnumProductWeightUnit))), 4);
            this.lePackageMass.ForeColor = (product.PackingWeight == int.MinValue ? SystemColors.GrayText : SystemColors.ControlText);
            // Each packing option shows the localized affirmative or negative word for its
            // boolean.
            this.leOnePackage.Text = product.AlwaysSeparatePack ? infrastructure.LanguageManager.GetString(GenericCodes.ProductDetailFlagValueAfirmative) : infrastructure.LanguageManager.GetString(GenericCodes.ProductDetailFlagValueNegative);//ano ne
            this.leWholePackage.Text = product.OnlySellWholePackages ? infrastructure.LanguageManager.GetString(GenericCodes.ProductDetailFlagValueAfirmative) : infrastructure.LanguageManager.GetString(GenericCodes.ProductDetailFlagValueNegative);//ano ne
            this.leAllInOnePack.Text = product.AllInOnePack ? infrastructure.LanguageManager.GetString(GenericCodes.ProductDetailFlagValueAfirmative) : infrastructure.LanguageManager.GetString(GenericCodes.ProductDetailFlagValueNegative);//ano ne
            this.leSupportPartialPacking.Text = product.SupportPartialPacking ? infrastructure.LanguageManager.GetString(GenericCodes.ProductDetailFlagValueAfirmative) : infrastructure.LanguageManager.GetString(GenericCodes.ProductDetailFlagValueNegative);//ano ne
            this.leItemsInPackage.Text = infrastructure.LanguageManager.FormatNumber(product.PiecesInPackage, product.MeasurementUnit);
            this.leItemsInPackage.ForeColor = (product.PiecesInPackage == int.MinValue ? SystemColors.GrayText : SystemColors.ControlText);

            // ShowPrices reads the selected currency from cbCurrencies, so ShowCurrencies must
            // already have filled the combo and selected an item.
            ShowPrices();
            ShowCategories();
            ShowProductRelations();

            ShowImagesInListBox();

            ShowProperties();
        }

        /// <summary>
        /// Fills the property grid with the name and default value of each named product parameter,
        /// ordered by ProductParameterComparer. Any exception is logged through ProtocolSender and
        /// not rethrown, so rows added before a failure stay in the grid and the caller goes on.
        /// </summary>
        private void ShowProperties()
        {
            try
            {
                if(product == null)
                    return;

                dgvProperties.Rows.Clear();

                // Sorting a list of indexes leaves product.ProductParameters in its own order; the
                // comparer is given the product because it compares indexes into that collection.
                // Example: if the comparer ranks the third parameter first, then the first, then
                // the second, the list becomes 2, 0, 1.
                List<int> propertiesIndexes = new List<int>(); 
                ProductsCodebookEdit.ProductParameterComparer propertyComparer = new ProductsCodebookEdit.ProductParameterComparer();
                propertyComparer.ActualProduct = product;  
                for (int i = 0; i <= product.ProductParameters.Count - 1; i++)
                {
                    propertiesIndexes.Add(i);
                }                

                propertiesIndexes.Sort(propertyComparer);
                // Visibility depends on the raw count, so the grid stays visible even when every
                // parameter is skipped below.
                dgvProperties.Visible = (product.ProductParameters.Count > 0);

                for (int i = 0; i < product.ProductParameters.Count; i++)
                {
                    // Parameters with no property or an empty property name get no row.
                    if ((product.ProductParameters[propertiesIndexes[i]].Property == null) || string.IsNullOrEmpty(product.ProductParameters[propertiesIndexes[i]].Property.Name))
                        continue;

                    int insertedRowIndex = dgvProperties.Rows.Add();
                    dgvProperties[0, insertedRowIndex].Value = product.ProductParameters[propertiesIndexes[i]].Property.Name;
                    dgvProperties[1, insertedRowIndex].Value = product.ProductParameters[propertiesIndexes[i]].DefaultValue;
                }
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, this.infrastructure);
            }
        }

        /// <summary>
        /// Fills dgPriceLists with one row per price of the product, shown in the currency chosen
        /// in cbCurrencies. Each row shows the price list's TextID, the net price, the price with
        /// VAT and an icon; colors mark unset prices and the role of each price list.
        /// </summary>
        private void ShowPrices()
        {
            if(product == null)
                return;

            ((ProductPriceCollection)this.product.Prices).IDCurrency = ((List<int>)cbCurrencies.Tag)[cbCurrencies.SelectedIndex];
            
            #region Show prices

            // Just before this view is taken, the collection's IDCurrency is set from
            // cbCurrencies.Tag at the combo's SelectedIndex. That list is filled by ShowCurrencies
            // in item order, and SelectedIndex must be 0 or more for the lookup to succeed.
            ProductPriceCollection prices = ((ProductPriceCollection)product.Prices.GetView());

            //set page column count
            this.dgPriceLists.RowCount = prices.Count;

            // The Tag list holds the price-list IDs in display order, so row i is filled from
            // IDPriceLists[i]. It is created once and cleared on each call.
            if (this.dgPriceLists.Tag == null)
                this.dgPriceLists.Tag = new List<int>();

            List<int> IDPriceLists = ((List<int>)this.dgPriceLists.Tag);
            IDPriceLists.Clear();
            // Price lists with a role come first, in the fixed order buying, end customer,
            // recommended.
            if (this.product.BuyingPriceList != null) IDPriceLists.Add(this.product.BuyingPriceList.IDPriceList);
            if (this.product.EndPriceList != null) IDPriceLists.Add(this.product.EndPriceList.IDPriceList);
            if (this.product.RecommendedPriceList != null) IDPriceLists.Add(this.product.RecommendedPriceList.IDPriceList);

            // Next come price lists where the net price or the VAT price is set, meaning not
            // int.MinValue; IndexOf skips IDs that are already listed.
            for (int i = 0; i <= prices.Count - 1; i++)
            {
                if ((((decimal)prices[i].Value) != int.MinValue) || (((decimal)prices[i].ValueWithVat) != int.MinValue))
                {
                    if (IDPriceLists.IndexOf(prices[i].IDPriceList) == -1)
                        IDPriceLists.Add(prices[i].IDPriceList);
                }
            }

            // All remaining price lists follow. Example: prices on lists A (buying), B (nothing
            // set) and C (net 10) give the order A, C, B.
            for (int i = 0; i <= prices.Count - 1; i++)
            {
                if (IDPriceLists.IndexOf(prices[i].IDPriceList) == -1)
                    IDPriceLists.Add(prices[i].IDPriceList);
            }

            //json mame dohromady vsetky IDcka cennikov (patriace produktu), teraz je to potrebne zobrazit - v spravnom poradi

            for (int pricelistTagIndex = 0; pricelistTagIndex <= prices.Count - 1; pricelistTagIndex++)
            {
                // For each display row, the inner loop finds the first price whose list ID matches
                // that row's ID and fills the row from it; the break at the end stops after that
                // match.
                int pricelistPriceIndex = -1;
                for (int i = 0; i <= prices.Count - 1; i++)
                {
                    //hladaj v cenniku
                    if (prices[i].IDPriceList == IDPriceLists[pricelistTagIndex])
                    {
                        pricelistPriceIndex = i;
                        this.dgPriceLists.Rows[pricelistTagIndex].Cells[0].Value = prices[pricelistPriceIndex].PriceList.ISObject.TextID;
                        // Set prices are formatted by the price's own currency; int.MinValue shows
                        // NotAvailable instead.
                        this.dgPriceLists.Rows[pricelistTagIndex].Cells[1].Value = (prices[pricelistPriceIndex].Value != int.MinValue ? prices[pricelistPriceIndex].Currency.FormatPrice(prices[pricelistPriceIndex].Value) : infrastructure.LanguageManager.GetString(GenericCodes.NotAvailable)); //nedefinovano
                        this.dgPriceLists.Rows[pricelistTagIndex].Cells[2].Value = (prices[pricelistPriceIndex].ValueWithVat != int.MinValue ? prices[pricelistPriceIndex].Currency.FormatPrice(prices[pricelistPriceIndex].ValueWithVat) : infrastructure.LanguageManager.GetString(GenericCodes.NotAvailable)); //nedefinovano

                        //ikonka pricelistu v pricelistsControl je vzdy v bunke miesto rasterizovaneho obrazka.
                        this.dgPriceLists.Rows[pricelistTagIndex].Cells[3].Value = ilImages.Images[3];

                        //zarovnanie
                        this.dgPriceLists.Rows[pricelistTagIndex].Cells[0].Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
                        this.dgPriceLists.Rows[pricelistTagIndex].Cells[1].Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
                        this.dgPriceLists.Rows[pricelistTagIndex].Cells[2].Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
                        this.dgPriceLists.Rows[pricelistTagIndex].Cells[3].Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
                        //farba pre nedostupne ceny
                        this.dgPriceLists.Rows[pricelistTagIndex].Cells[0].Style.ForeColor = SystemColors.ControlText;

                        // The net and VAT cells turn gray independently, so a row can show one set
                        // price next to one unset price.
                        if (prices[pricelistPriceIndex].Value == int.MinValue) this.dgPriceLists.Rows[pricelistTagIndex].Cells[1].Style.ForeColor = SystemColors.GrayText;
                        else this.dgPriceLists.Rows[pricelistTagIndex].Cells[1].Style.ForeColor = SystemColors.ControlText;
                        if (prices[pricelistPriceIndex].ValueWithVat == int.MinValue) this.dgPriceLists.Rows[pricelistTagIndex].Cells[2].Style.ForeColor = SystemColors.GrayText;
                        else this.dgPriceLists.Rows[pricelistTagIndex].Cells[2].Style.ForeColor = SystemColors.ControlText;

                        //bg farby
                        if ((pricelistTagIndex % 2) == 0)
                            this.dgPriceLists.Rows[pricelistTagIndex].Cells[0].Style.BackColor =
                            this.dgPriceLists.Rows[pricelistTagIndex].Cells[1].Style.BackColor =
                            this.dgPriceLists.Rows[pricelistTagIndex].Cells[2].Style.BackColor =
                            this.dgPriceLists.Rows[pricelistTagIndex].Cells[3].Style.BackColor = ThemeColorManager.GetColorElementData(ColorElement.GridRow).FirstColor;
                        else
                            this.dgPriceLists.Rows[pricelistTagIndex].Cells[0].Style.BackColor =
                            this.dgPriceLists.Rows[pricelistTagIndex].Cells[1].Style.BackColor =
                            this.dgPriceLists.Rows[pricelistTagIndex].Cells[2].Style.BackColor =
                            this.dgPriceLists.Rows[pricelistTagIndex].Cells[3].Style.BackColor = ThemeColorManager.GetColorElementData(ColorElement.GridAlternatingRow).FirstColor;

                        // The row background so far alternates with the row index, using theme
                        // colors for even and odd rows. Each role below then overwrites the
                        // background of all four cells with its own fixed color, replaces the icon
                        // in the last cell and adds its localized role name to this builder.
                        StringBuilder pricelistFunctions = new StringBuilder();
                        if (this.product.BuyingPriceList != null)
                        {
                            if (prices[pricelistPriceIndex].IDPriceList == this.product.BuyingPriceList.IDPriceList)
                            {
                                this.dgPriceLists.Rows[pricelistTagIndex].Cells[0].Style.BackColor =
                                this.dgPriceLists.Rows[pricelistTagIndex].Cells[1].Style.BackColor =
                                this.dgPriceLists.Rows[pricelistTagIndex].Cells[2].Style.BackColor =
                                this.dgPriceLists.Rows[pricelistTagIndex].Cells[3].Style.BackColor = Color.FromArgb(255, 235, 235);
                                this.dgPriceLists.Rows[pricelistTagIndex].Cells[3].Value = ilImages.Images[4];

                                if (pricelistFunctions.Length > 0) pricelistFunctions.Append(", ");
                                pricelistFunctions.Append(infrastructure.LanguageManager.GetString(GenericCodes.ProductEditPriceListBuyingFunction)); //Накупна цена
                            }
                        }

                        // The end-customer check runs after the buying check, so a list that has
                        // both roles keeps the end-customer color and icon.
                        if (this.product.EndPriceList != null)
                        {
                            if (prices[pricelistPriceIndex].IDPriceList == this.product.EndPriceList.IDPriceList)
                            {
                                this.dgPriceLists.Rows[pricelistTagIndex].Cells[0].Style.BackColor =
                                this.dgPriceLists.Rows[pricelistTagIndex].Cells[1].Style.BackColor =
                                this.dgPriceLists.Rows[pricelistTagIndex].Cells[2].Style.BackColor =
                                this.dgPriceLists.Rows[pricelistTagIndex].Cells[3].Style.BackColor = Color.FromArgb(255, 255, 235);
                                this.dgPriceLists.Rows[pricelistTagIndex].Cells[3].Value = ilImages.Images[5];

                                if (pricelistFunctions.Length > 0) pricelistFunctions.Append(", ");
                                pricelistFunctions.Append(infrastructure.LanguageManager.GetString(GenericCodes.ProductEditPriceListEndCustomerFunction)); //Ценa за краен клиент
                            }
                        }

                        // Recommended is checked last, so its color and icon win when one list has
                        // several roles. Example: a list that is both end-customer and recommended
                        // gets the recommended color and shows its TextID followed by both role
                        // names, comma-separated, in one parenthesis.
                        if (this.product.RecommendedPriceList != null)
                        {
                            if (prices[pricelistPriceIndex].IDPriceList == this.product.RecommendedPriceList.IDPriceList)
                            {
                                this.dgPriceLists.Rows[pricelistTagIndex].Cells[0].Style.BackColor =
                                this.dgPriceLists.Rows[pricelistTagIndex].Cells[1].Style.BackColor =
                                this.dgPriceLists.Rows[pricelistTagIndex].Cells[2].Style.BackColor =
                                this.dgPriceLists.Rows[pricelistTagIndex].Cells[3].Style.BackColor = Color.FromArgb(235, 255, 235);
                                this.dgPriceLists.Rows[pricelistTagIndex].Cells[3].Value = ilImages.Images[6];

                                if (pricelistFunctions.Length > 0) pricelistFunctions.Append(", ");
                                pricelistFunctions.Append(infrastructure.LanguageManager.GetString(GenericCodes.ProductEditPriceListRecommendedFunction)); //Препоръчителна цена
                            }
                        }

                        //ak ma priradenu nejaku funkciu, dopln ju do textu
                        if (pricelistFunctions.Length > 0)
                            this.dgPriceLists.Rows[pricelistTagIndex].Cells[0].Value = prices[pricelistPriceIndex].PriceList.ISObject.TextID + "     (" + pricelistFunctions.ToString() + ")";

                        pricelistFunctions = null;
                        //selection
                        for (int j = 0; j <= this.dgPriceLists.Columns.Count - 1; j++)
                        {
                            // Selection colors copy the cell's own colors, so a selected row keeps
                            // its role and unset-price colors instead of the grid's selection
                            // highlight.
                            this.dgPriceLists.Rows[pricelistTagIndex].Cells[j].Style.SelectionBackColor = this.dgPriceLists.Rows[pricelistTagIndex].Cells[j].Style.BackColor;
                            this.dgPriceLists.Rows[pricelistTagIndex].Cells[j].Style.SelectionForeColor = this.dgPriceLists.Rows[pricelistTagIndex].Cells[j].Style.ForeColor;
                        }
                        break;
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Refills cbCurrencies with the names of the business core's currencies and stores their
        /// IDs in a List&lt;int&gt; in cbCurrencies.Tag at the same positions, which ShowPrices
        /// uses to turn SelectedIndex into a currency ID. Names fall back from the selected
        /// language to the default language and then to the currency's TextID.
        /// </summary>
        private void ShowCurrencies()
        {
            // Stays 0, the first currency, when no currency matches the price module's active
            // currency.
            int selectedCurrencyIndex = 0;

            // BeginUpdate with EndUpdate in the finally block keeps the combo from repainting for
            // each added item and lets painting resume even if loading throws.
            this.cbCurrencies.BeginUpdate();
            try
            {
                this.cbCurrencies.Items.Clear();
                this.cbCurrencies.Tag = new List<int>();

                CurrencyCollection currencies = infrastructure.BusinessCore.GetCurrencies();

                for (int i = 0; i <= currencies.Count - 1; i++)
                {
                    string sCurrency = String.Empty;

                    if (currencies[i].SelectedLangAttrs != null)
                    {
                        sCurrency = currencies[i].SelectedLangAttrs.Name;
                    }
                    else
                    {
                        // Takes the name of the first language entry that matches the default
                        // language.
                        for (int j = 0; j <= currencies[i].LanguageDependant.LanguageAttrs.Count - 1; j++)
                        {
                            if (((LanguageAttrs)(currencies[i].LanguageDependant.LanguageAttrs[j])).IDLanguage == infrastructure.DefaultLanguage.IDLanguage)
                            {
                                sCurrency = ((LanguageAttrs)(currencies[i].LanguageDependant.LanguageAttrs[j])).Name;
                                break;
                            }
                        }

                        // An empty default-language name also falls back to TextID, since only the
                        // empty string is tested.
                        if (sCurrency == String.Empty)
                            sCurrency = currencies[i].ISObject.TextID;
                    }

                    this.cbCurrencies.Items.Add(sCurrency);

                    // The active currency is read through InstanceInfo.Infrastructure rather than
                    // the infrastructure field.
                    if (currencies[i].IDCurrency == InstanceInfo.Infrastructure.BusinessCore.PriceModule.ActiveCurrency.IDCurrency)
                        selectedCurrencyIndex = i;

                    ((List<int>)this.cbCurrencies.Tag).Add(currencies[i].IDCurrency);
                }
            }
            finally
            {
                this.cbCurrencies.EndUpdate();
            }

            // Selection is set after EndUpdate and only when there are items; with no currencies
            // the combo keeps SelectedIndex -1 after the Clear.
            if (this.cbCurrencies.Items.Count > 0)
                this.cbCurrencies.SelectedIndex = selectedCurrencyIndex; //ilustruje vyber meny "domaca mena"
        }

        /// <summary>
        /// Shows the localized name of each flag set on this.product as one sorted, comma-separated
        /// line, or the NoFlags text in gray when none is set. It reads product without a null
        /// check, so it relies on ShowProductInfo having set it.
        /// </summary>
        private void ShowFlags()
        {
            List<string> flags = new List<string>();

            if (product.Action)
                flags.Add(infrastructure.LanguageManager.GetString(GenericCodes.ProductDetailFlagsAction));
            if (product.Hidden)
                flags.Add(infrastructure.LanguageManager.GetString(GenericCodes.ProductDetailFlagsHidden));
            if (product.New)
                flags.Add(infrastructure.LanguageManager.GetString(GenericCodes.ProductDetailFlagsNew));
            if (product.NotInStore)
                flags.Add(infrastructure.LanguageManager.GetString(GenericCodes.ProductDetailFlagsNotInStore));
            if (product.Preparing)
                flags.Add(infrastructure.LanguageManager.GetString(GenericCodes.ProductDetailFlagsPreparing));
            if (product.PriceHidden)
                flags.Add(infrastructure.LanguageManager.GetString(GenericCodes.ProductDetailFlagsPriceHidden));
            if (product.Sale)
                flags.Add(infrastructure.LanguageManager.GetString(GenericCodes.ProductDetailFlagsSale));
            if (product.SaleForbidden)
                flags.Add(infrastructure.LanguageManager.GetString(GenericCodes.ProductDetailFlagsSaleForbidden));
            // The three sign flags use a name from the OWNFIELD section of the SQL configuration
            // when one exists, otherwise the generic localized label.
            if (product.Sign1)
            {
                if (infrastructure.SQLConfig.ValueExists("OWNFIELD", "nproductsigns_1"))
                    flags.Add(infrastructure.SQLConfig.ReadString("OWNFIELD", "nproductsigns_1"));
                else
                    flags.Add(infrastructure.LanguageManager.GetString(GenericCodes.ProductDetailFlagsSign_1));
            }
            if (product.Sign2)
            {
                if (infrastructure.SQLConfig.ValueExists("OWNFIELD", "nproductsigns_2"))
                    flags.Add(infrastructure.SQLConfig.ReadString("OWNFIELD", "nproductsigns_2"));
                else
                    flags.Add(infrastructure.LanguageManager.GetString(GenericCodes.ProductDetailFlagsSign_2));
            }
            if (product.Sign3)
            {
                if (infrastructure.SQLConfig.ValueExists("OWNFIELD", "nproductsigns_3"))
                    flags.Add(infrastructure.SQLConfig.ReadString("OWNFIELD", "nproductsigns_3"));
                else
                    flags.Add(infrastructure.LanguageManager.GetString(GenericCodes.ProductDetailFlagsSign_3));
            }
            if (product.Tip)
                flags.Add(infrastructure.LanguageManager.GetString(GenericCodes.ProductDetailFlagsTip));
            if (product.FreeShipping)
                flags.Add(infrastructure.LanguageManager.GetString(GenericCodes.ProductFlagFreeShippingForProduct));
            if (product.FreeShippingForOrder)
                flags.Add(infrastructure.LanguageManager.GetString(GenericCodes.ProductFlagFreeShippingForOrder));

            // Sorting uses the default comparison of the displayed names, so the order follows the
            // text, not the order of the checks above. Example: labels Tip and New come out as
            // "New, Tip".
            flags.Sort();
            StringBuilder flagsConcatenated = new StringBuilder();
            for (int i = 0; i <= flags.Count - 1; i++)
            {
                flagsConcatenated.Append(flags[i]);
                if (i != flags.Count - 1)
                    flagsConcatenated.Append(", ");
            }

            if (flagsConcatenated.Length == 0)
            {
                this.tbFlags.Text = infrastructure.LanguageManager.GetString(GenericCodes.ProductDetailNoFlags);
                this.tbFlags.ForeColor = SystemColors.GrayText;
            }
            else
            {
                this.tbFlags.Text = flagsConcatenated.ToString();
                this.tbFlags.ForeColor = SystemColors.ControlText;
            }
        }

        /// <summary>
        /// Splits rawKeywords at commas, sorts the parts and rejoins them with a comma and a space.
        /// rawKeywords must not be null, because Split is called on it directly. Empty parts are
        /// dropped but spaces around parts are kept, so "red,,blue" shows "blue, red" while "red,
        /// blue" keeps the leading space on " blue". With no parts left it shows the NoKeywords
        /// text in gray.
        /// </summary>
        private void ShowKeywords(string rawKeywords)
        {
            List<string> keywords = new List<string>(rawKeywords.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            keywords.Sort();

            StringBuilder keywordsConcatenated = new StringBuilder();
            for (int i = 0; i <= keywords.Count - 1; i++)
            {
                keywordsConcatenated.Append(keywords[i]);
                if (i != keywords.Count - 1)
                    keywordsConcatenated.Append(", ");
            }

            if (keywordsConcatenated.Length == 0)
            {
                this.tbKeywords.Text = infrastructure.LanguageManager.GetString(GenericCodes.ProductDetailNoKeywords);
                this.tbKeywords.ForeColor = SystemColors.GrayText;
            }
            else
            {
                this.tbKeywords.Text = keywordsConcatenated.ToString();
                this.tbKeywords.ForeColor = SystemColors.ControlText;
            }
        }

        /// <summary>
        /// Lists a name for each entry of product.Inlevels and stores in lbCategories.Tag a
        /// List&lt;bool&gt; at the same positions: true when the name came from the level's
        /// selected-language attributes, false when it came from the default language. Entries with
        /// no default-language name, or with an empty selected-language name, are left out of both
        /// lists; product is read without a null check.
        /// </summary>
        private void ShowCategories()
        {
            lbCategories.BeginUpdate();
            try
            {
                lbCategories.Items.Clear();
                lbCategories.Tag = new List<bool>();

                for (int i = 0; i <= product.Inlevels.Count - 1; i++)
                {
                    bool sortOrder = true;
                    string text = String.Empty;

                    if (product.Inlevels[i].Level.SelectedLevelLangAttrs != null)
                        text = product.Inlevels[i].Level.SelectedLevelLangAttrs.Name;
                    else
                    {
                        LevelLangAttrs actLevelLangAttrs = product.Inlevels[i].Level.GetLevelLangAttrs(infrastructure.DefaultLanguage.IDLanguage);

                        if (actLevelLangAttrs != null)
                        {
                            text = actLevelLangAttrs.Name;
                            sortOrder = false;
                        }
                    }

                    // Adding the item and its flag together keeps lbCategories.Items and the Tag
                    // list index-aligned.
                    if (text != String.Empty)
                    {
                        lbCategories.Items.Add(text);
                        ((List<bool>)lbCategories.Tag).Add(sortOrder);
                    }
                }
            }
            finally
            {
                lbCategories.EndUpdate();
            }
        }

        #region ImageListBox events

        /// <summary>
        /// Each click creates a new AsyncImageViewer and opens the clicked SQL file in it, passing
        /// the infrastructure along.
        /// </summary>
        private void imageListBox_MouseImageClick(object sender, SQLFile sqlFile, short imgType)
        {
            AsyncImageViewer lo = new AsyncImageViewer();

            lo.ShowImage(sqlFile, infrastructure);
        }

        #endregion
    }
}
