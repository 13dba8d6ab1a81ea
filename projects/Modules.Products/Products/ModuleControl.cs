/*
 * Shows a category tree on the left and a products codebook on the right, and links them so that
 * picking a category reloads the product grid and picking a grid row shows that product's detail.
 * The constructor builds the designer layout, then creates and wires the child components, then
 * applies the theme. The detail view is built on the first grid selection and reused after that,
 * and its edit requests are passed to the codebook. Every handler catches exceptions and logs them
 * through ProtocolSender instead of rethrowing, so a failure leaves the control on screen,
 * possibly only partly set up. SaveSettings stores the tree node states and the grid definition.
 */
using System;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.GUI.Components;
using Constants = Quaretix.ValleTra.Designer.DesignerGlobalConstants.Constants;
using Quaretix.ValleTra.Designer.Codebooks;
using Quaretix.ValleTra.BusinessLayer;

namespace Quaretix.ValleTra.Designer.Modules.Products
{
    public partial class ModuleControl:System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Created in CreateComponents. It stays null if that method throws before reaching its
        /// assignment.
        /// </summary>
        private CategoryTreeViewControl categoryTreeViewControl;
        private ProductsCodebook productsCodebook;
        /// <summary>
        /// Null until the first grid selection change, when ShowProductDetail creates it once and
        /// then reuses it.
        /// </summary>
        private ProductFullDetail fullDetail;

        /// <summary>
        /// InitializeComponent has to run first because CreateComponents adds children to
        /// categoryControlPanel and categoryCodebookArea, which are null until then.
        /// </summary>
        public ModuleControl()
        {
            try
            {
                InitializeComponent();
                CreateComponents();
                Quaretix.ValleTra.Designer.GUI.Components.ThemeColorManager.ThemeForm(this);
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
            }
        }

        #region Properties
        
       
        /// <summary>
        /// Vrathci prohlizec polozek.
        /// </summary>
        public ProductsCodebook ProductsCodebook
        {
            // Returns null if CreateComponents failed before creating the codebook.
            get
            {
                return productsCodebook;
            }
        }

        /// <summary>
        /// Prohlizec kategorii.
        /// </summary>
        public CategoryTreeViewControl CategoryTreeViewControl
        {
            get
            {
                return this.categoryTreeViewControl;
            }
        }

        #endregion

      
        /// <summary>
        /// Vytvori komponenty prohlizece kategorii a prohlizec polozek.
        /// </summary>
        private void CreateComponents ()
        {

            try
            {
                // The tree fills the left panel, and the designer splitter lets the user resize
                // that panel against the codebook area.
                categoryTreeViewControl = new CategoryTreeViewControl();
                this.categoryControlPanel.Controls.Add(categoryTreeViewControl);
                this.categoryTreeViewControl.Dock = DockStyle.Fill;
                productsCodebook = new ProductsCodebook();
                productsCodebook.OnGridSelectionChanged += new EventHandler(productsCodebook_OnGridSelectionChanged);
                // The codebook gets the same tree view instance that raises AfterSelect below.
                this.productsCodebook.CategoryTreeView = this.categoryTreeViewControl.CategoryTreeView;

                // Places the codebook into categoryCodebookArea. SourceLevel is the tree's current
                // selection, which may be null when nothing is selected. ShowDetailClientArea set
                // to true is what gives the codebook the DetailClientArea that ShowProductDetail
                // later fills.
                CodebookHelper.InstantiateCodebook(categoryCodebookArea,
                    true,
                    productsCodebook,
                    InstanceInfo.Infrastructure,
                    InstanceInfo.Invoker,
                    new CodebookParameter("SourceLevel",
                       categoryTreeViewControl.CategoryTreeView.GetSelectedLevel()),
                       new CodebookParameter("ShowDetailClientArea",true),
                    new CodebookParameter("ModuleID",
                       InstanceInfo.ModuleInstance.ModuleUniqueID));
                  
                // The tree handlers are attached only after the codebook exists, so they react
                // only to selections and edits made after setup.
                this.categoryTreeViewControl.CategoryTreeView.AfterSelect += new TreeViewEventHandler(CategoryTreeView_AfterSelect);
                this.categoryTreeViewControl.CategoryTreeView.AfterLabelEdit += new NodeLabelEditEventHandler(CategoryTreeView_AfterLabelEdit);
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
            }
        }

        /// <summary>
        /// Every grid selection change rebuilds the detail view for the newly selected row.
        /// </summary>
        private void productsCodebook_OnGridSelectionChanged(object sender, EventArgs e)
        {
            try
            {
                ShowProductDetail();
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
            }
        }
          /// <summary>
        /// Zmeni text hlavicky datove mrizky.
        /// </summary> 
        private void CategoryTreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            try
            {
                // A cancelled edit leaves the grid header unchanged. An accepted edit copies the
                // new node text into the header.
                if (!e.CancelEdit)
                {
                    productsCodebook.HeaderText = e.Label;
                }

            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
            }
        }

        /// <summary>
        /// Zmeni datovy zdroj u produktovho reseni. Tato obsluha se vola pri
        /// zmene kategorie v prolizeci kategorii. 
        /// </summary>
        private void CategoryTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Shows the wait cursor while data loads. The finally block restores the previous
            // cursor even if loading throws.
            Cursor saveState = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                Level level = this.categoryTreeViewControl.CategoryTreeView.GetSelectedLevel();
                // With no selected level, neither the header nor the grid data changes.
                if (level!=null)
                {
                    string name = string.Empty;
                    // Reading level.Name may throw. In that case the name comes from the level's
                    // attributes in the infrastructure default language, and if those are missing,
                    // from language string 505.
                    try
                    {
                        name = level.Name;
                    }
                    catch
                    {
                        LevelLangAttrs lla = level.GetLevelLangAttrs(InstanceInfo.Infrastructure.DefaultLanguage.IDLanguage);
                        if (lla != null) name = lla.Name;
                        else
                            name = InstanceInfo.Infrastructure.LanguageManager.GetString(505);
                    }

                    // The header is updated on every selection, even when the data below is not
                    // reloaded.
                    this.productsCodebook.HeaderText = name;

                    // Data (with the level's first letters) is loaded on the first selection and
                    // reloaded only when the selected category differs by primary key; reselecting
                    // the same node just refreshes the header.
                    if (productsCodebook.SourceLevel == null || productsCodebook.SourceLevel.PrimaryKey != level.PrimaryKey)
                        {
                            productsCodebook.SourceLevel = level;
                            // SourceLevel must be assigned before DoPrepareData so that the load
                            // uses the new category.
                            productsCodebook.DoPrepareData();
                        }
                }
                       
              
            }
            catch(Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
            }
            finally
            {

                Cursor.Current = saveState;
            }
        }

        /// <summary>
        /// Vytvori a nastavi detailni zobrazeni polozky.
        /// </summary>
        private void ShowProductDetail()
        {
            try
            {
                // Built once. LoadCustomerSetting runs before the view is docked into the
                // codebook's DetailClientArea, and the EditProductProperty subscription sends its
                // edit requests back through this control.
                if (this.fullDetail == null)
                {
                    fullDetail = new ProductFullDetail();
                    this.fullDetail.Infrastructure = InstanceInfo.Infrastructure;
                    this.fullDetail.EditProductProperty += new EventHandler(fullDetail_EditProductProperty);
                    this.fullDetail.LoadCustomerSetting();
                    this.productsCodebook.DetailClientArea.Controls.Add(fullDetail);

                    this.fullDetail.Dock = DockStyle.Fill;
                     
                   

                }
                // A missing selection, or a selected object that is not a Product, hides the
                // detail view instead of showing stale data.
                Product p = productsCodebook.GetSelectedObject() as Product;
                if (p != null)
                {

                    fullDetail.ShowProductInfo(p);
                    fullDetail.Visible = true;
                }
                else this.fullDetail.Visible = false;
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
            }
        }

       
        /// <summary>
        /// Zprostredkovava pozadavek na editovani zvolene polozky.
        /// </summary>
        public void fullDetail_EditProductProperty(object sender, EventArgs e)
        {
            // The clicked picture box is recognised by its Name. Some names share an edit kind:
            // picEditFlags, picEditPost and picEditCommonProperties all open common properties,
            // and picEditDescription and picEditLongDescription both open the description. A name
            // not in the list does nothing.
            try
            {
                if ((sender as PictureBox).Name == "picEditCategories") productsCodebook.EditItemProperties(Constants.EnumEditItemProperty.eipCategories);
                if ((sender as PictureBox).Name == "picEditCommonProperties") productsCodebook.EditItemProperties(Constants.EnumEditItemProperty.eipCommonProperties);
                if ((sender as PictureBox).Name == "picEditKeyWords") productsCodebook.EditItemProperties(Constants.EnumEditItemProperty.eipKeyWords);
                if ((sender as PictureBox).Name == "picEditFlags") productsCodebook.EditItemProperties(Constants.EnumEditItemProperty.eipCommonProperties);
                if ((sender as PictureBox).Name == "picEditProperties") productsCodebook.EditItemProperties(Constants.EnumEditItemProperty.eipProperties);
                if ((sender as PictureBox).Name == "picEditPost") productsCodebook.EditItemProperties(Constants.EnumEditItemProperty.eipCommonProperties);
                if ((sender as PictureBox).Name == "picEditPrices") productsCodebook.EditItemProperties(Constants.EnumEditItemProperty.eipPrices);
                if ((sender as PictureBox).Name == "picEditRelations") productsCodebook.EditItemProperties(Constants.EnumEditItemProperty.eipRelations);
                if ((sender as PictureBox).Name == "picEditDescription") productsCodebook.EditItemProperties(Constants.EnumEditItemProperty.eipDescription);
                if ((sender as PictureBox).Name == "picEditLongDescription") productsCodebook.EditItemProperties(Constants.EnumEditItemProperty.eipDescription);
                if ((sender as PictureBox).Name == "picEditPictures") productsCodebook.EditItemProperties(Constants.EnumEditItemProperty.eipPictures);

            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
            }
        }

        public void LoadSettings()
        {
        
        }

        /// <summary>
        /// Ulozi nastaveni modulu.
        /// </summary>
        public void SaveSettings()
        {
            try
            {
                // The null checks let SaveSettings run even when component creation failed part
                // way through. Each part is saved independently.
                if (categoryTreeViewControl != null && categoryTreeViewControl.CategoryTreeView != null)
                    categoryTreeViewControl.CategoryTreeView.DoSaveNodeStates();
                if (productsCodebook != null && productsCodebook.DataGrid != null && productsCodebook.DataGrid.GridDefinition != null)
                    productsCodebook.DataGrid.GridDefinition.SaveDefinition();


            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
            }
        }
    }

  
}
