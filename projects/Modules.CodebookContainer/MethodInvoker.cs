using Quaretix.ValleTra.Designer.Modules.Actions;
using Quaretix.ValleTra.Designer.Modules.Menu;
using Quaretix.ValleTra.BusinessLayer;

namespace Quaretix.ValleTra.Designer.Modules
{
    /// <summary>
    /// Zajistuje vyvolani zavolanych metod reflexi.
    /// </summary>
    public class MethodInvoker : ModuleMethodInvoker
    {
        /// <summary>
        /// Voláno, je-li ve stromu vybrána položka.
        /// </summary>
        /// <param name="treeItemInfo">Informace o vybrané položce, kterou je třeba načíst.</param>
        public void ContentTreeNodeSelected(TreeItemInfo treeItemInfo)
        {
            // Each case must match an item ID registered in CodebookContainer.CreateTreeItems.
            // Changing an ID on one side only makes that node fall to the default branch.
            switch (treeItemInfo.ItemID)
            {
                case 2001: InstanceInfo.Instance.ShowLanguagesCodebook();
                    break;
                case 2002: InstanceInfo.Instance.ShowCountriesCodebook();
                    break;
                case 2003: InstanceInfo.Instance.ShowCurrenciesCodebook();
                    break;
                case 2004: InstanceInfo.Instance.ShowSuppliersCodebook();
                    break;
                case 2005: InstanceInfo.Instance.ShowManufacturersCodebook();
                    break;
                // Either ID opens the price lists table. The tree registers the node as 500000100.
                case 500000:
                case 500000100: InstanceInfo.Instance.ShowPriceListsCodebook();
                    break;
                case 2007: InstanceInfo.Instance.ShowVATRatesCodebook();
                    break;
                case 2008: InstanceInfo.Instance.ShowAccountGroupsCodebook();
                    break;
                case 600000200: InstanceInfo.Instance.ShowDeliveryMethodsCodebook();
                    break;
                // 111005 is the parent node of 111005100 and 111005200 in the tree, so selecting
                // the parent shows the same table as its first child.
                case 111005:
                case 111005100: InstanceInfo.Instance.ShowPropertyGroupsCodebook();
                    break;
                case 111005200: InstanceInfo.Instance.ShowPropertiesCodebook();
                    break;
                case 200001: InstanceInfo.Instance.ShowComponentGroupsCodebook();
                    break;
                case 600000100: InstanceInfo.Instance.ShowPaymentsCodebook();
                    break;
                // Any ID not listed above opens the languages table instead of leaving the current
                // view unchanged.
                default: InstanceInfo.Instance.ShowLanguagesCodebook();
                    break;
            }
        }

        /// <summary>
        /// Voláno, je-li vybrána LinkButton položka v menu.
        /// </summary>
        /// <param name="menuItemInfo">Informace o vybrané položce.</param>
        public void OnMenuItemClick(MenuItemInfo menuItemInfo)
        {
        }

        /// <summary>
        /// Voláno, je-li zobrazen panel.
        /// </summary>
        /// <param name="dpi">DockPanelInfo informace</param>
        public void OnDockPanelShow(DockPanelInfo dpi)
        {
        }

        /// <summary>
        /// Voláno, je-li skryt panel.
        /// </summary>
        /// <param name="dpi">DockPanelInfo informace</param>
        public void OnDockPanelHide(DockPanelInfo dpi)
        {
        }

        /// <summary>
        /// Voláno, je-li kliknuto na x u panelu
        /// </summary>
        /// <param name="dpi">DockPanelInfo informace</param>
        public void OnDockPanelClosed(DockPanelInfo dpi)
        {
        }

        /// <summary>
        /// Voláno, je-li znovuotevřen panel.
        /// </summary>
        /// <param name="dpi">DockPanelInfo informace.</param>
        public void OnDockPanelReopened(DockPanelInfo dpi)
        {
        }

        /// <summary>
        /// Voláno, je-li uživatelem připíchnut panel.
        /// </summary>
        /// <param name="dpi">DockPanelInfo informace.</param>
        public void OnDockPanelPinnedUp(DockPanelInfo dpi)
        {
        }

        /// <summary>
        /// Voláno, je-li uživatelem změněn jazyk.
        /// </summary>
        public void ActiveLanguageChanged(Language language)
        {
            // Instance is null before CreatingInstance and after DisposingInstance. ActiveCodebook
            // is null until a table has been shown. In both cases the notice is ignored.
            if (InstanceInfo.Instance != null && InstanceInfo.Instance.ActiveCodebook != null)
            {
                // The language passed on is the one read from the infrastructure, not the method
                // argument.
                InstanceInfo.Instance.ActiveCodebook.ActiveLanguageChanged(InstanceInfo.Infrastructure.ActiveLanguage);
            }
        }

        /// <summary>
        /// Voláno, je-li uživatelem změněna defaultní měna.
        /// </summary>
        public void DefaultCurrencyChanged(Currency currency)
        {
            if (InstanceInfo.Instance != null && InstanceInfo.Instance.ActiveCodebook != null)
            {
                // The currency passed on is the one read from the infrastructure, not the method
                // argument.
                InstanceInfo.Instance.ActiveCodebook.DefaultCurrencyChanged(InstanceInfo.Infrastructure.DefaultCurrency);
            }
        }

        /// <summary>
        /// Zajišťuje aktualizaci obsahu v prosotředí
        /// </summary>
        public void Refresh()
        {
            if (InstanceInfo.Instance != null && InstanceInfo.Instance.ActiveCodebook != null)
            {
                // Only the visible table is refreshed. Hidden tables reload when they are next
                // activated, because ActivateCodebook calls RefreshGrid.
                InstanceInfo.Instance.ActiveCodebook.RefreshGrid();
            }
        }
    }
}
