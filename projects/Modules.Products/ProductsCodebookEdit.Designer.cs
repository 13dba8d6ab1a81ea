using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.Codebooks;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.Designer.ImageSelector;
using Quaretix.ValleTra.Designer.SQLFS;
using Quaretix.ValleTra.Misc.Constants;
using Quaretix.ValleTra.Modules.PriceModule;

namespace Quaretix.ValleTra.Designer.Modules
{
	/// <summary>
	/// The controls of the product edit form and their state; the texts, prices, related products
	/// and pictures that the other pieces leave to it.
	/// </summary>
	public partial class ProductsCodebookEdit
	{
		/// <summary>
		/// Tab indexes as UpdateGUIData names them; also the EAN check modulus, the image of the buying
		/// price list and the step of component group orders (own files), the image of the end price
		/// list (components).
		/// </summary>
		private const int TAB_OWNFILES = 10;
		private const int TAB_COMPONENTS = 11;

		/// <summary>
		/// The key of the measurement units offered (section Modules.Global).
		/// </summary>
		private const string MEASUREMENT_UNIT_KEYNAME = "MeasurementUnits";

		private DesignerInfrastructure infrastructure;
		private InterModuleMethodInvoker invoker;
		private Level sourceLevel;
		private BaseBusinessObject actualItem;
		private EditorModes editorMode;
		private MasterEditForm masterEditForm;
		private SQLFileSystem sqlFileSystem;
		private OwnFields ownfields;
		private LangAttributesToolbar tbLangAttrs;
		private AVCategoryTreeView categoryTreeView;
		private ImageList imageList;
		private List<UserControl> propertySettings, selectablePropertySettings;
		private List<int> assemblyIndexes;
		private ProductPriceAdjustment actionDiscount, discountToRecommendedPrice, minimalMarginToBuyingPrice, marginToBuyingPrice;

		private TabControl tcMain;
		private TabPage tpInfo, tpCategories, tpPrices, tpDescription, tpRelations, tpPictures, tpProperties, tpDiscounts, tabSEO, tbOwnFields, tpOtherRefers, tpComponents;
		private AVLabeledEdit leProductName, leCatalogueNumber, avleEAN, avleISBN, leManufacturer, leSupplier, leVATRate, avleEnhancedProductName, leMeasurementUnit, leDesc, leMeasurementUnit2, leDesc2;
		private LabeledCurrencyEdit lePriceAmount, leUnitAmount, leItemsInStore, leItemsInPackage, leWarranty, leDeliveryTime, leMass, lePackageMass, leDefaultAmount, leAmount, lePrice, lePriceVAT;
		private CurrencyEdit ceActionDiscount, ceDiscountValue, ceFinallyValue, ceDiscountToRecommendedPrice, ceMarginToBuyingPrice, ceMinimalMarginToBuyingPrice;
		private ComboBox leMernaJednotka, cbType, cbKind, cbCurrencies, cbChoosingType, cbPriceRounding, cbDiscountApplyWay;
		private ToolStripComboBox cbRelations;
		private CheckBox cbOnePackage, cbWholePackage, cbAllInOnePack, cbSupportPartialPacking, cbUseActionDiscount, chbDiscountsDisabled, cbDiscountToRecommendedPrice, cbMarginToBuyingPrice, cbMinimalMarginToBuyingPrice,
			chbFriendlyNameEnabled, chbTitleEnabled, chbMustChoose, chbRequired, cbCanChooseMoreParts, cbCanChooseDifferentAmountThanDefault, cbUseGivenPrice, cbIncludeInWeightCalculator;
		private RadioButton rbAllPrice, rbEndPrice;
		private Button btnSelectManufacturer, btnSelectSupplier, btnSelectVATRate, btnResetMeasureUnits, btnAddKeyWord, btnUpdateKeyWord, btnDeleteKeyWord, btnSetDefaultAssProduct;
		private ToolStripButton btnNakupniCenik, btnKoncovyCenik, btnDoporucenyKoncovyCenik, btnAddRelation, btnDeleteRelation, btnUp, btnDown, tsbBindCopyItem, tsbBindCopyTable,
			btnAddParameter, btnAddFromGroup, btnDeleteParameter, btnRefresh, btnAddProperty, btnAddPropFromGroup, btnDeleteProperty, btnAddAssembly, btnDeleteAssembly, btnAssUp, btnAssDown;
		private ToolStripDropDownButton stripSelectPriceList, btnAddPicture, btnDeletePicture;
		private ToolStripMenuItem stripEndPrice, stripBuying, stripRecPrice, btnAddBigPicture, btnAddThumbnail, btnGenerateImage, btnDeleteThumbnail, btnDeleteBigPicture;
		private MKMoveToolStrip tsParamUp, tsParamDown;
		private DataGridView dgPriceLists, dgRelations;
		private DateTimePicker dtAddedOn, dtpActionDiscountValidSince, dtpActionDiscountValidThru;
		private GroupBox gbDiscountValue, gbActionSeason;
		private CheckedListBox lbFlags;
		private ListBox lbKeyWords, lbParameters, lbSelectableParameters, lbAssemblies;
		private AVCheckedListBox lbProducts;
		private MKHtmlTextBox tbDescription, tbEnhancedDescription;
		private TextBox tbFriendlyName, tbTitle, tbPageDescription;
		private ImageListBox imageListBox;
		private Label lPrice, lblParameterInfo, lblParameterName, lblPropertyInfo, lblPropertyName, lblAssemblyInfo, lblAssemblyName, lblPriceRounding, lblDiscountApplyWay, lblShowDiscountPrice,
			lblUnit, lblType, lblKind, lblAddedOn, lblDescription, lblEnhancedDescription, lblKeyWords, lblPageDescription, lblDiscountToRecommendedPriceWarning, lblMarginToBuyingPriceWarning, lblChoosingType;
		private Panel pnl1ClientArea, pnlParamsContainer, pnlParams, pnlParamInfo, pnlPropertyClientArea, pnlSelectableProps, pnlPropertyInfo, pnlPropertyClientAreaPanel,
			pnlAss, pnlAssArea, pnlAssProps, pnlDiscountToRecommendedPriceWarning, pnlMarginToBuyingPriceWarning, pnlExtraPay;
		private Splitter splParams, splAss;
		private Timer timeFocusSender;

		#region Designer

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private static T Put<T>(Control parent, T control, int x, int y, int width, int height) where T : Control
		{
			control.SetBounds(x, y, width, height);
			parent.Controls.Add(control);
			return control;
		}

		private static T Dock<T>(Control parent, T control, DockStyle dock, int size) where T : Control
		{
			control.Dock = dock;
			if (dock == DockStyle.Left || dock == DockStyle.Right)
				control.Width = size;
			else if (dock != DockStyle.Fill)
				control.Height = size;
			parent.Controls.Add(control);
			control.BringToFront();
			return control;
		}

		private static ToolStripButton Button(ToolStrip strip, EventHandler click)
		{
			ToolStripButton button = new ToolStripButton();
			button.Click += click;
			strip.Items.Add(button);
			return button;
		}

		private static ToolStripMenuItem MenuItem(ToolStripDropDownButton owner, EventHandler click)
		{
			ToolStripMenuItem item = new ToolStripMenuItem();
			item.Click += click;
			owner.DropDownItems.Add(item);
			return item;
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			SuspendLayout();
			tcMain = new TabControl();
			tcMain.Dock = DockStyle.Fill;
			tpInfo = new TabPage(); tpInfo.Name = "tpInfo";
			tpCategories = new TabPage(); tpCategories.Name = "tpCategories";
			tpPrices = new TabPage(); tpPrices.Name = "tpPrices";
			tpDescription = new TabPage(); tpDescription.Name = "tpDescription";
			tpRelations = new TabPage(); tpRelations.Name = "tpRelations";
			tpPictures = new TabPage(); tpPictures.Name = "tpPictures";
			tpProperties = new TabPage(); tpProperties.Name = "tpProperties";
			tpDiscounts = new TabPage(); tpDiscounts.Name = "tpDiscounts";
			tabSEO = new TabPage(); tabSEO.Name = "tabSEO";
			tbOwnFields = new TabPage(); tbOwnFields.Name = "tbOwnFields";
			tpOtherRefers = new TabPage(); tpOtherRefers.Name = "tpOtherRefers";
			tpComponents = new TabPage(); tpComponents.Name = "tpComponents";
			tcMain.TabPages.AddRange(new TabPage[] { tpInfo, tpCategories, tpPrices, tpDescription, tpRelations, tpPictures, tpProperties, tpDiscounts, tabSEO, tbOwnFields, tpOtherRefers, tpComponents });
			tcMain.SelectedIndexChanged += tcMain_SelectedIndexChanged;
			timeFocusSender = new Timer(components);
			timeFocusSender.Interval = 50;
			timeFocusSender.Tick += timeFocusSender_Tick;

			// General data
			leProductName = Put(tpInfo, new AVLabeledEdit(), 10, 22, 300, 21);
			leProductName.Leave += leProductName_Leave;
			leProductName.TextChanged += RequiredTextChanged;
			leCatalogueNumber = Put(tpInfo, new AVLabeledEdit(), 320, 22, 140, 21);
			leCatalogueNumber.Leave += leCatalogueNumber_Leave;
			leCatalogueNumber.TextChanged += RequiredTextChanged;
			avleEAN = Put(tpInfo, new AVLabeledEdit(), 470, 22, 130, 21);
			avleEAN.TextChanged += avleEAN_TextChanged;
			avleEAN.Leave += avleEAN_Leave;
			avleISBN = Put(tpInfo, new AVLabeledEdit(), 610, 22, 130, 21);
			avleISBN.Leave += avleISBN_Leave;
			avleISBN.TextChanged += TextBoxTextChanged;
			leManufacturer = Put(tpInfo, new AVLabeledEdit(), 10, 67, 270, 21);
			leManufacturer.ReadOnly = true;
			leManufacturer.KeyDown += leManufacturer_KeyDown;
			btnSelectManufacturer = Put(tpInfo, new Button(), 284, 66, 26, 23);
			btnSelectManufacturer.Text = "...";
			btnSelectManufacturer.Click += btnSelectManufacturer_Click;
			leSupplier = Put(tpInfo, new AVLabeledEdit(), 320, 67, 250, 21);
			leSupplier.ReadOnly = true;
			leSupplier.KeyDown += leSupplier_KeyDown;
			btnSelectSupplier = Put(tpInfo, new Button(), 574, 66, 26, 23);
			btnSelectSupplier.Text = "...";
			btnSelectSupplier.Click += btnSelectSupplier_Click;
			leVATRate = Put(tpInfo, new AVLabeledEdit(), 10, 112, 270, 21);
			leVATRate.ReadOnly = true;
			leVATRate.KeyDown += leVATRate_KeyDown;
			btnSelectVATRate = Put(tpInfo, new Button(), 284, 111, 26, 23);
			btnSelectVATRate.Text = "...";
			btnSelectVATRate.Click += btnSelectVATRate_Click;
			lblUnit = Put(tpInfo, new Label(), 320, 96, 120, 14);
			leMernaJednotka = Put(tpInfo, new ComboBox(), 320, 112, 120, 21);
			leMernaJednotka.Leave += leMernaJednotka_Leave;
			leMernaJednotka.KeyDown += leMernaJednotka_KeyDown;
			leMernaJednotka.SelectedIndexChanged += leMernaJednotka_SelectedIndexChanged;
			btnResetMeasureUnits = Put(tpInfo, new Button(), 444, 111, 26, 23);
			btnResetMeasureUnits.Text = "x";
			btnResetMeasureUnits.Click += btnResetMeasureUnits_Click;
			lblType = Put(tpInfo, new Label(), 480, 96, 120, 14);
			cbType = Put(tpInfo, new ComboBox(), 480, 112, 120, 21);
			cbType.DropDownStyle = ComboBoxStyle.DropDownList;
			cbType.SelectedIndexChanged += cbType_SelectedIndexChanged;
			lblKind = Put(tpInfo, new Label(), 610, 96, 120, 14);
			cbKind = Put(tpInfo, new ComboBox(), 610, 112, 130, 21);
			cbKind.DropDownStyle = ComboBoxStyle.DropDownList;
			cbKind.SelectedIndexChanged += cbKind_SelectedIndexChanged;
			lePriceAmount = Put(tpInfo, new LabeledCurrencyEdit(), 10, 157, 100, 21);
			lePriceAmount.OnValueChanged += lePriceAmount_OnValueChanged;
			leUnitAmount = Put(tpInfo, new LabeledCurrencyEdit(), 120, 157, 100, 21);
			leUnitAmount.OnValueChanged += leUnitAmount_OnValueChanged;
			leItemsInStore = Put(tpInfo, new LabeledCurrencyEdit(), 230, 157, 100, 21);
			leItemsInStore.OnValueChanged += leItemsInStore_OnValueChanged;
			leItemsInPackage = Put(tpInfo, new LabeledCurrencyEdit(), 340, 157, 100, 21);
			leItemsInPackage.OnValueChanged += leItemsInPackage_OnValueChanged;
			leItemsInPackage.TextChanged += TextBoxTextChanged;
			lblAddedOn = Put(tpInfo, new Label(), 10, 186, 120, 14);
			dtAddedOn = Put(tpInfo, new DateTimePicker(), 10, 202, 130, 21);
			dtAddedOn.Format = DateTimePickerFormat.Short;
			dtAddedOn.ValueChanged += dtAddedOn_ValueChanged;
			leWarranty = Put(tpInfo, new LabeledCurrencyEdit(), 150, 202, 90, 21);
			leWarranty.OnValueChanged += leWarranty_OnValueChanged;
			leDeliveryTime = Put(tpInfo, new LabeledCurrencyEdit(), 250, 202, 90, 21);
			leDeliveryTime.OnValueChanged += leDeliveryTime_OnValueChanged;
			leMass = Put(tpInfo, new LabeledCurrencyEdit(), 350, 202, 90, 21);
			leMass.OnValueChanged += leMass_OnValueChanged;
			lePackageMass = Put(tpInfo, new LabeledCurrencyEdit(), 10, 247, 100, 21);
			lePackageMass.OnValueChanged += lePackageMass_OnValueChanged;
			cbOnePackage = Put(tpInfo, new CheckBox(), 10, 280, 220, 20);
			cbOnePackage.CheckedChanged += cbOnePackage_CheckedChanged;
			cbWholePackage = Put(tpInfo, new CheckBox(), 230, 280, 220, 20);
			cbWholePackage.CheckedChanged += cbWholePackage_CheckedChanged;
			cbAllInOnePack = Put(tpInfo, new CheckBox(), 10, 302, 220, 20);
			cbAllInOnePack.CheckedChanged += cbAllInOnePack_CheckedChanged;
			cbSupportPartialPacking = Put(tpInfo, new CheckBox(), 230, 302, 220, 20);
			cbSupportPartialPacking.CheckedChanged += cbSupportPartialPacking_CheckedChanged;
			lbFlags = Put(tpInfo, new CheckedListBox(), 470, 157, 270, 230);
			lbFlags.CheckOnClick = true;
			lbFlags.FormattingEnabled = true;
			lbFlags.Format += lbFlags_Format;
			lbFlags.ItemCheck += lbFlags_ItemCheck;

			// Prices
			ToolStrip tsPrices = Dock(tpPrices, new ToolStrip(), DockStyle.Top, 25);
			btnNakupniCenik = Button(tsPrices, btnNakupniCenik_Click);
			btnKoncovyCenik = Button(tsPrices, btnKoncovyCenik_Click);
			btnDoporucenyKoncovyCenik = Button(tsPrices, btnDoporucenyKoncovyCenik_Click);
			stripSelectPriceList = new ToolStripDropDownButton();
			tsPrices.Items.Add(stripSelectPriceList);
			stripEndPrice = MenuItem(stripSelectPriceList, btnKoncovyCenik_Click);
			stripBuying = MenuItem(stripSelectPriceList, btnNakupniCenik_Click);
			stripRecPrice = MenuItem(stripSelectPriceList, btnDoporucenyKoncovyCenik_Click);
			Panel pnlCurrency = Dock(tpPrices, new Panel(), DockStyle.Top, 30);
			cbCurrencies = Put(pnlCurrency, new ComboBox(), 5, 4, 160, 21);
			cbCurrencies.DropDownStyle = ComboBoxStyle.DropDownList;
			cbCurrencies.SelectedIndexChanged += cbCurrencies_SelectedIndexChanged;
			rbAllPrice = Put(pnlCurrency, new RadioButton(), 180, 4, 160, 21);
			rbAllPrice.CheckedChanged += chbShowPrices_CheckedChanged;
			rbEndPrice = Put(pnlCurrency, new RadioButton(), 350, 4, 200, 21);
			lPrice = Dock(tpPrices, new Label(), DockStyle.Bottom, 22);
			dgPriceLists = Dock(tpPrices, new DataGridView(), DockStyle.Fill, 0);
			dgPriceLists.AllowUserToAddRows = dgPriceLists.AllowUserToDeleteRows = false;
			dgPriceLists.RowHeadersVisible = false;
			dgPriceLists.MultiSelect = false;
			dgPriceLists.Columns.Add(new DataGridViewImageColumn());
			dgPriceLists.Columns.Add(new DataGridViewTextBoxColumn());
			dgPriceLists.Columns.Add(new DataGridViewTextBoxColumn());
			dgPriceLists.Columns.Add(new DataGridViewTextBoxColumn());
			dgPriceLists.Columns[0].Width = 24;
			dgPriceLists.Columns[1].ReadOnly = true;
			dgPriceLists.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			dgPriceLists.Columns[2].Width = dgPriceLists.Columns[3].Width = 140;
			dgPriceLists.CellBeginEdit += dgPriceLists_CellBeginEdit;
			dgPriceLists.CellEndEdit += dgPriceLists_WritePrice;
			dgPriceLists.CellEndEdit += dgPriceLists_CellEndEdit;
			dgPriceLists.CellClick += dgPriceLists_CellClick;
			dgPriceLists.SelectionChanged += dgPriceLists_SelectionChanged;

			// Descriptions and key words
			lblDescription = Put(tpDescription, new Label(), 10, 8, 300, 14);
			tbDescription = Put(tpDescription, new MKHtmlTextBox(), 10, 24, 730, 110);
			tbDescription.Multiline = true;
			tbDescription.Leave += tbDescription_Leave;
			lblEnhancedDescription = Put(tpDescription, new Label(), 10, 140, 300, 14);
			tbEnhancedDescription = Put(tpDescription, new MKHtmlTextBox(), 10, 156, 730, 150);
			tbEnhancedDescription.Multiline = true;
			tbEnhancedDescription.Leave += tbEnhancedDescription_Leave;
			lblKeyWords = Put(tpDescription, new Label(), 10, 312, 300, 14);
			lbKeyWords = Put(tpDescription, new ListBox(), 10, 328, 400, 110);
			lbKeyWords.SelectionMode = SelectionMode.MultiExtended;
			lbKeyWords.SelectedIndexChanged += lbKeyWords_SelectedIndexChanged;
			lbKeyWords.SelectedIndexChanged += lbKeyWords_UpdateKeywordButtons;
			lbKeyWords.KeyUp += lbKeyWords_KeyUp;
			btnAddKeyWord = Put(tpDescription, new Button(), 420, 328, 110, 23);
			btnAddKeyWord.Click += btnAddKeyWord_Click;
			btnUpdateKeyWord = Put(tpDescription, new Button(), 420, 356, 110, 23);
			btnUpdateKeyWord.Click += btnUpdateKeyWord_Click;
			btnDeleteKeyWord = Put(tpDescription, new Button(), 420, 384, 110, 23);
			btnDeleteKeyWord.Click += btnDeleteKeyWord_Click;

			// Related products
			ToolStrip tsRelations = Dock(tpRelations, new ToolStrip(), DockStyle.Top, 25);
			cbRelations = new ToolStripComboBox();
			cbRelations.DropDownStyle = ComboBoxStyle.DropDownList;
			cbRelations.SelectedIndexChanged += delegate { ShowProductRelations(); };
			tsRelations.Items.Add(cbRelations);
			btnAddRelation = Button(tsRelations, btnAddRelation_Click);
			btnDeleteRelation = Button(tsRelations, btnDeleteRelation_Click);
			btnUp = Button(tsRelations, btnUp_Click);
			btnDown = Button(tsRelations, btnDown_Click);
			tsbBindCopyItem = Button(tsRelations, tsbBindCopyItem_Click);
			tsbBindCopyTable = Button(tsRelations, tsbBindCopyTable_Click);
			dgRelations = Dock(tpRelations, new DataGridView(), DockStyle.Fill, 0);
			dgRelations.AllowUserToAddRows = dgRelations.AllowUserToDeleteRows = false;
			dgRelations.ReadOnly = true;
			dgRelations.RowHeadersVisible = false;
			dgRelations.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			dgRelations.ColumnCount = 3;
			dgRelations.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

			// Pictures
			ToolStrip tsPictures = Dock(tpPictures, new ToolStrip(), DockStyle.Top, 25);
			btnAddPicture = new ToolStripDropDownButton();
			btnAddPicture.DropDownOpened += btnAddPicture_DropDownOpened;
			tsPictures.Items.Add(btnAddPicture);
			btnAddBigPicture = MenuItem(btnAddPicture, btnAddBigPicture_Click);
			btnAddThumbnail = MenuItem(btnAddPicture, btnAddThumbnail_Click);
			btnGenerateImage = MenuItem(btnAddPicture, btnGenerateImage_Click);
			btnDeletePicture = new ToolStripDropDownButton();
			tsPictures.Items.Add(btnDeletePicture);
			btnDeleteThumbnail = MenuItem(btnDeletePicture, btnDeleteThumbnail_Click);
			btnDeleteBigPicture = MenuItem(btnDeletePicture, btnDeleteBigPicture_Click);
			imageListBox = Dock(tpPictures, new ImageListBox(), DockStyle.Fill, 0);
			imageListBox.DrawMode = DrawMode.OwnerDrawFixed;
			imageListBox.ItemHeight = 95;
			imageListBox.StrImageNoItem = imageListBox.StrThumbnailNoItem = "-";
			imageListBox.StrSizeFormat = "{0}x{1}, {2} kB";

			// Parameters and selectable parameters
			pnl1ClientArea = Dock(tpProperties, new Panel(), DockStyle.Fill, 0);
			pnl1ClientArea.Resize += pnl1ClientArea_Resize;
			pnlParamsContainer = Dock(pnl1ClientArea, new Panel(), DockStyle.Left, 380);
			ToolStrip tsParams = Dock(pnlParamsContainer, new ToolStrip(), DockStyle.Top, 25);
			btnAddParameter = Button(tsParams, btnAddParameter_Click);
			btnAddFromGroup = Button(tsParams, btnAddFromGroup_Click);
			btnDeleteParameter = Button(tsParams, btnDeleteParameter_Click);
			tsParamUp = new MKMoveToolStrip();
			tsParamDown = new MKMoveToolStrip();
			tsParamDown.Direction = MKMoveToolStrip.EnumDirection.DOWN;
			tsParams.Items.AddRange(new ToolStripItem[] { tsParamUp, tsParamDown });
			btnRefresh = Button(tsParams, btnRefresh_Click);
			pnlParams = Dock(pnlParamsContainer, new Panel(), DockStyle.Left, 140);
			lbParameters = Dock(pnlParams, new ListBox(), DockStyle.Fill, 0);
			lbParameters.DrawMode = DrawMode.OwnerDrawFixed;
			lbParameters.DrawItem += lbParameters_DrawItem;
			lbParameters.SelectedIndexChanged += lbParameters_SelectedIndexChanged;
			tsParamUp.ListBox = tsParamDown.ListBox = lbParameters;
			splParams = Dock(pnlParamsContainer, new Splitter(), DockStyle.Left, 3);
			splParams.SplitterMoved += SplittersMoved;
			lblParameterInfo = Dock(pnlParamsContainer, new Label(), DockStyle.Top, 16);
			pnlParamInfo = Dock(pnlParamsContainer, new Panel(), DockStyle.Top, 120);
			lblParameterName = Put(pnlParamInfo, new Label(), 4, 2, 220, 14);
			leMeasurementUnit = Put(pnlParamInfo, new AVLabeledEdit(), 4, 34, 220, 21);
			leMeasurementUnit.ReadOnly = true;
			leDesc = Put(pnlParamInfo, new AVLabeledEdit(), 4, 74, 220, 40);
			leDesc.Multiline = leDesc.ReadOnly = true;
			pnlPropertyClientArea = Dock(pnlParamsContainer, new Panel(), DockStyle.Fill, 0);
			Panel pnlSelectable = Dock(pnl1ClientArea, new Panel(), DockStyle.Fill, 0);
			ToolStrip tsSelectable = Dock(pnlSelectable, new ToolStrip(), DockStyle.Top, 25);
			btnAddProperty = Button(tsSelectable, btnAddProperty_Click);
			btnAddPropFromGroup = Button(tsSelectable, btnAddPropFromGroup_Click);
			btnDeleteProperty = Button(tsSelectable, btnDeleteProperty_Click);
			pnlSelectableProps = Dock(pnlSelectable, new Panel(), DockStyle.Left, 140);
			lbSelectableParameters = Dock(pnlSelectableProps, new ListBox(), DockStyle.Fill, 0);
			lbSelectableParameters.DrawMode = DrawMode.OwnerDrawFixed;
			lbSelectableParameters.DrawItem += lbParameters_DrawItem;
			lbSelectableParameters.SelectedIndexChanged += lbSelectableParameters_SelectedIndexChanged;
			lblPropertyInfo = Dock(pnlSelectable, new Label(), DockStyle.Top, 16);
			pnlPropertyInfo = Dock(pnlSelectable, new Panel(), DockStyle.Top, 140);
			lblPropertyName = Put(pnlPropertyInfo, new Label(), 4, 2, 220, 14);
			leMeasurementUnit2 = Put(pnlPropertyInfo, new AVLabeledEdit(), 4, 34, 220, 21);
			leMeasurementUnit2.ReadOnly = true;
			leDesc2 = Put(pnlPropertyInfo, new AVLabeledEdit(), 4, 74, 220, 40);
			leDesc2.Multiline = leDesc2.ReadOnly = true;
			chbMustChoose = Put(pnlPropertyInfo, new CheckBox(), 4, 118, 220, 20);
			chbMustChoose.CheckedChanged += chbMustChoose_CheckedChanged;
			pnlPropertyClientAreaPanel = Dock(pnlSelectable, new Panel(), DockStyle.Fill, 0);

			// Discounts
			cbUseActionDiscount = Put(tpDiscounts, new CheckBox(), 10, 8, 300, 20);
			cbUseActionDiscount.CheckedChanged += cbUseActionDiscount_CheckedChanged;
			gbDiscountValue = Put(tpDiscounts, new GroupBox(), 10, 30, 360, 60);
			ceActionDiscount = Put(gbDiscountValue, new CurrencyEdit(), 10, 24, 100, 21);
			ceActionDiscount.OnValueChanged += ceActionDiscount_OnValueChanged;
			ceActionDiscount.TextChanged += ceActionDiscount_TextChanged;
			ceDiscountValue = Put(gbDiscountValue, new CurrencyEdit(), 125, 24, 100, 21);
			ceDiscountValue.OnValueChanged += ceDiscountValue_OnValueChanged;
			ceFinallyValue = Put(gbDiscountValue, new CurrencyEdit(), 240, 24, 100, 21);
			ceFinallyValue.OnValueChanged += ceFinallyValue_OnValueChanged;
			gbActionSeason = Put(tpDiscounts, new GroupBox(), 380, 30, 360, 60);
			dtpActionDiscountValidSince = Put(gbActionSeason, new DateTimePicker(), 10, 24, 160, 21);
			dtpActionDiscountValidSince.Format = DateTimePickerFormat.Short;
			dtpActionDiscountValidSince.ValueChanged += dtpActionDiscountValidSince_ValueChanged;
			dtpActionDiscountValidThru = Put(gbActionSeason, new DateTimePicker(), 185, 24, 160, 21);
			dtpActionDiscountValidThru.Format = DateTimePickerFormat.Short;
			dtpActionDiscountValidThru.ValueChanged += dtpActionDiscountValidThru_ValueChanged;
			lblShowDiscountPrice = Put(tpDiscounts, new Label(), 10, 94, 730, 16);
			chbDiscountsDisabled = Put(tpDiscounts, new CheckBox(), 10, 116, 360, 20);
			chbDiscountsDisabled.CheckedChanged += chbDiscountsDisabled_CheckedChanged;
			cbDiscountToRecommendedPrice = Put(tpDiscounts, new CheckBox(), 10, 144, 250, 20);
			cbDiscountToRecommendedPrice.CheckedChanged += cbDiscountToRecommendedPrice_CheckedChanged;
			ceDiscountToRecommendedPrice = Put(tpDiscounts, new CurrencyEdit(), 270, 144, 100, 21);
			ceDiscountToRecommendedPrice.OnValueChanged += ceDiscountToRecommendedPrice_OnValueChanged;
			pnlDiscountToRecommendedPriceWarning = Put(tpDiscounts, new Panel(), 380, 144, 360, 22);
			pnlDiscountToRecommendedPriceWarning.Paint += pnlDiscountToRecommendedPriceWarning_Paint;
			lblDiscountToRecommendedPriceWarning = Dock(pnlDiscountToRecommendedPriceWarning, new Label(), DockStyle.Fill, 0);
			lblDiscountToRecommendedPriceWarning.BackColor = Color.Transparent;
			cbMarginToBuyingPrice = Put(tpDiscounts, new CheckBox(), 10, 172, 250, 20);
			cbMarginToBuyingPrice.CheckedChanged += cbMarginToBuyingPrice_CheckedChanged;
			ceMarginToBuyingPrice = Put(tpDiscounts, new CurrencyEdit(), 270, 172, 100, 21);
			ceMarginToBuyingPrice.OnValueChanged += ceMarginToBuyingPrice_OnValueChanged;
			pnlMarginToBuyingPriceWarning = Put(tpDiscounts, new Panel(), 380, 172, 360, 22);
			pnlMarginToBuyingPriceWarning.Paint += pnlDiscountToRecommendedPriceWarning_Paint;
			lblMarginToBuyingPriceWarning = Dock(pnlMarginToBuyingPriceWarning, new Label(), DockStyle.Fill, 0);
			lblMarginToBuyingPriceWarning.BackColor = Color.Transparent;
			cbMinimalMarginToBuyingPrice = Put(tpDiscounts, new CheckBox(), 10, 200, 250, 20);
			cbMinimalMarginToBuyingPrice.CheckedChanged += cbMinimalMarginToBuyingPrice_CheckedChanged;
			ceMinimalMarginToBuyingPrice = Put(tpDiscounts, new CurrencyEdit(), 270, 200, 100, 21);
			ceMinimalMarginToBuyingPrice.OnValueChanged += ceMinimalMarginToBuyingPrice_OnValueChanged;
			pnlExtraPay = Put(tpDiscounts, new Panel(), 10, 230, 730, 200);
			ceActionDiscount.CurrencyFormat = ceDiscountToRecommendedPrice.CurrencyFormat = ceMarginToBuyingPrice.CurrencyFormat = ceMinimalMarginToBuyingPrice.CurrencyFormat = "{0} %";

			// Search engines
			avleEnhancedProductName = Put(tabSEO, new AVLabeledEdit(), 10, 22, 500, 21);
			avleEnhancedProductName.Leave += avleShortProductName_Leave;
			avleEnhancedProductName.TextChanged += TextBoxTextChanged;
			chbFriendlyNameEnabled = Put(tabSEO, new CheckBox(), 10, 52, 500, 20);
			chbFriendlyNameEnabled.CheckedChanged += chbFriendlyNameEnabled_CheckedChanged;
			tbFriendlyName = Put(tabSEO, new TextBox(), 10, 74, 500, 21);
			tbFriendlyName.Leave += tbFriendlyName_Leave;
			tbFriendlyName.TextChanged += TextBoxTextChanged;
			chbTitleEnabled = Put(tabSEO, new CheckBox(), 10, 102, 500, 20);
			chbTitleEnabled.CheckedChanged += chbTitleEnabled_CheckedChanged;
			tbTitle = Put(tabSEO, new TextBox(), 10, 124, 500, 21);
			tbTitle.Leave += tbTitle_Leave;
			tbTitle.TextChanged += tbTitle_TextChanged;
			lblPageDescription = Put(tabSEO, new Label(), 10, 152, 500, 14);
			tbPageDescription = Put(tabSEO, new TextBox(), 10, 168, 500, 80);
			tbPageDescription.Multiline = true;
			tbPageDescription.Leave += tbPageDescription_Leave;
			tbPageDescription.TextChanged += TextBoxTextChanged;
			tbOwnFields.Leave += tbOwnFields_Leave;

			// Components
			ToolStrip tsAssemblies = Dock(tpComponents, new ToolStrip(), DockStyle.Top, 25);
			btnAddAssembly = Button(tsAssemblies, btnAddAssembly_Click);
			btnDeleteAssembly = Button(tsAssemblies, btnDeleteAssembly_Click);
			btnAssUp = Button(tsAssemblies, btnAssUp_Click);
			btnAssDown = Button(tsAssemblies, btnAssDown_Click);
			pnlAss = Dock(tpComponents, new Panel(), DockStyle.Left, 200);
			lbAssemblies = Dock(pnlAss, new ListBox(), DockStyle.Fill, 0);
			lbAssemblies.DrawMode = DrawMode.OwnerDrawFixed;
			lbAssemblies.DrawItem += lbAssemblies_DrawItem;
			lbAssemblies.SelectedIndexChanged += lbAssemblies_SelectedIndexChanged;
			splAss = Dock(tpComponents, new Splitter(), DockStyle.Left, 3);
			splAss.SplitterMoved += SplittersMoved;
			pnlAssArea = Dock(tpComponents, new Panel(), DockStyle.Fill, 0);
			lblAssemblyInfo = Dock(pnlAssArea, new Label(), DockStyle.Top, 16);
			lblAssemblyName = Dock(pnlAssArea, new Label(), DockStyle.Top, 18);
			lblAssemblyName.Font = new Font(Font, FontStyle.Bold);
			pnlAssProps = Dock(pnlAssArea, new Panel(), DockStyle.Top, 80);
			chbRequired = Put(pnlAssProps, new CheckBox(), 4, 4, 250, 20);
			chbRequired.CheckedChanged += chbRequired_CheckedChanged;
			cbCanChooseMoreParts = Put(pnlAssProps, new CheckBox(), 4, 26, 250, 20);
			cbCanChooseMoreParts.CheckedChanged += cbCanChooseMoreParts_CheckedChanged;
			cbCanChooseDifferentAmountThanDefault = Put(pnlAssProps, new CheckBox(), 4, 48, 250, 20);
			cbCanChooseDifferentAmountThanDefault.CheckedChanged += cbCanChooseDifferentAmountThanDefault_CheckedChanged;
			lblChoosingType = Put(pnlAssProps, new Label(), 270, 4, 150, 14);
			cbChoosingType = Put(pnlAssProps, new ComboBox(), 270, 20, 150, 21);
			cbChoosingType.DropDownStyle = ComboBoxStyle.DropDownList;
			cbChoosingType.SelectedIndexChanged += cbChoosingType_SelectedIndexChanged;
			leDefaultAmount = Put(pnlAssProps, new LabeledCurrencyEdit(), 430, 20, 90, 21);
			leDefaultAmount.OnValueChanged += leDefaultAmount_OnValueChanged;
			lbProducts = Dock(pnlAssArea, new AVCheckedListBox(), DockStyle.Left, 260);
			lbProducts.ItemCheck += lbProducts_ItemCheck;
			lbProducts.SelectedIndexChanged += lbProducts_SelectedIndexChanged;
			lbProducts.CustomDrawItem += lbProducts_CustomDrawItem;
			Panel pnlComponent = Dock(pnlAssArea, new Panel(), DockStyle.Fill, 0);
			leAmount = Put(pnlComponent, new LabeledCurrencyEdit(), 8, 22, 100, 21);
			leAmount.OnValueChanged += leAmount_OnValueChanged;
			leDefaultAmount.CurrencyFormat = leAmount.CurrencyFormat = "{0}";
			cbUseGivenPrice = Put(pnlComponent, new CheckBox(), 8, 50, 200, 20);
			cbUseGivenPrice.CheckedChanged += cbUseGivenPrice_CheckedChanged;
			lePrice = Put(pnlComponent, new LabeledCurrencyEdit(), 8, 92, 100, 21);
			lePrice.OnValueChanged += cbUseGivenPrice_CheckedChanged;
			lePriceVAT = Put(pnlComponent, new LabeledCurrencyEdit(), 118, 92, 100, 21);
			lePriceVAT.OnValueChanged += cbUseGivenPrice_CheckedChanged;
			lblPriceRounding = Put(pnlComponent, new Label(), 8, 120, 200, 14);
			cbPriceRounding = Put(pnlComponent, new ComboBox(), 8, 136, 200, 21);
			cbPriceRounding.DropDownStyle = ComboBoxStyle.DropDownList;
			cbPriceRounding.SelectedIndexChanged += cbPriceRounding_SelectedIndexChanged;
			lblDiscountApplyWay = Put(pnlComponent, new Label(), 8, 162, 200, 14);
			cbDiscountApplyWay = Put(pnlComponent, new ComboBox(), 8, 178, 200, 21);
			cbDiscountApplyWay.DropDownStyle = ComboBoxStyle.DropDownList;
			cbDiscountApplyWay.SelectedIndexChanged += cbDiscountApplyWay_SelectedIndexChanged;
			cbIncludeInWeightCalculator = Put(pnlComponent, new CheckBox(), 8, 206, 200, 20);
			cbIncludeInWeightCalculator.CheckedChanged += cbIncludeInWeightCalculator_CheckedChanged;
			btnSetDefaultAssProduct = Put(pnlComponent, new Button(), 8, 232, 200, 23);
			btnSetDefaultAssProduct.Click += btnSetDefaultAssProduct_Click;

			Controls.Add(tcMain);
			Name = "ProductsCodebookEdit";
			Size = new Size(780, 560);
			MouseHover += ProductsCodebookEdit_MouseHover;
			ResumeLayout(false);
		}

		#endregion

		public DesignerInfrastructure Infrastructure
		{
			get { return infrastructure; }
			set
			{
				infrastructure = value;
				invoker = value.InterModuleMethodInvoker;
				categoryTreeView.Infrastructure = value;
				ownfields.Infrastructure = value;
				UpdateGUI();
			}
		}

		/// <summary>
		/// Texts of the controls (once the form has its infrastructure); on the first call the lists
		/// the form offers and the file store, on the discounts tab the surcharge grid.
		/// </summary>
		private void UpdateGUI()
		{
			if (infrastructure == null)
				return;
			Func<int, string> text = infrastructure.LanguageManager.GetString;
			if (sqlFileSystem == null)
			{
				sqlFileSystem = new SQLFileSystem(infrastructure);
				categoryTreeView.CheckBoxes = true;
				Form form = FindForm();
				if (form != null)
					form.Size = new Size(820, 660);
				LoadMeasurementUnits();
				ShowCurrencies();
				disableEvents = true;
				rbAllPrice.Checked = infrastructure.SQLConfig.ValueExists(InstanceInfo.GetSQLConfigModuleSectionName(), "READALLPRICE")
					? infrastructure.SQLConfig.ReadBoolean(InstanceInfo.GetSQLConfigModuleSectionName(), "READALLPRICE") : true;
				rbEndPrice.Checked = !rbAllPrice.Checked;
				disableEvents = false;
				cbType.Items.AddRange(new object[] { text(GenericCodes.ProductDetailProductTypeStoreItem), text(GenericCodes.ProductDetailProductTypeService), text(StringId.TypeCombination), text(StringId.TypeUniversal) });
				cbKind.Items.AddRange(new object[] { text(GenericCodes.ProductDetailProductKindNew), text(GenericCodes.ProductDetailProductKindUsed), text(GenericCodes.ProductDetailProductKindReconditioned) });
				cbChoosingType.Items.AddRange(new object[] { text(StringId.ChoosingList), text(StringId.ChoosingOptions) });
				cbPriceRounding.Items.AddRange(new object[] { text(StringId.RoundingNone), text(StringId.RoundingMathematical), text(StringId.RoundingUp), text(StringId.RoundingDown) });
				cbDiscountApplyWay.Items.AddRange(new object[] { text(StringId.DiscountApplyProduct), text(StringId.DiscountApplyComponent) });
				cbRelations.Items.AddRange(new object[] { text(StringId.RecommendedProducts), text(StringId.SpeciallyRecommendedProducts), text(StringId.AlternativeProducts) });
				cbRelations.Tag = new List<ProductsRelationsType> { ProductsRelationsType.RecommendedProducts, ProductsRelationsType.SpeciallyRecommendedProducts, ProductsRelationsType.AlternativeProducts };
				cbRelations.SelectedIndex = 0;
				foreach (ProductFlag flag in Enum.GetValues(typeof(ProductFlag)))
					lbFlags.Items.Add(flag);
				// After the form's own handlers of the language bar (the language chosen, added, deleted or
				// given the default language's texts).
				EventHandler showTexts = delegate { ShowLangTexts(); };
				tbLangAttrs.OnLanguageChanged += showTexts;
				tbLangAttrs.OnAddLanguageClicked += showTexts;
				tbLangAttrs.OnDeleteLanguageClicked += showTexts;
				tbLangAttrs.OnCopyDefaultLangAttrs += showTexts;
			}
			if (prodExtraPay == null && tcMain.SelectedTab == tpDiscounts)
			{
				prodExtraPay = new ProductExtraPay(infrastructure);
				// The rows made again, the surcharge column's cells showing and taking a discount by the items'
				// DisplayMember and ValueMember.
				((DataGridView)prodExtraPay.Controls[0]).Columns[2].CellTemplate = new MemberComboBoxCell();
				prodExtraPay.UpdateGui();
				prodExtraPay.Dock = DockStyle.Fill;
				prodExtraPay.OnDataChanged += prodExtraPay_OnDataChanged;
				pnlExtraPay.Controls.Add(prodExtraPay);
			}
			TabPage[] pages = { tpInfo, tpCategories, tpPrices, tpDescription, tpRelations, tpPictures, tpProperties, tpDiscounts, tabSEO, tbOwnFields, tpOtherRefers, tpComponents };
			for (int i = 0; i < pages.Length; i++)
				pages[i].Text = text(StringId.TabInfo + i);
			leProductName.LabelText = text(StringId.ProductName);
			leCatalogueNumber.LabelText = text(StringId.CatalogueNumber);
			avleEAN.LabelText = "EAN";
			avleISBN.LabelText = text(StringId.ProductNumber);
			leManufacturer.LabelText = text(692);
			leSupplier.LabelText = text(693);
			lblUnit.Text = text(694);
			lblType.Text = text(695);
			lblKind.Text = text(696);
			leWarranty.LabelText = text(697);
			lblAddedOn.Text = text(698);
			leDeliveryTime.LabelText = text(699);
			leVATRate.LabelText = text(700);
			leItemsInStore.LabelText = text(701);
			lePriceAmount.LabelText = text(StringId.PriceAmount);
			leUnitAmount.LabelText = text(StringId.UnitAmount);
			leItemsInPackage.LabelText = text(StringId.ItemsInPackage);
			leMass.LabelText = text(StringId.Mass);
			lePackageMass.LabelText = text(StringId.PackageMass);
			cbOnePackage.Text = text(StringId.OnePackage);
			cbWholePackage.Text = text(StringId.WholePackage);
			cbAllInOnePack.Text = text(StringId.AllInOnePack);
			cbSupportPartialPacking.Text = text(StringId.SupportPartialPacking);
			btnNakupniCenik.Text = stripBuying.Text = text(GenericCodes.ProductEditPriceListBuyingFunction);
			btnKoncovyCenik.Text = stripEndPrice.Text = text(GenericCodes.ProductEditPriceListEndCustomerFunction);
			btnDoporucenyKoncovyCenik.Text = stripRecPrice.Text = text(GenericCodes.ProductEditPriceListRecommendedFunction);
			stripSelectPriceList.Text = text(StringId.SelectPriceList);
			rbAllPrice.Text = text(StringId.AllPrices);
			rbEndPrice.Text = text(StringId.EndPricesOnly);
			lblDescription.Text = text(707);
			lblEnhancedDescription.Text = text(708);
			lblKeyWords.Text = text(710);
			btnAddKeyWord.Text = text(StringId.Add);
			btnUpdateKeyWord.Text = text(StringId.Edit);
			btnDeleteKeyWord.Text = btnDeleteRelation.Text = btnDeleteParameter.Text = btnDeleteProperty.Text = btnDeleteAssembly.Text = btnDeletePicture.Text = text(StringId.Delete);
			btnAddRelation.Text = btnAddParameter.Text = btnAddProperty.Text = btnAddAssembly.Text = btnAddPicture.Text = text(StringId.Add);
			btnAddFromGroup.Text = btnAddPropFromGroup.Text = text(StringId.AddFromGroup);
			btnUp.Text = btnAssUp.Text = tsParamUp.UpText = text(StringId.Up);
			btnDown.Text = btnAssDown.Text = tsParamDown.DownText = text(StringId.Down);
			tsbBindCopyItem.Text = text(StringId.BindSelected);
			tsbBindCopyTable.Text = text(StringId.BindAll);
			btnRefresh.Text = text(StringId.Refresh);
			btnAddBigPicture.Text = btnDeleteBigPicture.Text = text(StringId.Picture);
			btnAddThumbnail.Text = btnDeleteThumbnail.Text = text(StringId.Thumbnail);
			btnGenerateImage.Text = text(StringId.GenerateThumbnail);
			lblParameterInfo.Text = lblPropertyInfo.Text = lblAssemblyInfo.Text = text(StringId.Information);
			leMeasurementUnit.LabelText = leMeasurementUnit2.LabelText = text(694);
			leDesc.LabelText = leDesc2.LabelText = text(707);
			chbMustChoose.Text = text(StringId.MustChoose);
			cbUseActionDiscount.Text = text(StringId.ActionDiscount);
			gbDiscountValue.Text = text(StringId.DiscountValue);
			gbActionSeason.Text = text(StringId.ActionSeason);
			chbDiscountsDisabled.Text = text(StringId.DiscountsDisabled);
			cbDiscountToRecommendedPrice.Text = text(StringId.DiscountToRecommendedPrice);
			cbMarginToBuyingPrice.Text = text(StringId.MarginToBuyingPrice);
			cbMinimalMarginToBuyingPrice.Text = text(StringId.MinimalMarginToBuyingPrice);
			lblDiscountToRecommendedPriceWarning.Text = lblMarginToBuyingPriceWarning.Text = text(StringId.NotAvailableForPriceLists);
			avleEnhancedProductName.LabelText = text(StringId.EnhancedName);
			chbFriendlyNameEnabled.Text = text(StringId.FriendlyName);
			chbTitleEnabled.Text = text(StringId.Title);
			lblPageDescription.Text = text(StringId.PageDescription);
			chbRequired.Text = text(StringId.Optional);
			cbCanChooseMoreParts.Text = text(StringId.CanChooseMoreParts);
			cbCanChooseDifferentAmountThanDefault.Text = text(StringId.CanChooseDifferentAmount);
			lblChoosingType.Text = text(StringId.ChoosingType);
			leDefaultAmount.LabelText = text(StringId.DefaultAmount);
			leAmount.LabelText = text(StringId.Amount);
			cbUseGivenPrice.Text = text(StringId.UseGivenPrice);
			lePrice.LabelText = text(StringId.PriceWithoutVAT);
			lePriceVAT.LabelText = text(StringId.PriceWithVAT);
			lblPriceRounding.Text = text(StringId.PriceRounding);
			lblDiscountApplyWay.Text = text(StringId.DiscountApplyWay);
			cbIncludeInWeightCalculator.Text = text(StringId.IncludeInWeight);
			btnSetDefaultAssProduct.Text = text(StringId.SetAsDefault);
			dgPriceLists.Columns[1].HeaderText = text(StringId.PriceList);
			dgPriceLists.Columns[2].HeaderText = text(StringId.PriceWithoutVAT);
			dgPriceLists.Columns[3].HeaderText = text(StringId.PriceWithVAT);
			dgRelations.Columns[0].HeaderText = text(StringId.CatalogueNumber);
			dgRelations.Columns[1].HeaderText = text(StringId.ProductName);
			dgRelations.Columns[2].HeaderText = text(StringId.PriceWithVAT);
		}

		/// <summary>
		/// The texts tab's boxes take the chosen language's texts while another tab is shown (adding a
		/// language copies the boxes into the chosen language's texts).
		/// </summary>
		private void ShowLangTexts()
		{
			ProductBaseLangAttrs texts = ActualItemObject == null || tcMain.SelectedTab == tpDescription ? null
				: (ProductBaseLangAttrs)tbLangAttrs.GetLanguageAttribute(ActualItemObject.ProductBase.ProductBaseLangAttrs, tbLangAttrs.GetSelectedLanguageID());
			if (texts == null)
				return;
			tbDescription.HtmlText = texts.Description;
			tbEnhancedDescription.HtmlText = texts.EnhancedDescription;
			lbKeyWords.Items.Clear();
			lbKeyWords.Items.AddRange(texts.Keywords.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
		}

		#region Prices

		/// <summary>
		/// The product's price of the grid row's price list in the selected currency, or null.
		/// </summary>
		private Price GetPrice(int gridRowIndex)
		{
			return GetPrice(gridRowIndex, (cbCurrencies.Tag as List<int>)[cbCurrencies.SelectedIndex]);
		}

		private Price GetPrice(int gridRowIndex, int idCurrency)
		{
			return ActualItemObject.Prices.FindPrice(idCurrency, (dgPriceLists.Tag as List<int>)[gridRowIndex]);
		}

		/// <summary>
		/// Writes the edited price (the text's digits and decimal separator) without or with VAT; an
		/// empty text clears it. The other value of the price is then unset: it follows from the VAT.
		/// </summary>
		private void dgPriceLists_WritePrice(object sender, DataGridViewCellEventArgs e)
		{
			try
			{
				if (e.ColumnIndex < 2 || e.RowIndex < 0)
					return;
				string text = RemoveAlphabetFromString(Convert.ToString(dgPriceLists[e.ColumnIndex, e.RowIndex].Value));
				double value = int.MinValue;
				if (text.Length > 0 && !double.TryParse(text, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentUICulture, out value))
					return;
				Price price = CreateOrGetPrice(e.RowIndex);
				if (e.ColumnIndex == 2 ? price.Value == value : price.ValueWithVat == value)
					return;
				price.Value = e.ColumnIndex == 2 ? value : int.MinValue;
				price.ValueWithVat = e.ColumnIndex == 3 ? value : int.MinValue;
				DataChanged();
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
		}

		private void cbCurrencies_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (actualItem != null && tcMain.SelectedTab == tpPrices)
				ShowPrices();
		}

		#endregion

		#region Related products

		/// <summary>
		/// The related products of the kind chosen in cbRelations, in their order; dgRelations.Tag is
		/// the product's collection of related products, whose Tag maps the rows to its indexes.
		/// </summary>
		private void ShowProductRelations()
		{
			if (ActualItemObject == null || cbRelations.SelectedIndex < 0)
				return;
			int type = (int)TranslateToEnum((cbRelations.Tag as List<ProductsRelationsType>)[cbRelations.SelectedIndex]);
			CoupledProductCollection relations = ActualItemObject.CoupledProducts;
			List<int> indexes = new List<int>();
			for (int i = 0; i < relations.Count; i++)
				if (relations[i].RelationType == type)
					indexes.Add(i);
			indexes.Sort(delegate(int x, int y) { return relations[x].Ordering.CompareTo(relations[y].Ordering); });
			relations.Tag = indexes;
			dgRelations.Tag = relations;
			dgRelations.Rows.Clear();
			foreach (int index in indexes)
			{
				Product related = relations[index].BandedProduct;
				dgRelations.Rows.Add(related.CatalogueNumber, related.Name,
					related.EndPriceValueWithVat == int.MinValue ? string.Empty : infrastructure.BusinessCore.PriceModule.ActiveCurrency.FormatPrice(related.EndPriceValueWithVat));
			}
		}

		private EnumRelationType TranslateToEnum(ProductsRelationsType relationType)
		{
			return (EnumRelationType)relationType;
		}

		/// <summary>
		/// Relates the products chosen from the shop's products (not the product itself nor those
		/// related already).
		/// </summary>
		private void btnAddRelation_Click(object sender, EventArgs e)
		{
			try
			{
				ProductsCodebook products = new ProductsCodebook();
				products.SourceLevel = infrastructure.BusinessCore.GetLevelRoot();
				List<BaseBusinessObject> selected = CodebookHelper.ShowCodebookForSelection(true, products, infrastructure, invoker);
				EnumRelationType type = TranslateToEnum((cbRelations.Tag as List<ProductsRelationsType>)[cbRelations.SelectedIndex]);
				foreach (Product product in selected)
				{
					bool related = product.PrimaryKey == actualItem.PrimaryKey;
					for (int i = 0; i < ActualItemObject.CoupledProducts.Count; i++)
						related |= ActualItemObject.CoupledProducts[i].RelationType == (int)type && ActualItemObject.CoupledProducts[i].BandedProduct.PrimaryKey == product.PrimaryKey;
					if (!related)
						ActualItemObject.AddNewCoupledProduct(product, type);
				}
				if (selected.Count > 0)
					DataChanged();
				ShowProductRelations();
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
		}

		private void btnDeleteRelation_Click(object sender, EventArgs e)
		{
			try
			{
				if (dgRelations.SelectedRows.Count == 0)
					return;
				List<int> indexes = (List<int>)ActualItemObject.CoupledProducts.Tag;
				ActualItemObject.CoupledProducts.Remove(indexes[dgRelations.SelectedRows[0].Index]);
				DataChanged();
				ShowProductRelations();
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
		}

		#endregion

		#region Pictures

		private void btnAddBigPicture_Click(object sender, EventArgs e)
		{
			AddPictureFromDialog(false);
		}

		private void btnAddThumbnail_Click(object sender, EventArgs e)
		{
			AddPictureFromDialog(true);
		}

		private void AddPictureFromDialog(bool thumbnail)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = "*.jpg;*.jpeg;*.png;*.gif;*.bmp|*.jpg;*.jpeg;*.png;*.gif;*.bmp";
				if (dialog.ShowDialog(this) == DialogResult.OK)
					AddPictureFile(dialog.FileName, thumbnail);
			}
		}

		/// <summary>
		/// Puts the picture file into the file store as the product's picture or thumbnail (the one it
		/// had is deleted); the store keeps a preview of it.
		/// </summary>
		private void AddPictureFile(string fileName, bool thumbnail)
		{
			try
			{
				SQLFile file = sqlFileSystem.CreateFile(SQLLevels.Product, ActualItemObject.IDProduct);
				using (MemoryStream preview = new MemoryStream())
				{
					int width, height, size;
					if (!ImageProcessor.CreateThumbnailFromFile(fileName, preview, infrastructure, out width, out height, out size))
					{
						sqlFileSystem.DeleteFile(file.ID.ToString());
						return;
					}
					file.AssignThumbnailFromStream(preview);
					file.AssignDataFromFile(fileName);
					file.DataWidth = width;
					file.DataHeight = height;
				}
				file.OriginalFileName = Path.GetFileNameWithoutExtension(fileName);
				file.OriginalExtension = Path.GetExtension(fileName);
				file.OriginalPath = Path.GetDirectoryName(fileName);
				sqlFileSystem.SetFileDescription(file, SQLFile.GetFileDescription(file.OriginalExtension));
				string old = thumbnail ? ActualItemObject.IDThumbnail : ActualItemObject.IDPicture;
				if (!string.IsNullOrEmpty(old))
					sqlFileSystem.DeleteFile(old);
				if (thumbnail)
				{
					ActualItemObject.Thumbnail = Path.GetFileName(fileName);
					ActualItemObject.IDThumbnail = file.ID.ToString();
				}
				else
				{
					ActualItemObject.Picture = Path.GetFileName(fileName);
					ActualItemObject.IDPicture = file.ID.ToString();
				}
				DataChanged();
				ShowImagesInListBox();
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
		}

		private void btnDeleteThumbnail_Click(object sender, EventArgs e)
		{
			DeletePicture(true);
		}

		private void btnDeleteBigPicture_Click(object sender, EventArgs e)
		{
			DeletePicture(false);
		}

		private void DeletePicture(bool thumbnail)
		{
			try
			{
				string id = thumbnail ? ActualItemObject.IDThumbnail : ActualItemObject.IDPicture;
				if (!string.IsNullOrEmpty(id))
					sqlFileSystem.DeleteFile(id);
				if (thumbnail)
					ActualItemObject.Thumbnail = ActualItemObject.IDThumbnail = string.Empty;
				else
					ActualItemObject.Picture = ActualItemObject.IDPicture = string.Empty;
				DataChanged();
				ShowImagesInListBox();
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
		}

		#endregion

		/// <summary>
		/// A drop-down cell that shows the DisplayMember of the item whose ValueMember is its value and takes
		/// the ValueMember of the item picked (Mono's cell shows the value itself, the discount's ID, and parses
		/// the picked item's text with the converter of the value held, which refuses it).
		/// </summary>
		private class MemberComboBoxCell : DataGridViewComboBoxCell
		{
			private object Find(string member, object value)
			{
				foreach (object item in Items)
					if (Equals(Convert.ToString(Member(item, member)), Convert.ToString(value)))
						return item;
				return null;
			}

			private static object Member(object item, string member)
			{
				return TypeDescriptor.GetProperties(item)[member].GetValue(item);
			}

			protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
			{
				object item = value == null ? null : Find(ValueMember, value);
				return base.GetFormattedValue(item == null ? value : Member(item, DisplayMember), rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
			}

			public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
			{
				object item = Find(DisplayMember, formattedValue);
				return item == null ? null : Member(item, ValueMember);
			}

			public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
			{
				base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
				ComboBox editor = (ComboBox)DataGridView.EditingControl;
				editor.DisplayMember = DisplayMember;
				editor.SelectedItem = Find(DisplayMember, initialFormattedValue);
			}
		}
	}
}
