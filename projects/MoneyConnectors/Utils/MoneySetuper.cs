using System.IO;

namespace Quaretix.ValleTra.MoneyConnectors.Utils
{
  /// <summary>
  /// Where Money keeps an agenda's settings tables: under DATAROOT of MonS3.ini beside the program,
  /// {DATAROOT}\{agenda}\Agenda.dat and {DATAROOT}\{agenda}\{year}\Rok.dat.
  /// </summary>
  public static class MoneySetuper
  {
    public static string GetAgendaIniFile(string appPath, string agenda)
    {
      return Path.Combine(Path.Combine(new MoneyIniFileHelper(appPath).DataRoot, agenda), "Agenda.dat");
    }

    public static string GetYearIniFile(string appPath, string agenda, string year)
    {
      return Path.Combine(Path.Combine(Path.Combine(new MoneyIniFileHelper(appPath).DataRoot, agenda), year), "Rok.dat");
    }
  }
}
