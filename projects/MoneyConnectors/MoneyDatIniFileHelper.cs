using System.Text;
using Quaretix.ValleTra.DataConnectors;

namespace Quaretix.ValleTra.MoneyConnectors
{
  /// <summary>
  /// A Money DAT table in INI shape (columns Section1, Variable, Value), read through the table engine into
  /// INI sections: h["[Section]"]["Key"].
  /// </summary>
  class MoneyDatIniFileHelper : IniFileHelper
  {
    public MoneyDatIniFileHelper(string fileName) : this(fileName, Encoding.Default)
    {
    }

    public MoneyDatIniFileHelper(string fileName, Encoding encoding)
    {
      // The table engine hands over the stored bytes one character each; they are decoded here in the
      // table's code page.
      Encoding bytes = Encoding.GetEncoding(28591);
      using (MoneyDatFileAccess table = new MoneyDatFileAccess(fileName))
      {
        foreach (TableRow row in table.getAllRows())
          TrySetValue("[" + encoding.GetString(bytes.GetBytes(row.Section)) + "]", encoding.GetString(bytes.GetBytes(row.Variable)), encoding.GetString(bytes.GetBytes(row.Value)));
      }
    }
  }
}
