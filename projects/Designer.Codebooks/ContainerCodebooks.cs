using System;
using System.Windows.Forms;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.Codebooks.Properties;
using Quaretix.ValleTra.Designer.GUI.Components;

namespace Quaretix.ValleTra.Designer.Codebooks
{
    /// <summary>
    /// A codebook of the codebook container that part 005 does not hold, in the pattern of
    /// SuppliersCodebook: the grid's columns come from its grid definition, the rows from the business
    /// core, the icon is drawn in the first column, and rows are edited by "{codebook}Edit". Its texts
    /// are the header id, the caption (id + 1) and the delete question (id + 2).
    /// </summary>
    public abstract class ContainerCodebook : BaseCodebook
    {
        private int headerTextID;

        protected ContainerCodebook(int headerTextID)
        {
            this.headerTextID = headerTextID;
        }

        /// <summary>
        /// The codebook's rows.
        /// </summary>
        protected abstract BasicCollection GetRows();

        public override string ModalWindowCaption
        {
            get { return Infrastructure != null ? Infrastructure.LanguageManager.GetString(headerTextID + 1) : string.Empty; }
        }

        public override void PrepareGUI()
        {
            HeaderText = Infrastructure.LanguageManager.GetString(headerTextID);
            ImageList.Images.Add(Resources.kostka);
        }

        public override void PrepareData()
        {
            BasicCollection rows = GetRows();
            // The filters' name fields compare the texts of the active language, those the grid shows.
            rows.DynamicSql.ForCurrentLang = true;
            DataCollection = new SortedCollection(rows);
        }

        public override void DeleteItem()
        {
            DeleteItem(Infrastructure.LanguageManager.GetString(headerTextID + 2));
        }

        protected override void PaintCellBitmap(object sender, PaintCellBitmapEventArgs e)
        {
            base.PaintCellBitmap(sender, e);
            if (e.GridViewCellPaintingEventArgs.ColumnIndex == 0)
                e.ImageIndex = 0;
        }

        protected override void CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            try
            {
                base.CellValueNeeded(sender, e);
                if (e.ColumnIndex == 0)
                    e.Value = "       " + e.Value;
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, Infrastructure);
            }
        }
    }

    /// <summary>
    /// Languages of the shop.
    /// </summary>
    public class LanguagesCodebook : ContainerCodebook
    {
        public LanguagesCodebook() : base(291) { }

        protected override BasicCollection GetRows() { return Infrastructure.BusinessCore.GetLanguages(); }
    }

    /// <summary>
    /// Countries of the shop's addresses.
    /// </summary>
    public class CountriesCodebook : ContainerCodebook
    {
        public CountriesCodebook() : base(275) { }

        protected override BasicCollection GetRows() { return Infrastructure.BusinessCore.GetCountries(); }
    }

    /// <summary>
    /// Currencies with their symbols and rates to the root currency.
    /// </summary>
    public class CurrenciesCodebook : ContainerCodebook
    {
        public CurrenciesCodebook() : base(300) { }

        protected override BasicCollection GetRows() { return Infrastructure.BusinessCore.GetCurrencies(); }
    }

    /// <summary>
    /// Price lists and the suppliers they belong to.
    /// </summary>
    public class PriceListsCodebook : ContainerCodebook
    {
        public PriceListsCodebook() : base(893) { }

        protected override BasicCollection GetRows() { return Infrastructure.BusinessCore.GetPriceLists(); }
    }

    /// <summary>
    /// VAT rates.
    /// </summary>
    public class VATRatesCodebook : ContainerCodebook
    {
        public VATRatesCodebook() : base(390) { }

        protected override BasicCollection GetRows() { return Infrastructure.BusinessCore.GetVATRates(); }
    }

    /// <summary>
    /// Groups of customer accounts with their discounts.
    /// </summary>
    public class AccountGroupsCodebook : ContainerCodebook
    {
        public AccountGroupsCodebook() : base(410) { }

        protected override BasicCollection GetRows() { return Infrastructure.BusinessCore.GetAccountGroups(); }
    }

    /// <summary>
    /// Delivery methods with their prices.
    /// </summary>
    public class DeliveryMethodsCodebook : ContainerCodebook
    {
        public DeliveryMethodsCodebook() : base(590) { }

        protected override BasicCollection GetRows() { return Infrastructure.BusinessCore.GetDeliveryMethods(); }
    }

    /// <summary>
    /// Groups of the components of product assemblies.
    /// </summary>
    public class ComponentGroupsCodebook : ContainerCodebook
    {
        public ComponentGroupsCodebook() : base(877) { }

        protected override BasicCollection GetRows() { return Infrastructure.BusinessCore.GetComponentGroups(); }
    }
}
