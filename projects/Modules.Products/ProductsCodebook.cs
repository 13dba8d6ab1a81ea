/*
 * Shows the products of one source level in a grid and runs bulk product operations on the
 * selected rows. PrepareData wraps the level's ProductsInLevel in a sorted collection, applies the
 * first-character and unsorted filters, refreshes it and restores the last selected row. Column
 * values come from CellValueNeeded, and column cell styles are read from the SQL configuration.
 * Those styles are keyed by machine and user, read in the constructor and read again on every
 * RefreshGrid. Currency conversion, mass price change, mass field replace, delete, removal from a
 * level or department and cloning all map selected grid rows by position into DataCollection, show
 * a wait form, save and refresh. PrepareData switches the enabled state of menu items that
 * SetSyncStructure creates, so SetSyncStructure has to run first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.Codebooks;
using Quaretix.ValleTra.Designer.Modules.Properties;
using Quaretix.ValleTra.Designer.WaitForm;
using Quaretix.ValleTra.Misc.Exceptions;
using Quaretix.ValleTra.Misc.Xml;
using Quaretix.ValleTra.Modules.PriceModule;
using Quaretix.ValleTra.Designer.SQLFS;
using Quaretix.ValleTra.Designer.GUI.Dialogs;
using Quaretix.ValleTra.Designer.GUI.Components;
using ToolStripMenuItem = System.Windows.Forms.ToolStripMenuItem;
using System.Drawing;

namespace Quaretix.ValleTra.Designer.Modules
{
    /// <summary>
    /// Codebook for products, built on BaseCodebook. It holds the per-user cell styles, a lazily
    /// created SQLFileSystem that picture display and file deletion share, and the menu items whose
    /// enabled state depends on whether the source level is a store.
    /// </summary>
    public class ProductsCodebook : BaseCodebook
    {
        /// <summary>
        /// Format for the cell-style settings key. The machine name fills {0} and the user name
        /// fills {1}.
        /// </summary>
        private const string PRODUCTS_SETTINGS_COMPUTER_USER_KEY = "ProductsSettings_{0}_{1}";
        /// <summary>
        /// Format for the price-sorting key. LoadProductsSettings fills it with the user name first
        /// and the machine name second, which is the reverse of the order used for the cell-style
        /// key.
        /// </summary>
        private const string PRICE_SORTING_USER_PC = "PriceSorting_{0}_{1}";

        /// <summary>
        /// Starts as true. LoadProductsSettings replaces it with the stored value, or sets it to
        /// false when it has to create the key.
        /// </summary>
        private bool priceSorting = true;

        /// <summary>
        /// Type of the edit control that GetMasterEditFormForEdit creates through Activator. It is
        /// passed sourceLevel as its only constructor argument, so the type must have a constructor
        /// taking a Level.
        /// </summary>
        private Type CLIENT_USER_CONTROL_TYPE = typeof(ProductsCodebookEdit);
        /// <summary>
        /// Created on first use by the deletion helpers and ShowPicture, then kept. Files loaded
        /// into it stay there between calls. ShowPicture records in LastImg which product's files
        /// it loaded.
        /// </summary>
        SQLFileSystem sqlFileSystem = null;
        /// <summary>
        /// Raw cell-style string: records are separated by ';' and fields by '/'. It is reassigned
        /// only when the configuration key exists, so if the key is missing the previous string is
        /// parsed again.
        /// </summary>
        private string productsSettings = string.Empty;

        /// <summary>
        /// Level whose products are listed. Its Type is compared with SourceLevelConstants.STORE to
        /// decide whether level-membership operations are available.
        /// </summary>
        private Level sourceLevel;
        /// <summary>
        /// Tree whose SelectedNode.Tag holds the TreeItem of the level or department targeted by
        /// the removal commands. The sorted-view toggle selects its first node.
        /// </summary>
        private AVCategoryTreeView categoryTreeView;

        public AVCategoryTreeView CategoryTreeView
        {
            get { return categoryTreeView; }
            set { categoryTreeView = value; }
        }

        public Level SourceLevel
        {
            get { return sourceLevel; }
            set { sourceLevel = value; }
        }

        /// <summary>
        /// Localized caption of the product codebook. It returns an empty string while no
        /// infrastructure is attached.
        /// </summary>
        public override string ModalWindowCaption
        {
            get
            {
                if (base.Infrastructure != null)
                    return base.Infrastructure.LanguageManager.GetString(LangID.CaptionProductCodebook);
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Menu items created in SetSyncStructure. PrepareData enables them only when the source
        /// level is not a store.
        /// </summary>
        private ToolStripItem menu = null;
        private ToolStripItem menuAll = null;
        private ToolStripItem mDeleteFromDep = null;
        /// <summary>
        /// Primary keys of the products whose thumbnail (lastth) or picture (lastpc) tooltip text
        /// was last set. Setting one resets the other to 0, so moving to the other column sets the
        /// text again even for the same product.
        /// </summary>
        private int lastth = 0, lastpc = 0;
        /// <summary>
        /// Written by the "name" column in CellValueNeeded. It is 0 when the selected language
        /// attributes exist, 1 when the plain Name is used instead, and 2 when neither exists and
        /// the "no language attributes" text is shown.
        /// </summary>
        private int langAttrsType = 0;
        /// <summary>
        /// Primary key of the product whose files are currently loaded into sqlFileSystem by
        /// ShowPicture. It starts at 0, so the first product shown triggers a load.
        /// </summary>
        private int LastImg = 0;

        #region Events

        /// <summary>
        /// Raised by ShowProductDetail after PrepareData and after each grid selection change, with
        /// this codebook as sender and empty EventArgs.
        /// </summary>
        public event EventHandler OnGridSelectionChanged;

        #endregion

        #region .ctors()
        /// <summary>
        /// Sets the product export and import names and enables drag and drop. It then wires the
        /// filter toolbar commands to the handlers below, hides the base detail area and hooks
        /// cell-bitmap painting so cell styles get applied. Settings are loaded last, once here and
        /// again on every RefreshGrid.
        /// </summary>
        public ProductsCodebook() :
            base()
        {
            ExportFileName = @"PRODUCT";
            ImportFileName = @"PRODUCT";
            DragAndDropEnabled = true;
            DragName = "PRODUCT";
            FilterToolbarControl.ViewSortedButtonVisible = true;
            FilterToolbarControl.OnViewSortedClick += FilterToolbarControl_OnViewSortedClick;
            FilterToolbarControl.OnOverValuationClick += FilterToolbarControl_OnOverValuationClick;
            FilterToolbarControl.OnCurrencyRateClick += FilterToolbarControl_OnCurrencyRateClick;
            FilterToolbarControl.OnLoadFirstChar += FilterToolbarControl_OnLoadFirstChar;
            ShowDetailClientArea = false;
            // Each bitmap paint request is forwarded to DataGrid_CellPainting, which puts the
            // configured style on the cell.
            DataGrid.OnPaintCellBitmap += DataGrid_OnPaintCellBitmap;
            LoadProductsSettings();
        }

        /// <summary>
        /// Primary key of the first selected row, recorded in GridSelectionChanged. PrepareData
        /// uses it to select the same product again after a reload; 0 means nothing is restored.
        /// </summary>
        int LastSelectedItem = 0;

        /// <summary>
        /// Reads per-machine, per-user cell styles and the price-sorting flag from the SQL
        /// configuration section of this runtime type. In each style record, field 0 is the column
        /// name used as the dictionary key, field 2 is the font, field 3 is the fore color and
        /// field 4 is the back color; field 1 is not read. For example, the record "price/x/f/Red/"
        /// gives the price column a red foreground and leaves the background alone. A record with
        /// fewer than five fields, or a repeated column name, throws. The error is caught and
        /// logged, and cellStyles keeps the records added before the failing one.
        /// </summary>
        private void LoadProductsSettings()
        {
            string _section = string.Empty;
            string _key = string.Empty;
            int i = 1,
                j = 0;

            try
            {

                // Without infrastructure or SQLConfig nothing is read. cellStyles then keeps its
                // earlier value (null at first), and priceSorting stays at its default.
                if (InstanceInfo.Infrastructure != null && InstanceInfo.Infrastructure.SQLConfig != null)
                {
                    // The section name uses GetType().Name, so a derived class reads and writes
                    // its own section.
                    _section = String.Format("Modules.GUI.Codebooks.{0}", GetType().Name);
                    _key = String.Format(PRODUCTS_SETTINGS_COMPUTER_USER_KEY, Environment.MachineName, Environment.UserName);

                    if (InstanceInfo.Infrastructure.SQLConfig.ValueExists(_section, _key))
                    {
                        productsSettings = InstanceInfo.Infrastructure.SQLConfig.ReadString(_section, _key);
                    }

                    if (!string.IsNullOrEmpty(productsSettings))
                    {
                        // The dictionary is replaced on every successful read, so a column dropped
                        // from the settings loses its style on the next refresh.
                        cellStyles = new Dictionary<string, DataGridViewCellStyle>();

                        string[] _records = productsSettings.Split(';');
                        string[] _fields;

                        DataGridViewCellStyle style;

                        for (i = 0; i < _records.Length; i++)
                        {
                            _fields = _records[i].Split('/');

                            style = new DataGridViewCellStyle();
                            // Field 2 is turned into a Font by ValueToFont, in whatever format
                            // that helper accepts.
                            style.Font = MSHelper.Instance.ValueToFont(_fields[2]);

                            if (!string.IsNullOrEmpty(_fields[3]))
                            {
                                style.ForeColor = Color.FromName(_fields[3]);
                                // Color.FromName returns a color with ARGB 0 for a name it does
                                // not know. For an 8-character unknown value the field is parsed
                                // as an HTML hex color with a leading '#' added. Other unknown
                                // values leave the zero-ARGB color in place.
                                if (_fields[3].Length == 8 && Color.FromName(_fields[3]).ToArgb() == 0) style.ForeColor = ColorTranslator.FromHtml("#" + _fields[3]);
                            }

                            if (!string.IsNullOrEmpty(_fields[4]))
                            {
                                style.BackColor = Color.FromName(_fields[4]);
                                // Same name-or-hex fallback as the foreground, applied to field 4.
                                if (_fields[4].Length == 8 && Color.FromName(_fields[4]).ToArgb() == 0) style.BackColor = ColorTranslator.FromHtml("#" + _fields[4]);
                            }

                            // Dictionary.Add throws on a repeated column name. The handler below
                            // catches this and stops reading the remaining records.
                            cellStyles.Add(_fields[0] + "", style);

                        }
                    }

                    // The key is formatted with the user name first, unlike the style key above.
                    _key = String.Format(PRICE_SORTING_USER_PC, Environment.UserName, Environment.MachineName);

                    if (InstanceInfo.Infrastructure.SQLConfig.ValueExists(_section, _key))
                    {
                        priceSorting = InstanceInfo.Infrastructure.SQLConfig.ReadBoolean(_section, _key);
                    }
                    else
                    {
                        // A missing price-sorting key is created as false and committed at once,
                        // so the next read finds it.
                        InstanceInfo.Infrastructure.SQLConfig.WriteValue(_section, _key, false);
                        InstanceInfo.Infrastructure.SQLConfig.ApplyChanges();

                        priceSorting = false;
                    }

                }

            }
            catch (Exception Error)
            {
                // The logged context holds the section, key, raw settings string and loop index i.
                // From these the failing record can be located; for example, i:3 points to the
                // fourth ';'-separated record.
                ProtocolSender.Instance.LogException(Error, InstanceInfo.Infrastructure, "section:" + _section + ", key" + _key + ", productsSettings" + productsSettings + ", i:" + i + ", j:" + j);
            }
        }

        /// <summary>
        /// Maps a grid column name to the style applied to every cell of that column. It is null
        /// until a non-empty settings string has been parsed, and while it is null no custom style
        /// is applied.
        /// </summary>
        private Dictionary<string, DataGridViewCellStyle> cellStyles;

        void DataGrid_OnPaintCellBitmap(object sender, PaintCellBitmapEventArgs e)
        {
            // Unwraps the standard painting arguments carried by the bitmap event and handles them
            // like a normal cell-painting event.
            DataGrid_CellPainting(sender, e.GridViewCellPaintingEventArgs);
        }

        /// <summary>
        /// Looks up the column's name in cellStyles and puts the matching style on the painted
        /// cell. Row-header cells (ColumnIndex below 0) are skipped. Every cell of a column gets
        /// the same DataGridViewCellStyle instance from the dictionary.
        /// </summary>
        void DataGrid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            DataGridViewCellStyle style;


            try
            {
                if (cellStyles != null && DataGrid != null && e != null && e.ColumnIndex >= 0 && DataGrid.Columns[e.ColumnIndex].Name != null)
                {
                    style = new DataGridViewCellStyle();
                    if (cellStyles.TryGetValue(DataGrid.Columns[e.ColumnIndex].Name, out style))
                    {
                        DataGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Style = style;
                    }
                }
            }
            catch (Exception Error)
            {
                if (e != null)
                {
                    // The cell coordinates and value are logged so a failing paint can be traced
                    // to its cell.
                    ProtocolSender.Instance.LogException(Error, InstanceInfo.Infrastructure, "ColumnIndex: " + e.ColumnIndex + ", RowIndex: " + e.RowIndex + ", Value: " + e.Value);
                }
                else
                    ProtocolSender.Instance.LogException(Error, InstanceInfo.Infrastructure);
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Handles the sorted-view toggle. Outside a store level it selects the first tree node and
        /// leaves any reload to the tree's selection handling; with an empty tree nothing happens.
        /// At a store level it refreshes the grid. ApplyUnSortedFilter, reached from PrepareData,
        /// reads the toggle state and sets ShowUnSorted.
        /// </summary>
        public void FilterToolbarControl_OnViewSortedClick(object sender, EventArgs e)
        {
            try
            {
                if (this.sourceLevel.Type != (int)SourceLevelConstants.STORE)
                {
                    if (this.CategoryTreeView.Nodes.Count > 0)
                        this.CategoryTreeView.SelectedNode = this.CategoryTreeView.Nodes[0];

                }
                else
                {
                    this.RefreshGrid();

                }
            }
            catch (Exception Error)
            {
                ProtocolSender.Instance.LogException(Error, InstanceInfo.Infrastructure);
            }
        }

        /// <summary>
        /// Restores the first-character filter that OnFirstCharChanged stored under
        /// "FirstCharForStore" in the module section. When no value is stored, the current filter
        /// stays.
        /// </summary>
        public void FilterToolbarControl_OnLoadFirstChar(object sender, EventArgs e)
        {
            try
            {
                if (InstanceInfo.Infrastructure.SQLConfig.ValueExists(InstanceInfo.GetSQLConfigModuleSectionName(), "FirstCharForStore"))
                    this.FilterToolbarControl.SelectedCharFilter = InstanceInfo.Infrastructure.SQLConfig.ReadString(InstanceInfo.GetSQLConfigModuleSectionName(), "FirstCharForStore");

            }
            catch (Exception Error)
            {
                ProtocolSender.Instance.LogException(Error, InstanceInfo.Infrastructure);
            }
        }

        /// <summary>
        /// Converts prices of the selected products from one currency into another. For each
        /// product it picks the price list: the dialog's choice, or the product's end price list,
        /// or the profile's DefaultPriceListID when that is unset (int.MinValue). It finds the
        /// source price there and, when the source has a value, writes the exchanged amount into
        /// the target-currency price, creating that price if needed. int.MinValue marks an empty
        /// value throughout. Every selected product is saved, the grid is refreshed in finally, and
        /// a result message appears only if the loop finishes.
        /// </summary>
        public void FilterToolbarControl_OnCurrencyRateClick(object sender, EventArgs e)
        {
            try
            {
                Product product;
                Price srcPrice,
                    dstPrice;
                int idEndPriceList = 0;
                int calcMask = 0;
                double calcValue = 0;
                CurrencyRate currencyRate = new CurrencyRate();
                currencyRate.Infrastructure = base.Infrastructure;
                if (currencyRate.ShowDialog(ParentForm) == DialogResult.OK)
                {

                    WaitFormHelper helper = null;
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;

                        if (currencyRate.RoundingEnabled)
                        {
                            object calcMaskval = base.Infrastructure.BusinessCore.PriceModule.PaymentSetting.FindValue("BASIC", "COMPONENTROUNDINGMASK");
                            // The rounding step comes from the BASIC/COMPONENTROUNDINGMASK payment
                            // setting parsed as a double, or 0 when the setting is absent.
                            calcValue = calcMaskval != null ? (double)XmlFormatter.Parse(calcMaskval.ToString(), typeof(double)) : 0;

                            // A rounding value set on the target currency (anything but
                            // int.MinValue) overrides the global setting.
                            if (currencyRate.TargetCurrency.RoundProductPrice != int.MinValue)
                                calcValue = (double)currencyRate.TargetCurrency.RoundProductPrice;

                            object calcMaskType = base.Infrastructure.BusinessCore.PriceModule.PaymentSetting.FindValue("BASIC", "COMPONENTROUNDINGTYPE");
                            // The rounding type is unboxed directly, so the setting has to hold a
                            // boxed int. A missing setting gives type 0.
                            calcMask = calcMaskType != null ? (int)calcMaskType : 0;
                        }

                        helper = new WaitFormHelper(base.Infrastructure, false);
                        helper.SetInfoLabel(base.Infrastructure.LanguageManager.GetString(LangID.PleaseWaitPricesApply));
                        // The progress bar counts the selected rows. The loop reports the 0-based
                        // index, so the last step shows count minus one.
                        helper.SetProgressBarMaxValue(DataGrid.SelectedRows.Count);
                        helper.Show();
                        for (int i = 0; i < DataGrid.SelectedRows.Count; i++)
                        {
                            DataGridViewRow row = DataGrid.SelectedRows[i];
                            // The grid row's Index is used directly as the position in
                            // DataCollection, the same row-to-item mapping the other bulk
                            // operations use.
                            product = (Product)DataCollection[row.Index];
                            // PrepareForUpdate is called before any price of the product is
                            // touched; the product is saved at the end of the iteration.
                            product.PrepareForUpdate();

                            if (!currencyRate.SelectByPriceList)
                            {
                                idEndPriceList = product.IDEndPriceList;

                                if (idEndPriceList == int.MinValue)
                                    idEndPriceList = (int)base.Infrastructure.BusinessCore.ActiveProfile.GetValue("DefaultPriceListID");
                            }
                            else
                                idEndPriceList = currencyRate.SelectedPriceList;

                            srcPrice = ((ProductPriceCollection)product.Prices).FindPrice(currencyRate.SelectCurrencyID, idEndPriceList);

                            // Conversion goes ahead only if the source price exists and has a net
                            // or gross value.
                            if (srcPrice != null && (srcPrice.Value != int.MinValue ||
                                srcPrice.ValueWithVat != int.MinValue))
                            {
                                dstPrice = ((ProductPriceCollection)product.Prices).FindPrice(currencyRate.TargetCurrencyID, idEndPriceList);

                                // Because && binds tighter than ||, the target is written when
                                // overwriting is allowed, or when the target price is missing, or
                                // when it exists with both values empty. With NotOverWritePrices
                                // on, a target that already holds a value is left alone.
                                if (!currencyRate.NotOverWritePrices || (currencyRate.NotOverWritePrices
                                    && dstPrice == null || (dstPrice != null && (dstPrice.Value == int.MinValue && dstPrice.ValueWithVat == int.MinValue))))
                                {
                                    if (dstPrice == null)
                                        dstPrice = product.AddNewPrice(currencyRate.TargetCurrency, srcPrice.PriceList);

                                    double rateValue = currencyRate.Rate;

                                    if (!currencyRate.ReverseRate)
                                        rateValue = 1 / rateValue;

                                    if (srcPrice.Value != int.MinValue)
                                    {
                                        dstPrice.Value = CalcPrice.ExchangeCurrency(srcPrice.Value, rateValue);

                                        // Rounding is applied after the exchange, using the type
                                        // and step read before the loop.
                                        if (currencyRate.RoundingEnabled)
                                            dstPrice.Value = CalcPrice.RoundValueEx(dstPrice.Value, (CalcPrice.EnumRoundType)calcMask, calcValue);

                                    }

                                    // The gross value is converted and rounded separately from the
                                    // net value, and only when the source has one.
                                    if (srcPrice.ValueWithVat != int.MinValue)
                                    {
                                        dstPrice.ValueWithVat = CalcPrice.ExchangeCurrency(srcPrice.ValueWithVat, rateValue);
                                        if (currencyRate.RoundingEnabled)
                                            dstPrice.ValueWithVat = CalcPrice.RoundValueEx(dstPrice.ValueWithVat, (CalcPrice.EnumRoundType)calcMask, calcValue);
                                    }
                                }
                            }

                            // Save runs for every selected product, including those whose prices
                            // were not changed.
                            product.Save();
                            helper.SetProgressBarValue(i);
                        }

                        // This result message is skipped when an exception leaves the loop, but
                        // the finally block still refreshes the grid.
                        StandardHTMLDialog.Show(base.Infrastructure.LanguageManager.GetString(LangID.CmdButtonCurrencyRateChange), base.Infrastructure.LanguageManager.GetString(LangID.PriceExchangeResult), MessageBoxButtons.OK);
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                        // RefreshGrid also reloads the style settings before the base refresh.
                        RefreshGrid();

                        if (helper != null)
                            helper.Dispose();
                    }
                }

            }
            catch (Exception e1)
            {
                // Products saved before a failure stay saved; the exception is only logged.
                ProtocolSender.Instance.LogException(e1);
            }
        }

        /// <summary>
        /// Raises or lowers the selected products' prices in one currency and price list, either by
        /// a percentage or by fixed amounts. The price list is chosen as in currency conversion.
        /// Only an existing price that already has a net or gross value is changed; no price is
        /// created here. Optional rounding uses the BASIC payment settings. Every selected product
        /// is saved, and the grid is refreshed in finally.
        /// </summary>
        public void FilterToolbarControl_OnOverValuationClick(object sender, EventArgs e)
        {
            try
            {
                Product product;
                Price dstPrice;
                int idEndPriceList = 0;
                double calcValue = 0;
                Int32 calcMask = 0;
                MassPriceReplace massPrice = new MassPriceReplace();
                massPrice.Infrastructure = base.Infrastructure;

                if (massPrice.ShowDialog(ParentForm) == DialogResult.OK)
                {

                    WaitFormHelper helper = null;
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;

                        if (massPrice.RoundingEnabled)
                        {
                            object calcMaskval = base.Infrastructure.BusinessCore.PriceModule.PaymentSetting.FindValue("BASIC", "COMPONENTROUNDINGMASK");
                            // Both rounding settings go through TryParse, which leaves 0 when the
                            // text does not parse.
                            double.TryParse(calcMaskval.ToString(), out calcValue);

                            object calcMaskType = base.Infrastructure.BusinessCore.PriceModule.PaymentSetting.FindValue("BASIC", "COMPONENTROUNDINGTYPE");
                            Int32.TryParse(calcMaskType.ToString(), out calcMask);
                        }


                        helper = new WaitFormHelper(base.Infrastructure, false);
                        helper.SetInfoLabel(base.Infrastructure.LanguageManager.GetString(LangID.PleaseWaitPricesApply));
                        helper.SetProgressBarMaxValue(DataGrid.SelectedRows.Count);
                        helper.Show();
                        for (int i = 0; i < DataGrid.SelectedRows.Count; i++)
                        {
                            DataGridViewRow row = DataGrid.SelectedRows[i];
                            product = (Product)DataCollection[row.Index];
                            product.PrepareForUpdate();

                            if (!massPrice.SelectByPriceList)
                            {
                                idEndPriceList = product.IDEndPriceList;
                                if (idEndPriceList == int.MinValue)
                                    idEndPriceList = (int)base.Infrastructure.BusinessCore.ActiveProfile.GetValue("DefaultPriceListID");
                            }
                            else
                                idEndPriceList = massPrice.SelectedPriceList;

                            dstPrice = ((ProductPriceCollection)product.Prices).FindPrice(massPrice.SelectCurrencyID, idEndPriceList);

                            if (dstPrice != null && (dstPrice.Value != int.MinValue ||
                                dstPrice.ValueWithVat != int.MinValue))
                            {
                                // Percentage mode applies the same factor to every value that is
                                // set. A dialog percentage of int.MinValue changes nothing.
                                if (massPrice.ProcentualChanges)
                                {
                                    if (massPrice.ProcentualValue != int.MinValue)
                                    {

                                        if (dstPrice.Value != int.MinValue)
                                        {
                                            // The factor is 1 + percent/100; for example, 10
                                            // percent turns 200 into 220, and -5 percent turns 200
                                            // into 190.
                                            dstPrice.Value = dstPrice.Value * (1 + massPrice.ProcentualValue * 0.01);

                                            if (massPrice.RoundingEnabled)
                                                dstPrice.Value = CalcPrice.RoundValueEx(dstPrice.Value, (CalcPrice.EnumRoundType)calcMask, calcValue);
                                        }

                                        if (dstPrice.ValueWithVat != int.MinValue)
                                        {

                                            dstPrice.ValueWithVat = dstPrice.ValueWithVat * (1 + massPrice.ProcentualValue * 0.01);

                                            if (massPrice.RoundingEnabled)
                                                dstPrice.ValueWithVat = CalcPrice.RoundValueEx(dstPrice.ValueWithVat, (CalcPrice.EnumRoundType)calcMask, calcValue);
                                        }
                                    }
                                }
                                else
                                {
                                    // Fixed mode adds the dialog's net and gross amounts
                                    // independently, each only when both the amount and the
                                    // existing value are set.
                                    if (massPrice.Value != int.MinValue)
                                    {
                                        if (dstPrice.Value != int.MinValue)
                                        {
                                            // For example, an existing 150 plus an amount of 20
                                            // gives 170, which is then rounded if rounding is
                                            // enabled.
                                            dstPrice.Value = dstPrice.Value + massPrice.Value;

                                            if (massPrice.RoundingEnabled)
                                                dstPrice.Value = CalcPrice.RoundValueEx(dstPrice.Value, (CalcPrice.EnumRoundType)calcMask, calcValue);
                                        }
                                    }

                                    if (massPrice.ValueWithVat != int.MinValue)
                                    {
                                        if (dstPrice.ValueWithVat != int.MinValue)
                                        {
                                            dstPrice.ValueWithVat = dstPrice.ValueWithVat + massPrice.ValueWithVat;

                                            if (massPrice.RoundingEnabled)
                                                dstPrice.ValueWithVat = CalcPrice.RoundValueEx(dstPrice.ValueWithVat, (CalcPrice.EnumRoundType)calcMask, calcValue);
                                        }
                                    }
                                }
                            }

                            // Saved even when neither value changed.
                            product.Save();
                            helper.SetProgressBarValue(i);
                        }
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                        RefreshGrid();

                        if (helper != null)
                            helper.Dispose();
                    }
                }
            }
            catch (Exception e1)
            {
                ProtocolSender.Instance.LogException(e1);
            }
        }

        #region Base Editing Routines

        /// <summary>
        /// Returns the edit form for a record. In EDIT mode, if a form for the same primary key is
        /// already open, that form is restored from minimized, activated, and null is returned
        /// instead of a second form. Otherwise a new form is set up on this codebook's collection,
        /// given the record index (except in ADD mode) and a new edit control built for
        /// sourceLevel. Its position is stored when it closes.
        /// </summary>
        public override MasterEditForm GetMasterEditFormForEdit(EditorModes editorMode, int index)
        {

            if (editorMode == EditorModes.EDIT)
            {
                //kontrola aktivace jiz editovaneho formulare
                MasterEditForm _form = GetOpenedMasterForm(((BaseBusinessObject)this.DataCollection[index]).PrimaryKey);
                if (_form != null)
                {
                    if (_form.WindowState == FormWindowState.Minimized)
                        _form.WindowState = FormWindowState.Normal;

                    _form.Activate();
                    return null;
                }
            }

            MasterEditForm form = new MasterEditForm(GetType().Name, base.Infrastructure, base.Infrastructure.InterModuleMethodInvoker, editorMode);
            form.Codebook = this;
            form.DataCollection = DataCollection;
            if (editorMode != EditorModes.ADD)
                form.Index = index;
            form.ClientUserControl = (UserControl)Activator.CreateInstance(CLIENT_USER_CONTROL_TYPE, new Object[] { sourceLevel });
            // The closing handler stores the form's position per machine and user.
            form.FormClosing += new FormClosingEventHandler(frm_FormClosing);

            return form;
        }

        /// <summary>
        /// Stores the edit form's Left and Top as Int64 values in this codebook's section, under
        /// keys that include the machine and user names. Nothing is stored for a minimized form,
        /// since Windows reports placeholder coordinates for minimized windows. Errors are logged.
        /// </summary>
        void frm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if ((sender as Form).WindowState == FormWindowState.Minimized) return;
                InstanceInfo.Infrastructure.SQLConfig.WriteValue(String.Format("Modules.GUI.Codebooks.{0}", GetType().Name), String.Format("ProductsCodebookEdit.Left.{0}.{1}", Environment.MachineName, Environment.UserName), (System.Int64)(sender as Form).Left);
                InstanceInfo.Infrastructure.SQLConfig.WriteValue(String.Format("Modules.GUI.Codebooks.{0}", GetType().Name), String.Format("ProductsCodebookEdit.Top.{0}.{1}", Environment.MachineName, Environment.UserName), (System.Int64)(sender as Form).Top);
            }
            catch (Exception Error)
            {
                ProtocolSender.Instance.LogException(Error, base.Infrastructure);
            }
        }

        /// <summary>
        /// Asks how to delete the selection. Yes deletes the products themselves through
        /// ForceDelete. No removes them only from the tree's selected level, without a second
        /// confirmation; the No button is disabled when the source level is a store. Cancel does
        /// nothing.
        /// </summary>
        public override void DeleteItem(string message)
        {
            HTMLDialog dlg = new HTMLDialog();
            dlg.ButtonTextYes = InstanceInfo.Infrastructure.LanguageManager.GetString(LangID.CmdButtonDelete);
            dlg.ButtonTextNo = InstanceInfo.Infrastructure.LanguageManager.GetString(LangID.CmdButtonDeleteFromLevelShort);
            dlg.ButtonNoEnabled = SourceLevel.Type != (Int32)SourceLevelConstants.STORE;
            dlg.MessageBoxIcon = MessageBoxIcon.Question;

            switch (dlg.Show(InstanceInfo.Infrastructure.LanguageManager.GetString(LangID.AskForDeleteHeader), message, MessageBoxButtons.YesNoCancel))
            {
                case DialogResult.Yes:
                    ForceDelete();
                    break;
                case DialogResult.No:
                    DeleteFromLevel(false);
                    break;
                case DialogResult.Cancel:
                    break;
            }
        }

        /// <summary>
        /// Marks each deletable selected product as deleted. Before saving, it removes the
        /// product's picture, thumbnail and URL-reference files, then closes any open edit form for
        /// it. An EDeleteBuiltInObject ends the loop with a message, and products handled before it
        /// stay deleted. Afterwards the data is prepared again, the grid redrawn and selection
        /// listeners notified. OnItemDeleted comes after the finally block, so an exception of any
        /// other type skips it.
        /// </summary>
        private void ForceDelete()
        {
            //12.2.3.8	Dokud se načítá, aplikace vypadá zamraženě a nelze s ní pracovat. 
            //Požaduji zobrazit kurzor trvající akce (přesýpací hodiny nebo plovoucí kroužek).
            Cursor.Current
                = Cursors.WaitCursor;

            WaitFormHelper helper = new WaitFormHelper(InstanceInfo.Infrastructure, false);
            try
            {
                try
                {
                    helper.SetInfoLabel(InstanceInfo.Infrastructure.LanguageManager.GetString(LangID.DeletingItems));
                    helper.SetProgressBarMaxValue(DataGrid.SelectedRows.Count);
                    helper.Show();

                    for (int i = 0; i < DataGrid.SelectedRows.Count; i++)
                    {
                        // The grid row's position indexes DataCollection directly.
                        BaseBusinessObject itemToDelete = (BaseBusinessObject)DataCollection[DataGrid.SelectedRows[i].Index];

                        if (CanDeleteItem(itemToDelete))
                        {
                            DeletingItem(itemToDelete);
                            itemToDelete.SignedAsDeleted(false);

                            if (itemToDelete != null && itemToDelete is Product)
                            {
                                // File cleanup runs before Save, so the cleared picture and
                                // thumbnail ids and the emptied URL list are saved together with
                                // the deletion mark.
                                DeleteOtherProductData(itemToDelete as Product);
                            }

                            itemToDelete.Save();

                            //Zavřít všechny případné formuláře pro smazaný záznam
                            MasterEditForm childForm = GetOpenedMasterForm(itemToDelete.PrimaryKey);
                            if (childForm != null)
                                childForm.ForceClose();
                        }

                        // Here the progress value is i + 1, so the bar reaches its maximum on the
                        // last row.
                        helper.SetProgressBarValue(i + 1);
                    }
                }
                catch (EDeleteBuiltInObject)
                {
                    ShowMessageEDeleteBuiltIn();
                }
                helper.SetInfoLabel(InstanceInfo.Infrastructure.LanguageManager.GetString(LangID.PleaseWaitDisplayingData));
                DoPrepareData();
                DataGrid.Refresh();
                // Raises the selection-change handling so detail listeners see the selection after
                // the reload.
                DoGridSelectionChanged();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                helper.Dispose();

            }
            OnItemDeleted();
        }

        /// <summary>
        /// Deletes a product's stored picture and thumbnail and clears their ids, then removes its
        /// URL references. Every error is logged and not rethrown, so ForceDelete goes on to save
        /// the product even when cleanup fails.
        /// </summary>
        private void DeleteOtherProductData(Product product)
        {
            try
            {

                if (product != null)
                {
                    if (!string.IsNullOrEmpty(product.IDPicture))
                    {
                        DeleteProductFile(ref product, product.IDPicture);
                        product.IDPicture = string.Empty;
                    }

                    if (!string.IsNullOrEmpty(product.IDThumbnail))
                    {
                        DeleteProductFile(ref product, product.IDThumbnail);
                        product.IDThumbnail = string.Empty;
                    }

                    if (product.UrlReferences != null && product.UrlReferences.Count > 0)
                    {
                        DeleteProductUrlReferences(ref product);
                    }

                }
            }
            catch (Exception Error)
            {
                ProtocolSender.Instance.LogException(Error, InstanceInfo.Infrastructure);
            }
        }

        /// <summary>
        /// For each URL reference, it deletes the icon file (committing after each one) and then
        /// the reference's page files through DoDeletePage. Finally it empties the product's
        /// reference list. An error stops the loop; the error is logged and the list is left
        /// uncleared.
        /// </summary>
        private void DeleteProductUrlReferences(ref Product product)
        {
            try
            {
                if (sqlFileSystem == null)
                    sqlFileSystem = new SQLFileSystem(InstanceInfo.Infrastructure);

                if (product.UrlReferences.Count > 0)
                {
                    foreach (URLReference urlReference in product.UrlReferences)
                    {
                        if (!string.IsNullOrEmpty(urlReference.IconGuid))
                        {
                            sqlFileSystem.DeleteFile(urlReference.IconGuid);
                            sqlFileSystem.ApplyChanges();
                        }

                        DoDeletePage(urlReference);
                    }

                    product.UrlReferences.Clear();
                }
            }
            catch (Exception Error)
            {
                ProtocolSender.Instance.LogException(Error, InstanceInfo.Infrastructure);
            }
        }

        /// <summary>
        /// Deletes every file named in the reference's ';'-separated FileList, skipping empty
        /// entries. The files are removed immediately from the URLReferences level, or from
        /// URLReferencesLang for language-dependent references. Each file is addressed by the
        /// identity from CreateItemIndentity. The shared file system is cleared before and after
        /// the deletions.
        /// </summary>
        private void DoDeletePage(URLReference urlReference)
        {
            try
            {
                if (sqlFileSystem == null)
                    sqlFileSystem = new SQLFileSystem(InstanceInfo.Infrastructure);

                sqlFileSystem.Clear();

                string[] files = urlReference.FileList.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i <= files.Length - 1; i++)
                {
                    int id = CreateItemIndentity(urlReference, files[i]);

                    if (i == 0)
                    {
                        sqlFileSystem.DeleteFileImmediately(urlReference.LangInDependent ?
                           SQLLevels.URLReferences : SQLLevels.URLReferencesLang, id);
                    }
                    else
                    {
                        sqlFileSystem.DeleteFileImmediately(urlReference.LangInDependent ?
                           SQLLevels.URLReferences : SQLLevels.URLReferencesLang, id);
                    }
                }
                sqlFileSystem.Clear();
            }
            catch (Exception Error)
            {
                ProtocolSender.Instance.LogException(Error, InstanceInfo.Infrastructure);
            }
        }

        /// <summary>
        /// Builds a file's integer identity from the string hash of the reference Guid plus the
        /// item name. For language-dependent references the active language's ExternalID is
        /// inserted between them, so the same name under another active language gives a different
        /// id. An exception is logged and -1 is returned.
        /// </summary>
        private Int32 CreateItemIndentity(URLReference reference, string item)
        {
            try
            {
                return reference.LangInDependent
                    ? (reference.Guid + item).GetHashCode()
                    : (reference.Guid + InstanceInfo.Infrastructure.ActiveLanguage.ISObject.ExternalID + item).GetHashCode();
            }
            catch (Exception Error)
            {
                ProtocolSender.Instance.LogException(Error, InstanceInfo.Infrastructure);
            }


            return -1;
        }

        /// <summary>
        /// Loads the product's files into the shared file system and deletes the file with the
        /// given id, committing immediately. If no such file is found, nothing is deleted.
        /// </summary>
        private void DeleteProductFile(ref Product product, string IdFile)
        {
            SQLFile file;

            try
            {
                if (sqlFileSystem == null)
                    sqlFileSystem = new SQLFileSystem(InstanceInfo.Infrastructure);

                sqlFileSystem.LoadFilesFromLevel(SQLLevels.Products, product.IDProduct);

                file = sqlFileSystem.GetFileByID(IdFile);

                if (file != null)
                {
                    sqlFileSystem.DeleteFile(IdFile);
                    sqlFileSystem.ApplyChanges();
                }
            }
            catch (Exception Error)
            {
                ProtocolSender.Instance.LogException(Error, InstanceInfo.Infrastructure);
            }
        }


        #endregion

        #region Overrides
        /// <summary>
        /// Sets the localized header and adds the product icon to ImageList; PaintCellBitmap later
        /// draws ImageIndex 0.
        /// </summary>
        public override void PrepareGUI()
        {

            HeaderText = Infrastructure.LanguageManager.GetString(LangID.HeaderProductCodebook);
            ImageList.Images.Add(global::Quaretix.ValleTra.Designer.Modules.Properties.Resources.kostka);
        }

        /// <summary>
        /// Reloads the grid from sourceLevel. Nothing happens while sourceLevel is null. Errors,
        /// including a menu field that SetSyncStructure has not yet assigned, are logged and end
        /// the reload.
        /// </summary>
        public override void PrepareData()
        {
            try
            {
                if (sourceLevel != null)
                {
                    this.menu.Enabled = this.sourceLevel.Type != (int)SourceLevelConstants.STORE;

                    this.menuAll.Enabled = this.sourceLevel.Type != (int)SourceLevelConstants.STORE;
                    this.mDeleteFromDep.Enabled = this.sourceLevel.Type != (int)SourceLevelConstants.STORE;

                    // The level's ProductsInLevel becomes the DataCollection, gets the filters and
                    // is read again.
                    DataGrid.Rows.Clear();

                    DataCollection = new SortedCollection(sourceLevel.ProductsInLevel);
                    // Filters go onto the wrapped collection before Refresh so the next read
                    // already uses them.
                    ApplyFirstCharSelection();

                    sourceLevel.ProductsInLevel.Refresh();
                    // Assigning DataCollection to itself runs its property setter again now that
                    // the underlying collection has been refreshed.
                    DataCollection = DataCollection;

                    #region Retain selected row

                    // The previous product is selected again only if one was recorded and at most
                    // one row is currently selected. Its row is selected, scrolled to the top and
                    // made current at the first visible column.
                    if (this.DataCollection != null && this.LastSelectedItem > 0 && this.DataGrid.SelectedRows.Count < 2)
                    {
                        for (int i = 0; i < this.DataCollection.Count; i++)
                        {
                            if ((this.DataCollection[i] as ISObjectBase).PrimaryKey == this.LastSelectedItem)
                            {
                                if (this.DataGrid.SelectedRows.Count > 0)
                                    this.DataGrid.SelectedRows[0].Selected = false;

                                this.DataGrid.Rows[i].Selected = true;
                                this.DataGrid.FirstDisplayedScrollingRowIndex = i;
                                this.DataGrid.CurrentCell = this.DataGrid[GetFirstVisibleColumn(), i];

                                break;
                            }
                        }
                    }

                    #endregion

                    ShowProductDetail();

                    // CheckRestrictions is called here only for its limit message. Its result is
                    // ignored, so loading completes even when the product limit is reached.
                    CheckRestrictions();
                }
            }

            catch (Exception Error)
            {
                ProtocolSender.Instance.LogException(Error, base.Infrastructure);
            }
        }

        /// <summary>
        /// New products can be added only while the product-count limit has not been reached.
        /// </summary>
        public override void AddItem()
        {
            try
            {
                if (CheckRestrictions())
                {
                    base.AddItem();
                }
            }
            catch (Exception Error)
            {
                ProtocolSender.Instance.LogException(Error, base.Infrastructure);
            }
        }

        /// <summary>
        /// Style and price-sorting settings are read again before the base refresh, so
        /// configuration changes take effect on the next refresh.
        /// </summary>
        public override void RefreshGrid()
        {
            try
            {
                LoadProductsSettings();

                base.RefreshGrid();
            }
            catch (Exception Error)
            {
                ProtocolSender.Instance.LogException(Error, InstanceInfo.Infrastructure);
            }
        }

        /// <summary>
        /// Returns an image for the picture or thumbnail of a product, or null. The product's files
        /// are loaded into the shared file system only when the product differs from the one
        /// recorded in LastImg. In both cases the image comes from the found SQLFile's Thumbnail
        /// through GetThumbnailAsImage. An empty id, a missing file or a conversion error gives
        /// null.
        /// </summary>
        public Image ShowPicture(bool thumb, Product product)
        {
            Image img = null;
            if (sqlFileSystem == null)
                sqlFileSystem = new SQLFileSystem(InstanceInfo.Infrastructure);

            if (LastImg != product.PrimaryKey)
            {
                sqlFileSystem.Clear();
                sqlFileSystem.LoadFilesFromLevel(SQLLevels.Products, product.PrimaryKey);
                LastImg = product.PrimaryKey;
            }
            if (thumb)
            {
                if (product.IDThumbnail != string.Empty)
                {
                    SQLFile thumben = sqlFileSystem.GetFileByID(product.IDThumbnail);
                    if (thumben != null && thumben.Thumbnail != null)
                    {
                        try
                        {
                            img = thumben.GetThumbnailAsImage();
                        }
                        catch { }
                    }
                }
            }
            else
            {
                if (product.IDPicture != string.Empty)
                {
                    SQLFile pict = sqlFileSystem.GetFileByID(product.IDPicture);
                    if (pict != null && pict.Thumbnail != null)
                    {
                        {
                            try
                            {
                                img = pict.GetThumbnailAsImage();
                            }
                            catch { }
                        }
                    }
                }
            }

            return img;
        }

        /// <summary>
        /// Fills the first-character filter from the DSG_SelectFirstChars_Products procedure. It
        /// passes the account, the source level key, the active language and the default language,
        /// so sourceLevel has to be set first.
        /// </summary>
        public override void LoadFirstChars()
        {
            FilterToolbarControl.LoadCharsFromDB("DSG_SelectFirstChars_Products",
                base.Infrastructure.BusinessCore.UserSession.IDAccount,
                this.sourceLevel.PrimaryKey,
                base.Infrastructure.BusinessCore.ActiveLanguage.PrimaryKey, base.Infrastructure.BusinessCore.GetDefaultLanguageID());
        }

        /// <summary>
        /// Turns the collection's unsorted view on only at a store level with the toggle checked.
        /// In every other case the view is turned off, and a checked toggle is unchecked to match.
        /// The collection's BasicCollection is expected to be a ProductCollection.
        /// </summary>
        public void ApplyUnSortedFilter()
        {
            if (this.DataCollection != null)
            {
                {
                    if (this.sourceLevel.Type == (int)SourceLevelConstants.STORE &&
                        this.FilterToolbarControl.ViewSortedButtonChecked)
                    {
                        (this.DataCollection.BasicCollection as ProductCollection).ShowUnSorted = true;
                    }
                    else
                    {
                        (this.DataCollection.BasicCollection as ProductCollection).ShowUnSorted = false;

                        if (this.FilterToolbarControl.ViewSortedButtonChecked)
                            this.FilterToolbarControl.ViewSortedButtonChecked = false;
                    }

                }
            }
        }

        /// <summary>
        /// An empty filter or "*" clears StartsWith; any other selection, such as "A", becomes the
        /// StartsWith prefix. The unsorted filter is then applied as well.
        /// </summary>
        public override void ApplyFirstCharSelection()
        {
            if (this.DataCollection != null)
            {
                if (this.FilterToolbarControl.SelectedCharFilter.ToString() != string.Empty &&
                    this.FilterToolbarControl.SelectedCharFilter != "*")
                    (this.DataCollection.BasicCollection as ProductCollection).StartsWith = this.FilterToolbarControl.SelectedCharFilter;
                else
                    (this.DataCollection.BasicCollection as ProductCollection).StartsWith = null;

                ApplyUnSortedFilter();
            }
        }

        /// <summary>
        /// Refreshes with the new character first and then stores it under "FirstCharForStore",
        /// where OnFirstCharChanged's counterpart OnLoadFirstChar reads it back.
        /// </summary>
        public override void OnFirstCharChanged()
        {
            RefreshGrid();
            InstanceInfo.Infrastructure.SQLConfig.WriteValue(InstanceInfo.GetSQLConfigModuleSectionName(), "FirstCharForStore", this.FilterToolbarControl.SelectedCharFilter);
        }

        /// <summary>
        /// Removes each selected product from the department of the level selected in the tree,
        /// after an optional confirmation naming that department. Each product's level list is
        /// refreshed before the removal. The whole collection is saved once after the loop, then
        /// the grid is refreshed. Without a selected row or tree node nothing happens.
        /// </summary>
        private void DeleteFromDepartment(bool ShowDialog)
        {
            if (this.DataGrid.SelectedRows.Count > 0 && this.categoryTreeView.SelectedNode != null)
            {
                TreeItem treeItem = this.categoryTreeView.SelectedNode.Tag as TreeItem;

                if (ShowDialog)
                {
                    if (StandardHTMLDialog.Show(InstanceInfo.Infrastructure.LanguageManager.GetString(LangID.AskAboutDeletingHeader), string.Format(InstanceInfo.Infrastructure.LanguageManager.GetString(LangID.DeleteProductsFromDepartment), (treeItem.Dataobject as Level).Department.Name), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        return;
                }

                Cursor.Current = Cursors.WaitCursor;

                WaitFormHelper helper = new WaitFormHelper(base.Infrastructure, false);
                try
                {
                    helper.SetInfoLabel(base.Infrastructure.LanguageManager.GetString(LangID.DeletingItems));
                    helper.SetProgressBarMaxValue(this.DataGrid.SelectedRows.Count);
                    helper.Show();
                    for (int i = 0; i < this.DataGrid.SelectedRows.Count; i++)
                    {
                        Product product = this.DataCollection[this.DataGrid.SelectedRows[i].Index] as Product;
                        product.Inlevels.Refresh();
                        product.DeleteFromDepartment((treeItem.Dataobject as Level).Department);
                        helper.SetProgressBarValue(i);
                    }
                    this.DataCollection.SaveCollection(true);
                    this.RefreshGrid();
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                    helper.Dispose();
                }
            }
        }

        /// <summary>
        /// Removes the selected products from the level selected in the tree, after an optional
        /// confirmation naming the node. For each product the level list is refreshed and the first
        /// entry whose IDLevel matches the node's object key is removed; the break stops after one
        /// match. The collection is saved once, then the grid is refreshed.
        /// </summary>
        private void DeleteFromLevel(bool ShowDialog)
        {
            if (this.DataGrid.SelectedRows.Count > 0 && this.categoryTreeView.SelectedNode != null)
            {
                if (ShowDialog)
                {
                    if (StandardHTMLDialog.Show(InstanceInfo.Infrastructure.LanguageManager.GetString(LangID.AskAboutDeletingHeader), string.Format(InstanceInfo.Infrastructure.LanguageManager.GetString(LangID.AskAboutDeletingProductsFromLevel), this.categoryTreeView.SelectedNode.Text), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        return;
                }

                TreeItem treeItem = this.categoryTreeView.SelectedNode.Tag as TreeItem;
                Cursor.Current = Cursors.WaitCursor;

                WaitFormHelper helper = new WaitFormHelper(base.Infrastructure, false);
                try
                {
                    helper.SetInfoLabel(base.Infrastructure.LanguageManager.GetString(LangID.DeletingItems));
                    helper.SetProgressBarMaxValue(this.DataGrid.SelectedRows.Count);
                    helper.Show();
                    for (int i = 0; i < this.DataGrid.SelectedRows.Count; i++)
                    {
                        Product product = this.DataCollection[this.DataGrid.SelectedRows[i].Index] as Product;
                        product.Inlevels.Refresh();

                        for (int j = 0; j < product.Inlevels.Count; j++)
                        {
                            if (product.Inlevels[j].IDLevel == treeItem.Dataobject.PrimaryKey)
                            {
                                product.Inlevels.Remove(j);
                                break;
                            }
                        }
                        helper.SetProgressBarValue(i);
                    }
                    this.DataCollection.SaveCollection(true);
                    this.RefreshGrid();
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                    helper.Dispose();
                }
            }
        }

        #region Protected elements

        /// <summary>
        /// Adds the product commands to RecordMenu after the base items. The three removal items
        /// are kept in fields so that PrepareData can enable or disable them.
        /// </summary>
        protected override void SetSyncStructure()
        {
            base.SetSyncStructure();

            ToolStripItem overPrice;
            overPrice = RecordMenu.DropDownItems.Add(InstanceInfo.Infrastructure.LanguageManager.GetString(LangID.CmdButtonMassPriceAmendment) + "...");
            overPrice.Click += new EventHandler(menuOverPrice_Click);

            ToolStripItem currRt;
            currRt = RecordMenu.DropDownItems.Add(InstanceInfo.Infrastructure.LanguageManager.GetString(LangID.CmdButtonCurrencyRateChange) + "...");
            currRt.Click += new EventHandler(menuCurr_Click);

            menu = RecordMenu.DropDownItems.Add(InstanceInfo.Infrastructure.LanguageManager.GetString(LangID.CmdButtonDeleteFromLevel));
            menu.Click += new EventHandler(menu_Click);

            menuAll = RecordMenu.DropDownItems.Add(InstanceInfo.Infrastructure.LanguageManager.GetString(LangID.CmdButtonDeleteFromLevelAll));
            menuAll.Click += new EventHandler(menu1_Click);

            mDeleteFromDep = RecordMenu.DropDownItems.Add(InstanceInfo.Infrastructure.LanguageManager.GetString(LangID.DeleteFromDepartment));
            mDeleteFromDep.Click += new EventHandler(mDeleteFromDep_Click);

            ToolStripItem menuClone = RecordMenu.DropDownItems.Add(InstanceInfo.Infrastructure.LanguageManager.GetString(LangID.CmdButtonCloneItem), global::Quaretix.ValleTra.Designer.Modules.Properties.Resources.ico_copy_item);
            menuClone.Click += new EventHandler(menu_Clone);

            ToolStripItem genthumbs = RecordMenu.DropDownItems.Add(InstanceInfo.Infrastructure.LanguageManager.GetString(LangID.CmdGenerateThumbnails));
            genthumbs.Click +=new EventHandler(mGenThumbs_Click);
        }


        /// <summary>
        /// Records the primary key of the first selected row for PrepareData. A selected index at
        /// or beyond the collection count falls back to item 0. It then notifies detail listeners
        /// and restores the cursor that was active before.
        /// </summary>
        public override void GridSelectionChanged()
        {
            Cursor cursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (this.DataGrid.SelectedRows.Count > 0)
                {
                    if (this.DataGrid.SelectedRows[0].Index < this.DataCollection.Count)
                        this.LastSelectedItem = (this.DataCollection[this.DataGrid.SelectedRows[0].Index] as ISObjectBase).PrimaryKey;
                    else
                        this.LastSelectedItem = (this.DataCollection[0] as ISObjectBase).PrimaryKey;
                }

                ShowProductDetail();
            }
            finally
            {
                Cursor.Current = cursor;
            }
        }

        /// <summary>
        /// Raises OnGridSelectionChanged when there are subscribers.
        /// </summary>
        private void ShowProductDetail()
        {
            if (OnGridSelectionChanged != null)
                OnGridSelectionChanged(this, new EventArgs());
        }

        /// <summary>
        /// The source files are read through a new file system instance. Only the pictures the
        /// duplicate kept (a copy with pictures) are copied; the copies are created in the edit
        /// form's own file system under the duplicate's primary key, so they are saved together
        /// with that form.
        /// </summary>
        protected override void CloneFiles(BaseBusinessObject originalProduct, BaseBusinessObject DuplicitProduct, MasterEditForm form)
        {
            SQLFileSystem fs = new SQLFileSystem(base.Infrastructure);
            SQLFileSystem dsfs = (form.ClientUserControl as ProductsCodebookEdit).SqlFileSystem;

            // The original's files are read by its IDProduct into a file system of their own,
            // separate from the edit form's.
            fs.LoadFilesFromLevel(SQLLevels.Products, ((Product)originalProduct).IDProduct);

            SQLFile thumbnail = null;
            SQLFile image = null;

            if (((Product)DuplicitProduct).IDThumbnail != string.Empty)
            {
                // The duplicate's non-empty id decides whether to copy; the file itself is looked
                // up under the original's id.
                thumbnail = fs.GetFileByID(((Product)originalProduct).IDThumbnail);
            }

            if (((Product)DuplicitProduct).IDPicture != string.Empty)
            {
                image = fs.GetFileByID(((Product)originalProduct).IDPicture);
            }

            #region Cloning of the pictures and thumbnail

            if (thumbnail != null)
            {
                // The copy is created in the edit form's file system under the duplicate's key,
                // and its new ID replaces the id the duplicate carried over.
                SQLFile thumb = dsfs.CreateFile(SQLLevels.Products, DuplicitProduct.PrimaryKey);
                thumb.AssignFromSqlFile(thumbnail);
                ((Product)DuplicitProduct).IDThumbnail = thumb.ID.ToString();

            }

            if (image != null)
            {
                SQLFile picture = dsfs.CreateFile(SQLLevels.Products, DuplicitProduct.PrimaryKey);
                picture.AssignFromSqlFile(image);
                ((Product)DuplicitProduct).IDPicture = picture.ID.ToString();
            }
            #endregion
            (form.ClientUserControl as ProductsCodebookEdit).PictureRead = true;


        }

        /// <summary>
        /// Runs the mass price change dialog as if the toolbar button had been pressed.
        /// </summary>
        public void MassOverValue()
        {
            FilterToolbarControl_OnOverValuationClick(this, new EventArgs());
        }

        /// <summary>
        /// Localized yes/no text for the boolean grid columns.
        /// </summary>
        private string FormatBoolean(bool value)
        {
            return value ? base.Infrastructure.LanguageManager.GetString(LangID.YesString) : base.Infrastructure.LanguageManager.GetString(LangID.NoString);
        }

        /// <summary>
        /// Adds the product commands to the grid context menu after the base items. Each item is
        /// inserted at index 2, so the final order is reversed: mass price change, clone without
        /// pictures, clone, generate thumbnails, remove from department, remove all from level,
        /// remove from level, separator. Inserting at index 2 needs at least two base items;
        /// otherwise the error is logged. Tag 1 marks the three removal items that GridMenuOpen
        /// enables or disables.
        /// </summary>
        protected override void UpdateContextMenu()
        {
            try
            {
                //Call original edit menu before appended item
                base.UpdateContextMenu();

                ContextMenuStrip.Items.Insert(2, new ToolStripSeparator());

                //ProductsCodebook speciffically
                ToolStripMenuItem menuItem;
                menuItem = new ToolStripMenuItem(InstanceInfo.Infrastructure.LanguageManager.GetString(LangID.CmdButtonDeleteFromLevel));
                menuItem.Click += new EventHandler(menu_Click);
                menuItem.Image = global::Quaretix.ValleTra.Designer.Modules.Properties.Resources.remove;
                menuItem.Tag = 1;

                ContextMenuStrip.Items.Insert(2, menuItem);

                menuItem = new ToolStripMenuItem(InstanceInfo.Infrastructure.LanguageManager.GetString(LangID.CmdButtonDeleteFromLevelAll));
                menuItem.Tag = 1;
                menuItem.Click += new EventHandler(menu1_Click);
                menuItem.Image = global::Quaretix.ValleTra.Designer.Modules.Properties.Resources.remove;

                ContextMenuStrip.Items.Insert(2, menuItem);

                menuItem = new ToolStripMenuItem(InstanceInfo.Infrastructure.LanguageManager.GetString(LangID.DeleteFromDepartment));
                menuItem.Tag = 1;
                menuItem.Click += new EventHandler(mDeleteFromDep_Click);
                menuItem.Image = global::Quaretix.ValleTra.Designer.Modules.Properties.Resources.remove;

                ContextMenuStrip.Items.Insert(2, menuItem);

                menuItem = new ToolStripMenuItem(InstanceInfo.Infrastructure.LanguageManager.GetString(LangID.CmdGenerateThumbnails));
                menuItem.Click += new EventHandler(mGenThumbs_Click);
                menuItem.Image = global::Quaretix.ValleTra.Designer.Modules.Properties.Resources.ico_big_thumb;

                ContextMenuStrip.Items.Insert(2, menuItem);


                menuItem = new ToolStripMenuItem(InstanceInfo.Infrastructure.LanguageManager.GetString(LangID.CmdButtonCloneItem));
                menuItem.Click += new EventHandler(menu_Clone);
                menuItem.Image = global::Quaretix.ValleTra.Designer.Modules.Properties.Resources.ico_copy_item;

                ContextMenuStrip.Items.Insert(2, menuItem);

                menuItem = new ToolStripMenuItem(InstanceInfo.Infrastructure.LanguageManager.GetString(LangID.CmdButtonCloneItemWithoutPictures));
                menuItem.Click += new EventHandler(menu_CloneWithoutPictures);
                menuItem.Image = global::Quaretix.ValleTra.Designer.Modules.Properties.Resources.ico_copy_item;

                ContextMenuStrip.Items.Insert(2, menuItem);


                menuItem = new ToolStripMenuItem(InstanceInfo.Infrastructure.LanguageManager.GetString(LangID.CmdButtonMassPriceAmendment) + "...");
                menuItem.Click += new EventHandler(menuOverPrice_Click);
                menuItem.Image = Resources.priplatky;

                ContextMenuStrip.Items.Insert(2, menuItem);


            }
            catch (Exception Error)
            {
                ProtocolSender.Instance.LogException(Error, base.Infrastructure);
            }
        }

        /// <summary>
        /// For the end-price columns, copies the source row's value into the other selected rows.
        /// The value is the stored end price or, when none is stored, one calculated from the
        /// product's VAT rate; with no matching VAT rate it is int.MinValue. When Rewrite is off,
        /// only rows whose cell is empty are changed. Other columns go to the base implementation.
        /// For example, with 5 rows selected, the source among them and 2 others non-empty without
        /// Rewrite, 2 changes are made and the message reports 2 changed and 3 unchanged.
        /// </summary>
        protected override void MassFieldReplace(int RowID, int ColumnID, bool Rewrite)
        {

            GridColumn column = this.DataGrid.GridDefinition.Columns[ColumnID];

            if (column.MassReplaceDisabled)
            {
                StandardHTMLDialog.Show(InstanceInfo.Infrastructure.LanguageManager.GetString(LangID.Information), string.Format(InstanceInfo.Infrastructure.LanguageManager.GetString(LangID.NoMassReplaceOfColumn), InstanceInfo.Infrastructure.LanguageManager.GetString(column.NameTextID)), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else
            {
                if (column.Name.ToLower() == "endprice" || column.Name.ToLower() == "endpricewithvat")
                {
                    // int.MinValue is the empty marker, and it is written as is when no value can
                    // be determined.
                    double valueToApply = int.MinValue;

                    Product sourceProduct = this.GetItemFromCollection(RowID) as Product;
                    if (sourceProduct.EndPriceValue != int.MinValue)
                    {
                        if (column.Name.ToLower() == "endprice")
                            valueToApply = sourceProduct.EndPriceValue;
                        else
                            valueToApply = sourceProduct.EndPriceValueWithVat;
                    }
                    else
                    {
                        CountryVATRate countryVATRate = InstanceInfo.Infrastructure.BusinessCore.PriceModule.ActiveVatCountry.CountryVATRates.FindValueByVATRate(sourceProduct.IDVATRate);

                        if (countryVATRate == null)
                            valueToApply = int.MinValue;
                        else
                        {
                            // Uses the product's currency, or the active currency when the product
                            // has none.
                            CalcPrice endPrice = new CalcPrice(InstanceInfo.Infrastructure.BusinessCore, sourceProduct.Currency == null ? InstanceInfo.Infrastructure.BusinessCore.PriceModule.ActiveCurrency : sourceProduct.Currency, countryVATRate);

                            endPrice.Value = sourceProduct.EndPriceValue;
                            endPrice.ValueWithVat = sourceProduct.EndPriceValueWithVat;
                            endPrice.CalculatePricesForVat(countryVATRate);

                            if (column.Name.ToLower() == "endprice")
                                valueToApply = endPrice.Value == int.MinValue ? int.MinValue : endPrice.Value;
                            else
                                valueToApply = endPrice.ValueWithVat == int.MinValue ? int.MinValue : endPrice.ValueWithVat;
                        }
                    }

                    Cursor.Current = Cursors.WaitCursor;
                    WaitFormHelper helper = new WaitFormHelper(base.Infrastructure, false);
                    int cnt = 0;
                    try
                    {
                        helper.SetInfoLabel(base.Infrastructure.LanguageManager.GetString(LangID.PleaseWaitUpdatingItems));
                        helper.SetProgressBarMaxValue(this.DataGrid.SelectedRows.Count);
                        helper.Show();
                        for (int i = 0; i < this.DataGrid.SelectedRows.Count; i++)
                        {


                            // The source row itself is skipped but still counted as a selected
                            // row.
                            if (RowID != this.DataGrid.SelectedRows[i].Index)
                            {
                                bool CanBeRewritten = true;
                                if (!Rewrite)
                                    CanBeRewritten = this.DataGrid[ColumnID, this.DataGrid.SelectedRows[i].Index].Value == null;

                                if (CanBeRewritten)
                                {
                                    Product product = this.DataCollection[this.DataGrid.SelectedRows[i].Index] as Product;
                                    PriceList priceList = product.GetPriceListWithEndPricesEx();
                                    // The price is requested through AddNewPrice in the active
                                    // currency on the product's end-price list, and the chosen
                                    // value is set on its net or gross side.
                                    Price price = product.AddNewPrice(base.Infrastructure.BusinessCore.PriceModule.ActiveCurrency, priceList);

                                    if (column.Name.ToLower() == "endprice")
                                    {
                                        price.Value = valueToApply;
                                    }
                                    else
                                    {
                                        price.ValueWithVat = valueToApply;
                                    }

                                    cnt++;
                                }
                            }
                            helper.SetProgressBarValue(i);
                        }
                    }
                    finally
                    {
                        helper.Hide();
                        helper.Dispose();
                        helper.Dispose();
                        Cursor.Current = Cursors.Default;
                    }
                    // Everything changed in the loop is saved in one call after the wait form is
                    // gone, then the grid is refreshed.
                    DataCollection.BasicCollection.SaveCollection(true);
                    RefreshGrid();
                    StandardHTMLDialog.Show(base.Infrastructure.LanguageManager.GetString(LangID.PleaseWaitUpdatingItemsFinished),
                                            string.Format(base.Infrastructure.LanguageManager.GetString(LangID.SuccessfullyChanged), cnt, this.DataGrid.SelectedRows.Count - cnt)
                                            , MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    base.MassFieldReplace(RowID, ColumnID, Rewrite);
                }
            }
        }

        /// <summary>
        /// Returns false and shows the limit message when a product_count restriction exists and
        /// the count of the current DataCollection has reached its maximum. For example, a maximum
        /// of 100 with 100 products listed blocks the action. Demo mode, no loaded restrictions, no
        /// product_count entry or any exception give true. Only the first product_count entry is
        /// checked.
        /// </summary>
        private bool CheckRestrictions()
        {

            bool bRet = true;
            try
            {
                MSRestrictions.Instance.TryLoadData();

                if (MSRestrictions.Instance.IsDemo)
                {
                    bRet = true;

                }
                else
                {
                    if (MSRestrictions.Instance.Loaded && MSRestrictions.Instance.RestrictionProxyList != null)
                    {
                        foreach (MSRestrictionProxy proxy in MSRestrictions.Instance.RestrictionProxyList)
                        {
                            if (proxy.Key == "product_count")
                            {
                                int actual = base.DataCollection.Count;
                                int max = (int)proxy.Value;

                                if (actual >= max)
                                {
                                    bRet = false;
                                    StandardHTMLDialog.Show(Infrastructure.LanguageManager.GetString(LangID.Information),
                                           string.Format(Infrastructure.LanguageManager.GetString(LangID.AppLimitProductsReached),
                                                Infrastructure.LanguageManager.GetString(LangID.ProductsLimitCaption), actual, max, MSRestrictions.Instance.Licence, proxy.Licence)
                                        , MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                                else
                                    bRet = true;

                                break;
                            }
                        }
                    }
                }
            }
            catch(Exception Error)
            {
                ProtocolSender.Instance.LogException(Error, Infrastructure);
            }

            return bRet;

        }

        protected override void PaintCellBitmap(object sender, PaintCellBitmapEventArgs e)
        {
            base.PaintCellBitmap(sender, e);

            // The column shown first gets icon 0 drawn at x 6; the leading spaces CellValueNeeded
            // adds to that column leave room for it.
            if (this.DataGrid.GridDefinition.Columns[e.GridViewCellPaintingEventArgs.ColumnIndex].DisplayIndex == 0)
            {
                e.ImageIndex = 0;
                e.ImageXPos = 6;
            }

        }

        /// <summary>
        /// For picture and thumbnail cells under the mouse, it sets the owner-drawn tooltip image
        /// on every call. The tooltip text is set only when the product differs from the one last
        /// shown for that column. The tooltip is created on first use.
        /// </summary>
        protected override void CellToolTipTextNeeded(object sender, DataGridViewCellMouseEventArgs e)
        {


            if (e.RowIndex > -1 && e.ColumnIndex > -1)
            {
                if (this.Tip == null)
                {
                    this.Tip = new MKToolTip();
                }

                string columnName = this.DataGrid.GridDefinition.Columns[e.ColumnIndex].Name;

                if (columnName == "picture")
                {
                    this.Tip.OwnerDraw = true;
                    this.Tip.Image = ShowPicture(false, DataCollection[e.RowIndex] as Product);
                    if (lastpc != (DataCollection[e.RowIndex] as Product).PrimaryKey)
                    {
                        this.Tip.SetToolTip(this.DataGrid, (DataCollection[e.RowIndex] as Product).Picture);
                        lastpc = (DataCollection[e.RowIndex] as Product).PrimaryKey;
                        lastth = 0;
                    }
                }
                else if (columnName == "thumbnail")
                {
                    this.Tip.OwnerDraw = true;
                    this.Tip.Image = ShowPicture(true, DataCollection[e.RowIndex] as Product);
                    if (lastth != (DataCollection[e.RowIndex] as Product).PrimaryKey)
                    {
                        this.Tip.SetToolTip(this.DataGrid, (DataCollection[e.RowIndex] as Product).Thumbnail);
                        lastth = (DataCollection[e.RowIndex] as Product).PrimaryKey;
                        lastpc = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Same picture and thumbnail handling as the mouse handler, but it sets the tooltip text
        /// on every request and records the product key.
        /// </summary>
        protected override void CellToolTipTextNeededForToolTip(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            try
            {
                if (e.RowIndex > -1 && e.ColumnIndex > -1)
                {
                    if (this.Tip == null)
                    {
                        this.Tip = new MKToolTip();
                    }
                    string columnName = this.DataGrid.GridDefinition.Columns[e.ColumnIndex].Name;

                    if (columnName == "picture")
                    {
                        this.Tip.OwnerDraw = true;
                        this.Tip.Image = ShowPicture(false, DataCollection[e.RowIndex] as Product);
                        this.Tip.SetToolTip(this.DataGrid, (DataCollection[e.RowIndex] as Product).Picture);
                        lastpc = (DataCollection[e.RowIndex] as Product).PrimaryKey;
                        lastth = 0;
                    }
                    else if (columnName == "thumbnail")
                    {
                        this.Tip.OwnerDraw = true;
                        this.Tip.Image = ShowPicture(true, DataCollection[e.RowIndex] as Product);
                        this.Tip.SetToolTip(this.DataGrid, (DataCollection[e.RowIndex] as Product).Thumbnail);
                        lastth = (DataCollection[e.RowIndex] as Product).PrimaryKey;
                        lastpc = 0;
                    }
                }
            }
            catch (Exception Error)
            {
                ProtocolSender.Instance.LogException(Error);
            }
        }

        #endregion

        #region Menu event handlers

        private void menuOverPrice_Click(object sender, EventArgs e)
        {
            MassOverValue();
        }

        private void menuCurr_Click(object sender, EventArgs e)
        {
            this.FilterToolbarControl_OnCurrencyRateClick(sender, e);
        }

        /// <summary>
        /// Asks for confirmation before removing the selection from the department.
        /// </summary>
        private void mDeleteFromDep_Click(object sender, EventArgs e)
        {
            DeleteFromDepartment(true);
        }

        /// <summary>
        /// Opens the thumbnail generation dialog for this codebook when rows are selected. The rows
        /// captured before the dialog are selected again afterwards, by their row index.
        /// </summary>
        private void mGenThumbs_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.DataGrid.SelectedRows.Count > 0)
                {
                    DataGridViewSelectedRowCollection sel = this.DataGrid.SelectedRows;
                    ThumbFormAll f = new ThumbFormAll();
                    f.Infrastructure = InstanceInfo.Infrastructure;
                    f.CodeBook = this;
                    f.ShowDialog(this);

                    foreach (DataGridViewRow r in sel)
                        this.DataGrid.Rows[r.Index].Selected = true;
                }
            }
            catch (Exception Error)
            {
                ProtocolSender.Instance.LogException(Error, base.Infrastructure);
            }
        }

        private void menu_Click(object sender, EventArgs e)
        {
            try
            {
                // Asks for confirmation before removing the selection from the selected level.
                DeleteFromLevel(true);
            }
            catch (Exception e1)
            {
                ProtocolSender.Instance.LogException(e1);
            }
        }

        private void menu_CloneWithoutPictures(object sender, EventArgs e)
        {
            PrepareProductClone(false);
        }

        private void menu_Clone(object sender, EventArgs e)
        {
            PrepareProductClone(true);
        }

        /// <summary>
        /// After the product-limit check, it asks for confirmation when more than one row is
        /// selected. It then clones every selected product, with or without its other files, and
        /// hands each clone and its original to AddCopyItem. The limit is checked once before all
        /// the clones are made.
        /// </summary>
        private void PrepareProductClone(bool withOtherFiles)
        {
            if (CheckRestrictions())
            {
                if (this.DataGrid.SelectedRows.Count > 1)
                {
                    if (StandardHTMLDialog.Show(base.Infrastructure.LanguageManager.GetString(LangID.Information), string.Format(base.Infrastructure.LanguageManager.GetString(LangID.AskForCodebookRecordsClone), this.DataGrid.SelectedRows.Count), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        return;
                }

                foreach (DataGridViewRow item in this.DataGrid.SelectedRows)
                {
                    Product productOriginal = this.DataCollection[item.Index] as Product;
                    Product productClone = productOriginal.CloneItem(withOtherFiles);
                    AddCopyItem(productClone, productOriginal);
                }
            }
        }

        /// <summary>
        /// Usuwani z ciselniku vsechny polozky ktere jsou dane zvolenym tridnikem
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menu1_Click(object sender, EventArgs e)
        {
            // Unlike DeleteFromLevel, this goes through every grid row rather than only the
            // selected ones. For each product it removes the first level entry matching the
            // selected node, then saves the collection once and refreshes. A missing tree node
            // makes the handler fail and log.
            try
            {
                if (StandardHTMLDialog.Show(InstanceInfo.Infrastructure.LanguageManager.GetString(LangID.AskAboutDeletingHeader), string.Format(InstanceInfo.Infrastructure.LanguageManager.GetString(LangID.AskAboutDeletingProductsFromLevelAll), this.categoryTreeView.SelectedNode.Text), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return;

                TreeItem treeItem = this.categoryTreeView.SelectedNode.Tag as TreeItem;
                Cursor.Current = Cursors.WaitCursor;

                WaitFormHelper helper = new WaitFormHelper(base.Infrastructure, false);
                try
                {
                    helper.SetInfoLabel(base.Infrastructure.LanguageManager.GetString(LangID.DeletingItems));
                    helper.SetProgressBarMaxValue(this.DataGrid.Rows.Count);
                    helper.Show();
                    for (int i = 0; i < this.DataGrid.Rows.Count; i++)
                    {
                        Product product = this.DataCollection[this.DataGrid.Rows[i].Index] as Product;
                        product.Inlevels.Refresh();
                        for (int j = 0; j < product.Inlevels.Count; j++)
                        {
                            if (product.Inlevels[j].IDLevel == treeItem.Dataobject.PrimaryKey)
                            {
                                product.Inlevels.Remove(j);
                                break;
                            }
                        }
                        helper.SetProgressBarValue(i);
                    }
                    this.DataCollection.SaveCollection(true);
                    this.RefreshGrid();
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                    helper.Dispose();
                }
            }
            catch (Exception Error)
            {
                ProtocolSender.Instance.LogException(Error);
            }
        }

        #endregion

        /// <summary>
        /// Supplies display values for the product-specific columns. The "name" column falls back
        /// from the selected language attributes to the plain Name, and then to a "no language
        /// attributes" text. Boolean columns show localized yes/no, type and kind show localized
        /// labels, an unknown store amount shows a text, and end prices come from stored values or
        /// are calculated from the VAT rate. Every other column comes from the base implementation.
        /// The first displayed column is prefixed with eight spaces, and errors are logged.
        /// </summary>
        protected override void CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            try
            {
                string columnName = base.DataGrid.GridDefinition.Columns[e.ColumnIndex].Name;

                if (columnName.CompareTo("name") == 0)
                {
                    Product _data = GetItemFromCollection(e.RowIndex) as Product;

                    if (_data != null)
                    {
                        if (_data.ProductBase.SelectedProductLangAttrs != null)
                        {
                            langAttrsType = 0;
                            e.Value = _data.Name;
                        }
                        else
                        {
                            langAttrsType = 2;
                            if (!string.IsNullOrEmpty(_data.Name))
                            {
                                e.Value = _data.Name;
                                langAttrsType = 1;
                            }

                            if (langAttrsType == 2)
                            {
                                e.Value = InstanceInfo.Infrastructure.LanguageManager.GetString(LangID.NoLangAttrs);
                            }
                        }
                    }
                }

                else if (columnName.CompareTo("addedon") == 0)
                {
                    Product _data = GetItemFromCollection(e.RowIndex) as Product;

                    if (_data != null && _data.AddedOn != null)
                    {
                        // The date is shown in the long date format of the current culture.
                        e.Value = _data.AddedOn.ToLongDateString();
                    }
                }
                else if (columnName.CompareTo("action") == 0)
                {
                    e.Value = FormatBoolean(((Product)GetItemFromCollection(e.RowIndex)).Action);
                }
                else if (columnName.CompareTo("picture") == 0)
                {
                    e.Value = ((Product)GetItemFromCollection(e.RowIndex)).Picture;
                }
                else if (columnName.CompareTo("thumbnail") == 0)
                {
                    e.Value = ((Product)GetItemFromCollection(e.RowIndex)).Thumbnail;
                }
                else if (columnName.CompareTo("new") == 0)
                {
                    e.Value = FormatBoolean(((Product)GetItemFromCollection(e.RowIndex)).New);
                }
                else if (columnName.CompareTo("hidden") == 0)
                {
                    e.Value = FormatBoolean(((Product)GetItemFromCollection(e.RowIndex)).Hidden);
                }
                else if (columnName.CompareTo("notinstore") == 0)
                {
                    e.Value = FormatBoolean(((Product)GetItemFromCollection(e.RowIndex)).NotInStore);
                }
                else if (columnName.CompareTo("preparing") == 0)
                {
                    e.Value = FormatBoolean(((Product)GetItemFromCollection(e.RowIndex)).Preparing);
                }
                else if (columnName.CompareTo("pricehidden") == 0)
                {
                    e.Value = FormatBoolean(((Product)GetItemFromCollection(e.RowIndex)).PriceHidden);
                }
                else if (columnName.CompareTo("sale") == 0)
                {
                    e.Value = FormatBoolean(((Product)GetItemFromCollection(e.RowIndex)).Sale);
                }
                else if (columnName.CompareTo("saleforbidden") == 0)
                {
                    e.Value = FormatBoolean(((Product)GetItemFromCollection(e.RowIndex)).SaleForbidden);
                }

                else if (columnName.CompareTo("type") == 0)
                {
                    Product product = (Product)GetItemFromCollection(e.RowIndex);
                    switch (product.Type)
                    {
                        case RecordLevels.RL_NORMAL:
                            e.Value = base.Infrastructure.LanguageManager.GetString(LangID.ColumnTypeNormal);
                            break;
                        case RecordLevels.RL_HIDDEN:
                            e.Value = base.Infrastructure.LanguageManager.GetString(LangID.ColumnTypeHidden);
                            break;
                        case RecordLevels.RL_INTERN:
                            e.Value = base.Infrastructure.LanguageManager.GetString(LangID.ColumnTypeIntern);
                            break;
                        case RecordLevels.RL_DEMO:
                            e.Value = base.Infrastructure.LanguageManager.GetString(LangID.ColumnTypeDemo);
                            break;
                    }
                }
                else if (columnName.CompareTo("endprice") == 0)
                {
                    Product product = (Product)GetItemFromCollection(e.RowIndex);

                    // A stored end price is formatted in the active currency. Otherwise the value
                    // is calculated through the product's VAT rate, and the cell stays empty when
                    // no rate matches or the result is int.MinValue.
                    if (product.EndPriceValue != int.MinValue)
                        e.Value = InstanceInfo.Infrastructure.BusinessCore.PriceModule.ActiveCurrency.FormatPrice(product.EndPriceValue);
                    else
                    {
                        CountryVATRate countryVATRate = InstanceInfo.Infrastructure.BusinessCore.PriceModule.ActiveVatCountry.CountryVATRates.FindValueByVATRate(product.IDVATRate);

                        if (countryVATRate == null)
                            e.Value = null;
                        else
                        {
                            CalcPrice endPrice = new CalcPrice(InstanceInfo.Infrastructure.BusinessCore, product.Currency == null ? InstanceInfo.Infrastructure.BusinessCore.PriceModule.ActiveCurrency : product.Currency, countryVATRate);

                            endPrice.Value = product.EndPriceValue;
                            endPrice.ValueWithVat = product.EndPriceValueWithVat;
                            endPrice.CalculatePricesForVat(countryVATRate);

                            e.Value = endPrice.Value == int.MinValue ? null : InstanceInfo.Infrastructure.BusinessCore.PriceModule.ActiveCurrency.FormatPrice(endPrice.Value);
                        }
                    }
                }
                else if (columnName.CompareTo("endpricewithvat") == 0)
                {
                    Product product = (Product)GetItemFromCollection(e.RowIndex);

                    if (product.EndPriceValueWithVat != int.MinValue)
                        e.Value = InstanceInfo.Infrastructure.BusinessCore.PriceModule.ActiveCurrency.FormatPrice(product.EndPriceValueWithVat);
                    else
                    {
                        CountryVATRate countryVATRate = InstanceInfo.Infrastructure.BusinessCore.PriceModule.ActiveVatCountry.CountryVATRates.FindValueByVATRate(product.IDVATRate);

                        if (countryVATRate == null)
                            e.Value = null;
                        else
                        {
                            CalcPrice endPrice = new CalcPrice(InstanceInfo.Infrastructure.BusinessCore, product.Currency == null ? InstanceInfo.Infrastructure.BusinessCore.PriceModule.ActiveCurrency : product.Currency, countryVATRate);

                            endPrice.Value = product.EndPriceValue;
                            endPrice.ValueWithVat = product.EndPriceValueWithVat;
                            endPrice.CalculatePricesForVat(countryVATRate);

                            e.Value = endPrice.ValueWithVat == int.MinValue ? null : InstanceInfo.Infrastructure.BusinessCore.PriceModule.ActiveCurrency.FormatPrice(endPrice.ValueWithVat);
                        }
                    }
                }
                else if (columnName.CompareTo("kind") == 0)
                {
                    Product product = (Product)GetItemFromCollection(e.RowIndex);

                    switch (product.Kind)
                    {
                        case RecordKinds.KIND_MAIN_PRODUCT:
                            e.Value = base.Infrastructure.LanguageManager.GetString(LangID.ColumnKindOfProject);
                            break;
                        case RecordKinds.KIND_NORMAL:
                            e.Value = base.Infrastructure.LanguageManager.GetString(LangID.ColumnKindOfnormal);
                            break;
                        case RecordKinds.KIND_REFERENCE:
                            e.Value = base.Infrastructure.LanguageManager.GetString(LangID.ColumnKindOfProduct);
                            break;
                    }
                }
                else if (columnName.CompareTo("amountinstore") == 0)
                {
                    Product product = (Product)GetItemFromCollection(e.RowIndex);

                    // int.MinValue marks an unknown stock amount and is shown as localized text
                    // instead of the number.
                    if (product.AmountInStore == int.MinValue)
                    {
                        e.Value = base.Infrastructure.LanguageManager.GetString(LangID.UnknownAmountIsMarkedAsUnknowString);
                    }
                    else
                        e.Value = product.AmountInStore;
                }
                else
                {
                    base.CellValueNeeded(sender, e);
                }

                // The padding leaves room for the icon that PaintCellBitmap draws in the column
                // shown first.
                if (base.DataGrid.Columns[e.ColumnIndex].DisplayIndex == 0)
                    e.Value = "        " + e.Value;
            }
            catch (Exception Error)
            {
                ProtocolSender.Instance.Logger(Error, base.Infrastructure);
            }

        }

        /// <summary>
        /// After the base menu handling, it enables the items tagged 1 (the level and department
        /// removal commands) only when the source level is not a store.
        /// </summary>
        protected override void GridMenuOpen(object sender, System.ComponentModel.CancelEventArgs e)
        {
            base.GridMenuOpen(sender, e);

            foreach (ToolStripItem item in base.ContextMenuStrip.Items)
            {
                if (item.Tag != null && item.Tag is int && (int)item.Tag == 1)
                {
                    item.Enabled = this.SourceLevel.Type != (int)SourceLevelConstants.STORE;
                }
            }
        }

        #endregion
        #endregion

    }
}
