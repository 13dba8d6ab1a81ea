/*
 * Shows one filter level as a row with a label, a delete button and an image combo box offering
 * the four logical operators, with label and button texts taken from the designer's language
 * manager. The combo box gets each item's text from cbOperator_Format, keyed on the item value,
 * and its icon from cbOperator_NeedBitmap, keyed on the item position. Selection changes and
 * delete clicks are passed on through the two public events, and the owner reads SelectedOperator.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Quaretix.ValleTra.BusinessLayer.DynSql;

namespace Quaretix.ValleTra.Designer.SettingControls
{
    /// <summary>
    /// UserControl reprezentujici jednu hladinu filtru
    /// </summary>
    public partial class FilterLevelSettingsControl : UserControl
    {
        private Modules.DesignerInfrastructure infrastructure;

        public FilterLevelSettingsControl(Modules.DesignerInfrastructure infrastructure)
        {           
            InitializeComponent();
            this.infrastructure = infrastructure;       
            lblConstraintName.Text = infrastructure.LanguageManager.GetString(1759);
            btnDelete.Text = infrastructure.LanguageManager.GetString(1760);
            // The items are added in the order AND, NAND, OR, NOR because cbOperator_NeedBitmap
            // picks icons by index 0 to 3, so reordering these lines would pair texts with the
            // wrong icons.
            cbOperator.Items.Clear();
            cbOperator.Items.Add(EnumLogicalOperator.AND);
            cbOperator.Items.Add(EnumLogicalOperator.NAND);
            cbOperator.Items.Add(EnumLogicalOperator.OR);
            cbOperator.Items.Add(EnumLogicalOperator.NOR);
        }

        private void cbOperator_Format(object sender, ListControlConvertEventArgs e)
        {
            // AND falls to the default branch, so any value outside the three named cases is also
            // shown with the AND texts.
            switch ((EnumLogicalOperator)e.ListItem)
            {
                default: e.Value = infrastructure.LanguageManager.GetString(1737) + 
                            "  (" + infrastructure.LanguageManager.GetString(1738) + ")"; break;
                case EnumLogicalOperator.NAND: e.Value = infrastructure.LanguageManager.GetString(1739) +
                            "  (" + infrastructure.LanguageManager.GetString(1740) + ")"; break;
                case EnumLogicalOperator.OR: e.Value = infrastructure.LanguageManager.GetString(1741) +
                             "  (" + infrastructure.LanguageManager.GetString(1742) + ")"; break;
                case EnumLogicalOperator.NOR: e.Value = infrastructure.LanguageManager.GetString(1743) +
                             "  (" + infrastructure.LanguageManager.GetString(1744) + ")"; break;
            }        
        }

        private void cbOperator_NeedBitmap(object sender, int index, object listItem, ref Image image)
        {
            switch (index)
            {
                // Index 0, and any index outside 1 to 3, gets the AND icon.
                default: image = Properties.Resources.btn_and_16; break;
                case 1: image = Properties.Resources.btn_nand_16; break;
                case 2: image = Properties.Resources.btn_or_16; break;
                case 3: image = Properties.Resources.btn_nor_16; break;
            }
        }
        /// <summary>
        /// Vybrany logicky operator
        /// </summary>
        public EnumLogicalOperator SelectedOperator
        {
            // Reading requires a selected item, because the cast unboxes SelectedItem, which is
            // null when nothing is selected.
            get { return (EnumLogicalOperator)cbOperator.SelectedItem; }            
            // Setting a different operator changes the selected index, so OnOperatorChanged is
            // raised as well.
            set { cbOperator.SelectedItem = value; }
        }

        /// <summary>
        /// Vyvolano pri zmene logickeho operatoru
        /// </summary>
        public event EventHandler OnOperatorChanged;
        private void cbOperator_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The sender passed on is the combo box, not this control.
            if (OnOperatorChanged != null) OnOperatorChanged(sender, e);
        }

        /// <summary>
        /// Vyvolano pri zadosti uzivatele o smazani logickeho operatoru
        /// </summary>
        public event EventHandler OnDeleteOperator;
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Removing the row is left to the subscriber, and the sender is the delete button.
            if (OnDeleteOperator != null) OnDeleteOperator(sender, e);
        }
    }
}
