// Build stand-in for the products' edit control: part 033's ProductsCodebookEdit*.cs (the edit form's
// client, issue 11) are not in this build yet. This holds only what the built files of the module use
// (the constructor, SqlFileSystem, PictureRead, ProductParameterComparer) over a single name box, so
// that rows can be added and copies saved. Delete it when the pieces of ProductsCodebookEdit join.
using System.Collections.Generic;
using System.Windows.Forms;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.Codebooks;
using Quaretix.ValleTra.Designer.SQLFS;

namespace Quaretix.ValleTra.Designer.Modules
{
    public class ProductsCodebookEdit : UserControl, IMasterEditControl
    {
        internal bool PictureRead = false;
        private Level sourceLevel;
        private DesignerInfrastructure infrastructure;
        private SQLFileSystem sqlFileSystem;
        private Product actualItem;
        private TextBox leProductName = new TextBox();
        private bool dataChanged;

        public ProductsCodebookEdit(Level sourceLevel)
        {
            this.sourceLevel = sourceLevel;
            leProductName.Dock = DockStyle.Top;
            leProductName.TextChanged += delegate { dataChanged = true; };
            Controls.Add(leProductName);
        }

        public SQLFileSystem SqlFileSystem
        {
            get { return sqlFileSystem; }
        }

        public DesignerInfrastructure Infrastructure
        {
            get { return infrastructure; }
            set { infrastructure = value; sqlFileSystem = new SQLFileSystem(value); }
        }

        public BaseBusinessObject ActualItem
        {
            get { return actualItem; }
            set { actualItem = (Product)value; leProductName.Text = actualItem.Name; dataChanged = false; }
        }

        public EditorModes EditorMode { get; set; }

        public MasterEditForm MasterEditForm
        {
            set { }
        }

        public bool IsDataChanged
        {
            get { return dataChanged; }
        }

        public string CurrentWindowText
        {
            get { return leProductName.Text; }
        }

        public BaseBusinessObject CreateNewItem()
        {
            Product product = infrastructure.BusinessCore.CreateNewProduct();
            product.AddNewLevel(sourceLevel);
            return product;
        }

        /// <summary>
        /// Saves the name in the active language, the product and its files (given the product's ID).
        /// </summary>
        public bool UpdateObject(bool showMessage, bool checkVersion)
        {
            (actualItem.SelectedProductLangAttrs ?? actualItem.AddNewProductAttrs(infrastructure.BusinessCore.ActiveLanguage)).Name = leProductName.Text;
            actualItem.Save(checkVersion);
            foreach (SQLFile file in sqlFileSystem.Files)
                file.SubLevelID = actualItem.IDProduct;
            sqlFileSystem.ApplyChanges();
            dataChanged = false;
            return true;
        }

        public void FocusDefaultControl()
        {
            leProductName.Focus();
        }

        public void MasterFormClosing()
        {
        }

        /// <summary>
        /// Sorts indexes into ProductParameters by Ordering, then by CollectionIndex.
        /// </summary>
        public class ProductParameterComparer : IComparer<int>
        {
            public Product ActualProduct;

            public int Compare(int x, int y)
            {
                int c = ActualProduct.ProductParameters[x].Ordering.CompareTo(ActualProduct.ProductParameters[y].Ordering);
                return c != 0 ? c : ActualProduct.ProductParameters[x].CollectionIndex.CompareTo(ActualProduct.ProductParameters[y].CollectionIndex);
            }
        }
    }
}
