/*
 * Shows one tag group as a list of tags on the left and a read-only grid of the selected tag's
 * properties on the right, where the button column opens an edit dialog. The host sets
 * Infrastructure and either TagGroups or TagGroupID, then calls LoadTags. LoadTags builds the
 * layout module once, finds the group by a case-insensitive name match if none was given, and
 * fills the tree. Selecting a node by click, by SelectTag or by a tool strip button runs
 * ShowTagProperties, which renders each property through GetTagPropertyValue. Clicking a button
 * cell runs DoEditItem, which stores the edited value, saves the group and refreshes that row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.Designer.GUI.Dialogs;
using Quaretix.ValleTra.Designer.Modules.LayoutModule.TagProperties.TagValueEditControls;
using Quaretix.ValleTra.LayoutModule;

namespace Quaretix.ValleTra.Designer.Modules.LayoutModule.TagProperties
{
    public class TagGroupControl : UserControl
    {
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TreeView tvTags;
        private System.Windows.Forms.DataGridView dgProps;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private System.Windows.Forms.DataGridViewButtonColumn Column3;
        private System.Windows.Forms.ToolStrip tsSwitch;
        private System.Windows.Forms.Panel panel1;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Supplies DbEngine, LogObject, CacheManager and BusinessCore for the layout module that
        /// LoadTags creates, so it must be set before the first LoadTags call.
        /// </summary>
        DesignerInfrastructure _Infrastructure;
        /// <summary>
        /// Group name that FindTagGroup matches case-insensitively, used only while no TagGroups
        /// object has been assigned.
        /// </summary>
        string _TagGroupID;
        /// <summary>
        /// Created on the first LoadTags call and reused by every later one.
        /// </summary>
        ValleTra.LayoutModule.LayoutModule layoutModule = null;
        /// <summary>
        /// The group whose tags are shown. Once set, either through the property or by
        /// FindTagGroup, LoadTags no longer looks it up by TagGroupID. DoEditItem also prepares and
        /// saves edits through it.
        /// </summary>
        TagGroups _TagGroups = null;

        #region designer dispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tvTags = new System.Windows.Forms.TreeView();
            this.dgProps = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.tsSwitch = new System.Windows.Forms.ToolStrip();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgProps)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.tvTags);
            this.splitContainer1.Panel2.Controls.Add(this.dgProps);
            this.splitContainer1.Size = new System.Drawing.Size(439, 392);
            this.splitContainer1.SplitterDistance = 146;
            this.splitContainer1.TabIndex = 1;
            // 
            // tvTags
            // 
            this.tvTags.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvTags.Location = new System.Drawing.Point(0, 0);
            this.tvTags.Name = "tvTags";
            this.tvTags.Size = new System.Drawing.Size(146, 392);
            this.tvTags.TabIndex = 1;
            this.tvTags.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvTags_AfterSelect);
            // 
            // dgProps
            // 
            this.dgProps.AllowUserToAddRows = false;
            this.dgProps.AllowUserToDeleteRows = false;
            this.dgProps.AllowUserToResizeColumns = false;
            this.dgProps.AllowUserToResizeRows = false;
            this.dgProps.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgProps.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgProps.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgProps.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgProps.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3});
            this.dgProps.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgProps.Location = new System.Drawing.Point(0, 0);
            this.dgProps.MultiSelect = false;
            this.dgProps.Name = "dgProps";
            this.dgProps.ReadOnly = true;
            this.dgProps.RowHeadersVisible = false;
            this.dgProps.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgProps.Size = new System.Drawing.Size(289, 392);
            this.dgProps.TabIndex = 7;
            this.dgProps.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgProps_CellClick);
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.Column1.DefaultCellStyle = dataGridViewCellStyle1;
            this.Column1.FillWeight = 60F;
            this.Column1.HeaderText = "Column1";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.Column2.DefaultCellStyle = dataGridViewCellStyle2;
            this.Column2.FillWeight = 40F;
            this.Column2.HeaderText = "Column2";
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            this.Column2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column3
            // 
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.Column3.DefaultCellStyle = dataGridViewCellStyle3;
            this.Column3.HeaderText = "Column3";
            this.Column3.MinimumWidth = 25;
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            this.Column3.Width = 25;
            // 
            // tsSwitch
            // 
            this.tsSwitch.Location = new System.Drawing.Point(0, 0);
            this.tsSwitch.Name = "tsSwitch";
            this.tsSwitch.Padding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.tsSwitch.Size = new System.Drawing.Size(439, 25);
            this.tsSwitch.TabIndex = 2;
            this.tsSwitch.Text = "toolStrip1";
            this.tsSwitch.Visible = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.splitContainer1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(439, 392);
            this.panel1.TabIndex = 3;
            // 
            // TagGroupControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tsSwitch);
            this.Name = "TagGroupControl";
            this.Size = new System.Drawing.Size(439, 392);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgProps)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        public TagGroupControl()
        {
            // UpdateGui indexes dgProps.Columns, so the designer-built grid must exist before it
            // runs.
            this.InitializeComponent();
            this.UpdateGui();
        }

        public DesignerInfrastructure Infrastructure
        {
            set
            {
                _Infrastructure = value;
            }
            get
            {
                return _Infrastructure;
            }
        }

        public string TagGroupID
        {
            set
            {
                _TagGroupID = value;
            }
            get
            {
                return _TagGroupID;
            }
        }

        public TagGroups TagGroups
        {
            get
            {
                return this._TagGroups;
            }
            set
            {
                this._TagGroups = value;
            }
        }

        /// <summary>
        /// Scans all groups from the layout module and returns the first whose name equals
        /// _TagGroupID ignoring case, or null if none does. For example, 'Header' matches a group
        /// named 'HEADER'. LoadTags creates layoutModule before calling this.
        /// </summary>
        private TagGroups FindTagGroup()
        {
            TagGroupsCollection coll = this.layoutModule.GetTagGroups();

            for (int i = 0; i < coll.Count; i++)
            {
                if (coll[i].Name.ToLower() == _TagGroupID.ToLower())
                    return coll[i];
            }

            return null;           
        }

        public void LoadTags()
        {
            // Passes -1 as the key to select. Unless some tag's PrimaryKey is -1, no node matches
            // and the first node ends up selected.
            this.LoadTags(-1);
        }

        public void HideTags()
        {
            // Collapses the tree panel so only the property grid shows; the tags stay loaded and
            // SelectTag still works.
            this.splitContainer1.Panel1Collapsed = true;
        }

        public void SelectTag(string TagName)
        {
            // Searches only top-level nodes, which are the only kind LoadTags creates. The first
            // tag whose name matches ignoring case is selected and shown; an unknown name leaves
            // the selection unchanged.
            for (int i = 0; i < this.tvTags.Nodes.Count; i++)
            {
                if (this.tvTags.Nodes[i].Tag != null && this.tvTags.Nodes[i].Tag is Tag)
                {
                    if ((this.tvTags.Nodes[i].Tag as Tag).Name.ToLower() == TagName.ToLower())
                    {
                        this.tvTags.SelectedNode = this.tvTags.Nodes[i];
                        this.ShowTagProperties(this.tvTags.Nodes[i].Tag as Tag);
                        return;
                    }                    
                }
            }
        }

        public void btnTagSelect_Click(Object sender, EventArgs e)
        {
            // The button's Tag carries the name of the tag to select; buttons whose Tag is not a
            // string are ignored.
            if (sender is ToolStripButton && (sender as ToolStripButton).Tag is string)
            {
                string TagName = (sender as ToolStripButton).Tag as string;
                
                SelectTag(TagName);
            }            
        }

        /// <summary>
        /// The strip starts hidden; buttons added to it can call btnTagSelect_Click with a tag name
        /// in their Tag.
        /// </summary>
        public ToolStrip TagSwitch
        {
            get
            {
                return this.tsSwitch;
            }
        }

        /// <summary>
        /// Nacte do treeview strom jeho jednotlivé Tagy. Focus je nastaven na uzel SelTag.
        /// </summary>
        /// <param name="SelTag"></param>
        private void LoadTags(int SelTag)
        {
            // Builds the layout module once from Infrastructure, so Infrastructure must be
            // non-null on the first load.
            if (this.layoutModule == null)
            {
                this.layoutModule = new ValleTra.LayoutModule.LayoutModule(Infrastructure.DbEngine, Infrastructure.LogObject,
                    Infrastructure.CacheManager, Infrastructure.BusinessCore);
            }

            if (this._TagGroups == null)
            {
                this._TagGroups = FindTagGroup();
            }

            // When no group is found, the tree keeps its previous nodes and nothing new is
            // selected.
            if (this._TagGroups != null)
            {
                TreeNode SelNode = null;

                // BeginUpdate and EndUpdate in try/finally stop a repaint after every added node
                // and make sure painting resumes even if reading the tags throws.
                tvTags.BeginUpdate();
                try
                {
                    tvTags.Nodes.Clear();
                    // Tags are read in priority order, so the nodes follow priority rather than
                    // storage order.
                    this._TagGroups.Tags.OrderByPriority = true;

                    //pokud je nejaký tag zavedený
                    if (this._TagGroups.Tags.Count > 0)
                    {
                        for (int i = 0; i <= this._TagGroups.Tags.Count - 1; i++)
                        {
                            // Each node keeps its Tag object in Node.Tag, where SelectTag,
                            // AfterSelect and the cell-click handler read it back.
                            TreeNode TvNode = new TreeNode();
                            TvNode.Tag = this._TagGroups.Tags[i];
                            // If several tags share the key, the last one in priority order is
                            // selected.
                            if (this._TagGroups.Tags[i].PrimaryKey == SelTag)
                                SelNode = TvNode;

                            TvNode.NodeFont = this.Font;
                            TvNode.Text = this._TagGroups.Tags[i].Description;
                            TvNode.ImageIndex = 0;
                            TvNode.SelectedImageIndex = 0;

                            tvTags.Nodes.Add(TvNode);
                        }
                    }

                    if (tvTags.Nodes.Count > 0)
                    {
                        // Setting SelectedNode raises AfterSelect, which fills the property grid,
                        // so loading also shows the selected tag's properties.
                        if (SelNode == null) tvTags.SelectedNode = tvTags.Nodes[0];
                        else
                        {
                            tvTags.SelectedNode = SelNode;
                            tvTags.TopNode = SelNode.Parent;
                        }
                    }
                }
                finally
                {
                    tvTags.EndUpdate();
                }
            }
        }

        public void UpdateGui()
        {
            // Header texts come from the language manager by numeric id; the button column gets no
            // header.
            dgProps.Columns[0].HeaderText = InstanceInfo.Infrastructure.LanguageManager.GetString(1144);
            dgProps.Columns[1].HeaderText = InstanceInfo.Infrastructure.LanguageManager.GetString(1145);
            dgProps.Columns[2].HeaderText = String.Empty;

            ThemeColorManager.ThemeForm(this);
        }

        #region TagGroupControl Events functions

        public System.Windows.Forms.TreeNodeCollection TagNodes
        {
            get
            {
                return tvTags.Nodes;
            }
        }

        private void tvTags_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The node's Tag is cast directly to Tag; every node LoadTags adds carries one.
            ShowTagProperties((Tag)tvTags.SelectedNode.Tag);
            dgProps.Visible = true;
        }

        #endregion

        /// <summary>
        /// Zobrazí hodnoty jednoho tagu v gridu (jako master)
        /// </summary>
        /// <param name="tag">tag</param>
        private void ShowTagProperties(Tag tag)
        {
            // The wait cursor is reset in finally, even if filling the grid throws.
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            try
            {

                dgProps.Tag = tag;
                tag.TagProperties.OrderByPriority = true;
                // RowCount sizes the grid to one row per property, so rows from a previously shown
                // tag are reused or dropped, not appended. Properties are also put in priority
                // order, and the cell-click handler depends on that order when it indexes
                // TagProperties by row.
                dgProps.RowCount = tag.TagProperties.Count;

                for (int i = 0; i <= tag.TagProperties.Count - 1; i++)
                {                    
                    dgProps.Rows[i].Cells[0].Value = tag.TagProperties[i].Description;
                    dgProps.Rows[i].Cells[1].Value = GetTagPropertyValue(tag.TagProperties[i]);
                    dgProps.Rows[i].Cells[2].Value = "…";                    

                    dgProps.Rows[i].DefaultCellStyle.ForeColor = SystemColors.ControlText;
                    // A property with no stored value shows its default in blue. A property with a
                    // stored value uses the normal text colour, and in that case the chained
                    // assignment also sets the row's selection fore colour.
                    dgProps.Rows[i].Cells[1].Style.ForeColor = dgProps.Rows[i].Cells[1].Style.SelectionForeColor =
                        (tag.TagProperties[i].TagValue == null) ? Color.Blue : dgProps.Rows[i].DefaultCellStyle.SelectionForeColor = SystemColors.ControlText;

                    // Rows alternate between theme colours, and the selection colour is set equal
                    // to the normal one so a selected cell does not look different. Row 0 takes
                    // the even colour and row 1 the odd colour.
                    if (i % 2 != 0) // liché øádky    
                    {
                        dgProps.Rows[i].DefaultCellStyle.SelectionBackColor = dgProps.Rows[i].DefaultCellStyle.BackColor =
                            Designer.GUI.Components.ThemeColorManager.GetColorElementData(Designer.GUI.Components.ColorElement.DataGridView_Row_Odd).FirstColor;
                    }
                    else
                    {
                        dgProps.Rows[i].DefaultCellStyle.SelectionBackColor = dgProps.Rows[i].DefaultCellStyle.BackColor =
                            Designer.GUI.Components.ThemeColorManager.GetColorElementData(Designer.GUI.Components.ColorElement.DataGridView_Row_Even).FirstColor;
                    }
                    

                    // The button column keeps the standard control colour whatever the row
                    // striping.
                    dgProps.Rows[i].Cells[2].Style.SelectionBackColor = dgProps.Rows[i].Cells[2].Style.BackColor =
                        SystemColors.Control;
                }

                dgProps.Invalidate();
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
        }

        private string GetTagPropertyValue(ValleTra.LayoutModule.TagProperties tagProperty)
        {
            // The effective value is the stored value or, when nothing is stored, the property's
            // default.
            object _Value =
                (tagProperty.TagValue == null) ? tagProperty.DefaultValue : tagProperty.TagValue.Value;

            bool isValue = false;
            // A matching entry in PossibleTexts takes priority; the type-based formatting below
            // runs only when no text applies.
            string PossibleText = this.GetPossibleText(tagProperty, ref isValue);
            if (isValue) return PossibleText;

            // Booleans map to two language strings, enums go through GetTagValueEnum, and any
            // other type uses ToString.
            if (tagProperty.Type == typeof(bool))
                return ((bool)_Value) ? InstanceInfo.Infrastructure.LanguageManager.GetString(1150) : InstanceInfo.Infrastructure.LanguageManager.GetString(1151);
            else if (tagProperty.Type.IsEnum)
                return GetTagValueEnum(_Value);
            else
                return _Value.ToString();
        }

        private void DoEditItem(ValleTra.LayoutModule.TagProperties tagProperty, int rowIndex)
        {
            // The modal dialog is disposed by the using block whether or not it is confirmed;
            // cancelling changes nothing.
            using (TagValueEdit TagValueEditDialog = new TagValueEdit(tagProperty))
            {
                if (TagValueEditDialog.ShowDialog() == DialogResult.OK)
                {
                    this.TagGroups.PrepareForUpdate();
                    // A property without a stored value first gets one created, so the assignment
                    // below has a target.
                    if (tagProperty.TagValue == null)
                        tagProperty.CreateTagPropertiesValue();
                    this.TagGroups.PrepareForUpdate();
                    tagProperty.TagValue.Value = TagValueEditDialog.TagValue;
                    // Each confirmed edit saves the group immediately.
                    this.TagGroups.Save(false);

                    // Only the edited row is refreshed. Its value text switches from the blue
                    // default colour to the normal colour because a value is now stored.
                    dgProps.Rows[rowIndex].Cells[1].Value = GetTagPropertyValue(tagProperty);
                    dgProps.Rows[rowIndex].Cells[1].Style.ForeColor = dgProps.Rows[rowIndex].Cells[1].Style.SelectionForeColor =
                        System.Drawing.SystemColors.ControlText;
                }
            }
        }


        /// <summary>
        /// texty k enum položkám
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public string GetTagValueEnum(object value)
        {
            // Only the Position enum gets language strings. A value that is none of the four named
            // members falls to the default string, and every other type uses ToString.
            if (value.GetType() == typeof(Position))
            {
                switch ((Position)value)
                {
                    case Position.Left:
                        return InstanceInfo.Infrastructure.LanguageManager.GetString(1159);
                    case Position.Top:
                        return InstanceInfo.Infrastructure.LanguageManager.GetString(1160);
                    case Position.Right:
                        return InstanceInfo.Infrastructure.LanguageManager.GetString(1161);
                    case Position.Bottom:
                        return InstanceInfo.Infrastructure.LanguageManager.GetString(1162);
                    default:
                        return InstanceInfo.Infrastructure.LanguageManager.GetString(1158);
                }               
            }
            else
            {
                return value.ToString();
            }
        }

        /// <summary>
        /// Pomocná funkce pro získání textu z tagproperties.PossibleTexts 
        /// na základì tagproperties.TagValue, pokúd existuje, nebo na základì tagproperties.DefaultValue
        /// </summary>
        /// <param name="tagProperty"></param>
        /// <param name="isValue"></param>
        /// <returns></returns>
        private string GetPossibleText(ValleTra.LayoutModule.TagProperties tagProperty, ref bool isValue)
        {
            //Pokúd jsou pøedepsané texty
            isValue = false;
            // Whenever no text applies, returns an empty string with isValue false, so callers
            // must check isValue rather than the text.
            if ( tagProperty.PossibleTexts != null && tagProperty.PossibleTexts.Count > 0)
            {
                if (tagProperty.Type == typeof(string))
                {
                    //kód jako u get values ve funkci Edit
                    if (tagProperty.PossibleValues != null && tagProperty.PossibleValues.Count > 0)
                    {
                        // Matches the trimmed string value against PossibleValues ignoring case
                        // and returns the text at the same index. For example, ' left ' matches
                        // 'Left' at index 2 and yields PossibleTexts[2].
                        string tagValue = (tagProperty.TagValue != null) ? tagProperty.TagValue.Value.ToString().Trim() :
                            tagProperty.DefaultValue.ToString().Trim();
                        
                        for (int i = 0; i <= tagProperty.PossibleValues.Count - 1; i++)
                        {
                            if (String.Compare(tagValue, tagProperty.PossibleValues[i].ToString().Trim(), true) == 0)
                            {
                                isValue = true;
                                return tagProperty.PossibleTexts[i];
                            }
                        }  
                    }
                }
                else if (tagProperty.Type == typeof(bool))
                {
                    
                    // For booleans the first text stands for true and the second for false. With
                    // fewer than two texts, the caller falls back to the language strings.
                    bool _Value =
                        (tagProperty.TagValue == null) ? (bool)tagProperty.DefaultValue : (bool)tagProperty.TagValue.Value;

                    if (tagProperty.PossibleTexts.Count >= 2)
                    {
                        isValue = true;
                        if (_Value)
                            return tagProperty.PossibleTexts[0];
                        else
                            return tagProperty.PossibleTexts[1];
                    }
                  
                }
            }
            return String.Empty;
        }

        private void dgProps_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Only the button column of real rows opens the editor, since header clicks have
            // RowIndex -1. The row index is also the index into the selected tag's TagProperties,
            // because ShowTagProperties filled the rows in that same order.
            if (e.ColumnIndex == 2 && e.RowIndex >= 0)
            {
                //Tag ze stromu               
                Tag _tag = (Tag)tvTags.SelectedNode.Tag;
                this.DoEditItem(_tag.TagProperties[e.RowIndex], e.RowIndex);
            }
        }
    }
}
