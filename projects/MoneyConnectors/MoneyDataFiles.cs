/*
 * Wraps the mon2kdbe BFTable so a Money data file laid out as INI entries can be read as a list of
 * rows and written key by key. The constructor opens the file and rejects it unless its first
 * column is Section1. getAllRows then walks the table from the top to EOF, and WriteValue seeks a
 * section and variable pair before it updates or appends. TableRow holds one entry and also
 * enumerates its four fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using mon2kdbe;

namespace Quaretix.ValleTra.MoneyConnectors
{
  class TableRow : IEnumerator
  {
    public string Section { get; set; }
    public string Variable { get; set; }
    public string Value { get; set; }
    public Object Type { get; set; }


    /// <summary>
    /// _started makes the first MoveNext report true without advancing, so enumeration yields
    /// Section, Variable, Value, Type (four true results), then false.
    /// </summary>
    private int _fieldIndex = 0;
    private bool _started = false;


    private object getField(int index)
    {
      switch (index)
      {
        case 0:
          return Section;

        case 1:
          return Variable;

        case 2:
          return Value;

        case 3:
          return Type;
      }
      // Indices outside 0..3 fall back to Value.
      return Value;
    }

    public object Current
    {
      get
      {
        return this.getField(this._fieldIndex);
      }
    }

    public bool MoveNext()
    {
      if (!_started)
      {
        _started = true;
        return true;
      }
      if (_fieldIndex < 3)
      {
        _fieldIndex += 1;
        return true;
      }
      else
        return false;
    }

    public void Reset()
    {
      this._fieldIndex = 0;
      this._started = false;
    }
  }

  class MoneyDatFileAccess : IDisposable
  {
    private BFTable table;


    public MoneyDatFileAccess(string fileName)
    {
      this.table = new BFTableClass();
      int ret = this.table.Open(fileName);
      if (ret != 0)
      {
        // A failed open is closed and nulled before throwing, so the finalizer does not close it
        // again.
        this.table.Close();
        this.table = null;
        throw new FormatException(string.Format("Chyba při otevírání souboru {0}", fileName));
      }
      else
      {
        if (this.table.get_ColName(0) != "Section1")
        {
          throw new FormatException(string.Format("Soubor {0} nemá INI formát.", fileName));
        }
      }
    }

    ~MoneyDatFileAccess()
    {
      this.Close();
    }

    /// <summary>
    /// Close nulls the table, so the finalizer and Dispose can both run without closing it twice.
    /// </summary>
    private void Close()
    {
      if (this.table != null)
      {
        this.table.Close();
        this.table = null;
      }
    }

    public List<TableRow> getAllRows()
    {
      List<TableRow> rows = new List<TableRow>();

      int no = 0;
      this.table.Top();
      while (!table.EOF)
      {
        TableRow row = new TableRow();
        row.Section = (String)this.table.get_Value("Section1");
        row.Variable = (String)this.table.get_Value("Variable");
        row.Type = this.table.get_Value("TypeVar");
        row.Value = (String)this.table.get_Value("Value");


        rows.Add(row);

        no++;
        this.table.Next();
      }

      return rows;
    }

    public Boolean WriteValue(String section, String key, String value)
    {
      this.table.Top();
      int ret = this.table.MultiSeek2(section, key);
      // Only a result of 7 rewrites Value on the located row; any other result appends a new row
      // with section, variable and value.
      if (ret == 7)
      {
        this.table.LockRec();
        this.table.set_Value("Value", value);
        this.table.Update();
        this.table.UnlockRec();
      }
      else
      {
        this.table.Append();
        this.table.LockRec();
        this.table.set_Value("Section1", section);
        this.table.set_Value("Variable", key);
        this.table.set_Value("Value", value);
        var x = this.table.Update();
        this.table.UnlockRec();

      }
      return true;
    }

    public void Dispose()
    {
      this.Close();
    }
  }
}
