using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Quaretix.ValleTra.Designer.GUI.Components;

namespace Quaretix.ValleTra.Designer.Modules.Menu {
  #region MenuItems
  /// <summary>
  /// Interní informace o položce v menu
  /// </summary>
  public class MenuItemInfo {
    private Guid moduleID;

    /// <summary>
    /// ID modulu, kterému položka patøí
    /// </summary>
    public Guid ModuleID {
      get { return moduleID; }
    }

    private long menuItemID;
    /// <summary>
    /// ID položky menu
    /// </summary>
    public long MenuItemID {
      get { return menuItemID; }
    }

    private long rank;
    /// <summary>
    /// Daný rank položky menu, identifikuje pozici menu ve skupinì
    /// </summary>
    public long Rank {
      get { return rank; }
    }

    private long parentMenuItemID;
    /// <summary>
    /// Nadøazené menu k danému
    /// </summary>
    public long ParentMenuItemID {
      get { return parentMenuItemID; }
    }

    private ToolStripItem toolStripItem;
    /// <summary>
    /// Poskytuje odkaz ked jednotlivým položkám menu pro modul
    /// dostane do ruky nejen pøi zakládání, ale i pøi budouèí manipulaci s menu
    /// </summary>
    public ToolStripItem ToolStripItem {
      get { return toolStripItem; }
    }

    private object tag;

    /// <summary>
    /// Libovolná instance objektu
    /// </summary>
    public object Tag {
      get { return tag; }
      set { tag = value; }
    }

    /// <summary>
    /// Defaults to showing the item only while its module is visible; the six-argument constructor
    /// overrides this.
    /// </summary>
    private MenuItemVisibility visibility = MenuItemVisibility.OnlyIfModuleIsVisible;

    /// <summary>
    /// Typ viditelnosti položky menu
    /// </summary>
    public MenuItemVisibility Visibility {
      get { return visibility; }
      set { visibility = value; }
    }

    /// <summary>
    /// Konstruktor
    /// </summary>
    /// <param name="moduleID">ID modulu</param>
    /// <param name="menuItemID">ID takého UI prvku</param>
    /// <param name="parentMenuItemID">ID rodièe</param>
    /// <param name="rank">rank - pozice v hranicích skupiny</param>
    public MenuItemInfo(Guid moduleID, long menuItemID, long parentMenuItemID, long rank, ToolStripItem toolStripItem) {
      this.menuItemID = menuItemID;
      this.moduleID = moduleID;
      this.rank = rank;
      this.parentMenuItemID = parentMenuItemID;
      this.toolStripItem = toolStripItem;

      // Sets the item's Tag to this descriptor so a click handler can recover it; any Tag set
      // earlier on the item is overwritten.
      if (toolStripItem != null)
        toolStripItem.Tag = this; 

    }
    /// <summary>
    /// Konstruktor
    /// </summary>
    /// <param name="moduleID">ID modulu</param>
    /// <param name="menuItemID">ID takého UI prvku</param>
    /// <param name="parentMenuItemID">ID rodièe</param>
    /// <param name="rank">rank - pozice v hranicích skupiny</param>
    public MenuItemInfo(Guid moduleID, long menuItemID, long parentMenuItemID, long rank, ToolStripItem toolStripItem, MenuItemVisibility visibility) {
      this.menuItemID = menuItemID;
      this.moduleID = moduleID;
      this.rank = rank;
      this.parentMenuItemID = parentMenuItemID;
      this.toolStripItem = toolStripItem;
      this.visibility = visibility;
      
      if (toolStripItem != null)
          toolStripItem.Tag = this; 
    }

  }

  /// <summary>
  /// Kolekce položek menu
  /// </summary>
  public class MenuItems {
    private List<MenuItemInfo> menuItems;

    /// <summary>
    /// Vrací kolekci položek menu
    /// </summary>
    public List<MenuItemInfo> Items {
      get { return this.menuItems; }
    }

    /// <summary>
    /// Konstruktor
    /// </summary>
    public MenuItems() {
      this.menuItems = new List<MenuItemInfo>();
    }

    /// <summary>
    /// Vrací prvek podle jeho MenuItemID
    /// </summary>
    /// <param name="menuItemID">ID menu</param>
    /// <returns>Nalezená položka nebo null</returns>
    public MenuItemInfo GetMenuItemByItemID(long menuItemID) {
      // Returns the first match only, so if IDs repeat the later duplicates are never found;
      // returns null when nothing matches.
      MenuItemInfo retValue = null;
      foreach (MenuItemInfo item in this.menuItems)
        if (item.MenuItemID == menuItemID) {
          retValue = item;
          break;
        }

      return retValue;
    }

    /// <summary>
    /// Seøadí položky v kolekci vzestupnì podle Ranku
    /// </summary>
    public void SortItemsByRank() {
      // Groups items by parent ID ascending, then by rank within each parent. For example, (parent
      // 2, rank 1), (parent 1, rank 5), (parent 1, rank 3) sorts to (1,3), (1,5), (2,1). List.Sort
      // is unstable, so items with equal parent and rank may swap.
      menuItems.Sort(new MenuItemInfoRankComparer());
    }

    private class MenuItemInfoRankComparer : IComparer<MenuItemInfo> {
      public int Compare(MenuItemInfo x, MenuItemInfo y) {
        if (x.ParentMenuItemID == y.ParentMenuItemID) { //Porovnáme rodièe
          if (x.Rank == y.Rank)
            return 0;
          else if (x.Rank > y.Rank)
            return 1;
          else
            return -1;
        } else
          return x.ParentMenuItemID.CompareTo(y.ParentMenuItemID); //Nestejní rodièe - podle ID rodièe
      }
    }

  
  }
  #endregion

  #region ToolBars
  /// <summary>
  /// Informace o toolbaru
  /// </summary>
  public class ToolBarInfo {
    private int toolBarID;

    /// <summary>
    /// Nastavuje, vrací ID ToolBaru
    /// </summary>
    public int ToolBarID {
      get { return this.toolBarID; }
      set { this.toolBarID = value; }
    }

    private string toolBarName;

    /// <summary>
    /// Nastavuje, vrací jméno ToolBaru
    /// </summary>
    public string ToolBarName {
      get { return this.toolBarName; }
      set { this.toolBarName = value; }
    }

    private string toolBarDescription;

    /// <summary>
    /// Nastavuje, vrací popis ToolBaru
    /// </summary>
    public string ToolBarDescription {
      get { return this.toolBarDescription; }
      set { this.toolBarDescription = value; }
    }

    private Guid moduleID;

    /// <summary>
    /// Nastavuje, vrací ID modulu
    /// </summary>
    public Guid ModuleID {
      get { return this.moduleID; }
      set { this.moduleID = value; }
    }

    private object tag;

    /// <summary>
    /// Nastavuje, vrací libovolný objekt
    /// </summary>
    public object Tag {
      get { return this.tag; }
      set { this.tag = value; }
    }

    private Image image;

    /// <summary>
    /// Nastavuje, vrací obrázek ToolBaru
    /// </summary>
    public Image Image {
      get { return this.image; }
      set { this.image = value; }
    }

    private ToolBarItems toolBarItems;

    /// <summary>
    /// Vrací položky toolbaru
    /// </summary>
    public ToolBarItems ToolBarItems {
      get { return this.toolBarItems; }
    }

    private ToolBarVisibility toolBarVisibility;

    /// <summary>
    /// Nastavuje, vrací viditelnost toolbaru
    /// </summary>
    public ToolBarVisibility Visibility {
      get { return this.toolBarVisibility; }
      set { this.toolBarVisibility = value; }
    }

    private ToolStrip instance;

    /// <summary>
    /// Nastavuje, vrací instanci toolbaru
    /// </summary>
    public ToolStrip Instance {
      get { return this.instance; }
      set { this.instance = value; }
    }

    /// <summary>
    /// An int, unlike the Visibility enum; the code here gives its values no meaning.
    /// </summary>
    private int visible;

    /// <summary>
    /// Nastavuje, vrací viditelnost ToolBaru
    /// </summary>
    public int Visible {
      get { return this.visible; }
      set { this.visible = value; }
    }

    /// <summary>
    /// (-1, -1) means no location has been saved yet.
    /// </summary>
    private Point locationBeforeHide = new Point(-1, -1);

    /// <summary>
    /// Nastavuje, vrací location ToolBaru pøed skrytím
    /// </summary>
    public Point LocationBeforeHide {
      get { return this.locationBeforeHide; }
      set { this.locationBeforeHide = value; }
    }

    private Control parentControlBeforeHide;

    /// <summary>
    /// Nastavuje, vrací parenta ToolBaru pøed skrytím
    /// </summary>
    public Control ParentControlBeforeHide {
      get { return this.parentControlBeforeHide; }
      set { this.parentControlBeforeHide = value; }
    }

    /// <summary>
    /// Konstruktor
    /// </summary>
    public ToolBarInfo(int toolBarID, string toolBarName, string toolBarDescription, Guid moduleID, Image image, ToolBarVisibility toolBarVisibility) {
      this.toolBarID = toolBarID;
      this.toolBarName = toolBarName;
      this.toolBarDescription = toolBarDescription;
      this.moduleID = moduleID;
      this.image = image;
      this.toolBarVisibility = toolBarVisibility;

      this.toolBarItems = new ToolBarItems();
    }
  }

  /// <summary>
  /// Kolekce ToolBarù
  /// </summary>
  public class ToolBars {
    private List<ToolBarInfo> toolBars;

    /// <summary>
    /// Vrací kolekci ToolBarù
    /// </summary>
    public List<ToolBarInfo> Items {
      get { return this.toolBars; }
    }

    /// <summary>
    /// Konstruktor
    /// </summary>
    public ToolBars() {
      this.toolBars = new List<ToolBarInfo>();
    }

    /// <summary>
    /// Vrací položku podle ToolBarID
    /// </summary>
    /// <param name="toolBarID">ID ToolBaru</param>
    /// <returns>Nalezený toolbar nebo null</returns>
    public ToolBarInfo GetToolBarItemByID(int toolBarID) {
      // First match wins; returns null when no toolbar has that ID.
      ToolBarInfo retValue = null;
      foreach (ToolBarInfo item in this.toolBars)
        if (item.ToolBarID == toolBarID) {
          retValue = item;
          break;
        }

      return retValue;
    }
  }

  /// <summary>
  /// Vnitøní informace o položce ToolBaru
  /// </summary>
  public class ToolBarItemInfo {
    private long toolBarItemID;

    /// <summary>
    /// Vrací ID položky ToolBaru
    /// </summary>
    public long ToolBarItemID {
      get { return this.toolBarItemID; }
    }

    private ToolStripItem toolStripItem;

    /// <summary>
    /// Vrací ToolStripItem
    /// </summary>
    public ToolStripItem ToolStripItem {
      get { return this.toolStripItem; }
    }

    private object tag;

    /// <summary>
    /// Nastavuje, vrací libovolný objekt
    /// </summary>
    public object Tag {
      get { return this.tag; }
      set { this.tag = value; }
    }

    /// <summary>
    /// Konstruktor
    /// </summary>
    public ToolBarItemInfo(long toolBarItemID, ToolStripItem toolStripItem) {
      // As with MenuItemInfo, the item's Tag is overwritten so handlers can reach this descriptor.
      this.toolBarItemID = toolBarItemID;
      this.toolStripItem = toolStripItem;

      if (toolStripItem != null)
        toolStripItem.Tag = this;
    }
  }

  /// <summary>
  /// Kolekce položek ToolBaru
  /// </summary>
  public class ToolBarItems {
    private List<ToolBarItemInfo> toolBarItems;

    /// <summary>
    /// Vrací kolekci položek ToolBaru
    /// </summary>
    public List<ToolBarItemInfo> Items {
      get { return this.toolBarItems; }
    }

    /// <summary>
    /// Konstruktor
    /// </summary>
    public ToolBarItems() {
      this.toolBarItems = new List<ToolBarItemInfo>();
    }

    /// <summary>
    /// Vrací položku podle ItemID
    /// </summary>
    /// <param name="toolBarItemID">ID položky toolbaru</param>
    /// <returns>Nalezená položka nebo null</returns>
    public ToolBarItemInfo GetToolBarItemByItemID(long toolBarItemID) {
      ToolBarItemInfo retValue = null;
      foreach (ToolBarItemInfo item in this.toolBarItems)
        if (item.ToolBarItemID == toolBarItemID) {
          retValue = item;
          break;
        }

      return retValue;
    }
    private int toolBarID;

    /// <summary>
    /// Nastavuje, vrací ID toolbaru
    /// </summary>
    public int ToolBarID {
      get { return this.toolBarID; }
      set { this.toolBarID = value; }
    }

  }
  #endregion


}
