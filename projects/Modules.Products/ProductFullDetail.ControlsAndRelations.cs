using System.Collections.Generic;
using System.Windows.Forms;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.Designer.SQLFS;

namespace Quaretix.ValleTra.Designer.Modules
{
    /// <summary>
    /// The controls and state of the product detail, and its related products.
    /// </summary>
    public partial class ProductFullDetail : UserControl
    {
        /// <summary>
        /// SQLConfig key of an area's collapsed state: {0} computer, {1} user, {2} area.
        /// </summary>
        private const string CONFIG_DETAIL_AREA_COMPUTER_USER_PROPERTY = "DetailArea_{0}_{1}_{2}";

        private DesignerInfrastructure infrastructure;
        private Product product;
        private Product oldProduct;
        private SQLFileSystem sqlFileSystem;

        private ImageList ilImages;
        private ToolTip toolTip;
        private PictureBox picEditPictures, picEditLongDescription, picEditDescription, picEditRelations, picEditPrices, picEditPost, picEditProperties, picEditKeyWords, picEditFlags, picEditCategories, picEditCommonProperties, pbImage;
        private AVGradientPanel avGradientPanel2, gpPictures, gpEnhancedDescription, gpDescription, gpProductsConstraints, gpPrices, gpPostage, gpProperties, gpKeywords, gpFlags, gpCategories, gpParameters;
        private Panel pnlClientArea, pnlPicture, pnlDescriptions, pnlEnhancedDescription, pnlDescription, pnlPrices, panel4, pnlPricesContainer, pnlProperties, panel2, pnlPropertiesContainer, pnlFirstLine, pnlKeywords, pnlParamsContainer;
        private ImageListBox imageListBox;
        private TextBox tbEnhancedDescription, tbDescription, tbKeywords, tbFlags, tbCatalogueNumber, tbProductName;
        private DataGridView dgRelations, dgPriceLists, dgvProperties;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1, dataGridViewTextBoxColumn2, dataGridViewTextBoxColumn3, Column1, Column2, Column3, colProperty, colPropValue;
        private DataGridViewImageColumn dataGridViewImageColumn1, Column4;
        private ToolStrip tsRelations, tsPriceLists;
        private ToolStripLabel lblRelations, lblCurrency;
        private ToolStripComboBox cbRelations, cbCurrencies;
        private AVLabeledEdit leSupportPartialPacking, leAllInOnePack, leWholePackage, leOnePackage, leItemsInPackage, lePackageMass, leMass, lePriceAmount, leUnitAmount, leItemsInStore, leVATRate, leDeliveryTime, leAddedOn, leWarranty, leKind, leType, leMernaJednotka, leSupplier, leManufacturer, leChanedOn;
        private Label label2, label1, lblHSpace;
        private ListBox lbCategories;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lists the product's related products of the kind chosen in cbRelations: catalogue number,
        /// name and end price with VAT.
        /// </summary>
        private void ShowProductRelations()
        {
            // With no product, the grid keeps whatever rows it already had.
            if (product == null)
                return;
            // cbRelations.Tag must hold the relation types in the same order as the combo's items,
            // and an item must be selected.
            ProductsRelationsType type = ((List<ProductsRelationsType>)cbRelations.Tag)[cbRelations.SelectedIndex];
            // The grid is cleared first so that rows of the kind shown before don't stay.
            dgRelations.Rows.Clear();
            for (int i = 0; i < product.CoupledProducts.Count; i++)
            {
                // The enum's numeric value has to match the stored RelationType.
                if (product.CoupledProducts[i].RelationType != (int)type)
                    continue;
                Product related = product.CoupledProducts[i].BandedProduct;
                // int.MinValue marks a missing end price and gives an empty cell. The grid needs
                // four columns in this order: catalogue number, name, price, then image 2 of
                // ilImages.
                dgRelations.Rows.Add(related.CatalogueNumber, related.Name,
                    related.EndPriceValueWithVat == int.MinValue ? string.Empty : infrastructure.BusinessCore.PriceModule.ActiveCurrency.FormatPrice(related.EndPriceValueWithVat), ilImages.Images[2]);
            }
        }
    }
}
