using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Modules.Menu;

namespace Quaretix.ValleTra.Designer.Modules
{
    /// <summary>
    /// Define the client side module available for loading. This interface should be implemented within all the possible modules
    /// MUST be called always on the main thread ! 
    /// </summary>
    public interface IDesignerModule
    {
        #region Public properties

        /// <summary>
        /// Get the ID of the module
        /// </summary>
        /// <returns>ID of the module</returns>
        Guid ModuleUniqueID
        {
			// Used as the module's identity, so it must stay the same across every call and every
			// load of the same module.
			get;
		}

        /// <summary>
        /// Name of the module
        /// </summary>
        /// <returns>Name of the module</returns>
        string ModuleName
        {
			get;
        }

        /// <summary>
        /// Instance type of the module
        /// </summary>
        DesignerModuleInstanceType InstanceType
        {
			// Only declared here; the values of DesignerModuleInstanceType are not part of this
			// file, so its meaning comes from that type.
			get;
		}

        /// <summary>
        /// Layout type indicate how the module is covered in the main ui.
        /// </summary>
        DesignerModuleLayoutType LayoutType
        {
			get;
		}

        /// <summary>
        /// Get the user control with the graphics user interface on the client
        /// </summary>
        /// <returns>loaded module gui</returns>
        UserControl ClientInstance
        {
			// Not placed on screen until Show adds it to the host's scrollable client area.
			get;
        }

        /// <summary>
        /// Can be this module disposed by the host process without loosing some information ?
        /// </summary>
        bool CanDispose
        {
			// A false value warns that the host could lose information if it disposed the module
			// at this point.
			get;
		}
        #endregion

        /// <summary>
        /// Initiate the module instance before it's showing up
        /// </summary>
        /// <param name="infrastructure">Contains all the infrastructure argument useful for module</param>
        void InitInfrastructure(DesignerInfrastructure infrastructure, IDesignerModule moduleInstance, InterModuleMethodInvoker invoker);

        /// <summary>
        /// Creates the menu items with the modul related menuItems
        /// </summary>
        void CreateMenuItems(MenuItems menuItems);

        /// <summary>
        /// Creates the trees nodes with the module related tree node
        /// </summary>
        void CreateTreeItems(TreeItems treeItems);

        /// <summary>
        /// Creates the toolbars with the modul related toolbar items
        /// </summary>
        void CreateToolBars(ToolBars toolBars);

        /// <summary>
        /// Notify the module that the instance creation is in progress. After it's done and Show() is called
        /// this method return false;
        /// </summary>
        /// <returns>
        /// true = instance preparation is still ongoing (however, it could be in the progress bar dialog then)
        /// false = instance wasn't created / the preparation is done already (in case of the loading progress bar, it could be that the preparation
        ///         isn't finished yet, but the progressbar is not being shown for other underlying reason
        /// </returns>
        bool CreatingInstance();

        /// <summary>
        /// This method present the user control GUI by adding it into given scrollable control
        /// </summary>
        bool Show(ScrollableControl clientArea);

        /// <summary>
        /// Notify the module that the instance destryoing is in progress. After it's done, the instance
        /// IS NOT disposed.
        /// </summary>
        /// <returns>
        /// true = instance destroying is still ongoing
        /// false = instance wasn't closing / the destroying is done
        /// </returns>
        bool DisposingInstance();

        /// <summary>
        /// Invokes methods from library. invocation is done through reflection and can throw errors
        /// </summary>
        /// <param name="methodName">Name of the method that should be invoked (can contain the full method path -
        /// NameSpace.Module.Method form. The last element MUST be the method name)</param>
        /// <param name="parameters">List of method parameters</param>
        Object InvokeMethod(string methodName, params Object[] parameters);
    }

    /// <summary>
    /// An optional contract beside IDesignerModule. The host can ask SupportPrinting before it
    /// calls the template and settings members.
    /// </summary>
    public interface IPrint
    {
        /// <summary>
        /// This module supports (true) or not (false) the printing
        /// </summary>
        bool SupportPrinting
        {
            // When this is false, the other printing members of the module are not expected to be
            // used.
            get;
        }

        /// <summary>
        /// Return the list of the all supported printing templates
        /// </summary>
        List<PrinterTemplate> GetPrintTemplates();

        /// <summary>
        /// The expected type of the print gui instance when accessing the printer settings
        /// Implement {IPrint} too
        /// </summary>
        Type PrintCollectionType
        {
            // The returned type is expected to implement IPrint as well. It is a Type rather than
            // an instance, so the print gui object is created from it when the printer settings
            // are opened.
            get;
        }

        /// <summary>
        /// Returns the user editable settings for certain printing template
        /// </summary>
        UserControl GetPrintSettingsControl(PrinterTemplate selectedTemplate);
    }

    /// <summary>
    /// Settings are handed over through a non-generic Hashtable, so both the keys and the value
    /// types are a private agreement between the settings control and the code that reads the table
    /// later.
    /// </summary>
    public interface IPrintSettings
    {
        /// <summary>
        /// Called by the print module when printing begins. Fill the printSettingsTable with the user
        /// gui inputs so that you can access it later in the TControl
        /// </summary>
        void FillSettingsTable(Hashtable settingsTable);
    }

    /// <summary>
    /// This interface should be implemented by every module with possibility to appear on the wizzard.
    /// The module should provide a GUI control that will be displayed on the wizzard pages, therefore
    /// it should implement the IDesignerModule interface in order to be loadable and will provide the 
    /// GUI control through implement Show method
    /// </summary>
    public interface IWizardModule
    {
        #region Public methods

        /// <summary>
        /// This should be implemented so that the module determines whether should/could be
        /// the module part of the wizard. Return true if the part should be added to the first run wizard
        /// </summary>
        /// <returns>Module will be used in wizard (true) or won't (false)</returns>
        bool ShowFirstRunWizardNeeded();

        #endregion
    }
}
