/*
 * A WinForms user control for editing layouts: it lists profiles and the skins available in them,
 * and keeps the template set, schema, usage conditions and Save state in step with the selected
 * skin. The constructor builds the layout module and file systems first, then loads template sets
 * and profiles. Selecting the first profile cascades into loading skins and selecting one.
 * btnSave.Enabled serves as the unsaved-changes flag shared by every handler. disableEvents and
 * isRetry stop handlers from prompting or doing work again while the code itself changes
 * selections. A data exchange strip in the toolbar saves pending edits before any sync or upload
 * runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Codebooks;
using Quaretix.ValleTra.Designer.Codebooks.SkinUsageConditionCodebook;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.Designer.GUI.Dialogs;
using Quaretix.ValleTra.Designer.SQLFS;
using Quaretix.ValleTra.LayoutModule;

namespace Quaretix.ValleTra.Designer.Modules.LayoutModule
{
    public partial class ModuleControl : UserControl
    {
        #region Consts

        private const int THUMBNAIL_WIDTH = 80;
        private const int THUMBNAIL_HEIGHT = 60;

        #endregion


        /// <summary>
        /// Layout module
        /// </summary>
        private Quaretix.ValleTra.LayoutModule.LayoutModule layoutModule;

        /// <summary>
        /// Filled by LoadProfiles in the same order as the items of cbProfiles, so
        /// cbProfiles.SelectedIndex is used directly as an index into this collection.
        /// </summary>
        private ProfileCollection profiles;
        /// <summary>
        /// Replaced on every ShowSkinsInSelectedProfile call with all skins from the layout module;
        /// ShowSkinUsageConditions returns early when it is empty.
        /// </summary>
        private SkinCollection skins;

        /// <summary>
        /// Sql file system
        /// </summary>
        private SQLFileSystem sqlFileSystem;
        /// <summary>
        /// A second file system instance built on the same infrastructure as sqlFileSystem, created
        /// together with it in CreateComponentsEx.
        /// </summary>
        private SQLFileSystem cssSQLFileSystem;

        private DesignerUtilities.EnhCSSParser cssParser;
        private CssClientComponentInstance activeCssInstance;

        /// <summary>
        /// Created lazily on the first ShowSkinUsageConditions call and reused for every later skin
        /// and profile.
        /// </summary>
        private SkinUsageConditionCodebook skinUsageConditionCodebook;

        private AVGradientPanel avGradientPanel1;
        private AVThickPanel tpStructure;
        private Splitter splitter1;
        private AVThinPanel tpSlimStructure;
        private ComboBox cbProfiles;
        private AVThinPanel tpSlimSkins;
        private Panel panel1;
        private Panel panel2;
        private DoubleBufferedListBox lbSkins;
        private ImageList ilImages;
        private Panel pnlClientArea;
        private ToolStrip tsSkinUsageConditions;
        private ToolStripButton tsbSetDefaultSkin;
        private ImageComboBox cbSchemata;
        private ImageComboBox cbTemplateSets;
        private AVGradientPanel avGradientPanel2;
        private TabControl tcMain;
        private TabPage tpImages;
        private TabPage tpColors;
        private AVThickPanel avThickPanel1;
        private Panel panel5;
        private Panel panel8;
        private Panel pnlImage;
        private Panel pnlImagePanel;
        private DoubleBufferedListBox lbImages;
        private Splitter spHorizontalSplitter;
        private PictureBox pbImage;
        private ToolStrip toolStrip1;
        private ToolStripButton btnChangeImage;
        private ToolStripButton btnRemoveImage;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripLabel lblImageWidth;
        private ToolStripTextBox tbImageWidth;
        private Panel pnlImageContainer;
        private ToolStripLabel lblImageHeight;
        private ToolStripTextBox tbImageHeight;
        private ToolStripLabel lblSpacer;
        private ToolStripButton btnSetDefaultSize;
        private AVThinPanel tpImageName;
        private Panel panel7;
        private AVLabeledEdit leImageName;
        private AVLabeledEdit leImagePath;
        private AVLabeledEdit leImageSize;
        private AVLabeledEdit leImageType;
        private Panel panel9;
        private Splitter spImageSplitter;
        private Label lblImageWarning;
        private Panel pnlImageWarning;
        private PictureBox pictureBox1;
        private ImageList ilLayouts;
        private AVGradientPanel avGradientPanel4;
        private AVThinPanel tpSettings;
        private Label lblHSpacer;
        private Panel panel10;
        private Splitter splitter2;
        private AVGradientPanel avGradientPanel5;
        private Panel panel11;
        private TreeView tvLevels;
        private AVThinPanel tpTemplateStruct;
        private Panel panel12;
        private AVGradientPanel avGradientPanel6;
        private DoubleBufferedPanel pnlElementSettingsClientArea;
        private Label lblElementSettingsName;
        private PictureBox pictureBox2;
        private AVThinPanel tpElementSettings;
        private Splitter splPreview;
        private AVGradientPanel pnlPreview;
        private Panel pnlPreviewClientArea;
        private AVThinPanel tpPreview;
        private Button btnSetDefaultCss;
        private WebBrowser wbPreviewBrowser;
        private ToolStrip tsColors;
        private ToolStripButton btnExportCss;
        private ToolStripButton btnImportCss;
        private OpenFileDialog openFileDialog;
        private SaveFileDialog saveFileDialog;
        private ToolStrip toolStrip2;
        private ToolStripButton btnSave;
        private Button btnProfLanguages;
        private Button btnSelectDefaultCategory;
        private AVLabeledEdit leDefaultCategory;
        private Button btnSelectDefaultPriceList;
        private AVLabeledEdit leDefaultPriceList;
        private ToolStrip toolStrip3;
        private ToolStripComboBox tsPictureSel;
        private ToolStripLabel tsShowPictsLabel;
        private Panel panel14;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripLabel tsSelCssLabel;
        private ToolStripComboBox tsSelCssCombo;
        private Panel panel3;
        private AVGradientPanel avGradientPanel7;
        private AVThinPanel avLayout;
        private Panel panel18;
        private TabControl tcSkin;
        private TabPage tabPage1;
        private TabPage tpSkinUsageCondition;
        private Panel panel19;
        private Panel panel20;
        private AVThinPanel avSchemaPanel;
        private Panel panel16;
        private UnderlineLabel ulLayout;
        private UnderlineLabel tpScheme;
        private UnderlineLabel tpTemplatesSet;
        private Panel panel17;
        private Button btnPosLayout;
        private Panel panel21;
        private Panel panel6;
        private ToolStripButton tsCloneSkin;
        private ToolStripButton tsDeleteSkin;
        private Button tsCloneSchema;
        private Button tsDeleteSchema;
        private ToolTip toolTip1;
        private Panel panel13;
        private Panel pnlElementSettings;
        private Panel panel15;
        private Panel panel4;

        private bool imagesLoaded = false;
        /// <summary>
        /// Holds three placeholders; UpdateGUI replaces it with the localized format during
        /// construction, so this default applies only before that.
        /// </summary>
        private string strSizeFormat = "{0}x{1} pixelu, {2}";
        private List<CssClientComponentInstance> cssClientComponentInstances = new List<CssClientComponentInstance>();
        /// <summary>
        /// True while the code itself changes selections, during construction and while a newly
        /// chosen skin is applied; lbSkins_SelectedIndexChanged then skips the unsaved-data prompt.
        /// </summary>
        private bool disableEvents = false;
        /// <summary>
        /// The last skin whose selection was accepted; a Cancel in the unsaved-data prompt puts the
        /// list selection back to it.
        /// </summary>
        private Skin activeSkin = null;
        /// <summary>
        /// Set while the skin selection is being reverted, because assigning lbSkins.SelectedItem
        /// raises SelectedIndexChanged again and that nested call must do nothing.
        /// </summary>
        private bool isRetry = false;
        private IContainer components = null;

        /// <summary>
        /// Creates an instance of ModuleControl.
        /// </summary>
        public ModuleControl()
        {
            // Suppresses unsaved-data prompts from selection handlers reached while profiles and
            // skins load below.
            disableEvents = true;
            InitializeComponent();
            // Must run before ShowTemplateSets and LoadProfiles, because LoadProfiles calls
            // layoutModule.GetProfiles and layoutModule is created here.
            CreateComponentsEx();
            ShowTemplateSets();
            LoadProfiles();
            UpdateGUI();

            // Adds a data exchange strip to toolStrip2 for the "LAYOUT" sync type. Download all,
            // upload all and upload changes are on; download changes and sync are off.
            Quaretix.ValleTra.Designer.GUI.Components.DataExchangeStrip ds = new Quaretix.ValleTra.Designer.GUI.Components.DataExchangeStrip();
            toolStrip2.Items.Add(ds);
            Quaretix.ValleTra.Designer.GUI.Components.DataExchangeStrip.SyncStructure _loadStrips = new Quaretix.ValleTra.Designer.GUI.Components.DataExchangeStrip.SyncStructure();
            // Attached before LoadStrips so that edits are saved before the strip's buttons act.
            ds.BeforeAction += new EventHandler(BeforeAction);
            _loadStrips.DownloadAll = true;
            _loadStrips.SyncType = "LAYOUT";
            _loadStrips.UploadAll = true;
            _loadStrips.UploadChanges = true;
            _loadStrips.DownloadChanges = false;
            _loadStrips.SyncEnabled = false;
            ds.Infrastructure = InstanceInfo.Infrastructure;
            ds.LoadStrips(_loadStrips);

            disableEvents = false;
            // Cleared last, so changes made while loading do not count as user edits that need
            // saving.
            btnSave.Enabled = false;
        }

        private void BeforeAction(object sender, EventArgs e)
        {
            // Saves only when there are unsaved changes and the sender is one of the strip buttons
            // named tsSync, tsUploadAll or tsUploadChanges, so uploads carry the current edits.
            // Any other button proceeds without saving.
            if ((sender != null && sender is ToolStripButton && btnSave.Enabled) &&
               ((sender as ToolStripButton).Name == "tsSync" || 
                (sender as ToolStripButton).Name == "tsUploadAll" || 
                (sender as ToolStripButton).Name == "tsUploadChanges")) btnSave_Click(btnSave, EventArgs.Empty);
        }

        /// <summary>
        /// Create profile components
        /// </summary>
        private void CreateComponentsEx()
        {
            // Layout module
            layoutModule = new Quaretix.ValleTra.LayoutModule.LayoutModule(InstanceInfo.Infrastructure.DbEngine, InstanceInfo.Infrastructure.LogObject, InstanceInfo.Infrastructure.CacheManager, InstanceInfo.Infrastructure.BusinessCore);            
            // SQL file system
            sqlFileSystem = new SQLFileSystem(InstanceInfo.Infrastructure);            
            // Both file systems share InstanceInfo.Infrastructure but are separate objects.
            cssSQLFileSystem = new SQLFileSystem(InstanceInfo.Infrastructure);                        
        }


        /// <summary>
        /// Loads the settings for this control from the designer settings file
        /// </summary>
        public void LoadSettings()
        {            
        }

        /// <summary>
        /// Save the settings that were loaded by LoadSettings
        /// </summary>
        public void SaveSettings()
        {            
        }

        /// <summary>
        /// Update the GUI, after the active language has changed.
        /// </summary>
        private void UpdateGUI()
        {
            // Every caption below comes from LanguageManager by StringId, so the texts follow the
            // active language at the time of the call.
            ulLayout.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.Layout);

            avThickPanel1.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.GeneralProperties);
            tpStructure.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.Structure);
            // Thin panel captions get a leading space, unlike the thick panel captions above.
            tpSlimStructure.Text = " " + InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.Structure);
            tpSlimSkins.Text = " " + InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.Skins);
            tsbSetDefaultSkin.Text = tsbSetDefaultSkin.ToolTipText = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.SetAsDefaultSkin);
            tpScheme.Text = " " + InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.ColorCatalog);
            tpTemplatesSet.Text = " " + InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.TemplatesComplex);
            tpSlimSkins.Text = " " + InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.Skins); 
            tpColors.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.ColorReplacement);
            
            // Images
            tpImages.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.Images);
            btnChangeImage.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.Change);
            btnRemoveImage.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.Remove);
            lblImageWidth.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.Width);
            lblImageHeight.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.Height);
            btnSetDefaultSize.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.SetToDefault);
            btnSetDefaultSize.ToolTipText = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.SetNewSize);
            tsShowPictsLabel.Text = " " + InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.Show);
            // Replaces the default size format with the localized one.
            strSizeFormat = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.SizeOfTheImage); 
            leImageName.LabelText = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.Name);
            leImageType.LabelText = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.Type);
            leImageSize.LabelText = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.Size);
            leImagePath.LabelText = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.Path);

            // Settings            
            tpSettings.Text = " " + InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.SettableElements);
            tpTemplateStruct.Text = " " + InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.TemplateStructure);
            tpElementSettings.Text = " " + InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.LayoutProperties);
            // Image list rows have a fixed height of 115 pixels.
            lbImages.ItemHeight = 115;

            // Preview
            tpPreview.Text = " " + InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.PreviewComplex);
            btnSetDefaultCss.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.SetDefaultComplex);

            lblImageWarning.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.ImageToSmall);

            // Save class            
            btnSave.Text = btnSave.ToolTipText = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.SaveFile);

            // Skin usage condition
            tpSkinUsageCondition.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.SkinUsageCondition);

            // Colors
            btnExportCss.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.ExportToCss);
            btnExportCss.ToolTipText = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.ExportCssFile);
            btnImportCss.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.ImportCss);
            btnImportCss.ToolTipText = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.ImportCssFile);

            // Profile
            btnProfLanguages.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.AvailableLanguageVersions);
            leDefaultPriceList.LabelText = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.DefPricelist);
            leDefaultCategory.LabelText = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.DefCategory);

            // The five filter entries are appended in this order, and the index selected below
            // refers to it: 0 is All.
            tsPictureSel.Items.Add(InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.All));
            tsPictureSel.Items.Add(InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.NotDefaultSizeOnly));
            tsPictureSel.Items.Add(InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.OnlyNavigation));
            tsPictureSel.Items.Add(InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.OnlyProduct2));
            tsPictureSel.Items.Add(InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.OnlyErrors));
            AVLabeledEdit.SetWidthOfComboBox(tsPictureSel);
            tsPictureSel.SelectedIndex = 0;

            tsSelCssLabel.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.Show);
            // Index 0, the only active schema, is selected by default below.
            tsSelCssCombo.Items.Add(InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.OnlyActiveSchema));
            tsSelCssCombo.Items.Add(InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.AllCssFiles));
            tsSelCssLabel.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.Presentation2);
            tsSelCssCombo.SelectedIndex = 0;
            AVLabeledEdit.SetWidthOfComboBox(tsSelCssCombo);

            toolTip1.SetToolTip(tsCloneSchema, InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.CloneSkinColor));
            tsCloneSkin.AutoToolTip = true;
            tsCloneSkin.ToolTipText = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.CloneSkin);

            //Layout library
            avLayout.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.Layouts);
            avSchemaPanel.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.ColorSchemes);
            toolTip1.SetToolTip(tsDeleteSchema, InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.DeleteSkinScheme));
            tsDeleteSkin.ToolTipText = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.DeleteSkin);
            tsDeleteSkin.AutoToolTip = true;
            toolTip1.SetToolTip(btnPosLayout, InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.PositionLayout));

            //Theme
            ThemeColorManager.ThemeForm(this);
            btnPosLayout.BackColor = panel16.BackColor;
        }

        #region Skins stuff

        private void LoadProfiles()
        {
            // The combo shows each profile's TextID, in collection order, keeping combo indices
            // aligned with profiles.
            profiles = layoutModule.GetProfiles();
            // BeginUpdate is paired with EndUpdate in finally, so redrawing resumes even if
            // filling the combo throws.
            cbProfiles.BeginUpdate();
            try
            {
                cbProfiles.Items.Clear();
                for (int i = 0; i <= profiles.Count - 1; i++)
                {
                    cbProfiles.Items.Add(profiles[i].ISObject.TextID);
                }
                // Selecting index 0 triggers the profile change handler, which loads the skins.
                // With no profiles nothing is selected and no skins are loaded.
                if (profiles.Count > 0) cbProfiles.SelectedIndex = 0;
            }
            finally
            {
                cbProfiles.EndUpdate();
            }
        }


        /// <summary>
        /// Show skins that are in selected profiles
        /// </summary>
        public void ShowSkinsInSelectedProfile()
        {
            // Remembers the index so the same position can be reselected after the list is
            // rebuilt. For example, index 3 is restored if at least 4 skins come back; with only 2
            // skins nothing is selected.
            int selIndex = lbSkins.SelectedIndex;

            // Every skin is listed; the relation to the selected profile is expressed only through
            // the Tag set by SetSkinTag.
            skins = layoutModule.GetAllSkins();
            lbSkins.BeginUpdate();
            try
            {
                lbSkins.Items.Clear();
                bool hasDefault = false;
                for (int i = 0; i <= skins.Count - 1; i++)
                {
                    // Skin objects are stored as items; lbSkins_Format supplies their displayed
                    // text.
                    lbSkins.Items.Add(skins[i]);

                    Skin skin = (Skin)skins[i];
                    // Makes the profile selected in cbProfiles the active profile before its usage
                    // conditions are read. This needs a profile to be selected.
                    InstanceInfo.Infrastructure.BusinessCore.ActiveProfile = profiles[cbProfiles.SelectedIndex];
                    SkinUsageConditionCollection cond = (InstanceInfo.Infrastructure.BusinessCore.ActiveProfile as Profile).AllSkinUsageConditions;
                    if (SetSkinTag(skin, cond)) hasDefault = true;
                }

                // If no listed skin is the default for this profile, the first skin is made
                // default and saved.
                if (!hasDefault && lbSkins.Items.Count > 0)
                {
                    SetFirstSkinAsDefault();
                }

                if (selIndex >= 0)
                {
                    if (lbSkins.Items.Count - 1 >= selIndex) lbSkins.SelectedIndex = selIndex;
                }
                else
                {
                    if (lbSkins.Items.Count > 0) lbSkins.SelectedIndex = 0;
                }

                // Runs inside the BeginUpdate block, after the selection has been restored.
                UpdateSetDefaultUsageCondidionButton();
            }
            finally
            {
                lbSkins.EndUpdate();
            }

        }

        /// <summary>
        /// Creates a default usage condition linking the active profile to the first listed skin.
        /// The skin is saved immediately rather than waiting for the Save button.
        /// </summary>
        private void SetFirstSkinAsDefault()
        {
            SkinUsageCondition skinUsageCondidion = new SkinUsageCondition(InstanceInfo.Infrastructure.BusinessCore);
            skinUsageCondidion.Profile = InstanceInfo.Infrastructure.BusinessCore.ActiveProfile as Profile;
            skinUsageCondidion.Skin = lbSkins.Items[0] as Skin;
            skinUsageCondidion.IsDefault = true;
            (lbSkins.Items[0] as Skin).AllSkinUsageConditions.Add(skinUsageCondidion);
            (lbSkins.Items[0] as Skin).Save();
        }

        /// <summary>
        /// Marks a skin's Tag with its relation to the given conditions: 0 for no condition, 1 for
        /// a non-default condition, 2 for a default one. Returns true only for 2. A skin whose Tag
        /// is already set keeps it and yields false. For example, with conditions for skin key 5
        /// (non-default) and 7 (default), skin 5 gets 1, skin 7 gets 2 and true, and skin 9 gets 0.
        /// </summary>
        private static bool SetSkinTag(Skin skin, SkinUsageConditionCollection cond)
        {
            bool hasDefault = false;
            if (skin.Tag == null)
            {
                if (cond.Count == 0) skin.Tag = 0; else
                {
                    skin.Tag = 0;
                    // After a non-default match the loop continues, so a later default condition
                    // for the same skin still raises the Tag to 2; the first default match ends
                    // it.
                    for (int j = 0; j <= cond.Count - 1; j++)
                    {
                        if (cond[j].IDSkin == skin.PrimaryKey)
                        {
                            skin.Tag = 1;
                            if (cond[j].IsDefault)
                            {
                                hasDefault = true;
                                skin.Tag = 2;
                                break;
                            }
                        }
                    }
                }
            }
            return hasDefault;
        }

        /// <summary>
        /// Profile properties are shown first, then the skin list is rebuilt for the newly active
        /// profile.
        /// </summary>
        private void cbProfiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowSelectedProfileProperties();
            ShowSkinsInSelectedProfile();
        }

        private void urlReferenceControl_DataChanged(object sender, EventArgs e)
        {
            // Any data change marks the control as having unsaved edits.
            btnSave.Enabled = true;
        }

        /// <summary>
        /// Zobrazi ve seznamu skinu meno spravne anotovane
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lbSkins_Format(object sender, ListControlConvertEventArgs e)
        {
            // Shows the skin's TextID in the list instead of the object's default text.
            e.Value = ((Skin)e.ListItem).ISObject.TextID;
        }

        private void ShowSkinUsageConditions()
        {
            // Nothing is shown when there are no skins; the codebook keeps whatever it displayed
            // before.
            if (skins.Count == 0) return;

            Skin skin =  lbSkins.SelectedItem as Skin; 

            // The codebook is placed into the usage condition tab only once; later calls only
            // repoint it.
            if (skinUsageConditionCodebook == null)
            {
                skinUsageConditionCodebook = new SkinUsageConditionCodebook();
                skinUsageConditionCodebook.LayoutModule = layoutModule;
                CodebookHelper.InstantiateCodebook(tpSkinUsageCondition, false, skinUsageConditionCodebook, InstanceInfo.Infrastructure, InstanceInfo.Infrastructure.InterModuleMethodInvoker);
            }
            // Skin and profile must be assigned before PrepareData so the data is prepared for the
            // current pair.
            skinUsageConditionCodebook.Skin = skin;
            skinUsageConditionCodebook.Profile = (Profile)profiles[cbProfiles.SelectedIndex];
            skinUsageConditionCodebook.PrepareData();
        }      

        private void lbSkins_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skipped entirely during a revert so the prompt does not appear twice.
            if (!isRetry)
            {
                if (btnSave.Enabled && !disableEvents)
                {
                    // Yes saves and then continues; No falls through and the edits are discarded
                    // when Save is disabled below; Cancel restores the previous skin and stops.
                    switch (StandardHTMLDialog.Show(InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.UnsavedDataSave), InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.Save), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                    {
                        case DialogResult.Yes:
                            btnSave_Click(btnSave, EventArgs.Empty);
                            break;
                        case DialogResult.Cancel:
                            // isRetry makes the SelectedIndexChanged raised by the next assignment
                            // a no-op.
                            isRetry = true;
                            lbSkins.SelectedItem = activeSkin;
                            isRetry = false;
                            return;
                    }
                }


                // Selections changed by the steps below must not trigger unsaved-data prompts.
                disableEvents = true;
                btnPosLayout.Tag = null;
                UpdateSetDefaultUsageCondidionButton();
                SelectTemplateSet();
                ShowPrefferedSchemata();
                // activeSkin is updated after the template set and preferred schemata are
                // refreshed, but before SelectSchema and before it is made the business core's
                // active skin.
                activeSkin = lbSkins.SelectedItem as Skin;
                SelectSchema();
                InstanceInfo.Infrastructure.BusinessCore.ActiveSkin = activeSkin;
                ShowSkinUsageConditions();
                // Loading the new skin's data can enable Save, so it is cleared to start the new
                // skin without pending edits.
                btnSave.Enabled = false;
                disableEvents = false;
            }
            // Reset on every path, including the nested revert call.
            isRetry = false;
        }

        /// <summary>
        /// Selects the template set whose primary key matches the selected skin's template set.
        /// Returns false, leaving the combo unchanged, when no skin is selected or no set matches.
        /// </summary>
        private bool SelectTemplateSet()
        {
            if (lbSkins.SelectedItem == null) return false;

            for (int i = 0; i <= cbTemplateSets.Items.Count - 1; i++)
            {
                if (((TemplateSet)cbTemplateSets.Items[i]).PrimaryKey == ((Skin)lbSkins.SelectedItem).TemplateSet.PrimaryKey)
                {
                    // The index is assigned only when it differs, so the combo's selection change
                    // event is not raised when nothing changes.
                    if (cbTemplateSets.SelectedIndex != i) cbTemplateSets.SelectedIndex = i;
                    return true;
                }
            }

            return false;
        }

        #endregion
    }
}
