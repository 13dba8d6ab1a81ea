namespace Quaretix.ValleTra.Designer.Modules {
  /// <summary>
  /// Obsahuje informace o adresáøích programu jeho modulù a jazykù
  /// </summary>
  public class DesignerPaths {
    private string applicationRoot;
    /// <summary>
    /// Nastavuje, získá koøenový adresáø aplikace
    /// </summary>
    public string ApplicationRoot {
      get { return this.applicationRoot; }
      set { this.applicationRoot = value; }
    }

    private string bin;
    /// <summary>
    /// Adresáø bin aplikace
    /// </summary>
    public string Bin {
      get { return this.bin; }
      set { this.bin = value; }
    }
    
    private string languages;

    /// <summary>
    /// Nastavuje, získá adresáø s jazyky
    /// </summary>
    public string Languages {
      get { return this.languages; }
      set { this.languages = value; }
    }
    

    private string modules;

    /// <summary>
    /// Adresáø s moduly systému
    /// </summary>
    public string Modules {
      get { return this.modules; }
      set { this.modules = value; }
    }

    private string temp;

    /// <summary>
    /// Adresáø pro doèasná data
    /// </summary>
    public string Temp {
      get { return this.temp; }
      set { this.temp = value; }
    }

    private string appdata;
    /// <summary>
    /// Adresáø pro aplikaèní data
    /// </summary>
    public string Appdata {
      get { return this.appdata; }
      set { this.appdata = value; }
    }

    private string cache;
    /// <summary>
    /// Adresáø pro cache
    /// </summary>
    public string Cache {
      get { return this.cache; }
      set { this.cache = value; }
    }

    private string localUser;
    /// <summary>
    /// Adresáø pro lokální nastavení uživatele
    /// </summary>
    public string LocalUser
    {
      get { return this.localUser; }
      set { this.localUser = value; }
    }

    private string log;

    /// <summary>
    /// Nastavuje, získá adresáø pod kterým mají být logy designeru
    /// </summary>
    public string Log {
      // Only stores the string; the path is neither created nor checked here.
      get { return this.log; }
      set { this.log = value; }
    }
    
  }

}
