/*
 * Supplies the DisplayIndex comparer used when the grid rebuilds its columns, and the argument
 * types passed to sort-change and row-state paint handlers.
 */
using System;
using System.Collections.Generic;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
  /// <summary>
  /// Orders columns by ascending DisplayIndex; equal indexes compare as 0, and List.Sort may then
  /// leave them in any order.
  /// </summary>
  internal class ColumnComparer : System.Collections.Generic.IComparer<GridColumn>
  {
    public int Compare(GridColumn x, GridColumn y)
    {
      if (x.DisplayIndex == y.DisplayIndex)
        return 0;
      else if (x.DisplayIndex > y.DisplayIndex)
        return 1;
      else
        return -1;
    }
  }

  /// <summary>
  /// Carries the grid column index, the direction, and a constraint name that AVDataGrid fills from
  /// the column's PropertyFullName.
  /// </summary>
  public class SortedColumnChangedEventArgs : EventArgs
  {
    private int columnIndex;
    private SortDirection sortDirection;
    private string constraintName;
    //
    public SortedColumnChangedEventArgs(int columnIndex, SortDirection sortDirection, string constraintName)
    {
      this.columnIndex = columnIndex;
      this.sortDirection = sortDirection;
      this.constraintName = constraintName;
    }
    //
    public string ConstraintName
    {
      set
      {
        constraintName = value;
      }
      get
      {
        return constraintName;
      }
    }

    public SortDirection SortDirection
    {
      set
      {
        sortDirection = value;
      }
      get
      {
        return sortDirection;
      }
    }

    public int ColumnIndex
    {
      set
      {
        columnIndex = value;
      }
      get
      {
        return columnIndex;
      }
    }
  }

  public class PaintCellStateBitmapEventArgs
  {
    /// <summary>
    /// Defaults to -1, which matches no EnumState case, so no state icon is drawn unless the
    /// handler sets one.
    /// </summary>
    public int State = -1; 
    public int RowID = -1; 

    public PaintCellStateBitmapEventArgs()
    {
    }
  }
}
