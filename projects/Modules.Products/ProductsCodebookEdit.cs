/*
 * A Windows Forms editor control that arranges its tab pages in a fixed order and hosts an
 * own-fields editor, a language-attributes toolbar and a category tree with a shared image list.
 * It also builds two sets of hidden, docked property-settings panels by reflection. Change
 * notifications from the own-fields editor and the two sort controls end in DataChanged. The
 * constructor keeps disableEvents raised from its first line to its last. CurrentWindowText builds
 * a caption from the product name field and the current editor mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.Designer.SQLFS;
using Quaretix.ValleTra.Designer.Codebooks;
using Quaretix.ValleTra.Designer.ImageViewer;

namespace Quaretix.ValleTra.Designer.Modules
{
	/// <summary>
	/// Product definition.
	/// </summary>
	public partial class ProductsCodebookEdit : System.Windows.Forms.UserControl, IMasterEditControl
	{
		internal Boolean PictureRead = false;

		#region Attributes

        /// <summary>
        /// Read-only access to the sqlFileSystem field, which is declared in another part of this
        /// partial class.
        /// </summary>
        public SQLFileSystem SqlFileSystem { get { return sqlFileSystem; } }

		#endregion

		#region Fields

		IContainer components = null;

		bool dataChanged = false;
		/// <summary>
		/// Raised for the whole constructor body and cleared as its last step.
		/// </summary>
		bool disableEvents = false;
		bool disableAssemblyEvents = false;
		bool disableCategoryCheckEvent = false;

		bool firstLoad = true;

		/// <summary>
		/// Uchovani status izolovanych prvku na strance se seznamem znaku
		/// </summary>
		private Boolean[] guiStates = new Boolean[12];

        bool onlyRefreshPrice = false;

        Quaretix.ValleTra.Designer.UrlReferences.OtherUrlReferences urlControl = null;

		#endregion

		#region Properties
		/// <summary>
		/// Level at which propeties are defined and where they will be assigned to
		/// </summary>
		public Level SourceLevel
		{
			get { return sourceLevel; }
			set { sourceLevel = value; }
		}

		#endregion	
		
		#region Constructor
		
		/// <summary>
		/// Constructor
		/// </summary>
		public ProductsCodebookEdit(Level sourceLevel)
		{
			// Raised before InitializeComponent, the page setup and the tree setup, so the flag is
			// already set while all of them run.
			disableEvents = true;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.sourceLevel = sourceLevel;

			// Fill some unpacked controls
			this.tcMain.TabPages.Clear();
			// The pages were cleared above and are added back one by one, so the order of these
			// calls is the tab order the user sees.
			this.tcMain.TabPages.Add(this.tpInfo);
			this.tcMain.TabPages.Add(this.tpCategories);
			this.tcMain.TabPages.Add(this.tpPrices);
			this.tcMain.TabPages.Add(this.tpDescription);
			this.tcMain.TabPages.Add(this.tpRelations);
			this.tcMain.TabPages.Add(this.tpPictures);
			this.tcMain.TabPages.Add(this.tpProperties);
			this.tcMain.TabPages.Add(this.tpDiscounts);
			this.tcMain.TabPages.Add(tabSEO);			
			
			// The own-fields editor fills its tab page and takes the infrastructure from
			// InstanceInfo; both of its events are handled by this control.
			ownfields = new OwnFields();
			tbOwnFields.Controls.Add(ownfields);
			ownfields.Infrastructure = InstanceInfo.Infrastructure;
			ownfields.Dock = DockStyle.Fill;
			ownfields.OnDataChanged += new EventHandler(OwnFields_DataChanged);
            ownfields.OnLangAttrsChanged += new EventHandler(OwnFields_OnLangAttrsChanged);
            
			// tbOwnFields is added as a page only after ownfields has been placed inside it.
			this.tcMain.TabPages.Add(this.tbOwnFields);
			this.tcMain.TabPages.Add(this.tpOtherRefers);
			this.tcMain.TabPages.Add(this.tpComponents);

            // Both sort controls share one handler, so a sort change on either one counts as a
            // data change.
            tsParamDown.SortChanged += new EventHandler(SortChanged);
            tsParamUp.SortChanged += new EventHandler(SortChanged);

			// Langattributes toolbar 
			tbLangAttrs = new LangAttributesToolbar();
			// Created in code after InitializeComponent and docked to the top of this control.
			this.Controls.Add(tbLangAttrs);
			tbLangAttrs.Dock = DockStyle.Top;
			tbLangAttrs.OnAddLanguageClicked += new EventHandler(tbLangAttrs_OnAddLanguageClicked);
			tbLangAttrs.OnDeleteLanguageClicked += new EventHandler(tbLangAttrs_OnDeleteLanguageClicked);
			tbLangAttrs.OnLanguageChanged += new EventHandler(tbLangAttrs_OnLanguageChanged);
			tbLangAttrs.OnCopyDefaultLangAttrs += new EventHandler(tbLangAttrs_OnCopyDefaultLangAttrs);

			categoryTreeView = new AVCategoryTreeView();
			tpCategories.Controls.Add(categoryTreeView);
			categoryTreeView.Dock = DockStyle.Fill;

			imageList = new ImageList();
            imageList.ColorDepth = ColorDepth.Depth32Bit;
			// The position of each image in this list is its image index in the tree, so inserting
			// or removing an image shifts every index after it.
			imageList.Images.Add(Properties.Resources.category_root); // index 0
			imageList.Images.Add(Properties.Resources.shadow_cube_red); // category
			imageList.Images.Add(Properties.Resources.shadow_cube_orange); // checked price-category
			imageList.Images.Add(Properties.Resources.folder); // page
			imageList.Images.Add(Properties.Resources.cube_bw); // not-checked category
			imageList.Images.Add(Properties.Resources.folder_bw); // not-checked page
			imageList.Images.Add(Properties.Resources.folder_red); // unassigned category
			imageList.Images.Add(Properties.Resources.folder_blue); // unassigned page
			imageList.Images.Add(Properties.Resources.kostka); // checked green category
			imageList.Images.Add(Properties.Resources.square_bw); // white bg page -> asterisk category checked
			imageList.Images.Add(Properties.Resources.square_red); // lost category
			imageList.Images.Add(Properties.Resources.square_yellow); // lost category checked
			imageList.Images.Add(Properties.Resources.square_green); // category in other subtree
			imageList.Images.Add(Properties.Resources.square_yellow1); // Node with files

			categoryTreeView.ImageList = imageList;
			// Drag and drop is turned off, so nodes in this tree can only be checked, not moved.
			categoryTreeView.AcceptDragDropOperations = false;
			categoryTreeView.AfterCheck += new TreeViewEventHandler(categoryTreeView_AfterCheck);

			// Init property editation controls
			propertySettings = new List<UserControl>();
            // Each control is created by reflection and starts hidden. Position in this list is
            // its index, and the two lists use different orders: the text-value control is fourth
            // here but sixth in the selectable list.
            propertySettings.Add(InitPropertyControl(typeof(Quaretix.ValleTra.Designer.Modules.PropertiesSettings.BooleanPropertySettings)));
            propertySettings.Add(InitPropertyControl(typeof(Quaretix.ValleTra.Designer.Modules.PropertiesSettings.DatePropertySettings)));
            propertySettings.Add(InitPropertyControl(typeof(Quaretix.ValleTra.Designer.Modules.PropertiesSettings.NumericPropertySettings)));
            propertySettings.Add(InitPropertyControl(typeof(Quaretix.ValleTra.Designer.Modules.PropertiesSettings.TextValuePropertySettings)));
            propertySettings.Add(InitPropertyControl(typeof(Quaretix.ValleTra.Designer.Modules.PropertiesSettings.NumericIntervalPropertySettings)));
            propertySettings.Add(InitPropertyControl(typeof(Quaretix.ValleTra.Designer.Modules.PropertiesSettings.DateIntervalPropertySettings)));
            propertySettings.Add(InitPropertyControl(typeof(Quaretix.ValleTra.Designer.Modules.PropertiesSettings.ValueListPropertySettings)));

			// selectableProperties
			selectablePropertySettings = new List<UserControl>();
			// Same steps as above, but these controls go into pnlPropertyClientAreaPanel instead
			// of pnlPropertyClientArea.
			selectablePropertySettings.Add(InitSelectablePropertyControl(typeof(Quaretix.ValleTra.Designer.Modules.PropertiesForSelectionSettings.BooleanSelectablePropertySettings)));
			selectablePropertySettings.Add(InitSelectablePropertyControl(typeof(Quaretix.ValleTra.Designer.Modules.PropertiesForSelectionSettings.DateSelectablePropertySettings)));
            selectablePropertySettings.Add(InitSelectablePropertyControl(typeof(Quaretix.ValleTra.Designer.Modules.PropertiesForSelectionSettings.NumericSelectablePropertySettings)));
            selectablePropertySettings.Add(InitSelectablePropertyControl(typeof(Quaretix.ValleTra.Designer.Modules.PropertiesForSelectionSettings.NumericIntervalSelectablePropertySettings)));
            selectablePropertySettings.Add(InitSelectablePropertyControl(typeof(Quaretix.ValleTra.Designer.Modules.PropertiesForSelectionSettings.DateIntervalSelectablePropertySettings)));
            selectablePropertySettings.Add(InitSelectablePropertyControl(typeof(Quaretix.ValleTra.Designer.Modules.PropertiesForSelectionSettings.TextValueSelectablePropertySettings)));
            selectablePropertySettings.Add(InitSelectablePropertyControl(typeof(Quaretix.ValleTra.Designer.Modules.PropertiesForSelectionSettings.ValueListSelectablePropertySettings)));

			// Select other settings
			assemblyIndexes = new List<int>();
            
			// From here on, handlers run with the flag cleared.
			disableEvents = false;
		}

	
		/// <summary>
		/// Forwards any sort change from tsParamDown or tsParamUp to DataChanged.
		/// </summary>
		private void SortChanged(object sender, EventArgs e)
		{
			DataChanged();
		}

		/// <summary>
		/// Initialization of one property control
		/// </summary>
		/// <param name="controlType"></param>
		/// <returns></returns>
		private UserControl InitPropertyControl(Type controlType)
		{
            // Activator.CreateInstance needs a public parameterless constructor, and the cast
            // throws InvalidCastException if the type is not a UserControl. Setting Parent adds
            // the control to that panel's Controls collection.
            UserControl can = (UserControl)Activator.CreateInstance(controlType);
			can.Parent = pnlPropertyClientArea;
			can.Dock = DockStyle.Fill;
			can.Visible = false;

            return can;
		}

		/// <summary>
		/// Initialization of one property control for selections
		/// </summary>
		/// <param name="controlType"></param>
		/// <returns></returns>
		private UserControl InitSelectablePropertyControl(Type controlType)
		{
			// Works the same way as InitPropertyControl but uses the selection panel as parent.
			UserControl can = (UserControl)Activator.CreateInstance(controlType);
			can.Parent = pnlPropertyClientAreaPanel;
			can.Dock = DockStyle.Fill;
			can.Visible = false;

			return can;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Passes a change in the extra-pay editor on to DataChanged.
		/// </summary>
		private void prodExtraPay_OnDataChanged(object sender, EventArgs Args)
		{
			DataChanged();
		}

		/// <summary>
		/// Null until it is assigned.
		/// </summary>
		ProductExtraPay prodExtraPay = null;
		#endregion

		#region IMasterEditControl Members

		/// <summary>
		/// Returns the incoming item unchanged, so the item change goes ahead with no substitute.
		/// </summary>
		public BaseBusinessObject OnActualItemChanging(BaseBusinessObject item)
		{
			return item;
		}
		
		public string CurrentWindowText
		{
			get 
			{
				// Uses string 745 in Insert mode and string 746 in every other mode.
				string editMode = editorMode == Quaretix.ValleTra.Designer.Codebooks.EditorModes.Insert ? infrastructure.LanguageManager.GetString(745) : infrastructure.LanguageManager.GetString(746);				
				// An empty or whitespace-only name gives just the mode string. Otherwise
				// TaskBarTextFormat gets the untrimmed name as its first argument and the mode as
				// its second; a name of "  " therefore yields only the mode text.
				return leProductName.Text.Trim() != string.Empty ? string.Format(masterEditForm.TaskBarTextFormat, leProductName.Text, editMode) : editMode;
			}
        }

        private List<int> ParameterIndexes = new List<int>();
        List<int> SelParameterIndexes = new List<int>();

        #endregion
	}
}
