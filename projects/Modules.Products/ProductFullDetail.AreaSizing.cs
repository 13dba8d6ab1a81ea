/*
 * Lets the user collapse and restore five areas of the product detail view, and remembers each
 * choice per computer and per user. The constructor hooks double-click and size-change handlers
 * and adds a collapse button and a restore button for each area to a group panel. The Resize
 * methods toggle an area's height and save the new state through SaveCustomerSetting.
 * LoadCustomerSetting reads the saved states back and collapses each area stored as "True".
 * Assigning a different non-null Infrastructure fills every caption, tool tip, grid header and the
 * relation type list with localized text through UpdateGUI.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using Quaretix.ValleTra.Designer.SQLFS;
using Quaretix.ValleTra.BusinessLayer;
namespace Quaretix.ValleTra.Designer.Modules
{
    public partial class ProductFullDetail : UserControl
    {       
        #region Private Fields

        private System.ComponentModel.IContainer components = null;

        private System.Type CLIENT_USER_CONTROL_TYPE = typeof(ProductsCodebookEdit);
        
        /// <summary>
        /// Height of pnlFirstLine saved just before ResizeFirstLine collapses it, and put back on
        /// the next toggle; it holds 0 until the first collapse.
        /// </summary>
        private int oldPnlFirstLineHeight;

        /// <summary>
        /// Height of pnlProperties saved by ResizeProperties before collapsing, and restored on the
        /// next toggle.
        /// </summary>
        private int oldPnlProperties;

        /// <summary>
        /// Height of pnlPrices saved by ResizePrices before collapsing, and restored on the next
        /// toggle.
        /// </summary>
        private int oldPnlPrices;

        /// <summary>
        /// Height of pnlDescriptions saved by ResizeDescriptions before collapsing, and restored on
        /// the next toggle.
        /// </summary>
        private int oldPnlDescriptions;

        /// <summary>
        /// Height of pnlPicture saved by ResizePicture before collapsing, and restored on the next
        /// toggle.
        /// </summary>
        private int oldPnlPicture;

        #endregion

        #region Min/max Buttons

        /// <summary>
        /// Each area has a Min (collapse) and a Max (restore) button on the same group panel. The
        /// Resize methods always show one and hide the other, so a visible Max button means the
        /// area is collapsed.
        /// </summary>
        private Button btnMinFirstLine = new Button();

        private Button btnMaxFirstLine = new Button();

        private Button btnMinProperties = new Button();

        private Button btnMaxProperties = new Button();
        
        private Button btnMinPrices = new Button();

        private Button btnMaxPrices = new Button();
        
        private Button btnMinDescriptions = new Button();
        
        private Button btnMaxDescriptions = new Button();
        
        private Button btnMinPicture = new Button();

        private Button btnMaxPicture = new Button();

        #endregion

        /// <summary>
        /// Event raised when communicating with designer's main form.
        /// </summary>
        public event EventHandler EditProductProperty;

        #region Constructors

        /// <summary>
        /// InitializeComponent has to run first, because the following steps attach handlers and
        /// buttons to the panels it creates.
        /// </summary>
        public ProductFullDetail()
        {
            InitializeComponent();
            UpgradePanels();
            SetUpMinMaxButtons();
            EditButtons();
        }

        /// <summary>
        /// Routes SizeChanged of eleven group panels to gPanel_SizeChanged, so an edit picture in a
        /// panel's header is placed again after each resize.
        /// </summary>
        private void EditButtons()
        {
            this.gpPrices.SizeChanged += new EventHandler(gPanel_SizeChanged);
            this.gpParameters.SizeChanged += new EventHandler(gPanel_SizeChanged);
            this.gpCategories.SizeChanged += new EventHandler(gPanel_SizeChanged);
            this.gpKeywords.SizeChanged += new EventHandler(gPanel_SizeChanged);
            this.gpProperties.SizeChanged += new EventHandler(gPanel_SizeChanged);
            this.gpFlags.SizeChanged += new EventHandler(gPanel_SizeChanged);
            this.gpPostage.SizeChanged += new EventHandler(gPanel_SizeChanged);
            this.gpProductsConstraints.SizeChanged += new EventHandler(gPanel_SizeChanged);
            this.gpDescription.SizeChanged += new EventHandler(gPanel_SizeChanged);
            this.gpEnhancedDescription.SizeChanged += new EventHandler(gPanel_SizeChanged);
            this.gpPictures.SizeChanged += new EventHandler(gPanel_SizeChanged);
        }

        /// <summary>
        /// Moves the panel's first child control, when it is a PictureBox, to just right of the
        /// caption. A temporary Label with the panel's text and font supplies the caption's
        /// preferred width, and 5 pixels are added to it. For example, a caption measuring 80
        /// pixels puts the picture at Left 85. Senders that are not an AVGradientPanel, or whose
        /// first child is not a PictureBox, are left unchanged.
        /// </summary>
        private void gPanel_SizeChanged(object sender, EventArgs e)
        {
            if (sender is Quaretix.ValleTra.Designer.GUI.Components.AVGradientPanel)
            {
                Quaretix.ValleTra.Designer.GUI.Components.AVGradientPanel gPanel = sender as Quaretix.ValleTra.Designer.GUI.Components.AVGradientPanel;
                if (gPanel.Controls[0] is PictureBox)
                {
                    PictureBox picture = gPanel.Controls[0] as PictureBox;
                    Label lbl = new Label();
                    lbl.Text = gPanel.Text;
                    lbl.Font = gPanel.Font;
                    picture.Left = lbl.PreferredSize.Width + 5;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Loads setting which stores the last values settted by Customer.
        /// </summary>
        public void LoadCustomerSetting()
        {
            // Expects the areas to be expanded when called: each Resize method toggles, so an area
            // stored as "True" is collapsed only if it is open at that moment.
            try
            {
                // Without infrastructure nothing is read, and every area keeps its current size.
                if (infrastructure != null)
                {
                    // Areas are handled in this order. Each key combines the machine name, the
                    // user name and the area name, so every user on every computer keeps separate
                    // settings.
                    string[] areaNames = { "Picture", "Descriptions", "Prices", "Properties", "FirstLine" };
                    foreach (string areaName in areaNames)
                    {
                        // The section name ends with the runtime type name, so a derived control
                        // reads and writes its own section.
                        string value = infrastructure.SQLConfig.ReadString(
                              string.Format("Modules.GUI.Codebooks.{0}", this.GetType().Name),
                              string.Format(CONFIG_DETAIL_AREA_COMPUTER_USER_PROPERTY,
                                  System.Environment.MachineName,
                                  System.Environment.UserName,
                                  areaName));
                        // Only the exact, case-sensitive text "True" collapses an area; a null,
                        // empty or any other value leaves it open.
                        if (!string.IsNullOrEmpty(value) && value == "True")
                        {
                            // The Resize call writes the setting back through SaveCustomerSetting,
                            // storing the same collapsed state it just applied.
                            switch (areaName)
                            {
                                case "Picture":
                                    ResizePicture();
                                    break;
                                case "Descriptions":
                                    ResizeDescriptions();
                                    break;
                                case "Prices":
                                    ResizePrices();
                                    break;
                                case "Properties":
                                    ResizeProperties();
                                    break;
                                case "FirstLine":
                                    ResizeFirstLine();
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure while reading or resizing is shown in a message box and logged, and
                // the areas after it in the list are skipped.
                MessageBox.Show(ex.Message);
                Codebooks.ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
            }
        }

        /// <summary>
        /// Writes isMinimized under the same section and key that LoadCustomerSetting reads.
        /// Callers pass their Max button's visibility, which is true when the area is collapsed.
        /// Nothing is written when infrastructure is null or areaName is null or empty.
        /// </summary>
        private void SaveCustomerSetting(string areaName, bool isMinimized)
        {

            if (infrastructure != null && !string.IsNullOrEmpty(areaName))
            {
                infrastructure.SQLConfig.WriteValue(string.Format(
                            "Modules.GUI.Codebooks.{0}", this.GetType().Name),
                            string.Format(CONFIG_DETAIL_AREA_COMPUTER_USER_PROPERTY,
                            System.Environment.MachineName,
                            System.Environment.UserName,
                            areaName
                            ), isMinimized);
            }
        }

        #region Prepare Min and Max Buttons
        /// <summary>
        /// Builds five button pairs: flat, transparent, 15 pixels wide, with stretched min or max
        /// images, docked to the right edge of a group panel. Both buttons of a pair get the same
        /// click handler. Tool tip texts come from InstanceInfo.Infrastructure, not from the
        /// infrastructure field.
        /// </summary>
        private void SetUpMinMaxButtons()
        {
            // One ToolTip serves all ten buttons; an InitialDelay of 1 millisecond shows the tip
            // almost at once.
            ToolTip ToolTip = new ToolTip();
            ToolTip.InitialDelay = 1;
            ToolTip.IsBalloon = false;
            string MaximalizeText = InstanceInfo.Infrastructure.LanguageManager.GetString(3564);
            string MinimalizeText = InstanceInfo.Infrastructure.LanguageManager.GetString(3565);

            //Prvni dilci radek
            this.btnMinFirstLine.BackgroundImage = this.btnMinProperties.BackgroundImage =
                Quaretix.ValleTra.Designer.Modules.Properties.Resources.min_nobg;

            this.btnMinFirstLine.BackgroundImageLayout = this.btnMinProperties.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnMinProperties.Width = this.btnMinFirstLine.Width = 15;
            this.btnMinFirstLine.Height = 15;
            this.btnMinProperties.BackColor = this.btnMinFirstLine.BackColor = Color.Transparent;
            this.btnMinProperties.FlatAppearance.BorderSize = this.btnMinFirstLine.FlatAppearance.BorderSize = 0;
            this.btnMinProperties.FlatStyle = this.btnMinFirstLine.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMinProperties.Dock = this.btnMinFirstLine.Dock = DockStyle.Right;

            this.btnMinFirstLine.Click += new EventHandler(btnResizeFirstLine_Click);
            this.btnMinProperties.Click += new EventHandler(btnResizeProperties_Click);

            ToolTip.SetToolTip(this.btnMinProperties, MinimalizeText);
            ToolTip.SetToolTip(this.btnMinFirstLine, MinimalizeText);
            // The first-line pair sits on gpCategories and the Properties pair on gpPostage, not
            // on the panels whose heights ResizeFirstLine and ResizeProperties measure.
            this.gpCategories.Controls.Add(this.btnMinFirstLine);
            this.gpPostage.Controls.Add(this.btnMinProperties);

            this.btnMaxProperties.BackgroundImage = this.btnMaxFirstLine.BackgroundImage =
                Quaretix.ValleTra.Designer.Modules.Properties.Resources.max_nobg;


            this.btnMaxProperties.BackgroundImageLayout = this.btnMaxFirstLine.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnMaxProperties.Width = this.btnMaxFirstLine.Width = 15;
            this.btnMinFirstLine.Height = 15;
            this.btnMaxProperties.BackColor = this.btnMaxFirstLine.BackColor = Color.Transparent;
            this.btnMaxProperties.FlatAppearance.BorderSize = this.btnMaxFirstLine.FlatAppearance.BorderSize = 0;
            this.btnMaxProperties.FlatStyle = this.btnMaxFirstLine.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMaxProperties.Dock = this.btnMaxFirstLine.Dock = DockStyle.Right;
            // Max buttons start hidden, so each area begins in the expanded state.
            this.btnMaxProperties.Visible = this.btnMaxFirstLine.Visible = false;

            this.btnMaxFirstLine.Click += new EventHandler(btnResizeFirstLine_Click);
            this.btnMaxProperties.Click += new EventHandler(btnResizeProperties_Click);

            ToolTip.SetToolTip(this.btnMaxProperties, MaximalizeText);
            ToolTip.SetToolTip(this.btnMaxFirstLine, MaximalizeText);
            this.gpCategories.Controls.Add(this.btnMaxFirstLine);
            this.gpPostage.Controls.Add(this.btnMaxProperties);

            //Druhy dilci radek
            this.btnMinDescriptions.BackgroundImage = this.btnMinPrices.BackgroundImage = Quaretix.ValleTra.Designer.Modules.Properties.Resources.min_nobg;
            this.btnMinDescriptions.BackgroundImageLayout = this.btnMinPrices.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnMinPrices.Width = this.btnMinDescriptions.Width = 15;
            this.btnMinDescriptions.Height = this.btnMinPrices.Height = 15;
            this.btnMinPrices.BackColor = this.btnMinDescriptions.BackColor = Color.Transparent;
            this.btnMinPrices.FlatAppearance.BorderSize = this.btnMinDescriptions.FlatAppearance.BorderSize = 0;
            this.btnMinPrices.FlatStyle = this.btnMinDescriptions.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMinDescriptions.Dock = this.btnMinPrices.Dock = DockStyle.Right;
            this.btnMinPrices.Click += new EventHandler(btnResizePrices_Click);
            this.btnMinDescriptions.Click += new EventHandler(btnResizeDescriptions_Click);
            ToolTip.SetToolTip(this.btnMinDescriptions, MinimalizeText);
            ToolTip.SetToolTip(this.btnMinPrices, MinimalizeText);
            // Prices buttons go on gpProductsConstraints and Descriptions buttons on
            // gpEnhancedDescription, next to the end of each area.
            this.gpProductsConstraints.Controls.Add(this.btnMinPrices);
            this.gpEnhancedDescription.Controls.Add(this.btnMinDescriptions);

            this.btnMaxDescriptions.BackgroundImage = this.btnMaxPrices.BackgroundImage = Quaretix.ValleTra.Designer.Modules.Properties.Resources.max_nobg;
            this.btnMaxDescriptions.BackgroundImageLayout = this.btnMaxPrices.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnMaxPrices.Width = this.btnMaxDescriptions.Width = 15;
            this.btnMaxDescriptions.Height = this.btnMaxPrices.Height = 15;
            this.btnMaxDescriptions.BackColor = this.btnMaxPrices.BackColor = Color.Transparent;
            this.btnMaxPrices.FlatAppearance.BorderSize = this.btnMaxDescriptions.FlatAppearance.BorderSize = 0;
            this.btnMaxDescriptions.FlatStyle = this.btnMaxPrices.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMaxDescriptions.Dock = this.btnMaxPrices.Dock = DockStyle.Right;
            this.btnMaxDescriptions.Visible = this.btnMaxPrices.Visible = false;

            this.btnMaxPrices.Click += new EventHandler(btnResizePrices_Click);
            this.btnMaxDescriptions.Click += new EventHandler(btnResizeDescriptions_Click);
            ToolTip.SetToolTip(this.btnMaxDescriptions, MaximalizeText);
            ToolTip.SetToolTip(this.btnMaxPrices, MaximalizeText);
            this.gpProductsConstraints.Controls.Add(this.btnMaxPrices);
            this.gpEnhancedDescription.Controls.Add(this.btnMaxDescriptions);

            //Treti radek
            this.btnMinPicture.BackgroundImageLayout = this.btnMaxPicture.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnMinPicture.Width = this.btnMaxPicture.Width = 15;
            this.btnMinPicture.Height = this.btnMaxPicture.Height = 15;
            this.btnMinPicture.BackColor = this.btnMaxPicture.BackColor = Color.Transparent;
            this.btnMinPicture.FlatAppearance.BorderSize = this.btnMaxPicture.FlatAppearance.BorderSize = 0;
            this.btnMinPicture.FlatStyle = this.btnMaxPicture.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMinPicture.Dock = this.btnMaxPicture.Dock = DockStyle.Right;

            this.btnMinPicture.BackgroundImage = Quaretix.ValleTra.Designer.Modules.Properties.Resources.min_nobg;
            this.btnMaxPicture.BackgroundImage = Quaretix.ValleTra.Designer.Modules.Properties.Resources.max_nobg;
            this.btnMaxPicture.Visible = false;
            // Min and Max both raise btnResizePicture_Click, so the same handler runs whichever of
            // the two is shown.
            this.btnMinPicture.Click += new EventHandler(btnResizePicture_Click);
            this.btnMaxPicture.Click += new EventHandler(btnResizePicture_Click);
            ToolTip.SetToolTip(this.btnMinPicture, MinimalizeText);
            ToolTip.SetToolTip(this.btnMaxPicture, MaximalizeText);
            this.gpPictures.Controls.Add(btnMinPicture);
            this.gpPictures.Controls.Add(btnMaxPicture);
        }
        #endregion

        #region Button Events

        #region Picture
        /// <summary>
        /// Toggles pnlPicture between its normal height and a collapsed height equal to the bottom
        /// edge of gpPictures (its Y plus its Height). Example: gpPictures at Y 3 with Height 24
        /// gives 27. A 200-pixel panel is saved in oldPnlPicture and shrunk to 27; the next call
        /// sees 27, restores 200 and swaps the buttons back.
        /// </summary>
        private void ResizePicture()
        {
            if (this.pnlPicture.Height == this.gpPictures.Height + gpPictures.Location.Y)
            {
                this.pnlPicture.Height = oldPnlPicture;
                btnMinPicture.Visible = true;
                btnMaxPicture.Visible = false;
            }
            else
            {
                oldPnlPicture = this.pnlPicture.Height;
                this.pnlPicture.Height = this.gpPictures.Height + gpPictures.Location.Y;
                btnMinPicture.Visible = false;
                btnMaxPicture.Visible = true;
            }
            // Because a visible Max button means collapsed, this stores true after collapsing and
            // false after restoring.
            SaveCustomerSetting("Picture", btnMaxPicture.Visible);
        }
        #endregion
        #region Descriptions
        /// <summary>
        /// Same toggle as ResizePicture, but the collapsed height is gpDescription.Height plus the
        /// Y of pnlDescription, a different panel from pnlDescriptions. Example: Height 22 at Y 4
        /// collapses pnlDescriptions to 26.
        /// </summary>
        private void ResizeDescriptions()
        {
            if (this.pnlDescriptions.Height == this.gpDescription.Height + pnlDescription.Location.Y)
            {
                this.pnlDescriptions.Height = oldPnlDescriptions;
                btnMinDescriptions.Visible = true;
                btnMaxDescriptions.Visible = false;
            }
            else
            {
                oldPnlDescriptions = this.pnlDescriptions.Height;
                this.pnlDescriptions.Height = this.gpDescription.Height + pnlDescription.Location.Y;
                btnMinDescriptions.Visible = false;
                btnMaxDescriptions.Visible = true;
            }
            // Stored under "Descriptions", the name LoadCustomerSetting maps back to this method.
            SaveCustomerSetting("Descriptions", btnMaxDescriptions.Visible);
        }
        #endregion
        #region Prices
        /// <summary>
        /// Collapsed height is gpPrices.Height plus the Y of pnlPricesContainer. Any pnlPrices
        /// height other than that sum counts as expanded, so it is saved in oldPnlPrices before
        /// shrinking.
        /// </summary>
        private void ResizePrices()
        {
            if (this.pnlPrices.Height == this.gpPrices.Height + pnlPricesContainer.Location.Y)
            {
                this.pnlPrices.Height = oldPnlPrices;
                btnMinPrices.Visible = true;
                btnMaxPrices.Visible = false;
            }
            else
            {
                oldPnlPrices = this.pnlPrices.Height;
                this.pnlPrices.Height = this.gpPrices.Height + pnlPricesContainer.Location.Y;
                btnMinPrices.Visible = false;
                btnMaxPrices.Visible = true;
            }
            SaveCustomerSetting("Prices", btnMaxPrices.Visible);
        }
        #endregion
        #region Properties
        /// <summary>
        /// Collapsed height is gpProperties.Height plus the Y of pnlPropertiesContainer. An equal
        /// height means collapsed, which restores oldPnlProperties and shows the Min button again.
        /// </summary>
        private void ResizeProperties()
        {
            if (this.pnlProperties.Height == this.gpProperties.Height + pnlPropertiesContainer.Location.Y)
            {
                this.pnlProperties.Height = oldPnlProperties;
                btnMinProperties.Visible = true;
                btnMaxProperties.Visible = false;
            }
            else
            {
                oldPnlProperties = this.pnlProperties.Height;
                this.pnlProperties.Height = this.gpProperties.Height + pnlPropertiesContainer.Location.Y;
                btnMinProperties.Visible = false;
                btnMaxProperties.Visible = true;
            }
            SaveCustomerSetting("Properties", btnMaxProperties.Visible);
        }
        #endregion
        #endregion

        /// <summary>
        /// Hooks double-click on nine group panels to their own handlers; gpKeywords and gpFlags
        /// get no double-click handler here.
        /// </summary>
        private void UpgradePanels()
        {
            gpParameters.DoubleClick += new EventHandler(gpParameters_DoubleClick);
            gpProperties.DoubleClick += new EventHandler(gpProperties_DoubleClick);
            gpPrices.DoubleClick += new EventHandler(gpPrices_DoubleClick);
            gpCategories.DoubleClick += new EventHandler(gpCategories_DoubleClick);
            gpPostage.DoubleClick += new EventHandler(gpPostage_DoubleClick);
            gpProductsConstraints.DoubleClick += new EventHandler(gpProductsConstraints_DoubleClick);
            gpDescription.DoubleClick += new EventHandler(gpDescription_DoubleClick);
            gpEnhancedDescription.DoubleClick += new EventHandler(gpEnhancedDescription_DoubleClick);
            gpPictures.DoubleClick += new EventHandler(gpPictures_DoubleClick);
        }

        #region First Line Buttons
        /// <summary>
        /// Collapsed height is gpParameters.Height alone, with no Y offset, unlike the other four
        /// areas. When collapsing, gpCategories, which holds the first-line buttons, is brought to
        /// the front of the z-order so it is drawn above its siblings.
        /// </summary>
        private void ResizeFirstLine()
        {
            if (this.pnlFirstLine.Height == this.gpParameters.Height)
            {
                this.pnlFirstLine.Height = oldPnlFirstLineHeight;
                btnMinFirstLine.Visible = true;
                btnMaxFirstLine.Visible = false;
            }
            else
            {
                oldPnlFirstLineHeight = this.pnlFirstLine.Height;
                this.pnlFirstLine.Height = this.gpParameters.Height;
                this.gpCategories.BringToFront();
                btnMaxFirstLine.Visible = true;
                btnMinFirstLine.Visible = false;
            }
            // Stored under "FirstLine"; true means the first line is collapsed.
            SaveCustomerSetting("FirstLine", btnMaxFirstLine.Visible);
        }
        #endregion
        #endregion

        #region Properties

        /// <summary>
        /// The setter ignores null and the instance already held. UpdateGUI therefore runs only
        /// when a different infrastructure is assigned, and this property can never clear the
        /// field.
        /// </summary>
        public DesignerInfrastructure Infrastructure
        {
            get { return infrastructure; }
            set
            {
                if (!(infrastructure == value || value == null))
                {
                    infrastructure = value;
                    UpdateGUI();
                }
            }
        }

        #endregion

        /// <summary>
        /// Requires infrastructure to be set, which the Infrastructure setter guarantees before
        /// calling it. sqlFileSystem is created only once, for the first infrastructure seen; later
        /// calls refresh the texts but keep that SQLFileSystem.
        /// </summary>
        public void UpdateGUI()
        {
            if (sqlFileSystem == null)
                sqlFileSystem = new SQLFileSystem(infrastructure);

            // Every caption and label is fetched from LanguageManager by numeric string id, so
            // each call reads all the texts again.
            gpParameters.Text = infrastructure.LanguageManager.GetString(690);
            gpCategories.Text = infrastructure.LanguageManager.GetString(691);
            leManufacturer.LabelText = infrastructure.LanguageManager.GetString(692);
            leSupplier.LabelText = infrastructure.LanguageManager.GetString(693);
            leMernaJednotka.LabelText = infrastructure.LanguageManager.GetString(694);
            leChanedOn.LabelText = infrastructure.LanguageManager.GetString(933);
            leType.LabelText = infrastructure.LanguageManager.GetString(695);
            leKind.LabelText = infrastructure.LanguageManager.GetString(696);
            leWarranty.LabelText = infrastructure.LanguageManager.GetString(697);
            leAddedOn.LabelText = infrastructure.LanguageManager.GetString(698);
            leDeliveryTime.LabelText = infrastructure.LanguageManager.GetString(699);
            leVATRate.LabelText = infrastructure.LanguageManager.GetString(700);
            leItemsInStore.LabelText = infrastructure.LanguageManager.GetString(701);
            gpFlags.Text = infrastructure.LanguageManager.GetString(702);
            gpProperties.Text = infrastructure.LanguageManager.GetString(703);
            gpPostage.Text = infrastructure.LanguageManager.GetString(704);
            gpPrices.Text = infrastructure.LanguageManager.GetString(705);
            gpProductsConstraints.Text = infrastructure.LanguageManager.GetString(706);
            gpDescription.Text = infrastructure.LanguageManager.GetString(707);
            gpEnhancedDescription.Text = infrastructure.LanguageManager.GetString(708);
            gpPictures.Text = infrastructure.LanguageManager.GetString(709);
            gpKeywords.Text = infrastructure.LanguageManager.GetString(710);

            // All eleven edit pictures share one tool tip text, string 3581.
            toolTip.SetToolTip(picEditCategories, infrastructure.LanguageManager.GetString(3581));
            toolTip.SetToolTip(picEditCommonProperties, infrastructure.LanguageManager.GetString(3581));
            toolTip.SetToolTip(picEditKeyWords, infrastructure.LanguageManager.GetString(3581));
            toolTip.SetToolTip(picEditFlags, infrastructure.LanguageManager.GetString(3581));
            toolTip.SetToolTip(picEditProperties, infrastructure.LanguageManager.GetString(3581));
            toolTip.SetToolTip(picEditPost, infrastructure.LanguageManager.GetString(3581));
            toolTip.SetToolTip(picEditPrices, infrastructure.LanguageManager.GetString(3581));
            toolTip.SetToolTip(picEditRelations, infrastructure.LanguageManager.GetString(3581));
            toolTip.SetToolTip(picEditDescription, infrastructure.LanguageManager.GetString(3581));
            toolTip.SetToolTip(picEditLongDescription, infrastructure.LanguageManager.GetString(3581));
            toolTip.SetToolTip(picEditPictures, infrastructure.LanguageManager.GetString(3581));

            colPropValue.HeaderText = infrastructure.LanguageManager.GetString(2324);
            colProperty.HeaderText = infrastructure.LanguageManager.GetString(2323);

            leMass.LabelText = infrastructure.LanguageManager.GetString(716);
            lePackageMass.LabelText = infrastructure.LanguageManager.GetString(717);
            leItemsInPackage.LabelText = infrastructure.LanguageManager.GetString(718);
            leOnePackage.LabelText = infrastructure.LanguageManager.GetString(719);
            leWholePackage.LabelText = infrastructure.LanguageManager.GetString(720);
            leAllInOnePack.LabelText = infrastructure.LanguageManager.GetString(723);
            leSupportPartialPacking.LabelText = infrastructure.LanguageManager.GetString(729);
            leUnitAmount.LabelText = infrastructure.LanguageManager.GetString(731);
            lePriceAmount.LabelText = infrastructure.LanguageManager.GetString(730);

           
            // cbRelations.Tag holds a list parallel to Items: entry i is the ProductsRelationsType
            // for item i, so code reading SelectedIndex can look the type up in Tag. A new list is
            // created and Items is cleared on each call, so repeated calls keep the two in step
            // without duplicates.
            cbRelations.Tag = new List<ProductsRelationsType>();
            lblRelations.Text = infrastructure.LanguageManager.GetString(737);
            cbRelations.Items.Clear();
            cbRelations.Items.Add(infrastructure.LanguageManager.GetString(740));
            (cbRelations.Tag as List<ProductsRelationsType>).Add(ProductsRelationsType.RecommendedProducts);
            cbRelations.Items.Add(infrastructure.LanguageManager.GetString(741));
            (cbRelations.Tag as List<ProductsRelationsType>).Add(ProductsRelationsType.SpeciallyRecommendedProducts);
            cbRelations.Items.Add(infrastructure.LanguageManager.GetString(645));
            (cbRelations.Tag as List<ProductsRelationsType>).Add(ProductsRelationsType.AlternativeProducts);
            // Selects the first entry, RecommendedProducts. The index changes from -1 after Clear,
            // so SelectedIndexChanged is raised.
            cbRelations.SelectedIndex = 0;


            lblCurrency.Text = infrastructure.LanguageManager.GetString(727);
            dgPriceLists.Columns[0].HeaderText = infrastructure.LanguageManager.GetString(724);
            dgPriceLists.Columns[1].HeaderText = infrastructure.LanguageManager.GetString(725);
            dgPriceLists.Columns[2].HeaderText = infrastructure.LanguageManager.GetString(726);
            // Column 3 gets an empty header and is shown leftmost through DisplayIndex 0, while
            // code can still address it by index 3.
            dgPriceLists.Columns[3].HeaderText = string.Empty;
            dgPriceLists.Columns[3].DisplayIndex = 0;
            dgRelations.Columns[0].HeaderText = infrastructure.LanguageManager.GetString(742);
            dgRelations.Columns[1].HeaderText = infrastructure.LanguageManager.GetString(743);
            dgRelations.Columns[2].HeaderText = infrastructure.LanguageManager.GetString(744);
            dgRelations.Columns[3].HeaderText = string.Empty;
            // dgRelations gets the same layout: its unnamed column 3 is displayed first.
            dgRelations.Columns[3].DisplayIndex = 0;
            ShowCurrencies();
        }

        /// <summary>
        /// Sets oldProduct to null, then hands the product to ShowProductInfo, so that method does
        /// not see a previously held product during this call.
        /// </summary>
        public void RefreshDetail(Product product)
        {
            oldProduct = null;
            ShowProductInfo(product);
        }
    }
}
