using System;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Codebooks.Properties;
using Quaretix.ValleTra.Designer.GUI.Components;

namespace Quaretix.ValleTra.Designer.Codebooks
{
    // The codebooks of the codebook container that part 005 does not hold, in the pattern of
    // SuppliersCodebook: the grid's columns come from its grid definition, the rows from the business
    // core, the icon is drawn in the first column, and rows are edited by "{codebook}Edit".

    /// <summary>
    /// Languages of the shop.
    /// </summary>
    public class LanguagesCodebook : BaseCodebook
    {
        public override string ModalWindowCaption
        {
            get { return Infrastructure != null ? Infrastructure.LanguageManager.GetString(292) : string.Empty; }
        }

        public override void PrepareGUI()
        {
            HeaderText = Infrastructure.LanguageManager.GetString(291);
            ImageList.Images.Add(Resources.kostka);
        }

        public override void PrepareData()
        {
            DataCollection = new SortedCollection(Infrastructure.BusinessCore.GetLanguages());
        }

        public override void DeleteItem()
        {
            DeleteItem(Infrastructure.LanguageManager.GetString(293));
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
    /// Countries of the shop's addresses.
    /// </summary>
    public class CountriesCodebook : BaseCodebook
    {
        public override string ModalWindowCaption
        {
            get { return Infrastructure != null ? Infrastructure.LanguageManager.GetString(276) : string.Empty; }
        }

        public override void PrepareGUI()
        {
            HeaderText = Infrastructure.LanguageManager.GetString(275);
            ImageList.Images.Add(Resources.kostka);
        }

        public override void PrepareData()
        {
            DataCollection = new SortedCollection(Infrastructure.BusinessCore.GetCountries());
        }

        public override void DeleteItem()
        {
            DeleteItem(Infrastructure.LanguageManager.GetString(277));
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
    /// Currencies with their symbols and rates to the root currency.
    /// </summary>
    public class CurrenciesCodebook : BaseCodebook
    {
        public override string ModalWindowCaption
        {
            get { return Infrastructure != null ? Infrastructure.LanguageManager.GetString(301) : string.Empty; }
        }

        public override void PrepareGUI()
        {
            HeaderText = Infrastructure.LanguageManager.GetString(300);
            ImageList.Images.Add(Resources.kostka);
        }

        public override void PrepareData()
        {
            DataCollection = new SortedCollection(Infrastructure.BusinessCore.GetCurrencies());
        }

        public override void DeleteItem()
        {
            DeleteItem(Infrastructure.LanguageManager.GetString(302));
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
    /// Price lists and the suppliers they belong to.
    /// </summary>
    public class PriceListsCodebook : BaseCodebook
    {
        public override string ModalWindowCaption
        {
            get { return Infrastructure != null ? Infrastructure.LanguageManager.GetString(894) : string.Empty; }
        }

        public override void PrepareGUI()
        {
            HeaderText = Infrastructure.LanguageManager.GetString(893);
            ImageList.Images.Add(Resources.kostka);
        }

        public override void PrepareData()
        {
            DataCollection = new SortedCollection(Infrastructure.BusinessCore.GetPriceLists());
        }

        public override void DeleteItem()
        {
            DeleteItem(Infrastructure.LanguageManager.GetString(895));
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
    /// VAT rates.
    /// </summary>
    public class VATRatesCodebook : BaseCodebook
    {
        public override string ModalWindowCaption
        {
            get { return Infrastructure != null ? Infrastructure.LanguageManager.GetString(391) : string.Empty; }
        }

        public override void PrepareGUI()
        {
            HeaderText = Infrastructure.LanguageManager.GetString(390);
            ImageList.Images.Add(Resources.kostka);
        }

        public override void PrepareData()
        {
            DataCollection = new SortedCollection(Infrastructure.BusinessCore.GetVATRates());
        }

        public override void DeleteItem()
        {
            DeleteItem(Infrastructure.LanguageManager.GetString(392));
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
    /// Groups of customer accounts with their discounts.
    /// </summary>
    public class AccountGroupsCodebook : BaseCodebook
    {
        public override string ModalWindowCaption
        {
            get { return Infrastructure != null ? Infrastructure.LanguageManager.GetString(411) : string.Empty; }
        }

        public override void PrepareGUI()
        {
            HeaderText = Infrastructure.LanguageManager.GetString(410);
            ImageList.Images.Add(Resources.kostka);
        }

        public override void PrepareData()
        {
            DataCollection = new SortedCollection(Infrastructure.BusinessCore.GetAccountGroups());
        }

        public override void DeleteItem()
        {
            DeleteItem(Infrastructure.LanguageManager.GetString(412));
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
    /// Delivery methods with their prices.
    /// </summary>
    public class DeliveryMethodsCodebook : BaseCodebook
    {
        public override string ModalWindowCaption
        {
            get { return Infrastructure != null ? Infrastructure.LanguageManager.GetString(591) : string.Empty; }
        }

        public override void PrepareGUI()
        {
            HeaderText = Infrastructure.LanguageManager.GetString(590);
            ImageList.Images.Add(Resources.kostka);
        }

        public override void PrepareData()
        {
            DataCollection = new SortedCollection(Infrastructure.BusinessCore.GetDeliveryMethods());
        }

        public override void DeleteItem()
        {
            DeleteItem(Infrastructure.LanguageManager.GetString(592));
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
    /// Groups of the components of product assemblies.
    /// </summary>
    public class ComponentGroupsCodebook : BaseCodebook
    {
        public override string ModalWindowCaption
        {
            get { return Infrastructure != null ? Infrastructure.LanguageManager.GetString(878) : string.Empty; }
        }

        public override void PrepareGUI()
        {
            HeaderText = Infrastructure.LanguageManager.GetString(877);
            ImageList.Images.Add(Resources.kostka);
        }

        public override void PrepareData()
        {
            DataCollection = new SortedCollection(Infrastructure.BusinessCore.GetComponentGroups());
        }

        public override void DeleteItem()
        {
            DeleteItem(Infrastructure.LanguageManager.GetString(879));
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
}
