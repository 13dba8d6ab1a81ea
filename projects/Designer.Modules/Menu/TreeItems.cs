using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Quaretix.ValleTra.Designer.Modules.Menu {
  /// <summary>
  /// Interní informace o položce stromu
  /// </summary>
  public class TreeItemInfo {
    private Guid moduleID;

    /// <summary>
    /// ID modulu, kterému položka patøí
    /// </summary>
    public Guid ModuleID {
      get { return moduleID; }
    }

    private int itemID;
    /// <summary>
    /// ID položky
    /// </summary>
    public int ItemID {
      get { return itemID; }
    }

    private int rank;
    /// <summary>
    /// Daný rank položky, identifikuje pozici ve skupinì
    /// </summary>
    public int Rank {
      get { return rank; }
    }

    private int parentItemID;
    /// <summary>
    /// Nadøazená položka k dané
    /// </summary>
    public int ParentItemID {
      get { return parentItemID; }
    }

    private string text;
    /// <summary>
    /// Textový popisek položky
    /// </summary>
    public string Text {
      get { return text; }
    }

    private string tooltip;
    /// <summary>
    /// Tooltip položky
    /// </summary>
    public string Tooltip {
      get { return tooltip; }
    }
    
    private Image image;
    /// <summary>
    /// Obrázek položky
    /// </summary>
    public Image Image {
      get { return image; }
    }
    

    /// <summary>
    /// Konstruktor
    /// </summary>
    /// <param name="moduleID">ID modulu</param>
    /// <param name="itemID">ID takého UI prvku</param>
    /// <param name="parentItemID">ID rodièe</param>
    /// <param name="rank">rank - pozice v hranicích skupiny</param>
    public TreeItemInfo(Guid moduleID, int itemID, int parentItemID, int rank, string text, string tooltip, Image image) {
      this.itemID = itemID;
      this.moduleID = moduleID;
      this.rank = rank;
      this.parentItemID = parentItemID;
      this.text = text;
      this.tooltip = tooltip;
      this.image = image;
    }
  }

  /// <summary>
  /// Kolekce položek stromu
  /// </summary>
  public class TreeItems {
    private List<TreeItemInfo> treeItems;

    /// <summary>
    /// Vrací kolekci položek stromu
    /// </summary>
    public List<TreeItemInfo> Items {
      get { return this.treeItems; }
    }

    /// <summary>
    /// Konstruktor
    /// </summary>
    public TreeItems() {
      this.treeItems = new List<TreeItemInfo>();
    }

    /// <summary>
    /// Seøadí položky v kolekci vzestupnì podle Ranku
    /// </summary>
    public void SortItemsByRank() {
      // Builds a new list instead of sorting in place: parent groups keep the order in which each
      // parent first appears, and each group is sorted by rank. This differs from MenuItems, which
      // orders groups by parent ID.
      List<TreeItemInfo> al = new List<TreeItemInfo>();
      List<int> lst = new List<int>();
      // Sorting the still-empty list has no effect, so the group order stays first-appearance
      // order.
      lst.Sort();

      TreeItemInfo item;
      foreach (TreeItemInfo mii in this.treeItems) {
        item = mii;
        if (!lst.Contains(item.ParentItemID)) lst.Add(item.ParentItemID);
      }
      List<TreeItemInfo> group = new List<TreeItemInfo>();
      // Scans all items once per distinct parent, so the cost is quadratic in the number of items.
      foreach (int i in lst) {
        group.Clear();
        foreach (TreeItemInfo mii in this.treeItems) {
          item = mii;
          if (item.ParentItemID == i) group.Add(item);
        }
        // List.Sort is unstable, so items with equal rank under the same parent may reorder.
        group.Sort(new TreeItemInfoRankComparer());
        al.AddRange(group);
      }
      this.treeItems = al;
    }


    private class TreeItemInfoRankComparer : IComparer<TreeItemInfo> {
      public int Compare(TreeItemInfo x, TreeItemInfo y) {
        if (x.Rank == y.Rank)
          return 0;
        else if (x.Rank > y.Rank)
          return 1;
        else
          return -1;
      }
    }
  }

}
