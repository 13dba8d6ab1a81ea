/*
 * Loads MonS3.ini from the folder that holds the Money executable, so C:\Money\Money.exe gives
 * C:\Money\MonS3.ini, and throws if the file is missing.
 */
using System;
using System.IO;
using Quaretix.ValleTra.DataConnectors;

namespace Quaretix.ValleTra.MoneyConnectors
{
  class MoneyIniFileHelper : IniFileHelper
  {
    private string _dataRoot;
    
    public MoneyIniFileHelper(string appPath)
    {
      string iniFile = Path.Combine(appPath.Substring(0, appPath.LastIndexOf('\\')), "MonS3.ini");
      if(!File.Exists(iniFile))
        throw new FileNotFoundException(string.Format("Ini soubor Money nebyl na cestě {0} nalezen.", iniFile));

      this.Load(iniFile);
    }


    public string DataRoot
    {
      get
      {
        // DATAROOT from the [Directory] section is read on first use and then cached.
        if (_dataRoot == null)
          _dataRoot = this["[Directory]"]["DATAROOT"];

        return _dataRoot;
      }
    }
  }
}
