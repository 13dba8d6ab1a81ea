using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Modules.Actions;

namespace Quaretix.ValleTra.Designer.Modules
{
  /// <summary>
  /// Loads the designer modules (every IDesignerModule type in the DLLs of the modules folder), starts
  /// their instances and calls their methods by module GUID or name. The name "core" calls the host's
  /// own methods (Core).
  /// </summary>
  public class ModuleManager {
    public const string CoreModuleName = "core";

    private List<ModuleInfo> modules = new List<ModuleInfo>();
    private List<Guid> running = new List<Guid>();

    /// <summary>
    /// Raised before each module file is loaded.
    /// </summary>
    public event EventHandler<ModuleLoadEventArgs> OnModuleLoad;

    /// <summary>
    /// The host's methods that answer the module name "core".
    /// </summary>
    public ModuleMethodInvoker Core { get; set; }

    /// <summary>
    /// Where started modules show their user interface.
    /// </summary>
    public ScrollableControl ClientArea { get; set; }

    public List<ModuleInfo> Modules {
      get { return this.modules; }
    }

    /// <summary>
    /// Loads every module of the folder; ENoModulesFound when there is none.
    /// </summary>
    public void LoadModules(string modulesDirectory) {
      string[] files = Directory.Exists(modulesDirectory) ? Directory.GetFiles(modulesDirectory, "*.dll") : new string[0];
      Array.Sort(files);
      for (int i = 0; i < files.Length; i++) {
        if (this.OnModuleLoad != null)
          this.OnModuleLoad(this, new ModuleLoadEventArgs(i + 1, files.Length, files[i]));
        Assembly assembly = Assembly.LoadFrom(files[i]);
        foreach (Type type in assembly.GetTypes()) {
          if (!type.IsPublic || type.IsAbstract || !typeof(IDesignerModule).IsAssignableFrom(type))
            continue;
          IDesignerModule module = (IDesignerModule)Activator.CreateInstance(type);
          ModuleInfo info = new ModuleInfo();
          info.ModuleInstance = module;
          info.AssemblyInstance = assembly;
          info.InstantiedIn = DateTime.Now;
          info.ModuleName = module.ModuleName;
          info.ModuleFileName = files[i];
          info.ModuleUniqueID = module.ModuleUniqueID;
          info.InstanceType = module.InstanceType;
          info.LayoutType = module.LayoutType;
          this.modules.Add(info);
        }
      }
      if (this.modules.Count == 0)
        throw new ENoModulesFound();
    }

    public ModuleInfo GetModuleInfo(Guid moduleUniqueID) {
      return this.modules.Find(m => m.ModuleUniqueID == moduleUniqueID);
    }

    public bool IsRunning(ModuleInfo info) {
      return this.running.Contains(info.ModuleUniqueID);
    }

    /// <summary>
    /// Creates the module's instance and shows it, once; the module's control goes into the client
    /// area unless the module placed it elsewhere itself.
    /// </summary>
    public void StartModule(ModuleInfo info) {
      if (IsRunning(info))
        return;
      this.running.Add(info.ModuleUniqueID);
      info.ModuleInstance.CreatingInstance();
      info.ModuleInstance.Show(this.ClientArea);
      UserControl control = info.ModuleInstance.ClientInstance;
      if (control != null && control.Parent == null) {
        control.Dock = DockStyle.Fill;
        this.ClientArea.Controls.Add(control);
      }
    }

    /// <summary>
    /// Starts the modules that run from the start: PermanentModeAutoLoad and PermanentMode.
    /// </summary>
    public void StartPermanentModules() {
      foreach (ModuleInfo info in this.modules)
        if (info.InstanceType == DesignerModuleInstanceType.PermanentModeAutoLoad || info.InstanceType == DesignerModuleInstanceType.PermanentMode)
          StartModule(info);
    }

    /// <summary>
    /// Calls a method of the module, starting it first when it is not running and may be started;
    /// null when there is no such module or method.
    /// </summary>
    public object InvokeModuleMethod(Guid targetModuleUniqueID, bool createIfNotRunning, string methodName, params object[] parameters) {
      ModuleInfo info = GetModuleInfo(targetModuleUniqueID);
      if (info == null || (!IsRunning(info) && !createIfNotRunning))
        return null;
      StartModule(info);
      return info.ModuleInstance.InvokeMethod(methodName, parameters);
    }

    public object InvokeModuleMethod(string targetModuleName, string methodName, params object[] parameters) {
      if (String.Compare(targetModuleName, CoreModuleName, true) == 0)
        return this.Core.InvokeMethod(methodName, parameters);
      ModuleInfo info = this.modules.Find(m => String.Compare(m.ModuleName, targetModuleName, true) == 0);
      return info == null ? null : InvokeModuleMethod(info.ModuleUniqueID, true, methodName, parameters);
    }

    /// <summary>
    /// Lets every running module that allows it dispose its instance.
    /// </summary>
    public void DisposeModules() {
      foreach (ModuleInfo info in this.modules)
        if (IsRunning(info) && info.ModuleInstance.CanDispose) {
          info.ModuleInstance.DisposingInstance();
          this.running.Remove(info.ModuleUniqueID);
        }
    }
  }
}
