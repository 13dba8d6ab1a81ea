using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Quaretix.ValleTra.Designer.Codebooks;

namespace Quaretix.ValleTra.Designer.Modules
{
    /// <summary>
    /// Reprezentuje kontejner pro číselníky.
    /// </summary>
    public partial class ModuleControl : UserControl
    {
        #region Variables

        /// <summary>
        /// Holds at most one instance per table type. An instance is created the first time its
        /// table is shown and kept for the life of this control, so switching tables does not
        /// rebuild them.
        /// </summary>
        private List<BaseCodebook> codebooks = null;
        /// <summary>
        /// Null until the first Show call. After that it is always one of the entries in codebooks.
        /// </summary>
        private BaseCodebook activeCodebook = null;

        #endregion

        #region Constructors

        /// <summary>
        /// Konstruktor
        /// </summary>
        public ModuleControl()
        {
            InitializeComponent();
            codebooks = new List<BaseCodebook>();
        }

        #endregion

        #region Methods...

        /// <summary>
        /// Metoda provede načtení nastavení modulu.
        /// </summary>
        public void LoadSettings()
        {
        }

        /// <summary>
        /// Uloží stav datagridů do konfigurace
        /// </summary>
        public void SaveSettings()
        {
            if(codebooks != null)
            {
                foreach(BaseCodebook codebook in codebooks)
                {
                    // Saves the layout of every table opened so far, including hidden ones. Tables
                    // that were never opened have no grid and are not visited. DisposingInstance
                    // calls this before disposing the control.
                    codebook.DataGrid.GridDefinition.SaveDefinition();
                }
            }
        }

        /// <summary>
        /// The ID of one codebook for its filter toolbar: the toolbar offers the filters and the
        /// fields (DSG_FilterConstraint) stored under that ID, so each grid has its own.
        /// </summary>
        private static CodebookParameter ModuleIDParameter(string codebookID)
        {
            return new CodebookParameter("ModuleID", new Guid(codebookID));
        }

        /// <summary>
        /// Projde pole již vytvořených codebooků a pokud vrací v cycklu nalezený.
        /// </summary>
        /// <param name="codebookType">Typ codebooku který je třeba najít.</param>
        /// <returns>Instance nalezeného codebooku</returns>
        private BaseCodebook FindCodebook(Type codebookType)
        {
            BaseCodebook foundedCodebook = null;

            foreach (BaseCodebook codebook in codebooks)
            {
                // Compares full type names, so only the exact type matches, not a subclass. An
                // empty list or no match returns null.
                if (codebook.GetType().FullName.CompareTo(codebookType.FullName) == 0)
                {
                    foundedCodebook = codebook;
                    break;
                }
            }

            return foundedCodebook;
        }

        /// <summary>
        /// <para>
        /// Aplikuje vlastnost viditelnosti na jednotlivé instance codebooku.
        /// </para>
        /// <para>
        /// V případě aplikování pravdivosti u jednoho je nutné u ostatních false
        /// </para>
        /// </summary>
        /// <param name="codebook">Instance codebooku, která se má aktivovat.</param>
        private void ActivateCodebook(BaseCodebook codebook)
        {
            // All tables share this control's area, so every table except the requested one is
            // hidden.
            foreach (BaseCodebook baseCodebook in codebooks)
                baseCodebook.Visible = (baseCodebook == codebook);
            
            activeCodebook = codebook;
            // The grid reloads on every activation, even when the requested table is already the
            // active one.
            activeCodebook.RefreshGrid();
        }

        /// <summary>
        /// Vytvoří instanci codebooku a zobrazí jej v plugině nebo provede pouze jeho zobrazení..
        /// </summary>
        public void ShowLanguagesCodebook()
        {
            // Reuses the cached instance if there is one. Otherwise it creates and sets up a new
            // one.
            BaseCodebook codebook = FindCodebook(typeof(LanguagesCodebook));
            
            if(codebook == null)
            {
                codebook = new LanguagesCodebook();
                CodebookHelper.InstantiateCodebook(this, true, codebook, InstanceInfo.Infrastructure, InstanceInfo.Invoker, ModuleIDParameter("b4d8d13a-d6fd-4090-8ae2-cd749b483683"));
                // The instance is cached only after InstantiateCodebook returns. If setup throws,
                // nothing is cached and the next call tries again.
                codebooks.Add(codebook);
            }

            if(codebook != null)                
                ActivateCodebook(codebook);
        }
        /// <summary>
        /// Vytvoří instanci codebooku a zobrazí jej v plugině nebo provede pouze jeho zobrazení.
        /// </summary>
        public void ShowCountriesCodebook()
        {
            BaseCodebook codebook = FindCodebook(typeof(CountriesCodebook));

            if(codebook == null)
            {
                codebook = new CountriesCodebook();
                CodebookHelper.InstantiateCodebook(this, true, codebook, InstanceInfo.Infrastructure, InstanceInfo.Invoker, ModuleIDParameter("a08fd58e-2117-4352-9916-2cf99bf383d9"));
                codebooks.Add(codebook);
            }

            if(codebook != null)                
                ActivateCodebook(codebook);
        }
        /// <summary>
        /// Vytvoří instanci codebooku a zobrazí jej v plugině nebo provede pouze jeho zobrazení.
        /// </summary>
        public void ShowCurrenciesCodebook()
        {
            BaseCodebook codebook = FindCodebook(typeof(CurrenciesCodebook));
            
            if(codebook == null)
            {
                codebook = new CurrenciesCodebook();
                CodebookHelper.InstantiateCodebook(this, true, codebook, InstanceInfo.Infrastructure, InstanceInfo.Invoker, ModuleIDParameter("60b6a809-e34c-454c-ba7a-2a7a4904213b"));
                codebooks.Add(codebook);
            }

            if(codebook != null)                
                ActivateCodebook(codebook);
        }
        /// <summary>
        /// Vytvoří instanci codebooku a zobrazí jej v plugině nebo provede pouze jeho zobrazení.
        /// </summary>
        public void ShowSuppliersCodebook()
        {
            BaseCodebook codebook = FindCodebook(typeof(SuppliersCodebook));
            
            if(codebook == null)
            {
                codebook = new SuppliersCodebook();
                CodebookHelper.InstantiateCodebook(this, true, codebook, InstanceInfo.Infrastructure, InstanceInfo.Invoker, ModuleIDParameter("c924da68-6079-426e-8ec9-b55ef026b8e7"));
                codebooks.Add(codebook);
            }

            if(codebook != null)                
                ActivateCodebook(codebook);
        }
        /// <summary>
        /// Vytvoří instanci codebooku a zobrazí jej v plugině nebo provede pouze jeho zobrazení.
        /// </summary>
        public void ShowManufacturersCodebook()
        {
            BaseCodebook codebook = FindCodebook(typeof(ManufacturersCodebook));
            
            if(codebook == null)
            {
                codebook = new ManufacturersCodebook();
                CodebookHelper.InstantiateCodebook(this, true, codebook, InstanceInfo.Infrastructure, InstanceInfo.Invoker, ModuleIDParameter("41a246a7-6dbe-4119-be35-a29e9e517b3f"));
                codebooks.Add(codebook);
            }

            if(codebook != null)                
                ActivateCodebook(codebook);
        }
        /// <summary>
        /// Vytvoří instanci codebooku a zobrazí jej v plugině nebo provede pouze jeho zobrazení.
        /// </summary>
        public void ShowPriceListsCodebook()
        {
            // Reached from tree IDs 500000 and 500000100.
            BaseCodebook codebook = FindCodebook(typeof(PriceListsCodebook));
            
            if(codebook == null)
            {
                codebook = new PriceListsCodebook();
                CodebookHelper.InstantiateCodebook(this, true, codebook, InstanceInfo.Infrastructure, InstanceInfo.Invoker, ModuleIDParameter("9d85bf03-ade9-45cc-94cd-00f37adb1213"));
                codebooks.Add(codebook);
            }

            if(codebook != null)                
                ActivateCodebook(codebook);
        }
        /// <summary>
        /// Vytvoří instanci codebooku a zobrazí jej v plugině nebo provede pouze jeho zobrazení.
        /// </summary>
        public void ShowVATRatesCodebook()
        {
            BaseCodebook codebook = FindCodebook(typeof(VATRatesCodebook));
            
            if(codebook == null)
            {
                codebook = new VATRatesCodebook();
                CodebookHelper.InstantiateCodebook(this, true, codebook, InstanceInfo.Infrastructure, InstanceInfo.Invoker, ModuleIDParameter("c5903333-0622-4e6d-95d9-797e477b39e9"));
                codebooks.Add(codebook);
            }

            if(codebook != null)                
                ActivateCodebook(codebook);
        }
        /// <summary>
        /// Vytvoří instanci codebooku a zobrazí jej v plugině nebo provede pouze jeho zobrazení.
        /// </summary>
        public void ShowAccountGroupsCodebook()
        {
            BaseCodebook codebook = FindCodebook(typeof(AccountGroupsCodebook));
            
            if(codebook == null)
            {
                codebook = new AccountGroupsCodebook();
                CodebookHelper.InstantiateCodebook(this, true, codebook, InstanceInfo.Infrastructure, InstanceInfo.Invoker, ModuleIDParameter("8326b997-b69b-4e90-8e60-e3077faa8fba"));
                codebooks.Add(codebook);
            }

            if(codebook != null)                
                ActivateCodebook(codebook);
        }
        /// <summary>
        /// Vytvoří instanci codebooku a zobrazí jej v plugině nebo provede pouze jeho zobrazení.
        /// </summary>
        public void ShowDeliveryMethodsCodebook()
        {
            BaseCodebook codebook = FindCodebook(typeof(DeliveryMethodsCodebook));
            
            if(codebook == null)
            {
                codebook = new DeliveryMethodsCodebook();
                CodebookHelper.InstantiateCodebook(this, true, codebook, InstanceInfo.Infrastructure, InstanceInfo.Invoker, ModuleIDParameter("818f5fe0-c7ca-44b9-b8a3-8e3a15924b9b"));
                codebooks.Add(codebook);
            }

            if(codebook != null)                
                ActivateCodebook(codebook);
        }
        /// <summary>
        /// Vytvoří instanci codebooku a zobrazí jej v plugině nebo provede pouze jeho zobrazení.
        /// </summary>
        public void ShowPropertyGroupsCodebook()
        {
            // Reached from tree IDs 111005 and 111005100.
            BaseCodebook codebook = FindCodebook(typeof(PropertyGroupsCodebook));
            
            if(codebook == null)
            {
                codebook = new PropertyGroupsCodebook();
                CodebookHelper.InstantiateCodebook(this, true, codebook, InstanceInfo.Infrastructure, InstanceInfo.Invoker, ModuleIDParameter("1ca7514c-05a1-4f78-a703-34c67e5264d9"));
                codebooks.Add(codebook);
            }

            if(codebook != null)                
                ActivateCodebook(codebook);
        }
        /// <summary>
        /// Vytvoří instanci codebooku a zobrazí jej v plugině nebo provede pouze jeho zobrazení.
        /// </summary>
        public void ShowPropertiesCodebook()
        {
            BaseCodebook codebook = FindCodebook(typeof(PropertiesCodebook));
            
            if(codebook == null)
            {
                codebook = new PropertiesCodebook();
                CodebookHelper.InstantiateCodebook(this, true, codebook, InstanceInfo.Infrastructure, InstanceInfo.Invoker, ModuleIDParameter("b258de52-214e-4631-8685-4b393873d41a"));
                codebooks.Add(codebook);
            }

            if(codebook != null)                
                ActivateCodebook(codebook);
        }
        /// <summary>
        /// Vytvoří instanci codebooku a zobrazí jej v plugině nebo provede pouze jeho zobrazení.
        /// </summary>
        public void ShowComponentGroupsCodebook()
        {
            BaseCodebook codebook = FindCodebook(typeof(ComponentGroupsCodebook));
            
            if(codebook == null)
            {
                codebook = new ComponentGroupsCodebook();
                CodebookHelper.InstantiateCodebook(this, true, codebook, InstanceInfo.Infrastructure, InstanceInfo.Invoker, ModuleIDParameter("f8d0b803-33ad-481e-807c-4fe19f35690d"));
                codebooks.Add(codebook);
            }

            if(codebook != null)                
                ActivateCodebook(codebook);
        }
        /// <summary>
        /// Vytvoří instanci codebooku a zobrazí jej v plugině nebo provede pouze jeho zobrazení.
        /// </summary>
        public void ShowPaymentsCodebook()
        {
            BaseCodebook codebook = FindCodebook(typeof(PaymentsCodebook));
            
            if(codebook == null)
            {
                codebook = new PaymentsCodebook();
                CodebookHelper.InstantiateCodebook(this, true, codebook, InstanceInfo.Infrastructure, InstanceInfo.Invoker, ModuleIDParameter("3e91ca72-c76f-44ea-961b-f1ad62b0e569"));
                codebooks.Add(codebook);
            }

            if(codebook != null)                
                ActivateCodebook(codebook);
        }
        #endregion

        #region Properties

        /// <summary>
        /// <para>
        /// Aktuálně aktivní <see cref="Quaretix.ValleTra.Designer.Codebooks.BaseCodebook"/> v plugině.
        /// </para>
        /// </summary>
        public BaseCodebook ActiveCodebook
        {
            // Null until the first table has been shown, so callers must check for null.
            get { return activeCodebook; }
        }
        #endregion
    }
}
