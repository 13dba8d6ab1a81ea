using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Quaretix.ValleTra.DatabaseLayer;
using Quaretix.ValleTra.Misc.Configuration;
using Quaretix.ValleTra.Misc.Cache;
using Quaretix.ValleTra.Misc.Logging;
using Quaretix.ValleTra.Designer.Languages;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.BusinessLayer;

namespace Quaretix.ValleTra.Designer.Modules
{
  /// <summary>
  /// Thin facade over ModuleManager so modules can call each other's methods without holding the
  /// manager itself; every overload forwards to it.
  /// </summary>
  public class InterModuleMethodInvoker {
    private ModuleManager moduleManager;

    public InterModuleMethodInvoker(ModuleManager moduleManager)
    {
      this.moduleManager = moduleManager;
    }

    /// <summary>
    /// Defaults createIfNotRunning to true, so calling a module that has no live instance may start
    /// it as a side effect.
    /// </summary>
    public object InvokeModuleMethod(Guid targetModuleUniqueID, string methodName, params object[] parameters)
    {
      return this.InvokeModuleMethod(targetModuleUniqueID, true, methodName, parameters);
    }

    public object InvokeModuleMethod(Guid targetModuleUniqueID,  bool createIfNotRunning, string methodName, params object[] parameters)
    {
      return this.moduleManager.InvokeModuleMethod(targetModuleUniqueID, createIfNotRunning, methodName, parameters);
    }

    /// <summary>
    /// Lookup by name goes to a separate ModuleManager overload with no createIfNotRunning choice;
    /// what it does for a module that is not running depends on that overload.
    /// </summary>
    public object InvokeModuleMethod(string targetModuleName, string methodName, params object[] parameters)
    {
      return this.moduleManager.InvokeModuleMethod(targetModuleName, methodName, parameters);
    }
  }


  /// <summary>
  /// Argumenty události ohlašující načítání modulu
  /// </summary>
  public class ModuleLoadEventArgs : EventArgs {
    /// <summary>
    /// Inicilizuje novou instanci objektu ModuleLoadEventArgs
    /// </summary>
    /// <param name="moduleNo">Poøadové èíslo aktuálního modulu</param>
    /// <param name="totalCount">Celkový poèet modulù</param>
    /// <param name="moduleFileName">Jméno souboru modulu</param>
    public ModuleLoadEventArgs(int moduleNo, int totalCount, string moduleFileName) {
      this.moduleNo = moduleNo;
      this.totalCount = totalCount;
      this.moduleFileName = moduleFileName;
    }

    /// <summary>
    /// Vrací poøadové èíslo modulu
    /// </summary>
    public int ModuleNo {
      get {
        return this.moduleNo;
      }
    }
    private int moduleNo;

    /// <summary>
    /// Vrací celkový poèet modulù
    /// </summary>
    public int TotalCount {
      get {
        return this.totalCount;
      }
    }
    private int totalCount;

    /// <summary>
    /// Vrací jméno souboru modulu
    /// </summary>
    public string ModuleFileName {
      get {
        return this.moduleFileName;
      }
    }
    private string moduleFileName;
  }

  /// <summary>
  /// Class pro práci s moduly
  /// </summary>
	public class ModuleInfo
	{
    private IDesignerModule moduleInstance;
    /// <summary>
    /// Instance modulu. 
    /// </summary>
    public IDesignerModule ModuleInstance {
      get { return this.moduleInstance; }
      set { this.moduleInstance = value; } 
    }

    private Assembly assemblyInstance;
    /// <summary>
    /// Instance assembly modulu
    /// </summary>
    public Assembly AssemblyInstance {
      get { return this.assemblyInstance; }
      set { this.assemblyInstance = value; }
    }

    private DateTime loadedIn;
    /// <summary>
    /// Datum a èas, kdy byl modul naèten
    /// </summary>
    public DateTime InstantiedIn {
      get { return this.loadedIn; }
      set { this.loadedIn = value; }
    }

    private string moduleName;
    /// <summary>
    /// Jméno modulu
    /// </summary>
    public string ModuleName {
      get { return this.moduleName; }
      set {this.moduleName = value;}
    }

    private string moduleFileName;
    /// <summary>
    /// Jméno souboru modulu
    /// </summary>
    public string ModuleFileName {
      get { return this.moduleFileName; }
      set { this.moduleFileName = value; }
    }

    private Guid moduleUniqueID;
    /// <summary>
    /// Unikátnm ID modulu
    /// </summary>
    public Guid ModuleUniqueID {
      get { return this.moduleUniqueID; }
      set { this.moduleUniqueID = value; }
    }

    private DesignerModuleInstanceType instanceType;
    /// <summary>
    /// Instanèní typ modulu
    /// </summary>
    public DesignerModuleInstanceType InstanceType {
      get { return this.instanceType; }
      set { this.instanceType = value; }
    }

    private DesignerModuleLayoutType layoutType;
    /// <summary>
    /// Typ layoutu modulu - kam se má modul vnoøit
    /// </summary>
    public DesignerModuleLayoutType LayoutType
    {
      get { return this.layoutType; } 
      set { this.layoutType = value; }
    }

    public ModuleInfo() { }
	}

  /// <summary>
  /// Informace o dock panelu
  /// </summary>
  public class DockPanelInfo {

    private AVDockPanel dockPanelInstance;
    /// <summary>
    /// Instance panelu
    /// </summary>
    public AVDockPanel DockPanelInstance {
      get { return this.dockPanelInstance; }
    }

    private string panelCaption;
    /// <summary>
    /// Caption panelu
    /// </summary>
    public string PanelCaption {
      get { return this.panelCaption; }
      // Keeps the panel text in step with the caption. The toolbar button text is not updated
      // here, so it keeps the caption given to the constructor.
      set {
        this.panelCaption = value; 
        if (this.dockPanelInstance != null)
          this.dockPanelInstance.Text = value;
      }
    }

    private string description;
    /// <summary>
    /// Description panelu
    /// </summary>
    public string Description {
      get { return this.description; }
      set {
        this.description = value;
      }
    }

    private ToolStripButton toolStripButtonInstance;
    /// <summary>
    /// Instance odkazu pro to panelu v toolbaru
    /// </summary>
    public ToolStripButton ToolStripButtonInstance {
      get { return this.toolStripButtonInstance; }
    }

    private string panelID;
    /// <summary>
    /// ID panelu - jedineèné v celém systému
    /// </summary>
    public string PanelID {
      get { return this.panelID; }
      // Stored lower-cased so IDs compare case-insensitively. A null value throws
      // NullReferenceException here.
      set { this.panelID = value.ToLower(); }
    }

    private ModuleInfo ownerModuleInfo;
    /// <summary>
    /// Informace o vlastnícím modulu
    /// </summary>
    public ModuleInfo OwnerModuleInfo {
      get { return this.ownerModuleInfo; }
      set { this.ownerModuleInfo = value; }
    }

    private Image panelImage;
    /// <summary>
    /// Ikona panelu
    /// </summary>
    public Image PanelImage {
      get { return this.panelImage; }
      set { this.panelImage = value; }
    }

    private DesignerModuleLayoutType layoutType;
    /// <summary>
    /// Typ layoutu panelu
    /// </summary>
    public DesignerModuleLayoutType LayoutType {
      get { return this.layoutType; }
      set { this.layoutType = value; }
    }

    private bool focused = false;
    /// <summary>
    /// Flag zda má bezprostøedně po inicializaci fokus.
    /// </summary>
    public bool Focused {
      get { return this.focused; }
      set { this.focused = value; }
    }
    private bool toolStripButtonVisible;
    /// <summary>
    /// Flag zda má být tlačítko panelu v toolbaru viditelné.
    /// </summary>
    public bool ToolStripButtonVisible {
      get { return toolStripButtonVisible; }
      set { toolStripButtonVisible = value; }
    }
    private Quaretix.ValleTra.Designer.Modules.Menu.MenuItemInfo menuItemInfo;

    /// <summary>
    /// Konstruktor
    /// </summary>
    /// <param name="panelCaption">Název panelu</param>
    /// <param name="description">Popis panelu</param>
    /// <param name="panelImage">Ikona panelu</param>
    /// <param name="panelID">Jedineèné ID panelu</param>
    /// <param name="layoutType">Typ layoutu panelu</param>
    /// <param name="ownerModuleInfo">Informace o vlastnícím modulu</param>
    public DockPanelInfo(string panelCaption, string description, Image panelImage, string panelID, DesignerModuleLayoutType layoutType, ModuleInfo ownerModuleInfo) {
      this.panelCaption = panelCaption;
      this.panelImage = panelImage;
      // The constructor stores the ID as given, without the lower-casing the setter applies, so an
      // ID passed here keeps its original case.
      this.panelID = panelID;
      this.ownerModuleInfo = ownerModuleInfo;
      this.layoutType = layoutType;
      this.description = description;

      // Tag points back at this info object so event handlers on the panel or button can find
      // their descriptor from the sender.
      this.dockPanelInstance = new AVDockPanel();
      this.dockPanelInstance.Text = panelCaption;
      this.dockPanelInstance.Tag = this;
      this.toolStripButtonInstance = new ToolStripButton(panelCaption, panelImage);
      this.toolStripButtonInstance.Tag = this;
      // The button starts hidden; ToolStripButtonVisible is a separate flag and is not applied to
      // the button here.
      this.toolStripButtonInstance.Visible = false;
      this.toolStripButtonInstance.ToolTipText = description;

      // Side panels get vertical button text so the button fits a vertical strip; all other
      // layouts use horizontal text with the image before it.
      if (layoutType == DesignerModuleLayoutType.DockPanelLeft || layoutType == DesignerModuleLayoutType.DockPanelRight)
      {
        this.toolStripButtonInstance.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
        this.toolStripButtonInstance.TextDirection = ToolStripTextDirection.Vertical90;
        this.toolStripButtonInstance.TextImageRelation = TextImageRelation.ImageAboveText;
      }
      else
      {
        this.toolStripButtonInstance.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
        this.toolStripButtonInstance.TextDirection = ToolStripTextDirection.Horizontal;
        this.toolStripButtonInstance.TextImageRelation = TextImageRelation.ImageBeforeText;
      }

    }

    public Quaretix.ValleTra.Designer.Modules.Menu.MenuItemInfo MenuItemInfo {
      set { this.menuItemInfo = value; }
      get { return this.menuItemInfo; }
    }

  }

  /// <summary>
  /// Výjimka pokud se nenalezne ani jeden modul
  /// </summary>
  public class ENoModulesFound : Exception {
    /// <summary>
    /// Konstruktor
    /// </summary>
    public ENoModulesFound() { }
  }

  /// <summary>
  /// Základní propojovací infrastruktura pro modulární systém
  /// Obsahuje instance všech základních prvkù, které je tøeba pøedavat.
  /// Jedinì pomocí instancí se propojují data. Pokud budou jiné instance 
  /// v modulech existovat, tak nebude komunikace fungovat!
  /// V rámci modulù se do vlastností pøedávají vazby na tuto infrastrukturu a ne jednotlivé její prvky! 
  /// Nedodržením tohoto principu je možné že:
  /// a) Budou existovat ve virtuální pamìti dvì zcela rozdílné instance jednoho objektu (napø. dva rùzné cache manažery atd)
  /// b) Pøedají se objekty z jiné generace pøi obnovení infrastruktury bìhem práce (novì pøedané objekty budou neèinné). 
  /// </summary>
  public class DesignerInfrastructure : IDisposable {

    #region Privatní property
    private DBEngine dbEngine;
    private LogObject logObject;
    private CacheManager cacheManager;
    private ConfigManager configManager;
    private ConfigManager globalAppSettings;
    private BusinessLayer.BusinessCore businessCore;
    private Quaretix.ValleTra.Designer.Languages.LanguageManager languageManager;
    private DesignerPaths designerPaths;
    private Session session = null;
    /// <summary>
    /// -1 means no working warehouse has been chosen yet.
    /// </summary>
    private int warehouseIndex = -1;
    private FormPlacementManager formPlacementManager;
    private SQLConfig sqlConfig;
    private GlobalUtils globalUtils;
    private ModuleManager moduleManager;
    private Language defaultLanguage;
    private Language activeLanguage;
    private InterModuleMethodInvoker interModuleMethodInvoker;
    private Currency defaultCurrency;
    private Hashtable objects;
    #endregion

    #region Veøejné property

    /// <summary>
    /// Nastavuje, vrací instanci aktivní databáze pro obsluhu DB
    /// </summary>
    public DBEngine DbEngine {
      get { return dbEngine; }
      set { dbEngine = value; }
    }

    /// <summary>
    /// Získá referenci na manažer modulù.
    /// </summary>
    public ModuleManager ModuleManager {
      get { return this.moduleManager; }
    }

    /// <summary>
    /// Získá instanci logovacího modulu pro logování
    /// </summary>
    public LogObject LogObject {
      get { return this.logObject; }
    }

    /// <summary>
    /// Získá manažera cache
    /// </summary>
    public CacheManager CacheManager {
      get { return this.cacheManager; }
    }

    /// <summary>
    /// Získá instanci lokálního nastavení aplikace
    /// </summary>
    public ConfigManager ConfigManager {
      get { return this.configManager; }
    }

    /// <summary>
    /// Global appSettings confiuguration. Operates with app.settings file
    /// </summary>
    public ConfigManager GlobalAppSettings {
      get { return this.globalAppSettings; }
    }

    /// <summary>
    /// Nastavuje, získá instanci aplikaèní logiky
    /// </summary>
    public BusinessLayer.BusinessCore BusinessCore {
      get { return this.businessCore; }
      set { this.businessCore = value; }
    }

    /// <summary>
    /// Získá instanci lokalizaèní jazykové vrstvy
    /// </summary>
    public LanguageManager LanguageManager { 
      get { return this.languageManager; }
    }

    /// <summary>
    /// Získá informace o adresáøích programu a jeho modulù
    /// </summary>
    public DesignerPaths DesignerPaths {
      get { return this.designerPaths; }
    }


    /// <summary>
    /// Nastavuje, získá získá aktuální session. Objekt session je pro nezávislý pøístup k námi používané databázi,
    /// použít pouze pro zpracování v rámci práce
    /// </summary>
    public Session Session {
      get { return this.session; }
      set { this.session = value; }
    }

    /// <summary>
    /// Nastavuje, získá pracovní warehouse
    /// </summary>
    public int WarehouseIndex {
      get { return this.warehouseIndex; }
      set { this.warehouseIndex = value; }
    }

    /// <summary>
    /// Získá manažér plovoucích oken, pro práci s jejich rozložením na obrazovce
    /// </summary>
    public FormPlacementManager FormPlacementManager {
      get { return this.formPlacementManager; }
    }

    /// <summary>
    /// Vrací konfiguraèní instanci pro vytvoøení SQL pøíkazù pravidlù a omezení
    /// </summary>
    public SQLConfig SQLConfig {
      get { return this.sqlConfig; }
    }

    /// <summary>
    /// Vrací globální utilty (výpomoci) pro objekty používající pøedávanou infrastrukturu z BL
    /// </summary>
    public GlobalUtils GlobalUtils {
      get { return this.globalUtils; }
    }

    /// <summary>
    /// Nastavuje, vrací aktuální výchozí jazyk z aplikaèní logiky
    /// Nejedná se o jazyk databáze, ale o jazyk datových polí
    /// </summary>
    public Language DefaultLanguage {
      get {
        return this.defaultLanguage;
      }
      set {
        // Assigning the same reference is ignored; unlike ActiveLanguage, a change raises no
        // event.
        if (this.defaultLanguage != value) {
          this.defaultLanguage = value;
        }
      }
    }

    /// <summary>
    /// Nastavuje, vrací aktuální jazyk z aplikaèní logiky, který se berou pøi filtrování atrd
    /// Nejedná se o jazyk databáze, ale o jazyk datových polí
    /// </summary>
    public Language ActiveLanguage {
      get {
        return this.activeLanguage;
      }
      set {
        // Order matters: the field and the business core are updated before the event fires, so
        // handlers already see the new language. A null businessCore throws here before any event
        // is raised.
        if (this.activeLanguage != value) {
          this.activeLanguage = value;
          this.businessCore.ActiveLanguage = this.activeLanguage;

          //Pøi zmìnì aktivního jazyka se vyvolá událost o zmìnì
          if (this.OnActiveLanguageChanged != null)
            this.OnActiveLanguageChanged(this, new EventArgs());
        }
      }
    }

    /// <summary>
    /// Vrací objekt pro vyvolání metod v rámci modulù
    /// </summary>
    public InterModuleMethodInvoker InterModuleMethodInvoker
    {
      get { return this.interModuleMethodInvoker; }
      set { this.interModuleMethodInvoker = value; }
    }

    /// <summary>
    /// Nastavuje, vrací aktuální výchozí mìnu z aplikaèní logiky
    /// </summary>
    public Currency DefaultCurrency {
      get {
        return this.defaultCurrency;
      }
      set {
        // The event fires only on a change of reference, so setting the same Currency object again
        // does not notify handlers.
        if (this.defaultCurrency != value) {
          this.defaultCurrency = value;

          //Pøi zmìnì defaultní currency se vyvolá událost o zmìnì
          if (this.OnDefaultCurrencyChanged != null)
            this.OnDefaultCurrencyChanged(this, new EventArgs());
        }
      }
    }
    #endregion

    #region Události

    /// <summary>
    /// Událost vyvolaná pøi zmìnì aktivního jazyka modulu
    /// </summary>
    public event EventHandler OnActiveLanguageChanged;

    /// <summary>
    /// Událost vyvolaná pøi zmìnì aktivní defaultní currency
    /// </summary>
    public event EventHandler OnDefaultCurrencyChanged;
    #endregion


    /// <summary>
    /// Konstruktor
    /// </summary>
    /// <param name="dbEngine">Instance DBEngine</param>
    /// <param name="logObject">Instance logovacího modulu</param>
    /// <param name="cacheManager">Instance manažera cache</param>
    /// <param name="configManager">Instance Nastavení programu</param>
    ///  <param name="globalAppSettings">Global appSettings confiuguration. Operates with app.settings file</param>
    /// <param name="businessCore">Instance aplikaèní logiky</param>
    /// <param name="languageManager">Instance objektu pro vyhledávání lokalizaèních zdrojù</param>
    /// <param name="designerPaths">Adresáøe aplikace</param>
    /// <param name="formPlacementManager">Manažér plovoucích oken</param>
    /// <param name="sqlConfig">Poskytuje vlastnosti pro generování a výpoèty pro jednotlivé prvky generování SQL</param>
    /// <param name="globalUtils">Poskytuje metody pro práci s grid definition, zobrazení produktù atd...</param>
    /// <param name="moduleManager">Manažer modulù</param>
    public DesignerInfrastructure(DBEngine dbEngine, LogObject logObject, CacheManager cacheManager, ConfigManager configManager, BusinessLayer.BusinessCore businessCore, LanguageManager languageManager, DesignerPaths designerPaths, ConfigManager globalAppSettings, FormPlacementManager formPlacementManager, SQLConfig sqlConfig, GlobalUtils globalUtils, ModuleManager moduleManager) {
      this.dbEngine = dbEngine;
      this.logObject = logObject;
      this.cacheManager = cacheManager;
      this.configManager = configManager;
      this.businessCore = businessCore;
      this.languageManager = languageManager;
      this.designerPaths = designerPaths;
      this.globalAppSettings = globalAppSettings;
      this.formPlacementManager = formPlacementManager;
      this.sqlConfig = sqlConfig;
      this.globalUtils = globalUtils;
      this.moduleManager = moduleManager;

      this.objects = new Hashtable();
    }

    /// <summary>
    /// Pøidá do pøedaného persistentního objektu constraint, ke kterému se zchýzí pomocí jména.
    /// Pùvodní øazení kolekce se pøed pøidáním vymaže.
    /// </summary>
    /// <param name="collection">Persistentní kolekce do které se má constraint pøidat</param>
    /// <param name="constraintName">Jméno constraintu v poli, výsledný constraint se interprertuje (string / crd / search) podle toho jak je definován v konfiguraci BS</param>
    /// <param name="isDescDirection">true - sort order = DESC, false - sort order = ASC</param>
    public void AddConstraintToCollection(BasicCollection collection, string constraintName, bool isDescDirection) 
    {
      // Existing ordering is cleared before the lookup, so a missing constraint leaves the
      // collection with no ordering at all rather than its old one.
      collection.DynamicSql.Ordering.Clear();
      try
      {
        BusinessLayer.DynSql.Ordering Ordering = new BusinessLayer.DynSql.Ordering(this.businessCore.Config.GetConstraint(constraintName));
        Ordering.IsDesc = isDescDirection;
        collection.DynamicSql.Ordering.Add(Ordering);
      }
      catch(BusinessLayer.BusinessConfig.EConstraintMissing) { }

    }

    /// <summary>
    /// Zneškodní vložená závislá data
    /// </summary>
    public void Dispose() {
      // Only dbEngine and cacheManager are disposed; the other services are merely released. The
      // call may be repeated because each step is guarded or only assigns null.
      if (this.dbEngine != null) {
        this.dbEngine.Dispose();
        this.dbEngine = null;
      }

      this.logObject = null;
      if (this.cacheManager != null) {
        this.cacheManager.Dispose();
        cacheManager = null;
      }

      this.configManager = null;
      this.globalAppSettings = null;
      this.businessCore = null;
      this.languageManager = null;
      this.designerPaths = null;
      this.session = null;
      this.formPlacementManager = null;
      this.sqlConfig = null;
      this.moduleManager = null;

    }

    /// <summary>
    /// Collection of objects without strict contract with them.
    /// Do not invent special fields in infrastructure, store them to this collection.
    /// </summary>
    public Hashtable Objects
    {
      get { return this.objects; }
    }

    /// <summary>
    /// Gets reference from hash table.
    /// </summary>
    /// <param name="objectIdentifier">Identifier of the object</param>
    /// <returns>Stored object or null</returns>
    public Object GetObjectFromHashtable(ObjectIdentifier objectIdentifier)
    {
      return this.objects[objectIdentifier];
    }

    /// <summary>
    /// Sets reference to hash table
    /// </summary>
    /// <param name="objectIdentifier">Identifier of the object</param>
    /// <param name="aObject">Object to store</param>
    public void SetObjectToHashtable(ObjectIdentifier objectIdentifier, Object aObject){
      // Upsert: replaces an existing entry or adds a new one; storing null is allowed and reads
      // back the same as a missing key.
      if (this.objects.ContainsKey(objectIdentifier))
        this.objects[objectIdentifier] = aObject;
      else
        this.objects.Add(objectIdentifier, aObject);
    }

    /// <summary>
    /// Identifiers of objects in hash table
    /// </summary>
    public enum ObjectIdentifier
    {
      FilterManager
    }

    private HelpProvider _helpProvider;
    public HelpProvider HelpProvider
    {
      get { return this._helpProvider; }
      set { this._helpProvider = value; }
    }
	}
}
