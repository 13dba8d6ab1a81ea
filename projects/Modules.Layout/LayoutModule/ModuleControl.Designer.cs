using System.Drawing;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.GUI.Components;

namespace Quaretix.ValleTra.Designer.Modules.LayoutModule
{
    public partial class ModuleControl
    {
        /// <summary>
        /// The screen: left the profile and its skins, right the skin's template set, scheme and
        /// layout over the tabs of the scheme's images and CSS elements (editor and preview).
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ilImages = new ImageList(components);
            ilLayouts = new ImageList(components);
            for (int i = 0; i < 6; i++)
            {
                ilImages.Images.Add(Properties.Resources.kostka);
                ilLayouts.Images.Add(Properties.Resources.pravy_dvousloupcovy);
            }
            toolTip1 = new ToolTip(components);
            openFileDialog = new OpenFileDialog();
            saveFileDialog = new SaveFileDialog();

            // Save strip (the data exchange strip joins it)
            toolStrip2 = new ToolStrip { Name = "toolStrip2" };
            btnSave = new ToolStripButton(null, Properties.Resources.settings, btnSave_Click, "btnSave");
            toolStrip2.Items.Add(btnSave);

            // Left: profile and skins
            tpStructure = new AVThickPanel { Dock = DockStyle.Top, Height = 28 };
            tpSlimStructure = new AVThinPanel { Dock = DockStyle.Top, Height = 20 };
            cbProfiles = new ComboBox { Name = "cbProfiles", Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
            cbProfiles.SelectedIndexChanged += cbProfiles_SelectedIndexChanged;
            panel1 = new Panel { Dock = DockStyle.Top, Height = 130 };
            btnProfLanguages = new Button { Location = new Point(4, 4), Width = 240 };
            btnProfLanguages.Click += btnProfLanguages_Click;
            leDefaultCategory = new AVLabeledEdit { Name = "leDefaultCategory", Location = new Point(4, 50), Width = 200, ReadOnly = true };
            btnSelectDefaultCategory = new Button { Name = "btnSelectDefaultCategory", Text = "…", Location = new Point(208, 49), Width = 36 };
            btnSelectDefaultCategory.Click += btnSelectDefaultCategory_Click;
            leDefaultPriceList = new AVLabeledEdit { Name = "leDefaultPriceList", Location = new Point(4, 98), Width = 200, ReadOnly = true };
            btnSelectDefaultPriceList = new Button { Name = "btnSelectDefaultPriceList", Text = "…", Location = new Point(208, 97), Width = 36 };
            btnSelectDefaultPriceList.Click += btnSelectDefaultPriceList_Click;
            panel1.Controls.AddRange(new Control[] { btnProfLanguages, leDefaultCategory, btnSelectDefaultCategory, leDefaultPriceList, btnSelectDefaultPriceList });
            tpSlimSkins = new AVThinPanel { Dock = DockStyle.Top, Height = 20 };
            tsSkinUsageConditions = new ToolStrip { Name = "tsSkinUsageConditions", Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
            tsbSetDefaultSkin = new ToolStripButton(null, Properties.Resources.kostka_red, tsbSetDefaultSkin_Click, "tsbSetDefaultSkin");
            tsCloneSkin = new ToolStripButton(null, Properties.Resources.page_copy, tsCloneSkin_Click, "tsCloneSkin") { DisplayStyle = ToolStripItemDisplayStyle.Image };
            tsDeleteSkin = new ToolStripButton(null, Properties.Resources.page_delete, tsDeleteSkin_Click, "tsDeleteSkin") { DisplayStyle = ToolStripItemDisplayStyle.Image };
            tsSkinUsageConditions.Items.AddRange(new ToolStripItem[] { tsbSetDefaultSkin, tsCloneSkin, tsDeleteSkin });
            lbSkins = new DoubleBufferedListBox { Name = "lbSkins", Dock = DockStyle.Fill, DrawMode = DrawMode.OwnerDrawFixed, ItemHeight = 20, FormattingEnabled = true };
            lbSkins.DrawItem += lbSkins_DrawItem;
            lbSkins.Format += lbSkins_Format;
            lbSkins.SelectedIndexChanged += lbSkins_SelectedIndexChanged;
            lbSkins.SelectedValueChanged += lbSkins_SelectedValueChanged;
            avGradientPanel1 = new AVGradientPanel { Dock = DockStyle.Left, Width = 250 };
            avGradientPanel1.Controls.AddRange(new Control[] { lbSkins, tsSkinUsageConditions, tpSlimSkins, panel1, cbProfiles, tpSlimStructure, tpStructure });
            splitter1 = new Splitter { Dock = DockStyle.Left };

            // Right, top: the skin's template set, scheme and layout; its usage conditions
            avThickPanel1 = new AVThickPanel { Dock = DockStyle.Top, Height = 28 };
            tcSkin = new TabControl { Dock = DockStyle.Top, Height = 150 };
            tabPage1 = new TabPage(InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.Skins));
            tpTemplatesSet = new UnderlineLabel { Location = new Point(6, 6), Width = 280 };
            cbTemplateSets = new ImageComboBox { Name = "cbTemplateSets", Location = new Point(6, 30), Width = 280, FormattingEnabled = true };
            cbTemplateSets.Format += cbTemplateSets_Format;
            cbTemplateSets.NeedBitmap += cbTemplateSets_NeedBitmap;
            cbTemplateSets.NeedColor += cbTemplateSets_NeedColor;
            cbTemplateSets.SelectedIndexChanged += cbTemplateSets_SelectedIndexChanged;
            tpScheme = new UnderlineLabel { Location = new Point(6, 62), Width = 280 };
            cbSchemata = new ImageComboBox { Name = "cbSchemata", Location = new Point(6, 86), Width = 220, FormattingEnabled = true };
            cbSchemata.Format += cbSchemata_Format;
            cbSchemata.NeedBitmap += cbSchemata_NeedBitmap;
            cbSchemata.NeedColor += cbSchemata_NeedColor;
            cbSchemata.SelectedIndexChanged += cbSchemata_SelectedIndexChanged;
            tsCloneSchema = new Button { Name = "tsCloneSchema", Image = Properties.Resources.page_copy, Location = new Point(230, 85), Size = new Size(26, 24) };
            tsCloneSchema.Click += tsCloneSchema_Click;
            tsDeleteSchema = new Button { Name = "tsDeleteSchema", Image = Properties.Resources.page_delete, Location = new Point(260, 85), Size = new Size(26, 24) };
            tsDeleteSchema.Click += tsDeleteSchema_Click;
            panel16 = new Panel { Location = new Point(300, 6), Size = new Size(260, 110) };
            ulLayout = new UnderlineLabel { Location = new Point(0, 0), Width = 250 };
            btnPosLayout = new Button { Name = "btnPosLayout", Location = new Point(0, 24), Size = new Size(250, 60), TextImageRelation = TextImageRelation.ImageBeforeText, FlatStyle = FlatStyle.Flat };
            btnPosLayout.Click += btnPosLayout_Click;
            panel16.Controls.AddRange(new Control[] { ulLayout, btnPosLayout });
            tabPage1.Controls.AddRange(new Control[] { tpTemplatesSet, cbTemplateSets, tpScheme, cbSchemata, tsCloneSchema, tsDeleteSchema, panel16 });
            tpSkinUsageCondition = new TabPage();
            tcSkin.TabPages.AddRange(new TabPage[] { tabPage1, tpSkinUsageCondition });
            avLayout = new AVThinPanel();
            avSchemaPanel = new AVThinPanel();

            // Right, images tab: the identifiers and the selected one's image
            tcMain = new TabControl { Name = "tcMain", Dock = DockStyle.Fill };
            tpImages = new TabPage();
            toolStrip3 = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
            tsShowPictsLabel = new ToolStripLabel();
            tsPictureSel = new ToolStripComboBox { Name = "tsPictureSel", DropDownStyle = ComboBoxStyle.DropDownList };
            tsPictureSel.Click += tsPictureSel_Click;
            tsPictureSel.SelectedIndexChanged += tsPictureSel_SelectedIndexChanged;
            toolStrip3.Items.AddRange(new ToolStripItem[] { tsShowPictsLabel, tsPictureSel });
            lbImages = new DoubleBufferedListBox { Name = "lbImages", Dock = DockStyle.Left, Size = new Size(320, 500), DrawMode = DrawMode.OwnerDrawFixed, ItemHeight = 115 };
            lbImages.DrawItem += lbImages_DrawItem;
            lbImages.SelectedIndexChanged += lbImages_SelectedIndexChanged;
            spHorizontalSplitter = new Splitter { Dock = DockStyle.Left };
            spHorizontalSplitter.SplitterMoved += splitter2_SplitterMoved;
            pnlImage = new Panel { Dock = DockStyle.Fill };
            tpImageName = new AVThinPanel { Dock = DockStyle.Top, Height = 20 };
            toolStrip1 = new ToolStrip { Name = "toolStrip1", GripStyle = ToolStripGripStyle.Hidden };
            btnChangeImage = new ToolStripButton(null, Properties.Resources.kostka, btnChangeImage_Click, "btnChangeImage");
            btnRemoveImage = new ToolStripButton(null, Properties.Resources.page_delete, btnRemoveImage_Click, "btnRemoveImage");
            toolStripSeparator1 = new ToolStripSeparator();
            lblImageWidth = new ToolStripLabel();
            // Mono lays a tool strip text box out at its TextBox's preferred width, 0 without a minimum size,
            // and raises no Enter or Leave for one on the strip's overflow: the boxes go by their focus.
            tbImageWidth = new ToolStripTextBox { Name = "tbImageWidth", AutoSize = false, Size = new Size(60, 21), TextBox = { MinimumSize = new Size(60, 0) } };
            tbImageWidth.GotFocus += tbImageWidth_Enter;
            tbImageWidth.LostFocus += tbImageWidth_Leave;
            lblImageHeight = new ToolStripLabel();
            tbImageHeight = new ToolStripTextBox { Name = "tbImageHeight", AutoSize = false, Size = new Size(60, 21), TextBox = { MinimumSize = new Size(60, 0) } };
            tbImageHeight.GotFocus += tbImageHeight_Enter;
            tbImageHeight.LostFocus += tbImageHeight_Leave;
            lblSpacer = new ToolStripLabel(" ");
            btnSetDefaultSize = new ToolStripButton(null, null, btnSetDefaultSize_Click, "btnSetDefaultSize");
            toolStrip1.Items.AddRange(new ToolStripItem[] { btnChangeImage, btnRemoveImage, toolStripSeparator1, lblImageWidth, tbImageWidth, lblImageHeight, tbImageHeight, lblSpacer, btnSetDefaultSize });
            panel7 = new Panel { Dock = DockStyle.Top, Height = 100 };
            leImageName = new AVLabeledEdit { Name = "leImageName", Location = new Point(6, 22), Width = 200, ReadOnly = true };
            leImageType = new AVLabeledEdit { Name = "leImageType", Location = new Point(220, 22), Width = 120, ReadOnly = true };
            leImageSize = new AVLabeledEdit { Name = "leImageSize", Location = new Point(6, 70), Width = 200, ReadOnly = true };
            leImagePath = new AVLabeledEdit { Name = "leImagePath", Location = new Point(220, 70), Width = 200, ReadOnly = true };
            panel7.Controls.AddRange(new Control[] { leImageName, leImageType, leImageSize, leImagePath });
            pnlImageWarning = new Panel { Dock = DockStyle.Top, Height = 24, Visible = false };
            pnlImageWarning.Paint += pnlImageWarning_Paint;
            pictureBox1 = new PictureBox { Image = Properties.Resources.kostka_red, Dock = DockStyle.Left, Width = 24 };
            lblImageWarning = new Label { Dock = DockStyle.Fill, BackColor = Color.Transparent };
            pnlImageWarning.Controls.AddRange(new Control[] { lblImageWarning, pictureBox1 });
            spImageSplitter = new Splitter { Dock = DockStyle.Top };
            spImageSplitter.Paint += spImageSplitter_Paint;
            pnlImageContainer = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            pnlImageContainer.Paint += pnlImageContainer_Paint;
            pbImage = new PictureBox { Name = "pbImage", Location = new Point(10, 10), SizeMode = PictureBoxSizeMode.StretchImage };
            pnlImageContainer.Controls.Add(pbImage);
            pnlImage.Controls.AddRange(new Control[] { pnlImageContainer, spImageSplitter, pnlImageWarning, panel7, toolStrip1, tpImageName });
            tpImages.Controls.AddRange(new Control[] { pnlImage, spHorizontalSplitter, lbImages, toolStrip3 });

            // Right, CSS tab: the elements' tree, the selected element's editor and its preview
            tpColors = new TabPage();
            tsColors = new ToolStrip { Name = "tsColors", GripStyle = ToolStripGripStyle.Hidden };
            btnExportCss = new ToolStripButton(null, Properties.Resources.page_copy, btnExportCss_Click, "btnExportCss");
            btnImportCss = new ToolStripButton(null, null, null, "btnImportCss");
            toolStripSeparator2 = new ToolStripSeparator();
            tsSelCssLabel = new ToolStripLabel();
            tsSelCssCombo = new ToolStripComboBox { Name = "tsSelCssCombo", DropDownStyle = ComboBoxStyle.DropDownList };
            tsSelCssCombo.Click += tsSelCssCombo_Click;
            tsSelCssCombo.SelectedIndexChanged += tsSelCssCombo_SelectedIndexChanged;
            tsColors.Items.AddRange(new ToolStripItem[] { btnExportCss, btnImportCss, toolStripSeparator2, tsSelCssLabel, tsSelCssCombo });
            tpSettings = new AVThinPanel { Dock = DockStyle.Top, Height = 20 };
            panel11 = new Panel { Dock = DockStyle.Left, Width = 240 };
            tpTemplateStruct = new AVThinPanel { Dock = DockStyle.Top, Height = 20 };
            tvLevels = new TreeView { Name = "tvLevels", Dock = DockStyle.Fill, HideSelection = false, ImageList = ilImages };
            tvLevels.AfterSelect += tvLevels_AfterSelect;
            panel11.Controls.AddRange(new Control[] { tvLevels, tpTemplateStruct });
            splitter2 = new Splitter { Dock = DockStyle.Left };
            pnlElementSettings = new Panel { Name = "pnlElementSettings", Dock = DockStyle.Fill };
            pnlElementSettings.Paint += pnlElementSettings_Paint;
            tpElementSettings = new AVThinPanel { Dock = DockStyle.Top, Height = 20 };
            lblElementSettingsName = new Label { Dock = DockStyle.Top, Height = 22, Font = new Font(Font, FontStyle.Bold), BackColor = Color.Transparent };
            pnlElementSettingsClientArea = new DoubleBufferedPanel { Name = "pnlElementSettingsClientArea", Dock = DockStyle.Top, Height = 130 };
            btnSetDefaultCss = new Button { Name = "btnSetDefaultCss", Dock = DockStyle.Top };
            btnSetDefaultCss.Click += btnSetDefaultCss_Click;
            splPreview = new Splitter { Dock = DockStyle.Top };
            pnlPreview = new AVGradientPanel { Dock = DockStyle.Fill };
            tpPreview = new AVThinPanel { Dock = DockStyle.Top, Height = 20 };
            pnlPreviewClientArea = new Panel { Dock = DockStyle.Fill };
            wbPreviewBrowser = new WebBrowser { Name = "wbPreviewBrowser", Dock = DockStyle.Fill };
            pnlPreviewClientArea.Controls.Add(wbPreviewBrowser);
            pnlPreview.Controls.AddRange(new Control[] { pnlPreviewClientArea, tpPreview });
            pnlElementSettings.Controls.AddRange(new Control[] { pnlPreview, splPreview, btnSetDefaultCss, pnlElementSettingsClientArea, lblElementSettingsName, tpElementSettings });
            tpColors.Controls.AddRange(new Control[] { pnlElementSettings, splitter2, panel11, tpSettings, tsColors });
            tcMain.TabPages.AddRange(new TabPage[] { tpImages, tpColors });

            pnlClientArea = new Panel { Dock = DockStyle.Fill };
            pnlClientArea.Controls.AddRange(new Control[] { tcMain, tcSkin, avThickPanel1 });
            Controls.AddRange(new Control[] { pnlClientArea, splitter1, avGradientPanel1, toolStrip2 });
            Name = "LayoutModuleControl";
            Size = new Size(1000, 680);
        }
    }
}
