using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.Modules;

namespace Quaretix.ValleTra.Designer.GUI.Dialogs
{
    /// <summary>
    /// The common part of the price dialogs of the products: the currency of the prices, the price
    /// list (each product's end price list unless one is chosen), rounding, OK and Cancel. Numbers
    /// are typed in the current culture; an empty box is int.MinValue (not set).
    /// </summary>
    public class PriceDialog : Form
    {
        private TableLayoutPanel table = new TableLayoutPanel();
        private ComboBox cbCurrency;
        private CheckBox chbPriceList = new CheckBox();
        private ComboBox cbPriceList;
        private CheckBox chbRounding = new CheckBox();
        private DesignerInfrastructure infrastructure;
        protected CurrencyCollection currencies;

        public PriceDialog()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            table.Dock = DockStyle.Fill;
            table.ColumnCount = 2;
            table.AutoSize = true;
            Controls.Add(table);
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Height = 34;
            Button btnCancel = new Button();
            btnCancel.Name = "btnCancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            Button btnOK = new Button();
            btnOK.Name = "btnOK";
            btnOK.DialogResult = DialogResult.OK;
            buttons.Controls.AddRange(new Control[] { btnCancel, btnOK });
            Controls.Add(buttons);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(420, 260);
        }

        public DesignerInfrastructure Infrastructure
        {
            get { return infrastructure; }
            set
            {
                infrastructure = value;
                currencies = value.BusinessCore.GetCurrencies();
                cbCurrency = AddCombo(7300, currencies.Count, i => currencies[i].ISObject.TextID, value.DefaultCurrency == null ? 0 : IndexOf(value.DefaultCurrency.IDCurrency));
                PriceListCollection priceLists = value.BusinessCore.GetPriceLists();
                chbPriceList.Text = value.LanguageManager.GetString(7301);
                chbPriceList.AutoSize = true;
                cbPriceList = AddCombo(-1, priceLists.Count, i => priceLists[i].Name, 0);
                cbPriceList.Tag = priceLists;
                table.Controls.Add(chbPriceList, 0, table.RowCount - 1);
                AddControls();
                chbRounding.Text = value.LanguageManager.GetString(7302);
                chbRounding.AutoSize = true;
                table.Controls.Add(chbRounding, 1, table.RowCount++);
                Controls.Find("btnOK", true)[0].Text = value.LanguageManager.GetString(Constants.FormInputQueryButtonOK);
                Controls.Find("btnCancel", true)[0].Text = value.LanguageManager.GetString(Constants.FormInputQueryButtonCancel);
            }
        }

        /// <summary>
        /// Adds the dialog's own controls.
        /// </summary>
        protected virtual void AddControls()
        {
        }

        protected int IndexOf(int IDCurrency)
        {
            for (int i = 0; i < currencies.Count; i++)
                if (currencies[i].IDCurrency == IDCurrency)
                    return i;
            return 0;
        }

        /// <summary>
        /// A row of a label (none for -1) and a combo box of the items.
        /// </summary>
        protected ComboBox AddCombo(int textID, int count, Func<int, string> text, int selected)
        {
            ComboBox combo = new ComboBox();
            combo.DropDownStyle = ComboBoxStyle.DropDownList;
            combo.Width = 200;
            for (int i = 0; i < count; i++)
                combo.Items.Add(text(i));
            if (count > 0)
                combo.SelectedIndex = selected;
            AddRow(textID, combo);
            return combo;
        }

        protected void AddRow(int textID, Control control)
        {
            if (textID != -1)
                table.Controls.Add(new Label() { Text = infrastructure.LanguageManager.GetString(textID), AutoSize = true }, 0, table.RowCount);
            table.Controls.Add(control, 1, table.RowCount++);
        }

        protected CheckBox AddCheck(int textID)
        {
            CheckBox check = new CheckBox();
            check.Text = infrastructure.LanguageManager.GetString(textID);
            check.AutoSize = true;
            AddRow(-1, check);
            return check;
        }

        protected static double Number(TextBox box)
        {
            double value;
            return double.TryParse(box.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value) ? value : int.MinValue;
        }

        public bool RoundingEnabled
        {
            get { return chbRounding.Checked; }
        }

        /// <summary>
        /// The currency of the prices that are read.
        /// </summary>
        public int SelectCurrencyID
        {
            get { return currencies[cbCurrency.SelectedIndex].IDCurrency; }
        }

        public bool SelectByPriceList
        {
            get { return chbPriceList.Checked; }
        }

        /// <summary>
        /// The chosen price list's ID.
        /// </summary>
        public int SelectedPriceList
        {
            get { return ((PriceListCollection)cbPriceList.Tag)[cbPriceList.SelectedIndex].IDPriceList; }
        }
    }

    /// <summary>
    /// Converts the prices of the selected products from one currency into another at a rate
    /// (how many units of the source currency one unit of the target currency costs; ReverseRate:
    /// the other way round), optionally only where the target price is not set yet.
    /// </summary>
    public class CurrencyRate : PriceDialog
    {
        private ComboBox cbTarget;
        private TextBox tbRate = new TextBox();
        private CheckBox chbReverse;
        private CheckBox chbNotOverwrite;

        protected override void AddControls()
        {
            Text = Infrastructure.LanguageManager.GetString(7303);
            cbTarget = AddCombo(7304, currencies.Count, i => currencies[i].ISObject.TextID, -1);
            AddRow(7305, tbRate);
            chbReverse = AddCheck(7306);
            chbNotOverwrite = AddCheck(7307);
            cbTarget.SelectedIndexChanged += delegate { tbRate.Text = (TargetCurrency.RootCurrencyExchangeRate / currencies[IndexOf(SelectCurrencyID)].RootCurrencyExchangeRate).ToString(CultureInfo.CurrentCulture); };
            // The target is the first other currency; the rate box takes its rate.
            cbTarget.SelectedIndex = currencies.Count > 1 && IndexOf(SelectCurrencyID) == 0 ? 1 : 0;
        }

        public Currency TargetCurrency
        {
            get { return currencies[cbTarget.SelectedIndex]; }
        }

        public int TargetCurrencyID
        {
            get { return TargetCurrency.IDCurrency; }
        }

        public double Rate
        {
            get { return Number(tbRate); }
        }

        public bool ReverseRate
        {
            get { return chbReverse.Checked; }
        }

        public bool NotOverWritePrices
        {
            get { return chbNotOverwrite.Checked; }
        }
    }

    /// <summary>
    /// Changes the prices of the selected products by a percentage or by amounts without and with
    /// VAT.
    /// </summary>
    public class MassPriceReplace : PriceDialog
    {
        private CheckBox chbProcentual;
        private TextBox tbProcentual = new TextBox();
        private TextBox tbValue = new TextBox();
        private TextBox tbValueWithVat = new TextBox();

        protected override void AddControls()
        {
            Text = Infrastructure.LanguageManager.GetString(7308);
            chbProcentual = AddCheck(7309);
            AddRow(7310, tbProcentual);
            AddRow(7311, tbValue);
            AddRow(7312, tbValueWithVat);
        }

        public bool ProcentualChanges
        {
            get { return chbProcentual.Checked; }
        }

        public double ProcentualValue
        {
            get { return Number(tbProcentual); }
        }

        public double Value
        {
            get { return Number(tbValue); }
        }

        public double ValueWithVat
        {
            get { return Number(tbValueWithVat); }
        }
    }
}
