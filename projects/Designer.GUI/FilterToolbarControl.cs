/*
 * Provides a two-row toolbar control. The top strip forwards clicks on its grid, search and filter
 * buttons to public events, and the lower strip holds one button per first-character filter. A
 * host sets Infrastructure first, which loads localized texts and resets the filter combo. It then
 * fills Filters, and fills AvailableCharFilters either directly or through LoadCharsFromDB. The
 * AvailableCharFilters setter rebuilds the letter buttons through CreateButtons and then reapplies
 * the remembered choice through SelectedCharFilter. ConstraintExists shows or hides every top item
 * from index 5 on, and the control's height grows or shrinks with the letter strip.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Modules;

namespace Quaretix.ValleTra.Designer.GUI.Components {
  public class FilterToolbarControl : UserControl {
    public FilterToolbarControl() {
      InitializeComponent();
      // The letter strip stays hidden until CreateButtons adds at least one button.
      tsFirstChars.Visible = false;
      // The designer size of 50 fits both strips, so cutting the height to the toolbar's 25 shows
      // only the top strip until CreateButtons grows it again.
      this.Height = this.tsToolbar.Height;
    }

    #region Dispose
    /// <summary>
    /// Only the designer container is disposed here; the two strips are child controls and are
    /// disposed by base.Dispose.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion

    #region Component Designer generated code

    private ToolStrip tsToolbar;
    private ToolStripButton tsbRefresh;
    private ToolStripButton tsbEditGrid;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripButton tsbActivateFilter;
    private ToolStripLabel tslFilters;
    private ToolStripComboBox tscFilters;
    private ToolStripButton tsbEditFilter;
    private ToolStripSeparator toolStripSeparator2;
    private ToolStripButton tsbAddFilter;
    private ToolStripLabel tslFirstCharFilter;
    private ToolStrip tsFirstChars;
    private ToolStripLabel tslFirstCharLabel;
    private ToolStripLabel tslSpacer;
    private ToolStripButton btnDeleteFilter;
    private ToolStripButton btnMassReplace;
    private ToolStripSeparator toolStripSeparator4;
    private ToolStripTextBox edtSearch;
    private ToolStripSeparator toolStripSeparator3;
    private ToolStripButton btnSearch;
    private ToolStripButton tsChangeCurrency;
    private ToolStripButton tsbViewUnSorted;
    private ToolStripSeparator toolStripSeparator5;
    private ToolStripButton tsRate;

    /// <summary>
    /// Builds both strips. tsToolbar holds the commands in a fixed order that UpdateGUI addresses
    /// by index, and tsFirstChars starts with just the label and spacer that CreateButtons inserts
    /// after.
    /// </summary>
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterToolbarControl));
      this.tsToolbar = new System.Windows.Forms.ToolStrip();
      this.tsbRefresh = new System.Windows.Forms.ToolStripButton();
      this.tsbEditGrid = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
      this.edtSearch = new System.Windows.Forms.ToolStripTextBox();
      this.btnSearch = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.tsChangeCurrency = new System.Windows.Forms.ToolStripButton();
      this.tsRate = new System.Windows.Forms.ToolStripButton();
      this.btnMassReplace = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.tslFilters = new System.Windows.Forms.ToolStripLabel();
      this.tscFilters = new System.Windows.Forms.ToolStripComboBox();
      this.tsbActivateFilter = new System.Windows.Forms.ToolStripButton();
      this.tsbEditFilter = new System.Windows.Forms.ToolStripButton();
      this.btnDeleteFilter = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.tsbAddFilter = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
      this.tsbViewUnSorted = new System.Windows.Forms.ToolStripButton();
      this.tslFirstCharFilter = new System.Windows.Forms.ToolStripLabel();
      this.tsFirstChars = new System.Windows.Forms.ToolStrip();
      this.tslFirstCharLabel = new System.Windows.Forms.ToolStripLabel();
      this.tslSpacer = new System.Windows.Forms.ToolStripLabel();
      this.tsToolbar.SuspendLayout();
      this.tsFirstChars.SuspendLayout();
      this.SuspendLayout();
      // 
      // tsToolbar
      // 
      this.tsToolbar.AutoSize = false;
      this.tsToolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.tsToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbRefresh,
            this.tsbEditGrid,
            this.toolStripSeparator4,
            this.edtSearch,
            this.btnSearch,
            this.toolStripSeparator3,
            this.tsChangeCurrency,
            this.tsRate,
            this.btnMassReplace,
            this.toolStripSeparator1,
            this.tslFilters,
            this.tscFilters,
            this.tsbActivateFilter,
            this.tsbEditFilter,
            this.btnDeleteFilter,
            this.toolStripSeparator2,
            this.tsbAddFilter,
            this.toolStripSeparator5,
            this.tsbViewUnSorted,
            this.tslFirstCharFilter});
      this.tsToolbar.Location = new System.Drawing.Point(0, 0);
      this.tsToolbar.Name = "tsToolbar";
      this.tsToolbar.Size = new System.Drawing.Size(771, 25);
      this.tsToolbar.TabIndex = 3;
      this.tsToolbar.Text = "toolStrip1";
      this.tsToolbar.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.tsToolbar_ItemClicked);
      // 
      // tsbRefresh
      // 
      this.tsbRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsbRefresh.Image = ((System.Drawing.Image)(resources.GetObject("tsbRefresh.Image")));
      this.tsbRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbRefresh.Name = "tsbRefresh";
      this.tsbRefresh.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
      this.tsbRefresh.Size = new System.Drawing.Size(23, 22);
      this.tsbRefresh.Text = "toolStripButton11";
      this.tsbRefresh.Click += new System.EventHandler(this.tsbRefresh_Click);
      // 
      // tsbEditGrid
      // 
      this.tsbEditGrid.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsbEditGrid.Image = ((System.Drawing.Image)(resources.GetObject("tsbEditGrid.Image")));
      this.tsbEditGrid.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbEditGrid.Name = "tsbEditGrid";
      this.tsbEditGrid.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
      this.tsbEditGrid.Size = new System.Drawing.Size(23, 22);
      this.tsbEditGrid.Text = "toolStripButton11";
      this.tsbEditGrid.Click += new System.EventHandler(this.tsbEditGrid_Click);
      // 
      // toolStripSeparator4
      // 
      this.toolStripSeparator4.Name = "toolStripSeparator4";
      this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
      // 
      // edtSearch
      // 
      this.edtSearch.Name = "edtSearch";
      this.edtSearch.Size = new System.Drawing.Size(100, 25);
      this.edtSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.edtSearch_KeyDown);
      // 
      // btnSearch
      // 
      this.btnSearch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.btnSearch.Image = ((System.Drawing.Image)(resources.GetObject("btnSearch.Image")));
      this.btnSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btnSearch.Name = "btnSearch";
      this.btnSearch.Size = new System.Drawing.Size(46, 22);
      this.btnSearch.Text = "Hledat";
      this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
      // 
      // tsChangeCurrency
      // 
      this.tsChangeCurrency.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsChangeCurrency.Image = ((System.Drawing.Image)(resources.GetObject("tsChangeCurrency.Image")));
      this.tsChangeCurrency.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsChangeCurrency.Name = "tsChangeCurrency";
      this.tsChangeCurrency.Size = new System.Drawing.Size(23, 22);
      this.tsChangeCurrency.Text = "toolStripButton1";
      this.tsChangeCurrency.Visible = false;
      this.tsChangeCurrency.Click += new System.EventHandler(this.tsChangeCurrency_Click);
      // 
      // tsRate
      // 
      this.tsRate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsRate.Image = ((System.Drawing.Image)(resources.GetObject("tsRate.Image")));
      this.tsRate.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsRate.Name = "tsRate";
      this.tsRate.Size = new System.Drawing.Size(23, 22);
      this.tsRate.Text = "toolStripButton1";
      this.tsRate.Visible = false;
      this.tsRate.Click += new System.EventHandler(this.tsRate_Click);
      // 
      // btnMassReplace
      // 
      this.btnMassReplace.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.btnMassReplace.Enabled = false;
      this.btnMassReplace.Image = ((System.Drawing.Image)(resources.GetObject("btnMassReplace.Image")));
      this.btnMassReplace.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btnMassReplace.Name = "btnMassReplace";
      this.btnMassReplace.Size = new System.Drawing.Size(23, 22);
      this.btnMassReplace.ToolTipText = "V této verzi není tato funkce dostupná";
      this.btnMassReplace.Visible = false;
      this.btnMassReplace.Click += new System.EventHandler(this.btnMassReplace_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
      this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
      // 
      // tslFilters
      // 
      this.tslFilters.Name = "tslFilters";
      this.tslFilters.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
      this.tslFilters.Padding = new System.Windows.Forms.Padding(10, 0, 5, 0);
      this.tslFilters.Size = new System.Drawing.Size(48, 22);
      this.tslFilters.Text = "Filtry";
      // 
      // tscFilters
      // 
      this.tscFilters.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.tscFilters.Name = "tscFilters";
      this.tscFilters.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
      this.tscFilters.Size = new System.Drawing.Size(200, 25);
      this.tscFilters.SelectedIndexChanged += new System.EventHandler(this.tscFilters_SelectedIndexChanged);
      // 
      // tsbActivateFilter
      // 
      this.tsbActivateFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsbActivateFilter.Image = global::Quaretix.ValleTra.Designer.GUI.Components.Properties.Resources.FilterOff;
      this.tsbActivateFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbActivateFilter.Name = "tsbActivateFilter";
      this.tsbActivateFilter.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
      this.tsbActivateFilter.Size = new System.Drawing.Size(23, 22);
      this.tsbActivateFilter.Text = "toolStripButton1";
      this.tsbActivateFilter.Click += new System.EventHandler(this.tsbActivateFilter_Click);
      // 
      // tsbEditFilter
      // 
      this.tsbEditFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsbEditFilter.Image = ((System.Drawing.Image)(resources.GetObject("tsbEditFilter.Image")));
      this.tsbEditFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbEditFilter.Name = "tsbEditFilter";
      this.tsbEditFilter.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
      this.tsbEditFilter.Size = new System.Drawing.Size(23, 22);
      this.tsbEditFilter.Text = "toolStripButton1";
      this.tsbEditFilter.Click += new System.EventHandler(this.tsbEditFilter_Click);
      // 
      // btnDeleteFilter
      // 
      this.btnDeleteFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.btnDeleteFilter.Image = ((System.Drawing.Image)(resources.GetObject("btnDeleteFilter.Image")));
      this.btnDeleteFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btnDeleteFilter.Name = "btnDeleteFilter";
      this.btnDeleteFilter.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
      this.btnDeleteFilter.Size = new System.Drawing.Size(23, 22);
      this.btnDeleteFilter.Text = "toolStripButton2";
      this.btnDeleteFilter.Click += new System.EventHandler(this.btnDeleteFilter_Click);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      this.toolStripSeparator2.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
      this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
      // 
      // tsbAddFilter
      // 
      this.tsbAddFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsbAddFilter.Image = ((System.Drawing.Image)(resources.GetObject("tsbAddFilter.Image")));
      this.tsbAddFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbAddFilter.Name = "tsbAddFilter";
      this.tsbAddFilter.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
      this.tsbAddFilter.Size = new System.Drawing.Size(23, 22);
      this.tsbAddFilter.Text = "toolStripButton2";
      this.tsbAddFilter.Click += new System.EventHandler(this.tsbAddFilter_Click);
      // 
      // toolStripSeparator5
      // 
      this.toolStripSeparator5.Name = "toolStripSeparator5";
      this.toolStripSeparator5.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
      this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
      // 
      // tsbViewUnSorted
      // 
      this.tsbViewUnSorted.CheckOnClick = true;
      this.tsbViewUnSorted.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsbViewUnSorted.Image = global::Quaretix.ValleTra.Designer.GUI.Components.Properties.Resources.nezarazeny_vyrobek011;
      this.tsbViewUnSorted.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbViewUnSorted.Name = "tsbViewUnSorted";
      this.tsbViewUnSorted.Size = new System.Drawing.Size(23, 22);
      this.tsbViewUnSorted.Text = "toolStripButton1";
      this.tsbViewUnSorted.Visible = false;
      this.tsbViewUnSorted.Click += new System.EventHandler(this.tsbViewUnSorted_Click);
      // 
      // tslFirstCharFilter
      // 
      this.tslFirstCharFilter.Name = "tslFirstCharFilter";
      this.tslFirstCharFilter.Padding = new System.Windows.Forms.Padding(30, 0, 0, 0);
      this.tslFirstCharFilter.Size = new System.Drawing.Size(30, 22);
      // 
      // tsFirstChars
      // 
      this.tsFirstChars.AutoSize = false;
      this.tsFirstChars.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.tsFirstChars.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tslFirstCharLabel,
            this.tslSpacer});
      this.tsFirstChars.Location = new System.Drawing.Point(0, 25);
      this.tsFirstChars.Name = "tsFirstChars";
      this.tsFirstChars.Size = new System.Drawing.Size(771, 25);
      this.tsFirstChars.TabIndex = 4;
      this.tsFirstChars.Text = "toolStrip1";
      // 
      // tslFirstCharLabel
      // 
      this.tslFirstCharLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.tslFirstCharLabel.Name = "tslFirstCharLabel";
      this.tslFirstCharLabel.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
      this.tslFirstCharLabel.Size = new System.Drawing.Size(75, 22);
      this.tslFirstCharLabel.Text = "Jmenny filtr";
      // 
      // tslSpacer
      // 
      this.tslSpacer.Name = "tslSpacer";
      this.tslSpacer.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
      this.tslSpacer.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
      this.tslSpacer.Size = new System.Drawing.Size(20, 22);
      // 
      // FilterToolbarControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tsFirstChars);
      this.Controls.Add(this.tsToolbar);
      this.Name = "FilterToolbarControl";
      this.Size = new System.Drawing.Size(771, 50);
      this.tsToolbar.ResumeLayout(false);
      this.tsToolbar.PerformLayout();
      this.tsFirstChars.ResumeLayout(false);
      this.tsFirstChars.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion

    #region Events

    /// <summary>
    /// Each event is raised only when it has a subscriber. Some handlers pass the clicked item as
    /// sender and others pass this control, so subscribers should not rely on the sender's type.
    /// </summary>
    public event EventHandler OnGridRefreshClicked;
    public event EventHandler OnGridEditClicked;
    public event EventHandler OnGridMassReplaceClicked;
    public event EventHandler OnNewFilterClicked;
    public event EventHandler OnEditFilterClicked;
    public event EventHandler OnFirstCharChanged;
    public event EventHandler OnFilterDelete;
    public event EventHandler OnFilterChanged;
    public event EventHandler OnSearchClick;
    public event EventHandler OnOverValuationClick;
    public event EventHandler OnCurrencyRateClick;
    public event EventHandler OnViewSortedClick;
    /// <summary>
    /// Raised with a null sender and empty args from the AvailableCharFilters setter.
    /// </summary>
    public event EventHandler OnLoadFirstChar;

    /// <summary>
    /// buttonState is the Checked state after the toggle.
    /// </summary>
    public delegate void DlgOnActivateFilterClicked(object sender, Boolean buttonState);
    /// <summary>
    /// Raised after the button's image and tooltip already show the new state.
    /// </summary>
    public event DlgOnActivateFilterClicked OnActivateFilterClicked;

    #endregion

    #region Private variables

    private IContainer components = null;
    /// <summary>
    /// Needed by UpdateTexts, CreateButtons for a non-empty list, the null branch of Filters, the
    /// filter toggle and LoadCharsFromDB, which all read it without checking for null.
    /// </summary>
    private DesignerInfrastructure infrastructure = null;  
    /// <summary>
    /// Only stored and returned by the Invoker property within this control.
    /// </summary>
    private InterModuleMethodInvoker invoker;
    /// <summary>
    /// Holds the normalized, semicolon-terminated list, such as "*;B;A;1;", and is empty when no
    /// letter buttons exist.
    /// </summary>
    private String availableCharFilters = String.Empty;
    /// <summary>
    /// Holds the letter buttons this control created, in creation order. CreateButtons disposes
    /// them before each rebuild, and SelectedCharFilter scans them to mark the choice.
    /// </summary>
    private List<ToolStripButton> availableCharButtons = new List<ToolStripButton>();
    /// <summary>
    /// Survives a rebuild of the list, so a letter chosen earlier is marked again if its button
    /// comes back, and otherwise falls back to "*".
    /// </summary>
    private String selectedCharFilter = String.Empty;
    /// <summary>
    /// Starts true, so every toolbar item keeps its designer visibility until ConstraintExists is
    /// set.
    /// </summary>
    private Boolean constraintExists = true;

    #endregion

    /// <summary>
    /// Nothing in this control changes the refresh button's Enabled state after the designer sets
    /// it.
    /// </summary>
    public Boolean RefreshEnabled {
      get {
        return this.tsbRefresh.Enabled;
      }
    }

    #region Texts managment

    /// <summary>
    /// Also resets the filter combo to the placeholder string 174 and disables the filter buttons.
    /// Setting Infrastructure after Filters therefore drops the list.
    /// </summary>
    private void UpdateTexts() {
      // With no infrastructure there are no strings to load, so nothing changes.
      if (this.infrastructure != null) {
        this.tsbRefresh.ToolTipText = this.infrastructure.LanguageManager.GetString(170);
        this.tsbEditGrid.ToolTipText = this.infrastructure.LanguageManager.GetString(171);
        this.tsbActivateFilter.ToolTipText = this.infrastructure.LanguageManager.GetString(172);
        this.btnDeleteFilter.ToolTipText = this.infrastructure.LanguageManager.GetString(189);
        // The combo becomes a single disabled placeholder entry, and selecting it raises
        // OnFilterChanged for any attached handler.
        this.tscFilters.Items.Clear();
        this.tscFilters.Items.Add(this.infrastructure.LanguageManager.GetString(174));
        this.tscFilters.SelectedIndex = 0;
        this.tscFilters.Enabled = false;
        this.tsbEditFilter.Enabled = false;
        this.tsbActivateFilter.Enabled = false;
        this.btnDeleteFilter.Enabled = false;
        this.btnMassReplace.Text = this.infrastructure.LanguageManager.GetString(2588);
        this.tsbEditFilter.ToolTipText = this.infrastructure.LanguageManager.GetString(175);
        this.tsbAddFilter.ToolTipText = this.infrastructure.LanguageManager.GetString(176);
        this.tslFilters.Text = this.infrastructure.LanguageManager.GetString(178);
        this.tslFirstCharLabel.Text = this.infrastructure.LanguageManager.GetString(177);
        this.btnMassReplace.Text = this.infrastructure.LanguageManager.GetString(2587);
        this.btnMassReplace.ToolTipText = this.infrastructure.LanguageManager.GetString(2587);
        this.tsRate.Text = this.tsRate.ToolTipText = this.infrastructure.LanguageManager.GetString(2948);
        this.tsChangeCurrency.Text = this.infrastructure.LanguageManager.GetString(2150);
        this.tsChangeCurrency.ToolTipText = this.infrastructure.LanguageManager.GetString(2150);
        this.tsbViewUnSorted.Text = this.infrastructure.LanguageManager.GetString(2740);
        this.tsbViewUnSorted.ToolTipText = this.infrastructure.LanguageManager.GetString(2740);

        // Subscribe to OnOverValuationClick and OnCurrencyRateClick before setting Infrastructure.
        // With no handler, the button is removed from the toolbar rather than hidden, so it never
        // comes back and later items move down one index.
        if (this.OnOverValuationClick != null)
          this.tsChangeCurrency.Visible = true;
        else
          this.tsToolbar.Items.Remove(this.tsChangeCurrency);

        if (this.OnCurrencyRateClick != null)
          this.tsRate.Visible = true;
        else
          this.tsToolbar.Items.Remove(this.tsRate);

        // Repaints so the new texts and any removed buttons show at once.
        this.Refresh();
      }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Null is stored without touching the texts.
    /// </summary>
    public DesignerInfrastructure Infrastructure {
      get {
        return this.infrastructure;
      }
      set {
        this.infrastructure = value;
        if (value != null)
          UpdateTexts();
      }
    }

    public InterModuleMethodInvoker Invoker {
      get {
        return this.invoker;
      }
      set {
        this.invoker = value;
      }
    }

    #endregion

    #region Events handling

    private void tsbRefresh_Click(object sender, EventArgs e) {

      if (OnGridRefreshClicked != null) {
        OnGridRefreshClicked(sender, e);
      }
    }

    private void tsbEditGrid_Click(object sender, EventArgs e) {
      if (OnGridEditClicked != null) {
        OnGridEditClicked(sender, e);
      }
    }

    private void tsbAddFilter_Click(object sender, EventArgs e) {
      if (this.OnNewFilterClicked != null) {
        OnNewFilterClicked(sender, e);
      }
    }

    /// <summary>
    /// The getter returns the normalized list built by the setter, not the string the caller
    /// passed.
    /// </summary>
    public String AvailableCharFilters {
      get {
        return this.availableCharFilters;
      }
      // Null counts as empty. In that case the buttons are removed, the strip is hidden, and the
      // final SelectedCharFilter call finds no button and stores an empty selection.
      set {
        if (value == null)
          value = String.Empty;

        // Entries are upper-cased and empty ones dropped. Entries starting below 'A' (digits, '*',
        // punctuation) move behind the letters, and each group keeps its input order. Example:
        // "b;1;a" becomes "B;A;1;", and then "*;B;A;1;".
        String[] cFilters = value.ToUpper().Split(new Char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        StringBuilder sB = new StringBuilder();
        StringBuilder sBOthers = new StringBuilder();

        foreach (String cFilter in cFilters) {
          // RemoveEmptyEntries guarantees index 0 exists. A whitespace entry such as " " is kept,
          // because space sorts below 'A' and goes into the trailing group.
          if (cFilter[0] < 'A')
            sBOthers.Append(cFilter + ";");
          else
            sB.Append(cFilter + ";");
        }

        this.availableCharFilters = sB.ToString() + sBOthers.ToString();

        // "*" is added only to a non-empty list. Any entry that contains '*' counts as present.
        if (this.availableCharFilters.IndexOf("*") == -1 && this.availableCharFilters.Length > 0)
          this.availableCharFilters = "*;" + this.availableCharFilters;

        CreateButtons();

        // Length > 1 means the list is non-empty, since an entry is at least "X;". Buttons already
        // exist here, so a handler of OnLoadFirstChar can pick one through SelectedCharFilter.
        if (this.selectedCharFilter == String.Empty && this.availableCharFilters.Length > 1) {
          if (this.OnLoadFirstChar != null)
            this.OnLoadFirstChar(null, System.EventArgs.Empty);

          // Takes only the first character. A multi-letter first entry such as "AB" gives "A",
          // which matches no button, so the setter below falls back to "*".
          if (this.selectedCharFilter == String.Empty && this.availableCharFilters.Length > 1)
            this.selectedCharFilter = this.availableCharFilters[0].ToString();
        }

        // Marks the matching new button, because the old buttons were disposed.
        this.SelectedCharFilter = this.selectedCharFilter;
      }
    }

    /// <summary>
    /// Disposing a ToolStripItem takes it off its strip, so only the label and spacer remain before
    /// the new buttons are added.
    /// </summary>
    private void CreateButtons() {
      // Disposes the buttons from last to first, then clears the list so no disposed button is
      // scanned later.
      for (Int32 i = availableCharButtons.Count - 1; i >= 0; i--)
        availableCharButtons[i].Dispose();
      availableCharButtons.Clear();

      // Each entry becomes one button in list order, except that "*" is moved to the front below.
      String[] chars = this.availableCharFilters.Split(new Char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

      foreach (String cChar in chars) {
        ToolStripButton sButton = new ToolStripButton();
        sButton.Text = cChar.ToString();
        
        // Tooltips come from the LanguageManager, so Infrastructure must be set before a non-empty
        // list arrives. String 181 is used as a format that takes the button text.
        if (cChar != "*")
          sButton.ToolTipText = string.Format(infrastructure.LanguageManager.GetString(181), sButton.Text);
        else
          sButton.ToolTipText = infrastructure.LanguageManager.GetString(180);

        // Orange is only the initial look, because the SelectedCharFilter call that follows in the
        // setter gives every button the red or plain image.
        sButton.Image = global::Quaretix.ValleTra.Designer.GUI.Components.Properties.Resources.kostka_small_orange;
        sButton.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
        sButton.Checked = false;
        
        // All buttons share one handler, which reads the chosen letter from the clicked button's
        // Text.
        sButton.Click += new EventHandler(CharButtonClick);

        // "*" goes to index 2, right after the label and spacer, so it leads the row even though
        // sorting put it behind the letters.
        if (cChar == "*" && this.tsFirstChars.Items.Count > 1)
          tsFirstChars.Items.Insert(2, sButton);
        else
          tsFirstChars.Items.Add(sButton);

        availableCharButtons.Add(sButton);
      }

      // The control's height follows whether the letter strip is shown.
      if (availableCharButtons.Count > 0) {
        this.tsFirstChars.Visible = true;
        this.Height = this.tsToolbar.Height + this.tsFirstChars.Height;
      } else {
        this.tsFirstChars.Visible = false;
        this.Height = this.tsToolbar.Height;
      }
    }

    private void CharButtonClick(object sender, EventArgs e) {
      // The selection is stored before OnFirstCharChanged fires, so handlers read the new letter.
      this.SelectedCharFilter = ((ToolStripButton)sender).Text;

      if (this.OnFirstCharChanged != null)
        this.OnFirstCharChanged(this, new System.EventArgs());
    }

    /// <summary>
    /// The mass-replace button starts disabled and hidden. This property changes only Enabled,
    /// while ConstraintExists can still change its visibility because it sits past index 4.
    /// </summary>
    public Boolean MassReplaceEnabled {
      get {
        return this.btnMassReplace.Enabled;
      }
      set {
        this.btnMassReplace.Enabled = value;
      }
    }

    /// <summary>
    /// Matching ignores case, and the stored value keeps the caller's case. A value with no
    /// matching button falls back to "*" while a "*" button exists, otherwise to empty.
    /// </summary>
    public String SelectedCharFilter {
      get {
        return this.selectedCharFilter;
      }
      set {
        Boolean found = false;
        foreach (ToolStripButton aBtn in availableCharButtons) {
          if (String.Compare(aBtn.Text, value, true) == 0) {
            found = true;
            aBtn.Checked = true;
            aBtn.ForeColor = System.Drawing.Color.Red;
            aBtn.Image = global::Quaretix.ValleTra.Designer.GUI.Components.Properties.Resources.kostka_red;
          } else {
            aBtn.Checked = false;
            aBtn.Image = global::Quaretix.ValleTra.Designer.GUI.Components.Properties.Resources.kostka;
          }
        }

        // Example with buttons "*", "A", "B" and value "c": nothing matches, so the setter
        // recurses with "*", which matches, and "*" is stored. If an entry like "A*" kept "*" from
        // being added, the recursive "*" finds nothing, and because the value is then "*", an
        // empty string is stored and the recursion ends.
        if (found)
          this.selectedCharFilter = value;
        else if (availableCharButtons.Count > 0 && value != "*")
          this.SelectedCharFilter = "*";
        else
          this.selectedCharFilter = String.Empty;
      }
    }

    /// <summary>
    /// Reads the first column of every row. Any failure, including one raised inside the
    /// AvailableCharFilters setter, leaves an empty list and a hidden letter strip.
    /// </summary>
    public void LoadCharsFromDB(String spName, params Object[] parameters) {
      StringBuilder sB = new StringBuilder();

      try {
        // The parameters go straight to DbEngine.ExecuteReader, and the using block disposes the
        // reader when the loop ends or throws.
        using (SqlDataReader dataReader = infrastructure.DbEngine.ExecuteReader(spName, parameters))
        while (dataReader.Read()) {
          // A value that contains ';' splits into several entries later. A DBNull value gives an
          // empty string, which the setter drops.
          sB.Append(dataReader[0].ToString() + ";");
        }
        this.AvailableCharFilters = sB.ToString();

      } catch {
        this.AvailableCharFilters = String.Empty;
      }
    }

    private void tsbEditFilter_Click(object sender, EventArgs e) {
      if (this.OnEditFilterClicked != null)
        OnEditFilterClicked(this, e);
    }

    /// <summary>
    /// Exposes the strip itself, so items a host adds or removes shift the indexes that UpdateGUI
    /// works on.
    /// </summary>
    public ToolStrip ToolBar {
      get {
        return this.tsToolbar;
      }
    }

    /// <summary>
    /// The getter returns a copy. A null value shows the disabled placeholder. An empty list leaves
    /// the combo empty and the buttons' enabled state unchanged. Selecting index 0 raises
    /// OnFilterChanged.
    /// </summary>
    public List<String> Filters {
      get {
        List<String> arSt = new List<String>();
        for (Int32 i = 0; i <= this.tscFilters.Items.Count - 1; i++)
          arSt.Add(this.tscFilters.Items[i].ToString());
        return arSt;
      }
      set {
        // The placeholder text comes from infrastructure, so Infrastructure must be set before
        // passing null.
        if (value == null) {
          this.tscFilters.Items.Clear();
          this.tscFilters.Items.Add(this.infrastructure.LanguageManager.GetString(174));
          this.tscFilters.SelectedIndex = 0;
          this.tscFilters.Enabled = false;
          this.tsbEditFilter.Enabled = false;
          this.tsbActivateFilter.Enabled = false;
          this.btnDeleteFilter.Enabled = false;
        } else {
          // BeginUpdate defers repainting while the items are replaced, and finally re-enables
          // drawing even if AddRange throws.
          this.tscFilters.BeginUpdate();
          try {
            this.tscFilters.Items.Clear();
            // Items keep the list's order. Duplicates stay as separate entries, and the Filters
            // getter returns them as strings in the same order.
            this.tscFilters.Items.AddRange(value.ToArray());
            if (this.tscFilters.Items.Count > 0) {
              this.tscFilters.SelectedIndex = 0;
              this.tscFilters.Enabled = true;
              this.tsbEditFilter.Enabled = true;
              this.tsbActivateFilter.Enabled = true;
              this.btnDeleteFilter.Enabled = true;
            }
          } finally {
            this.tscFilters.EndUpdate();
          }
        }
      }
    }

    /// <summary>
    /// Shows or hides the unsorted-view button, which the designer hides.
    /// </summary>
    public Boolean ViewSortedButtonVisible {

      get {
        return this.tsbViewUnSorted.Visible;
      }

      set {
        this.tsbViewUnSorted.Visible = value;
      }
    }

    /// <summary>
    /// The button has CheckOnClick, so a click toggles Checked before OnViewSortedClick fires.
    /// Setting the property here raises no event.
    /// </summary>
    public Boolean ViewSortedButtonChecked {
      get {
        return this.tsbViewUnSorted.Checked;
      }

      set {
        this.tsbViewUnSorted.Checked = value;
      }
    }

    /// <summary>
    /// -1 means no selection. Setting it raises OnFilterChanged when the index changes.
    /// </summary>
    public Int32 SelectedFilter {
      get {
        return this.tscFilters.SelectedIndex;
      }
      // The combo throws for values outside -1 to Items.Count - 1. A changed index is forwarded as
      // OnFilterChanged.
      set {
        this.tscFilters.SelectedIndex = value;
      }
    }
    #endregion

    /// <summary>
    /// The combo itself is left unchanged; the host can replace the list through Filters.
    /// </summary>
    private void btnDeleteFilter_Click(object sender, EventArgs e) {
      if (this.OnFilterDelete != null) {
        OnFilterDelete(this, e);
      }
    }

    private void tsbActivateFilter_Click(object sender, EventArgs e) {
      try {
        // CheckOnClick is not set on this button, so the state is toggled here. Subscribers get
        // the new state.
        this.tsbActivateFilter.Checked = !this.tsbActivateFilter.Checked;

        if (this.tsbActivateFilter.Checked) {
          this.tsbActivateFilter.ToolTipText = this.infrastructure.LanguageManager.GetString(173);
          this.tsbActivateFilter.Image = global::Quaretix.ValleTra.Designer.GUI.Components.Properties.Resources.FilterOn;
        } else {
          this.tsbActivateFilter.ToolTipText = this.infrastructure.LanguageManager.GetString(172);
          this.tsbActivateFilter.Image = global::Quaretix.ValleTra.Designer.GUI.Components.Properties.Resources.FilterOff;
        }

        if (this.OnActivateFilterClicked != null)
          this.OnActivateFilterClicked(this, tsbActivateFilter.Checked);
      } catch (Exception) {
        throw;
      }
    }

    /// <summary>
    /// Only clicks on the button change this state. Disabling the button through Filters or
    /// UpdateTexts leaves Checked as it was.
    /// </summary>
    public Boolean ActivateFilterButtonState {
      get {
        return this.tsbActivateFilter.Checked;
      }
    }

    /// <summary>
    /// Ukazuje, jestli existuje constraint.
    /// </summary>
    public Boolean ConstraintExists {
      get {
        return constraintExists;
      }
      set {
        constraintExists = value;
        UpdateGUI();
      }
    }

    /// <summary>
    /// Setting true also shows items the designer hid, such as the mass-replace and unsorted-view
    /// buttons, and setting false hides the ones UpdateTexts made visible. If UpdateTexts removed
    /// the currency or rate button, the later items are still reached because the loop runs to the
    /// current count.
    /// </summary>
    private void UpdateGUI() {
      // Items 0 to 4 (refresh, edit grid, separator, search box, search button) stay as they are;
      // every item from index 5 on is shown or hidden together with constraintExists.
      for (Int32 i = 5; i <= this.tsToolbar.Items.Count - 1; i++) {
        this.tsToolbar.Items[i].Visible = constraintExists;
      }
    }

    private void tscFilters_SelectedIndexChanged(object sender, EventArgs e) {
      if (this.OnFilterChanged != null)
        OnFilterChanged(this, e);
    }

    private void btnMassReplace_Click(object sender, EventArgs e) {
      if (OnGridMassReplaceClicked != null)
        OnGridMassReplaceClicked(this, e);
    }

    /// <summary>
    /// Sent through the plain EventHandler OnSearchClick, so handlers must cast the args to read
    /// SearchText.
    /// </summary>
    public class SearchEventArgs : System.EventArgs {
      public String SearchText;
    }

    /// <summary>
    /// Subscribers receive a SearchEventArgs that carries the search box text at the time of the
    /// click.
    /// </summary>
    private void btnSearch_Click(object sender, EventArgs e) {
      if (OnSearchClick != null) {
        SearchEventArgs args = new SearchEventArgs();
        args.SearchText = this.edtSearch.Text;
        // Empty text raises nothing. Whitespace-only text is passed on.
        if (args.SearchText != String.Empty)
          OnSearchClick(this, args);
      }
    }

    private void edtSearch_KeyDown(object sender, KeyEventArgs e) {
      // Enter in the box acts like the search button.
      if (e.KeyCode == Keys.Return)
        btnSearch_Click(sender, EventArgs.Empty);
    }

    /// <summary>
    /// Lets the host run the same path as the search button, including the empty-text check and the
    /// need for a subscriber.
    /// </summary>
    public void DoSearch() {
      btnSearch_Click(this, EventArgs.Empty);
    }

    private void tsChangeCurrency_Click(object sender, EventArgs e) {
      if (this.OnOverValuationClick != null)
        this.OnOverValuationClick(sender, e);
    }

    /// <summary>
    /// Forwards with the button as sender. The button's Checked state already holds the toggled
    /// value here.
    /// </summary>
    private void tsbViewUnSorted_Click(object sender, EventArgs e) {
      if (OnViewSortedClick != null) {
        OnViewSortedClick(sender, e);
      }
    }

    private void tsToolbar_ItemClicked(object sender, ToolStripItemClickedEventArgs e) {
      
    }

    /// <summary>
    /// Raised only while the rate button is still on the toolbar, which requires a handler to have
    /// been attached before Infrastructure was set.
    /// </summary>
    private void tsRate_Click(object sender, EventArgs e) {
      if (this.OnCurrencyRateClick != null)
        OnCurrencyRateClick(sender, e);
    }
  }
}
