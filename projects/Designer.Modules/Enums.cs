namespace Quaretix.ValleTra.Designer.Modules {
  /// <summary>
  /// Pøedefinovaná nastavení adresáøù a souborù aplikace
  /// </summary>
  public static class DefaultDirectorySettings {
    /// <summary>
    /// Podadresáø s lokalizaèními zdroji
    /// </summary>
    public const string LanguagesDirectory = "Languages";

    /// <summary>
    /// Podadresáø s moduly
    /// </summary>
    public const string ModulesDirectory = "Modules";

    /// <summary>
    /// Podadresáø bin
    /// </summary>
    public const string BinDirectory = "Bin";


    /// <summary>
    /// Podadresáø pro temp data pod LocaApplicationSettings
    /// </summary>
    public const string TempDirectory = "Quaretix\\IS4\\Temp";

    /// <summary>
    /// Podadresáø pro cache data pod LocaApplicationSettings
    /// </summary>
    public const string CacheDirectory = "Quaretix\\IS4\\Cache";

    /// <summary>
    /// Konfiguraèní soubor
    /// </summary>
    public const string ConfigFileName = "Config\\config.xml";

    /// <summary>
    /// Soubory pro logy
    /// </summary>
    public const string LogFileDirectory = "Logs";
  }

  /// <summary>
  /// Typy instancí modulù
  /// </summary>
  public enum DesignerModuleInstanceType {
    /// <summary>
    /// Automaticky po startu vytvoøen, nejde odstranit pokud je instance živá (Dock managery, toolbar, menu) Pozor - modul je neviditelný (UI)
    /// </summary>
    PermanentModeAutoLoad,
    
    /// <summary>
    /// Automaticky vytvoøen, nejde odstranit (Dock managery, toolbar, menu) Pozor - modul je viditelný (UI)
    /// </summary>
    PermanentMode, 

    /// <summary>
    /// Instance bude vytvoøena a zobrazena až uživatelem... (typicky z menu), možno zlikvidovat.
    /// </summary>
    StandardMode,

    /// <summary>
    /// Pokud modul existuje jako instance tak se nic nevytvoøí, pokud neexistuje tak se automaticky založí a zobrazí...
    /// </summary>
    SingleMode,

    // The names that modules written against other versions of this contract use.
    Persistent = PermanentMode,
    MainModuleInstance = PermanentMode,
    SingleInstance = SingleMode,
    dmitSHARED = SingleMode
  }

  /// <summary>
  /// Typy layoutù modulù
  /// </summary>
  public enum DesignerModuleLayoutType {
    /// <summary>
    /// UserControl je naplnìn pozadím (clientarea)
    /// </summary>
    ClientArea, 

    /// <summary>
    /// UserControl je naplnìn pozadím na dock panelu vlevo
    /// </summary>
    DockPanelLeft, 

    /// <summary>
    /// UserControl je naplnìn pozadím na dock panelu dole
    /// </summary>
    DockPanelBottom,

    /// <summary>
    /// UserControl je naplnìn pozadím na dock panelu vpravo
    /// </summary>
    DockPanelRight, 

    /// <summary>
    /// UserControl je naplnìn pozadím na dock panelu, zobrazeno je vlevo v režimu fill dökovací pozice
    /// </summary>
    DockFillLeft, 

    /// <summary>
    /// UserControl je naplnìn pozadím na dock panelu, zobrazeno je vpravo v režimu fill dökovací pozice
    /// </summary>
    DockFillRight, 

    /// <summary>
    /// UserControl je naplnìn pozadím na dock panelu, zobrazeno je nahoøe v režimu fill dökovací pozice
    /// </summary>
    DockFillTop, 

    /// <summary>
    /// UserControl je naplnìn pozadím na dock panelu, zobrazeno je dole v režimu fill dökovací pozice
    /// </summary>
    DockFillBottom, 

    /// <summary>
    /// UserControl je naplnìn pozadím na status panelu (dole v panelu) - status panel nemùže dockovat
    /// </summary>
    StatusPanelBottom, 

    /// <summary>
    /// UserControl je naplnìn pozadím na status panelu (vlevo, vertikální zobrazení)- status panel nemùže dockovat
    /// </summary>
    StatusPanelLeft, 

    /// <summary>
    /// UserControl je naplnìn pozadím na  status panelu (vpravo, vertikální zobrazení) - status panel nemùže dockovat
    /// </summary>
    StatusPanelRight, 

    /// <summary>
    /// UserControl je naplnìn pozadím na  status panel (nahoøe) - status panel nemùže dockovat
    /// </summary>
    StatusPanelTop,

    /// <summary>
    /// Modul nemá layout. Je resp. mùže být plovoucí.
    /// </summary>
    NoLayout,

    // The names that modules written against other versions of this contract use.
    MDI = ClientArea,
    SingleContent = ClientArea,
    dmltCATEGORIES = ClientArea
  }


  /// <summary>
  /// Výèet možných rozsahù záznamù pro tisk
  /// </summary>
  public enum EPrintCollectionType {
    /// <summary>
    /// Pro tisk se berou všechny záznamy podle filtru
    /// </summary>
    AllRows, 
    /// <summary>
    /// Tisknou se pouze oznaèené záznamy v gridu
    /// </summary>
    SelectedRows, 
    /// <summary>
    /// Nevolá se tiskový modul
    /// </summary>
    Nothing
  }
}
