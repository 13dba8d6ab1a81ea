/*
 * Registers the products module with the designer host and manages one shared ModuleControl held
 * in the static InstanceInfo fields. The host first passes in infrastructure, invoker and module
 * instance through InitInfrastructure; CreateTreeItems, Show and the settings section name all
 * read those fields afterwards. Show creates the control on demand, or reloads it when
 * RefreshCategory was set on the registered module instance, then docks it and loads its settings.
 * DisposingInstance closes open codebook forms, saves settings and drops the control, so the next
 * Show builds a new one.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

using Quaretix.ValleTra.Designer.Modules;
using Quaretix.ValleTra.Designer.Modules.Menu;
using Quaretix.ValleTra.Designer.Modules.Products;

namespace Quaretix.ValleTra.Designer.Modules
{
    public class ProductsModule : Modules.IDesignerModule
	{
		private bool b;

		public bool RefreshCategory
		{
			get { return b; }
			set { b = value; }
		}

		#region IDesignerModule Members

		public Guid ModuleUniqueID
		{
			// A fixed GUID, so the host sees the same module identity on every run.
			get { return new Guid("{1D518F87-CD77-405d-97EE-C0621487B75A}"); }
		}

		public string ModuleName { get { return this.GetType().Name; } }

		public DesignerModuleInstanceType InstanceType
		{
			get { return DesignerModuleInstanceType.dmitSHARED; }
		}

		public DesignerModuleLayoutType LayoutType
		{
			get { return DesignerModuleLayoutType.dmltCATEGORIES; }
		}

		public System.Windows.Forms.UserControl ClientInstance
		{
			// Null until CreatingInstance or Show has built the control.
			get { return InstanceInfo.Instance == null ? null : InstanceInfo.Instance; }
		}

		public bool CanDispose
		{
			get { return true; }
		}

		/// <summary>
		/// Must run before CreateTreeItems, Show or GetSQLConfigModuleSectionName, because they
		/// dereference these static fields.
		/// </summary>
		public void InitInfrastructure(DesignerInfrastructure infrastructure, IDesignerModule moduleInstance, Modules.InterModuleMethodInvoker invoker)
		{
			InstanceInfo.Infrastructure = infrastructure;
			InstanceInfo.Invoker = invoker;
			InstanceInfo.ModuleInstance = moduleInstance;
		}

		public void CreateMenuItems(Quaretix.ValleTra.Designer.Modules.Menu.MenuItems menuItems)
		{
		}

		public void CreateTreeItems(Quaretix.ValleTra.Designer.Modules.Menu.TreeItems treeItems)
		{
			// Adds two navigation entries whose captions come from language strings 660 and 661;
			// the second entry uses 111003, the first entry's own identifier, in the argument
			// where the first entry has -1.
			treeItems.Items.Add(new TreeItemInfo(InstanceInfo.ModuleInstance.ModuleUniqueID, 111003, -1, 100,
			                                     InstanceInfo.Infrastructure.LanguageManager.GetString(660),
			                                     "", Properties.Resources.im));
			treeItems.Items.Add(new TreeItemInfo(InstanceInfo.ModuleInstance.ModuleUniqueID, 111004, 111003, 1101,
			                                     InstanceInfo.Infrastructure.LanguageManager.GetString(661),
			                                     "", Properties.Resources.kostka));
		}

		public void CreateToolBars(Quaretix.ValleTra.Designer.Modules.Menu.ToolBars toolBars)
		{
		}

		/// <summary>
		/// Creating of client instance
		/// </summary>
		public bool CreatingInstance()
		{
			if (InstanceInfo.Instance == null)
				InstanceInfo.Instance = new Quaretix.ValleTra.Designer.Modules.Products.ModuleControl();

            return true;
		}

		/// <summary>
		/// Zaktivovani modulu
		/// </summary>
		public bool Show(System.Windows.Forms.ScrollableControl clientArea)
		{
			if (InstanceInfo.Instance == null)
			{
				InstanceInfo.Instance = new Quaretix.ValleTra.Designer.Modules.Products.ModuleControl();
			}
			else
			{
				// The flag is read from the registered module instance, which may be a different
				// object from this one; the cast assumes that instance is a ProductsModule. The
				// flag is cleared after the refresh so the reload happens once per request.
				if (InstanceInfo.ModuleInstance != null && ((ProductsModule)InstanceInfo.ModuleInstance).RefreshCategory)
				{
					this.InvokeMethod("Refresh");
					((ProductsModule)InstanceInfo.ModuleInstance).RefreshCategory = false;
				}
			}

			InstanceInfo.Instance.Dock = DockStyle.Fill;

			InstanceInfo.Instance.LoadSettings();

			return true;
		}

		public bool DisposingInstance()
		{
			// Open codebook forms are closed before the control that owns them is disposed.
			if (InstanceInfo.Instance != null && InstanceInfo.Instance.ProductsCodebook != null)
				InstanceInfo.Instance.ProductsCodebook.CloseOpenedForms();

			if (InstanceInfo.Instance != null)
			{
				InstanceInfo.Instance.SaveSettings();
				InstanceInfo.Instance.Dispose();
				// Clearing the reference makes the next CreatingInstance or Show create a fresh
				// control.
				InstanceInfo.Instance = null;
			}

			return true;
		}

		#endregion

		/// <summary>
		/// Invoking the module methods
		/// </summary>
		public object InvokeMethod(string methodName, params object[] parameters)
		{
			// A new Products.MethodInvoker is created for every call, and the call is passed to it
			// by name.
			Products.MethodInvoker invoker = new ValleTra.Designer.Modules.Products.MethodInvoker();
			return invoker.InvokeMethod(methodName, parameters);
		}
    }

	/// <summary>
	/// Static storage shared by every ProductsModule object and the products controls, so only one
	/// client control exists per process.
	/// </summary>
	class InstanceInfo
	{
		public static Quaretix.ValleTra.Designer.Modules.Products.ModuleControl Instance;
		public static Modules.InterModuleMethodInvoker Invoker;
		public static DesignerInfrastructure Infrastructure;
		public static Modules.IDesignerModule ModuleInstance;

		#region Settings


		public static string GetSQLConfigModuleSectionName()
		{
			// With ModuleInstance being a ProductsModule this yields "Modules.ProductsModule",
			// because ModuleName returns the runtime type name.
			return string.Format("Modules.{0}", ModuleInstance.ModuleName);
		}

		#endregion
	}
}
