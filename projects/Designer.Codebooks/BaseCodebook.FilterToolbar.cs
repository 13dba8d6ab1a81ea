using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Quaretix.ValleTra.BusinessLayer.BusinessConfig;
using Quaretix.ValleTra.Designer.GUI.Dialogs;
using Quaretix.ValleTra.Designer.Modules;

namespace Quaretix.ValleTra.Designer.Codebooks
{
    /// <summary>
    /// The filter toolbar of the codebook's grid: the logged-in account's stored filters of the module
    /// (new and edit open the filter designer with the module's constraints, the combo with the
    /// activate button puts the selected filter on the grid's collection, delete removes it), and the
    /// edit grid button, which opens the grid definition editor module.
    /// </summary>
    public partial class BaseCodebook
    {
        private const int FILTER_NAME_MISSING = 6060;
        private const int FILTER_VALUE_MISSING = 6061;

        private Guid moduleID;
        private List<Filter> filters = new List<Filter>();
        private Filter activeFilter;

        /// <summary>
        /// The module whose constraints and filters the filter toolbar offers.
        /// </summary>
        public Guid ModuleID
        {
            get { return moduleID; }
            set { moduleID = value; }
        }

        private FilterManager FilterManager
        {
            get { return (FilterManager)infrastructure.GetObjectFromHashtable(DesignerInfrastructure.ObjectIdentifier.FilterManager); }
        }

        private void InitializeFilterToolbar()
        {
            filterToolbarControl.OnGridEditClicked += delegate { EditGrid(); };
            filterToolbarControl.OnNewFilterClicked += delegate { EditFilter(null); };
            filterToolbarControl.OnEditFilterClicked += delegate { EditFilter(FilterManager.GetFilter(filters[filterToolbarControl.SelectedFilter].ID)); };
            filterToolbarControl.OnFilterDelete += delegate { DeleteFilter(); };
            filterToolbarControl.OnFilterChanged += delegate { ActivateFilter(); };
            filterToolbarControl.OnActivateFilterClicked += delegate { ActivateFilter(); };
            LoadFilters(int.MinValue);
        }

        /// <summary>
        /// Lists the filters, selecting the one with the ID (else the first).
        /// </summary>
        private void LoadFilters(int selectedID)
        {
            filters = FilterManager.GetFilters(moduleID);
            filterToolbarControl.Filters = filters.Count == 0 ? null : filters.ConvertAll(f => f.Name);
            int index = filters.FindIndex(f => f.ID == selectedID);
            if (index > 0)
                filterToolbarControl.SelectedFilter = index;
        }

        /// <summary>
        /// The selected filter while the activate button is down, else none; the grid shows the rows
        /// it lets through (all rows when the codebook's query does not offer its constraints).
        /// </summary>
        private void ActivateFilter()
        {
            Filter filter = filterToolbarControl.ActivateFilterButtonState && filters.Count > 0 ? FilterManager.GetFilter(filters[filterToolbarControl.SelectedFilter].ID) : null;
            if (filter == null && activeFilter == null)
                return;
            activeFilter = filter;
            try
            {
                RefreshGrid();
            }
            catch (EConstraintMissing e)
            {
                ProtocolSender.Instance.LogException(e, infrastructure);
                activeFilter = null;
                RefreshGrid();
            }
        }

        private void ApplyActiveFilter()
        {
            if (activeFilter == null || dataCollection == null)
                return;
            activeFilter.ApplyFilter(dataCollection.BasicCollection, infrastructure.BusinessCore);
            dataCollection.BasicCollection.Refresh();
        }

        /// <summary>
        /// The filter (a new one when null) in the filter designer; saved when OK finds it named and
        /// each of its conditions with a value.
        /// </summary>
        private void EditFilter(Filter filter)
        {
            Quaretix.ValleTra.Designer.Languages.LanguageManager lm = infrastructure.LanguageManager;
            using (Form form = new Form())
            {
                FilterConstructor constructor = new FilterConstructor(infrastructure, moduleID, filter);
                constructor.Dock = DockStyle.Fill;
                Button btnOK = new Button();
                btnOK.Text = lm.GetString(LanguageConstants.CMD_OK);
                btnOK.Dock = DockStyle.Bottom;
                btnOK.Click += delegate
                {
                    int error = constructor.Filter.Name.Trim().Length == 0 ? FILTER_NAME_MISSING : HasValues(constructor.Filter.Levels) ? 0 : FILTER_VALUE_MISSING;
                    if (error == 0)
                        form.DialogResult = DialogResult.OK;
                    else
                        StandardHTMLDialog.Show(lm.GetString(CommonLocalization.WARNING_CAPTION), lm.GetString(error), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                };
                form.Controls.Add(constructor);
                form.Controls.Add(btnOK);
                form.Text = lm.GetString(filter == null ? 176 : 175);
                form.Size = new Size(660, 540);
                form.StartPosition = FormStartPosition.CenterParent;
                if (form.ShowDialog(ParentForm) != DialogResult.OK)
                    return;
                FilterManager.SaveFilter(constructor.Filter);
                LoadFilters(constructor.Filter.ID);
            }
        }

        private static bool HasValues(List<FilterLevel> levels)
        {
            foreach (FilterLevel level in levels)
            {
                foreach (SelectCondition condition in level.SelectConditions)
                    if (condition.Value == null || condition.Value as string == string.Empty)
                        return false;
                if (!HasValues(level.ChildLevels))
                    return false;
            }
            return true;
        }

        private void DeleteFilter()
        {
            if (StandardHTMLDialog.Show(infrastructure.LanguageManager.GetString(LanguageConstants.DELETE_CAPTION), infrastructure.LanguageManager.GetString(LanguageConstants.DELETE_QUESTION),
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            FilterManager.DeleteFilter(filters[filterToolbarControl.SelectedFilter]);
            LoadFilters(int.MinValue);
        }

        /// <summary>
        /// The grid definition editor module edits the grid's columns; once it has saved them the grid
        /// shows them.
        /// </summary>
        private void EditGrid()
        {
            if (!true.Equals(infrastructure.InterModuleMethodInvoker.InvokeModuleMethod("GridDefinitionEditor", "EditGrid", dataGrid)))
                return;
            dataGrid.LoadStructureFromGridDefinition();
            infrastructure.GlobalUtils.SetGridColumnHeaders(infrastructure.LanguageManager, dataGrid);
            RefreshGrid();
        }
    }
}
