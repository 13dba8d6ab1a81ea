using System;
using Quaretix.ValleTra.Designer.Codebooks;
using Quaretix.ValleTra.Designer.Modules.Actions;
using Quaretix.ValleTra.Designer.Modules.Menu;
using Quaretix.ValleTra.Designer.Modules.Products;
using Quaretix.ValleTra.BusinessLayer;

namespace Quaretix.ValleTra.Designer.Modules.Products
{
	/// <summary>
	/// Třída obsahuje metody, které steči zavoalt Designer. Použíti hlavně pri multithreadingu.
	/// </summary>
	public class MethodInvoker : ModuleMethodInvoker
	{
        #region ModuleMethodInvoker Members
        /// <summary>
        /// Neprovádi se nic.
        /// </summary>
        /// <param name="menuItemInfo">
        /// Pokud je zmacknuta "kankretni" položka menu, tak se z ní vytvoří objekt MenuItemInfo, ktery jí reprezentuje.
        /// </param>
        public void OnMenuItemClick(MenuItemInfo menuItemInfo)
        {
        }

        /// <summary>
        /// Nemá se prováděti nic.
        /// </summary>
        /// <param name="dpi">dockPanelInfo instance</param>
        public void OnDockPanelShow(DockPanelInfo dpi)
        {
        }

        /// <summary>
        /// Nemá se prováděti nic.
        /// </summary>
        /// <param name="dpi">dockPanelInfo instance</param>
        public void OnDockPanelHide(DockPanelInfo dpi)
        {
        }

        /// <summary>
        /// Nemá se prováděti nic.
        /// </summary>
        /// <param name="dpi">dockPanelInfo instance</param>
        public void OnDockPanelClosed(DockPanelInfo dpi)
        {
        }

        /// <summary>
        /// Nemá se prováděti nic.
        /// </summary>
        /// <param name="dpi">dockPanelInfo instance</param>
        public void OnDockPanelReopened(DockPanelInfo dpi)
        {
        }

        /// <summary>
        /// Nemá se prováděti nic
        /// </summary>
        /// <param name="dpi">dockPanelInfo instance</param>
        public void OnDockPanelPinnedUp(DockPanelInfo dpi)
        {
        }
        #endregion

        /// <summary>
		/// Prohodi zobrazeni zaznamu na aktivni kategorii pro nove ActiveLang.
		/// </summary>
		/// <param name="language"></param>
		public void ActiveLanguageChanged(Language language)
		{
			// Refreshes the tree before the grid. Unlike the other methods here, there is no null
			// check or catch, so exceptions reach the caller.
			InstanceInfo.Instance.CategoryTreeViewControl.CategoryTreeView.RefreshTree();
			InstanceInfo.Instance.ProductsCodebook.RefreshGrid();
		}

		/// <summary>
		/// Na volá se metoda RefreshTree.
		/// </summary>
		public void RefreshCategoryTree()
		{
            // Failures are logged through ProtocolSender and not rethrown, so callers on other
            // threads are not interrupted.
            try
			{
                if (InstanceInfo.Instance != null)
				{
                    InstanceInfo.Instance.CategoryTreeViewControl.CategoryTreeView.RefreshTree();
				}
			}
			catch (Exception ex)
			{
                ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
			}
		}

		/// <summary>
		/// Zavola hromadnou zmenu hodnot u oznacenych produktu.
		/// </summary>
		public void MassOverValue()
		{
			try
			{
                if (InstanceInfo.Instance != null)
                {
                    // Does nothing when no instance exists yet. This is the same guard used by the
                    // other refresh methods.
                    InstanceInfo.Instance.ProductsCodebook.MassOverValue();
                }
            }
			catch (Exception ex)
			{
                ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
			}
		}

        /// <summary>
        /// Zavola refresh kategorii i produktu
        /// </summary>
        public void Refresh()
        {
            try
            {
                if (InstanceInfo.Instance != null)
                {
                    // RefreshCategoryTree catches its own errors, so a failing tree refresh does
                    // not stop the grid refresh below.
                    RefreshCategoryTree();
                    InstanceInfo.Instance.ProductsCodebook.RefreshGrid();
                }
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
            }
        }

		/// <summary>
		/// Nastavi pri dalsim OnEnter pouziti znovunahrani seznamu zaznamu.
		/// </summary>
		public void RefreshCategory()
		{
			try
			{
				// Only sets a flag and loads nothing now. If ModuleInstance is not a
				// ProductsModule, the cast throws and the exception is logged.
				if (InstanceInfo.ModuleInstance != null)
				{
                    ((ProductsModule)InstanceInfo.ModuleInstance).RefreshCategory = true;
				}
			}
			catch (Exception ex)
			{
                ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
			}
		}
	}
}
