/*
 * Lets the user browse layout tags, grouped by tag group, for a chosen profile and edit each tag
 * property's value. The constructor builds the layout module, loads profiles, then loads tags for
 * the selected profile into the tree. LoadTags pushes SelectedProfile into
 * BusinessCore.ActiveProfile and rebuilds tvTags. Selecting a tag node fills dgProps through
 * ShowTagProperties. The button column opens TagValueEdit through DoEditItem, which saves the tag
 * group and refreshes that row's value cell.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Modules;
using Quaretix.ValleTra.LayoutModule;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Misc.General;

using Quaretix.ValleTra.Designer.Codebooks;
using Quaretix.ValleTra.Designer.GUI.Components;

namespace Quaretix.ValleTra.Designer.Modules.LayoutModule.TagProperties
{
    public partial class ModuleControl : UserControl
    {
        /// <summary>
        /// Created in CreateComponentsEx from the shared infrastructure; it supplies the profiles
        /// and tag groups, so it must exist before LoadProfiles runs.
        /// </summary>
        private Quaretix.ValleTra.LayoutModule.LayoutModule layoutModule;
        
        private ProfileCollection profiles;
        /// <summary>
        /// Copied into BusinessCore.ActiveProfile on every LoadTags; stays null when there are no
        /// profiles.
        /// </summary>
        private Profile SelectedProfile;

        private int SelTag = -1;

        public ModuleControl()
        {
            InitializeComponent();
            // Must run before LoadProfiles, which calls layoutModule.GetProfiles and would
            // otherwise hit a null field.
            CreateComponentsEx();

            LoadProfiles();

            UpdateGUI();

            // The data exchange strip is inserted ahead of any existing toolStrip1 items and
            // configured for the "LAYOUT" sync type: upload of all data and of changes plus
            // download of all data are on, while download of changes and sync are off.
            // Infrastructure is assigned before LoadStrips is called.
            Quaretix.ValleTra.Designer.GUI.Components.DataExchangeStrip des = new DataExchangeStrip();

            toolStrip1.Items.Insert(0, des);

            Quaretix.ValleTra.Designer.GUI.Components.DataExchangeStrip.SyncStructure info = new DataExchangeStrip.SyncStructure();
            info.DownloadAll = true;
            info.SyncType = "LAYOUT";
            info.UploadAll = true;
            info.UploadChanges = true;
            info.DownloadChanges = false;
            info.SyncEnabled = false;
            des.Infrastructure = InstanceInfo.Infrastructure;
            des.LoadStrips(info);
        }

        #region private void CreateComponentsEx()
        /// <summary>
        /// Creates all components - some wizard component creation isn't suitable.
        /// </summary>
        private void CreateComponentsEx()
        {    
            layoutModule = new Quaretix.ValleTra.LayoutModule.LayoutModule(
                InstanceInfo.Infrastructure.DbEngine,
                InstanceInfo.Infrastructure.LogObject,
                InstanceInfo.Infrastructure.CacheManager,
                InstanceInfo.Infrastructure.BusinessCore);
        }
#endregion

        #region Public void LoadSettings()
        public void LoadSettings()
        {
        }
#endregion

        #region Public void SaveSettings()
        public void SaveSettings()
        {
        }
#endregion

        /// <summary>
        /// Fills the headings and grid column headers from the language manager, then applies the
        /// theme. tpText.Tag keeps the bare heading so tvTexts_AfterSelect can rebuild the title
        /// from it on each selection instead of appending to the previous title.
        /// </summary>
        private void UpdateGUI()
        {
            tpStructure.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(1146);

            tpSlimProfile.Text                  = " " + InstanceInfo.Infrastructure.LanguageManager.GetString(1128);

            tpText.Text      = InstanceInfo.Infrastructure.LanguageManager.GetString(1148);
            tpText.Tag      = InstanceInfo.Infrastructure.LanguageManager.GetString(1148);
            tpSlimTextEdit.Text = " " + InstanceInfo.Infrastructure.LanguageManager.GetString(1149);
            // The search strip shows no caption; the search box and icon are its only content.
            tpSlimText.Text = string.Empty; 
            dgProps.Columns[0].HeaderText = InstanceInfo.Infrastructure.LanguageManager.GetString(1144);
            dgProps.Columns[1].HeaderText = InstanceInfo.Infrastructure.LanguageManager.GetString(1242);
            dgProps.Columns[2].HeaderText = InstanceInfo.Infrastructure.LanguageManager.GetString(1145);
            dgProps.Columns[3].HeaderText = string.Empty;

            ThemeColorManager.ThemeForm(this);
        }

        private void cbProfiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is null when nothing is selected, which leaves SelectedProfile null
            // before LoadTags.
            SelectedProfile = cbProfiles.SelectedItem as Profile;
            LoadTags();
        }

        /// <summary>
        /// With exactly one profile the choice is fixed: the profile strip and combo panel are
        /// hidden and tags load at once. Otherwise the combo is shown and filled. With zero
        /// profiles it stays empty, SelectedProfile is not set and no tags are loaded.
        /// </summary>
        private void LoadProfiles()
        {
            profiles = this.layoutModule.GetProfiles();

            if (profiles.Count == 1)
            {

                SelectedProfile = profiles[0] as Profile;
                tpSlimProfile.Visible = false;
                panel2.Visible = false;
                this.LoadTags();
            }
            else
            {
                tpSlimProfile.Visible = true;
                this.panel2.Visible = true;
                this.cbProfiles.Visible = true;
                this.cbProfiles.BeginUpdate();
                try
                {
                    cbProfiles.Items.Clear();
                    for (int i = 0; i <= profiles.Count - 1; i++)
                    {
                        cbProfiles.Items.Add(
                            profiles[i]
                            );
                    }
                    if (profiles.Count > 0)
                    {
                        // Setting SelectedIndex raises SelectedIndexChanged, so
                        // cbProfiles_SelectedIndexChanged sets SelectedProfile and loads the tags
                        // for the first profile.
                        cbProfiles.SelectedIndex = 0;
                        SelectedProfile = cbProfiles.SelectedItem as Profile;
                    }
                }
                finally
                {
                    this.cbProfiles.EndUpdate();
                }

            }
        }

        /// <summary>
        /// Loads the tags tree.
        /// </summary>
        public void LoadTags()
        {
            // Passing -1 asks for no particular tag to be preselected, so the first group node
            // ends up selected.
            this.LoadTags(-1);
        }

        private void LoadTags(int selectedTagPrimaryKey)
        {
            LoadTags(selectedTagPrimaryKey, null);
        }

        /// <summary>
        /// Rebuilds the whole tree from the active profile's tag groups, keeping only tags whose
        /// description contains the search pattern. Matching ignores case and diacritics on both
        /// sides. For example, "ŽLUT" becomes "zlut" and matches a description "Žlutý text", which
        /// becomes "zluty text". Any exception during the rebuild is swallowed, and EndUpdate
        /// always runs.
        /// </summary>
        private void LoadTags(int selectedTagPrimaryKey, string searchPattern)
        {
            string pattern = string.IsNullOrEmpty(searchPattern) ? string.Empty : Quaretix.ValleTra.Misc.General.StringUtils.RemoveDiacritics(searchPattern.ToLower()).ToString();

            TreeNode selectNode = null;
            this.tvTags.BeginUpdate();
            try
            {
                this.tvTags.Nodes.Clear();
                // Set before GetTagGroups so the groups are read under the chosen profile;
                // DoEditItem later reads ActiveProfile.PrimaryKey.
                InstanceInfo.Infrastructure.BusinessCore.ActiveProfile = SelectedProfile;
                TagGroupsCollection grpColl = layoutModule.GetTagGroups();
                grpColl.OrderByPriority = true;
                for (int i = 0; i <= grpColl.Count - 1; i++)
                {
                    TreeNode tv = new TreeNode();
                    tv.Tag = grpColl[i];
                    tv.ImageIndex = 1;
                    tv.SelectedImageIndex = 1;
                    tv.Text = grpColl[i].Description;
                    TagCollection tags = grpColl[i].Tags;
                    // The same three settings are applied to TagProperties in ShowTagProperties
                    // before their rows are built.
                    tags.Priority = System.Int32.MinValue;
                    tags.Using = System.Int32.MinValue;
                    tags.OrderByPriority = true;
                    if (tags.Count > 0)
                    {
                        for (int j = 0; j <= tags.Count - 1; j++)
                        {
                            Tag tag = tags[j];
                            if (!string.IsNullOrEmpty(pattern) && !(
                                Quaretix.ValleTra.Misc.General.StringUtils.RemoveDiacritics(tag.Description.ToLower()).ToString().Contains(pattern)))
                            {
                                continue;
                            }
                            TreeNode x = new TreeNode();

                            x.Tag = tag;
                            // Remembers the node of the tag to reselect; when several tags match,
                            // the last one wins.
                            if (tag.PrimaryKey == selectedTagPrimaryKey) selectNode = x;
                            x.NodeFont = this.Font;

                            x.Text = tag.Description;
                            x.ImageIndex = 0;
                            x.SelectedImageIndex = 0;
                            tv.Nodes.Add(x);
                        }
                        // A group is added only when at least one of its tags passed the filter,
                        // so a search hides groups that have no matching tags.
                        if (tv.Nodes.Count > 0)
                        {
                            this.tvTags.Nodes.Add(tv);
                            tv.Expand();
                        }
                    }
                }
                if (this.tvTags.Nodes.Count > 0)
                {
                    // Without a match the first group node is selected, which makes
                    // tvTexts_AfterSelect hide the property grid. With a match the tree scrolls so
                    // the tag's parent group is the top visible node.
                    if (selectNode == null)
                        this.tvTags.SelectedNode = this.tvTags.Nodes[0];
                    else
                    {
                        this.tvTags.SelectedNode = selectNode;
                        this.tvTags.TopNode = selectNode.Parent;
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                this.tvTags.EndUpdate();
            }
        }

        private void cbProfiles_Format(object sender, ListControlConvertEventArgs e)
        {
            // Shows the profile's ISObject.TextID in the combo instead of the profile's ToString.
            e.Value = ((Profile)e.ListItem).ISObject.TextID;
        }

        #region private void tvTexts_AfterSelect(object sender, TreeViewEventArgs e)
        /// <summary>
        /// Prepares the interface when other folder is selected.
        /// </summary>
        private void tvTexts_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Reads tvTags.SelectedNode rather than e.Node, which lets
            // ModuleControl_VisibleChanged call this handler with a throwaway node.
            tpText.Text = this.tpText.Tag.ToString() + " " + this.tvTags.SelectedNode.Text;

            // Level 0 nodes are tag groups, which have no properties, so the grid is hidden.
            // Deeper nodes carry a Tag in their Tag property.
            if (this.tvTags.SelectedNode.Level == 0)
                this.pnlProps.Visible = false;
            else
            {
                ShowTagProperties((Tag)this.tvTags.SelectedNode.Tag);
                this.pnlProps.Visible = true;
            }
        }

        #endregion

        /// <summary>
        /// Rebuilds one grid row per property, in the collection's priority order. Columns hold the
        /// description, the text in the active user language, the display value and a "…" edit
        /// button. dgProps_CellClick relies on row i matching TagProperties[i].
        /// </summary>
        private void ShowTagProperties(Tag tag)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                dgProps.Tag = tag;
                tag.TagProperties.OrderByPriority = true;
                tag.TagProperties.Priority = System.Int32.MinValue;
                tag.TagProperties.Using = System.Int32.MinValue;
                dgProps.RowCount = tag.TagProperties.Count;
                for (int i = 0; i <= tag.TagProperties.Count - 1; i++)
                {
                    dgProps.Rows[i].Cells[0].Value =
                        tag.TagProperties[i].Description;

                    dgProps.Rows[i].Cells[1].Value =
                        GetTagPropertyUserLanguageText(tag.TagProperties[i]);

                    dgProps.Rows[i].Cells[2].Value =
                        GetTagPropertyValue(tag.TagProperties[i]);
                    dgProps.Rows[i].Cells[3].Value = "…";

                    dgProps.Rows[i].DefaultCellStyle.ForeColor= System.Drawing.SystemColors.ControlText;
                    // The value cell turns blue when the property has no value of its own for the
                    // profile and shows the default; otherwise it uses ControlText. DoEditItem
                    // applies the same colour rule after an edit.
                    dgProps.Rows[i].Cells[2].Style.ForeColor =
                    dgProps.Rows[i].Cells[1].Style.SelectionForeColor = (tag.TagProperties[i].TagValue == null) ? System.Drawing.Color.Blue : (dgProps.Rows[i].DefaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText);
                    // Odd rows use the theme's LightBG colour and even rows its MainBG colour. The
                    // selection back colour equals the back colour, so a selected cell looks
                    // unselected.
                    if (i % 2 != 0 ) dgProps.Rows[i].DefaultCellStyle.SelectionBackColor  = dgProps.Rows[i].DefaultCellStyle.BackColor = ThemeColorManager.GetColorElementData(ColorElement.LightBG).FirstColor;
                    else dgProps.Rows[i].DefaultCellStyle.SelectionBackColor = dgProps.Rows[i].DefaultCellStyle.BackColor = ThemeColorManager.GetColorElementData(ColorElement.MainBG).FirstColor;
                    dgProps.Rows[i].Cells[3].Style.SelectionBackColor = dgProps.Rows[i].Cells[3].Style.BackColor = SystemColors.Control;
                }
                dgProps.Invalidate();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        #region private string GetTagPropertyUserLanguageText(Quaretix.ValleTra.LayoutModule.TagProperties tagProperty)
        /// <summary>
        /// Gets current language text for given property.
        /// </summary>
        private string GetTagPropertyUserLanguageText(
            Quaretix.ValleTra.LayoutModule.TagProperties tagProperty)
        {
            string Result = String.Empty;
            if (String.IsNullOrEmpty(tagProperty.TextID))
                return Result;

            try
            {
                UserText tagData = new UserText(InstanceInfo.Infrastructure.BusinessCore, tagProperty.TextID);
                if (tagData != null)
                {
                    foreach (UserLanguageText data in tagData.AllUserLanguageTexts)
                    {
                        if (data.IDLanguage ==
                            InstanceInfo.Infrastructure.BusinessCore.ActiveLanguage.IDLanguage)
                        {
                            if (data.UseUserText)
                                Result = data.Text;
                            else
                                Result = data.DefaultText;
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                return String.Empty;
            }
            return Result;
        }
        #endregion

        /// <summary>
        /// Shows the property's own value, or its default when it has none. A matching entry from
        /// the possible texts comes first. Otherwise a bool maps to language string 1150 for true
        /// and 1151 for false, enums go through GetTagValueEnum, and anything else uses ToString,
        /// with null staying null.
        /// </summary>
        private string GetTagPropertyValue(Quaretix.ValleTra.LayoutModule.TagProperties tagProperty)
        {
            object obj = tagProperty.TagValue == null ? tagProperty.DefaultValue : tagProperty.TagValue.Value;
            bool isValue = false;
            string possibleText = GetPossibleText(tagProperty, ref isValue);

            if (isValue)
                return possibleText;

            if (tagProperty.Type == typeof(bool))
                return (bool)obj ? InstanceInfo.Infrastructure.LanguageManager.GetString(1150) : InstanceInfo.Infrastructure.LanguageManager.GetString(1151);
            if (tagProperty.Type.IsEnum)
                return GetTagValueEnum(obj);

            return obj == null ? null : obj.ToString();
        }

        /// <summary>
        /// isValue tells the caller whether a possible text was found, so an empty possible text
        /// can be told apart from no match. For a string, the trimmed value is matched
        /// case-insensitively against PossibleValues and the text at the same index is returned.
        /// For example, value " Left " with PossibleValues ["left","right"] matches index 0 and
        /// returns PossibleTexts[0]. For a bool, at least two texts are needed: true maps to
        /// PossibleTexts[0] and false to PossibleTexts[1].
        /// </summary>
        private string GetPossibleText(Quaretix.ValleTra.LayoutModule.TagProperties tagProperty, ref bool isValue)
        {
            isValue = false;

            if ((tagProperty.PossibleTexts != null) && (tagProperty.PossibleTexts.Count > 0))
            {
                if (tagProperty.Type == typeof(string))
                {
                    if ((tagProperty.PossibleValues != null) && (tagProperty.PossibleValues.Count > 0))
                    {
                        string value =(tagProperty.TagValue != null) ? tagProperty.TagValue.Value.ToString().Trim() : tagProperty.DefaultValue.ToString().Trim();

                        for (int i = 0; i <= tagProperty.PossibleValues.Count - 1; i++)
                        {
                            if (String.Compare(value, tagProperty.PossibleValues[i].ToString().Trim(), true) == 0)
                            {
                                isValue = true;
                                return tagProperty.PossibleTexts[i];
                            }
                        }
                    }
                }
                else if (tagProperty.Type == typeof(bool))
                {
                    bool boolValue = (tagProperty.TagValue == null) ? (bool)tagProperty.DefaultValue : (bool)tagProperty.TagValue.Value;
                    if (tagProperty.PossibleTexts.Count >= 2)
                    {
                        isValue = true;
                        if (boolValue) return tagProperty.PossibleTexts[0]; else return tagProperty.PossibleTexts[1];
                    }

                }
            }


            return string.Empty;
        }

        private void dgProps_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Only the button column, index 3, opens the editor; RowIndex -1 is the header row.
            if (e.ColumnIndex == 3 && e.RowIndex >= 0)
            {
                //chceme upravit modifikovane texty
                Tag tag = (Tag)tvTags.SelectedNode.Tag;

                this.DoEditItem(tag.TagProperties[e.RowIndex], e.RowIndex);
            }
        }

        #region private void DoEditItem(Quaretix.ValleTra.LayoutModule.TagProperties tagProperty, int rowIndex)
        /// <summary>
        /// Runs only after OK in the dialog. Choosing the default removes the property's value for
        /// the active profile; otherwise a value is created when missing and then set. The parent
        /// tag group is then saved, the user text is updated if the dialog has one, and the value
        /// cell is refreshed and recoloured. The dialog is disposed in every case.
        /// </summary>
        private void DoEditItem(Quaretix.ValleTra.LayoutModule.TagProperties tagProperty, int rowIndex)
        {
            TagGroups tagGroup = this.tvTags.SelectedNode.Parent.Tag as TagGroups;

            TagValueEdit frm = new TagValueEdit(tagProperty);
            try
            {
                //otevruju frm
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    tagGroup.PrepareForUpdate();
                    //aktualizuju text do databaze
                    if (frm.IsDefault)
                    {
                        tagProperty.RemoveValueForProfile(InstanceInfo.Infrastructure.BusinessCore.ActiveProfile.PrimaryKey);
                    }
                    else
                    {
                        if (tagProperty.TagValue == null) tagProperty.CreateTagPropertiesValue();
                        tagGroup.PrepareForUpdate();
                        tagProperty.TagValue.Value = frm.TagValue;
                    }

                    tagGroup.Save(false);

                    if (frm.UserText != null) frm.UpdateTextData();
                    dgProps.Rows[rowIndex].Cells[2].Value = this.GetTagPropertyValue(tagProperty);

                    if (!frm.IsDefault)
                    {
                        dgProps.Rows[rowIndex].Cells[2].Style.ForeColor =
                            dgProps.Rows[rowIndex].Cells[2].Style.SelectionForeColor = SystemColors.ControlText;
                    }
                    else
                    {
                        dgProps.Rows[rowIndex].Cells[2].Style.ForeColor =
                            dgProps.Rows[rowIndex].Cells[2].Style.SelectionForeColor = Color.Blue;
                    }
                    dgProps.Refresh();
                }
            }
            finally
            {
                if (frm != null) frm.Dispose();
            }
        }
        #endregion

        /// <summary>
        /// Maps Position values to language strings, with any Position not listed falling back to
        /// string 1158. Values of any other enum type use their ToString.
        /// </summary>
        public string GetTagValueEnum(object value)
        {
            if (value.GetType() == typeof(Position))
            {
                switch ((Position)value)
                {
                    case Position.BottomLeft:
                        return InstanceInfo.Infrastructure.LanguageManager.GetString(1159);
                    case Position.BottomRight:
                        return InstanceInfo.Infrastructure.LanguageManager.GetString(1160);
                    case Position.TopCenter:
                        return InstanceInfo.Infrastructure.LanguageManager.GetString(1161);
                    case Position.TopLeft:
                        return InstanceInfo.Infrastructure.LanguageManager.GetString(1162);
                    default:
                        return InstanceInfo.Infrastructure.LanguageManager.GetString(1158);
                }

                
            }
            return value.ToString();
        }

        private void cbProfiles_MouseDown(object sender, MouseEventArgs e)
        {

        }

        private void cbProfiles_EnabledChanged(object sender, EventArgs e)
        {
        }

        private void dgProps_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        private void tvTags_MouseHover(object sender, EventArgs e)
        {
            if (sender is TreeView)
            {
                TreeView tv = sender as TreeView;
                // Moves input focus to the tree as soon as the pointer rests over it.
                tv.Focus();
            }
        }

        /// <summary>
        /// When the control becomes visible again with a tag selected, the grid is rebuilt for the
        /// current selection. Any exception is logged instead of being thrown, and the cursor is
        /// reset either way.
        /// </summary>
        private void ModuleControl_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                if ((sender as ModuleControl).Visible && this.tvTags.SelectedNode != null)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    tvTexts_AfterSelect(sender, new TreeViewEventArgs(new TreeNode()));
                }
            }
            catch (Exception exc)
            {
                ProtocolSender.Instance.LogException(exc, InstanceInfo.Infrastructure);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void txbSearch_TextChanged(object sender, EventArgs e)
        {
            // Every keystroke rebuilds the tree with the new filter and no tag preselected, so the
            // first visible group becomes selected.
            this.LoadTags(-1, (sender as TextBox).Text);
        }

        private void txbSearch_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Clearing the text raises TextChanged, which reloads the full unfiltered tree.
            if (e.KeyCode == Keys.Escape) (sender as TextBox).Text = string.Empty;
        }
    }
}
