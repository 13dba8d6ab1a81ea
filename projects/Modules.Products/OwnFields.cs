using System;
using System.Windows.Forms;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.Modules;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
    /// <summary>
    /// The values of the shop's own fields of an object: a row a field, its value for all languages
    /// and its value in the language edited (typing a new name adds a field).
    /// </summary>
    public class OwnFields : UserControl
    {
        private const int NAME_TEXT = 7420;
        private const int VALUE_TEXT = 7421;
        private const int LANGUAGE_VALUE_TEXT = 7422;

        private DataGridView grid = new DataGridView();
        private OwnFieldValueCollection values;
        private ISObject owner;
        private int idLanguage = int.MinValue;
        private bool loading;

        public event EventHandler OnDataChanged;
        public event EventHandler OnLangAttrsChanged;

        public OwnFields()
        {
            grid.Dock = DockStyle.Fill;
            grid.ColumnCount = 3;
            grid.RowHeadersVisible = false;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            grid.CellValueChanged += delegate(object sender, DataGridViewCellEventArgs e)
            {
                EventHandler changed = e.ColumnIndex == 2 ? OnLangAttrsChanged : OnDataChanged;
                if (!loading && changed != null)
                    changed(this, EventArgs.Empty);
            };
            Controls.Add(grid);
        }

        public DesignerInfrastructure Infrastructure { get; set; }

        /// <summary>
        /// Shows the object's fields and their values for all languages.
        /// </summary>
        public void LoadData(ISObjectBase Object)
        {
            grid.Columns[0].HeaderText = Infrastructure.LanguageManager.GetString(NAME_TEXT);
            grid.Columns[1].HeaderText = Infrastructure.LanguageManager.GetString(VALUE_TEXT);
            grid.Columns[2].HeaderText = Infrastructure.LanguageManager.GetString(LANGUAGE_VALUE_TEXT);
            // The object's values are read once; shown again (another language) they keep the edits.
            if (values == null || owner != Object.ISObject)
                values = new OwnFieldValueCollection(Infrastructure.BusinessCore, "OwnFieldValues", owner = Object.ISObject);
            loading = true;
            grid.Rows.Clear();
            for (int i = 0; i < values.Count; i++)
                if (Row(values[i].Name) < 0)
                {
                    // A field may have values in some languages only.
                    OwnFieldValue all = Find(values[i].Name, int.MinValue, false);
                    grid.Rows.Add(values[i].Name, all == null ? null : all.Value);
                }
            loading = false;
        }

        /// <summary>
        /// Shows the values in the language of the texts.
        /// </summary>
        public void RefreshLangData(BaseBusinessObject LangAttrs)
        {
            idLanguage = LangAttrs == null ? int.MinValue : (int)LangAttrs.GetValue("IDLanguage");
            loading = true;
            foreach (DataGridViewRow row in grid.Rows)
                if (!row.IsNewRow)
                {
                    OwnFieldValue value = Find(Convert.ToString(row.Cells[0].Value), idLanguage, false);
                    row.Cells[2].Value = value == null || idLanguage == int.MinValue ? null : value.Value;
                }
            loading = false;
        }

        /// <summary>
        /// Keeps the values of the language shown.
        /// </summary>
        public void UpdateLangAttrs()
        {
            Write(2, idLanguage);
        }

        public void UpdateLanguageAttributeValues(BaseBusinessObject LangAttrs)
        {
            Write(2, (int)LangAttrs.GetValue("IDLanguage"));
        }

        /// <summary>
        /// Keeps the values shown and saves them with the object's identity.
        /// </summary>
        public void UpdateObject(ISObjectBase Object)
        {
            if (values == null)
                return;
            Write(1, int.MinValue);
            UpdateLangAttrs();
            if (Object.ISObject.ObjectNotSaved)
                Object.ISObject.Save();
            values.SaveCollection(false);
        }

        private void Write(int column, int language)
        {
            if (values == null || (column == 2 && language == int.MinValue))
                return;
            foreach (DataGridViewRow row in grid.Rows)
            {
                string name = Convert.ToString(row.Cells[0].Value).Trim();
                if (row.IsNewRow || name.Length == 0)
                    continue;
                OwnFieldValue value = Find(name, language, row.Cells[column].Value != null);
                if (value != null)
                    value.Value = Convert.ToString(row.Cells[column].Value);
            }
        }

        /// <summary>
        /// The value of the field in the language (int.MinValue: all languages); a new one when
        /// create.
        /// </summary>
        private OwnFieldValue Find(string name, int language, bool create)
        {
            for (int i = 0; i < values.Count; i++)
                if (values[i].Name == name && values[i].IDLanguage == language)
                    return values[i];
            if (!create)
                return null;
            OwnFieldValue value = new OwnFieldValue(Infrastructure.BusinessCore, name, language);
            values.Add(value);
            return value;
        }

        private int Row(string name)
        {
            foreach (DataGridViewRow row in grid.Rows)
                if (Convert.ToString(row.Cells[0].Value) == name)
                    return row.Index;
            return -1;
        }
    }
}
