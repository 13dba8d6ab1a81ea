using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Quaretix.ValleTra.Designer.GUI.Components {
  public class AVTabControl : UserControl {
    private MenuButton menuButton;
    private ContextMenuStrip menu;
    private ImageList imageList;
    private ToolTip toolTip;
    
    public delegate void TabChanging(object sender, OnTabChangingEventArgs args);
    public event TabChanging OnTabChanging;
    public event EventHandler OnTabChanged;

    List<AVTab> tabs = new List<AVTab>();
    int selectedTab = -1;
    Color selectedTabColor = Color.FromName("Window");
    Color tabColorGradientStart = Color.FromName("ControlLightLight");
    Color tabColorGradientEnd = Color.FromName("ControlLight");
    Color tabFrameColor = Color.Gray;
    Color selectedTextColor = Color.Navy;

    int tabSpacing = -4;
    int menuButtonsWidth = 25;

    int firstTabIndex = 0;
    int lastTabIndex = Int32.MaxValue;

    bool drawImagesOnTabs = true;

    string menuButtonToolTip = "Zobrazí všechny záložky";
    bool showOnlyInvisibleTabsInMenuStrip = false;

    TabPosition tabPosition = TabPosition.Top;

    private System.ComponentModel.IContainer components = null;

    public AVTabControl() {
      InitializeComponent();
      this.DoubleBuffered = true;

      this.Height = 20;

      menuButton = new MenuButton();
      menuButton.Width = 16;
      menuButton.Height = 16;
      menuButton.Top = 0;
      menuButton.Left = this.ClientSize.Width - menuButton.Width - 1;
      menuButton.Anchor = AnchorStyles.Right | AnchorStyles.Top;
      menuButton.Parent = this;
      menuButton.Click += new EventHandler(menuButton_Click);

      toolTip = new ToolTip();
      toolTip.AutoPopDelay = 5000;
      toolTip.InitialDelay = 1000;
      toolTip.ReshowDelay = 500;
      toolTip.ShowAlways = true;
      toolTip.SetToolTip(menuButton, menuButtonToolTip);

      menu = new ContextMenuStrip();
      menu.ItemClicked += new ToolStripItemClickedEventHandler(menu_ItemClicked);
    }

    void menu_ItemClicked(object sender, ToolStripItemClickedEventArgs e) {
      for (int i = 0; i < tabs.Count; i++) {
        if (tabs[i] == (AVTab)e.ClickedItem.Tag) {
          SelectTab(i);
          break;
        }
      }
    }


    void SelectTab(int tabIndex) {
      if (tabIndex == selectedTab) return;
      if (tabIndex < 0 || tabIndex > tabs.Count - 1) return; else {
        bool select = true;
        if (OnTabChanging != null) {
          OnTabChangingEventArgs args = new OnTabChangingEventArgs(tabIndex);
          OnTabChanging(this, args);
          select = args.CanChangeTab;
        }
        if (select) {
          
          if (selectedTab > -1) {
            if (tabs[selectedTab].TabGraphicsPath != null) {
              tabs[selectedTab].TabGraphicsPath.Dispose();
              tabs[selectedTab].TabGraphicsPath = null;
            }
          }

          if (tabIndex >= firstTabIndex && tabIndex <= lastTabIndex) selectedTab = tabIndex;

          else {
            if (tabIndex < firstTabIndex) {
              DisposeGraphicsPaths();
              firstTabIndex = tabIndex;
              selectedTab = tabIndex; 
            }
            
            else {
              int totalWidth = 0;
              bool isVisible = false;
              for (int i = tabIndex; i >= 0; i--) {
                totalWidth = 0;
                for (int j = i; j <= tabIndex; j++) {
                  if (totalWidth + tabs[j].TabWidth < (tabPosition == TabPosition.Top || tabPosition == TabPosition.Bottom ? this.ClientSize.Width : this.ClientSize.Height) - menuButtonsWidth) totalWidth += tabs[j].TabWidth;
                  else {
                    isVisible = true;
                    break;
                  }
                }
                if (isVisible) {
                  DisposeGraphicsPaths();
                  firstTabIndex = i + 1;
                  selectedTab = tabIndex; 
                  break;
                }
              }
              if (!isVisible) {
                DisposeGraphicsPaths();
                firstTabIndex = 0;
                selectedTab = tabIndex;
              }
            }
          }

          if (selectedTab > -1) {
            if (tabs[selectedTab].TabGraphicsPath != null) {
              tabs[selectedTab].TabGraphicsPath.Dispose();
              tabs[selectedTab].TabGraphicsPath = null;
            }
          }
          Invalidate();
          if (OnTabChanged != null) OnTabChanged(this, null);
        }
      }
    }

    void UpdateMenuStrip() {
      if (menu != null) {
        for (int i = 0; i < menu.Items.Count; i++) {
          ((ToolStripMenuItem)menu.Items[i]).Checked = selectedTab > -1 && menu.Items[i].Tag == tabs[selectedTab];
          if (showOnlyInvisibleTabsInMenuStrip)
            menu.Items[i].Visible = i < firstTabIndex || i > lastTabIndex;
          else
            menu.Items[i].Visible = true;
        }
      }
    }

    void menuButton_Click(object sender, EventArgs e) {
      if (menu != null) {
        UpdateMenuStrip();
        menu.Show(menuButton, 0, menuButton.Height);
      }
    }

    /// <summary>
    /// Vytvoří novou instanci tabu s daným textem
    /// </summary>
    /// <param name="text">Tab's text</param>
    /// <returns>Instance tabu</returns>
    public AVTab AddTab(string text) {
      return InternalAddTab(text, -1);
    }

    public AVTab AddTab(string text, int imageIndex) {
      return InternalAddTab(text, imageIndex);
    }

    private AVTab InternalAddTab(string text, int imageIndex) {
      AVTab tab = new AVTab(text, imageIndex);

      if (tabPosition == TabPosition.Top || tabPosition == TabPosition.Bottom)
        tab.TabWidth = (int)CreateGraphics().MeasureString(tab.Text, new Font(Font, FontStyle.Bold)).Width + 15 + tabSpacing + (imageIndex > -1 && drawImagesOnTabs ? GetImageWidth() : 0);
      else
        tab.TabWidth = (int)CreateGraphics().MeasureString(tab.Text, new Font(Font, FontStyle.Bold), this.ClientSize.Width, new StringFormat(StringFormatFlags.DirectionVertical)).Height + 15 + tabSpacing + (imageIndex > -1 && drawImagesOnTabs ? GetImageWidth() : 0);

      tabs.Add(tab);

      ToolStripMenuItem mi = new ToolStripMenuItem(text);
      mi.Tag = tab;
      if (imageList != null && imageIndex > -1) mi.Image = imageList.Images[imageIndex];
      menu.Items.Add(mi);

      return tab;
    }

    private int GetImageWidth() {
      if (imageList != null) return imageList.ImageSize.Width + 10;
      else return 0;
    }

    public void DisposeGraphicsPaths() {
      foreach (AVTab t in tabs) {
        if (t.TabGraphicsPath != null) {
          t.TabGraphicsPath.Dispose();
          t.TabGraphicsPath = null;
        }
      }
    }

    protected override void OnSizeChanged(EventArgs e) {
      base.OnSizeChanged(e);
      if (menuButton != null) {
        if (tabPosition == TabPosition.Top || tabPosition == TabPosition.Bottom)
          menuButton.Top = (this.ClientSize.Height - menuButton.Height) / 2;
        else
          menuButton.Left = (this.ClientSize.Width - menuButton.Width) / 2;
      }
      DisposeGraphicsPaths();
      Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e) {
      if (DesignMode) {
        e.Graphics.FillRectangle(new LinearGradientBrush(this.ClientRectangle, tabColorGradientStart, tabColorGradientEnd, 90), this.ClientRectangle);
        Point[] pArr = new Point[5];
        pArr[0].X = this.ClientRectangle.X;
        pArr[0].Y = this.ClientRectangle.Y;
        pArr[1].X = this.ClientRectangle.Width - 1;
        pArr[1].Y = this.ClientRectangle.Y;
        pArr[2].X = this.ClientRectangle.Width - 1;
        pArr[2].Y = this.ClientRectangle.Height - 1;
        pArr[3].X = this.ClientRectangle.X;
        pArr[3].Y = this.ClientRectangle.Height - 1;
        pArr[4].X = this.ClientRectangle.X;
        pArr[4].Y = this.ClientRectangle.Y;
        e.Graphics.DrawLines(new Pen(tabFrameColor), pArr);
        StringFormat format = new StringFormat();
        format.Alignment = StringAlignment.Center;
        format.LineAlignment = StringAlignment.Center;
        e.Graphics.DrawString(Name, Font, new SolidBrush(ForeColor), this.ClientRectangle, format);

        Pen p = new Pen(Color.Red, 3);
        switch (tabPosition) {
          case TabPosition.Top:
            e.Graphics.DrawLine(p, 0, 1, ClientSize.Width, 1);
            break;
          case TabPosition.Bottom:
            e.Graphics.DrawLine(p, 0, ClientSize.Height - p.Width, ClientSize.Width, ClientSize.Height - p.Width);
            break;
          case TabPosition.Left:
            e.Graphics.DrawLine(p, 0, 0, 0, ClientSize.Height - 1);
            break;
          case TabPosition.Right:
            e.Graphics.DrawLine(p, ClientSize.Width - p.Width, 0, ClientSize.Width - p.Width, ClientSize.Height - 1);
            break;
        }

      } else if (tabs.Count > 0) {
        int totalWidth = 0;
        int lastTabIndex = firstTabIndex;
        int selectedTabXDrawPosition = -1;
        Pen framePen = new Pen(tabFrameColor);
        
        if (tabPosition == TabPosition.Top || tabPosition == TabPosition.Bottom) {
          if (tabPosition == TabPosition.Top) e.Graphics.DrawLine(framePen, 0, ClientSize.Height - 1, ClientSize.Width, ClientSize.Height - 1);
          else e.Graphics.DrawLine(framePen, 0, 0, ClientSize.Width, 0);
          for (int i = firstTabIndex; i <= tabs.Count - 1; i++) {
            if (totalWidth + tabs[i].TabWidth < ClientSize.Width - menuButtonsWidth) {
              totalWidth += tabs[i].TabWidth;
              lastTabIndex++;
            } else break;
          }

          if (lastTabIndex >= 0) lastTabIndex--;
          this.lastTabIndex = lastTabIndex;

          for (int i = lastTabIndex; i >= firstTabIndex && i >= 0; i--) {
            if (i != selectedTab) {
              PaintTab(e.Graphics, tabs[i], totalWidth - tabs[i].TabWidth, 0, false);
              totalWidth -= tabs[i].TabWidth;
            } else {
              totalWidth -= tabs[i].TabWidth;
              selectedTabXDrawPosition = totalWidth;
            }
          }
          if (selectedTabXDrawPosition > -1) PaintTab(e.Graphics, tabs[selectedTab], selectedTabXDrawPosition, 0, true);

        } else {
          if (tabPosition == TabPosition.Left) e.Graphics.DrawLine(framePen, ClientSize.Width - 1, 0, ClientSize.Width - 1, ClientSize.Height - 1);
          else e.Graphics.DrawLine(framePen, 0, 0, 0, ClientSize.Height - 1);
          
          for (int i = firstTabIndex; i <= tabs.Count - 1; i++) {
            if (totalWidth + tabs[i].TabWidth < ClientSize.Height - menuButtonsWidth) {
              totalWidth += tabs[i].TabWidth;
              lastTabIndex++;
            } else break;
          }

          if (lastTabIndex >= 0) lastTabIndex--;
          this.lastTabIndex = lastTabIndex;

          for (int i = lastTabIndex; i >= firstTabIndex && i >= 0; i--) {
            if (i != selectedTab) {
              PaintTab(e.Graphics, tabs[i], 0, totalWidth - tabs[i].TabWidth, false);
              totalWidth -= tabs[i].TabWidth;
            } else {
              totalWidth -= tabs[i].TabWidth;
              selectedTabXDrawPosition = totalWidth;
            }
          }
          if (selectedTabXDrawPosition > -1) PaintTab(e.Graphics, tabs[selectedTab], 0, selectedTabXDrawPosition, true);
        }
      }
      if (menuButton != null) {
             //tlačítko pro zobrazení skrytých záložek
        menuButton.Visible = lastTabIndex < tabs.Count - 1 | firstTabIndex != 0;
      }
    }

    private void PaintTab(Graphics g, AVTab tab, int x, int y, bool isSelected) {
      GraphicsPath p = tab.TabGraphicsPath;
      int textSize;
      int xEnd = 0;

      if (tabPosition == TabPosition.Top || tabPosition == TabPosition.Bottom) {
        textSize = (int)g.MeasureString(tab.Text, new Font(Font, FontStyle.Bold)).Width;
        xEnd = textSize + x + 5 + (tab.ImageIndex > -1 && drawImagesOnTabs ? GetImageWidth() : 0);
      } else {
        textSize = (int)g.MeasureString(tab.Text, new Font(Font, FontStyle.Bold), this.ClientSize.Width, new StringFormat(StringFormatFlags.DirectionVertical)).Height;
        xEnd = textSize + x + 5 + (tab.ImageIndex > -1 && drawImagesOnTabs ? GetImageWidth() : 0);
      }



      if (p == null) {
        p = new GraphicsPath();
        p.StartFigure();
        if (tabPosition == TabPosition.Top) {
          p.AddArc(x, y, 30, 2 * (Height - 1), 179, 90);
          if (30 + x < xEnd) p.AddLine(30 + x, y, xEnd, y);
          p.AddArc(xEnd, y, 10, 10, 275, 92);
          p.AddLine(xEnd + 10, y + 10, xEnd + 10, Height - 1);
          if (!isSelected) p.AddLine(xEnd + 10, y + Height - 1, x, Height - 1); else p.AddLine(xEnd + 10, y + Height, x, Height);
        }
        if (tabPosition == TabPosition.Bottom) {
          p.AddArc(x, y - (Height - 1), 30, 2 * (Height - 1), 179, -90);
          if (30 + x < xEnd) p.AddLine(30 + x, Height - 1, xEnd, Height - 1);
          p.AddArc(xEnd, Height - 10 - 1, 10, 10, 90, -90);
          p.AddLine(xEnd + 10, y + 10, xEnd + 10, y);
          if (!isSelected) p.AddLine(xEnd + 10, y, x, y); else p.AddLine(xEnd + 10, y - 1, x, y - 1);
        }
        if (tabPosition == TabPosition.Left) {
          p.AddArc(x, y, (ClientSize.Width - 1) * 2, 30, 270, -90);
          if (y + 30 < y + xEnd) p.AddLine(x, y + 30, x, y + xEnd);
          p.AddArc(x, y + xEnd, 10, 10, 180, -92);
          p.AddLine(x + 10, y + xEnd + 10, x + (ClientSize.Width - 1), y + xEnd + 10);
          if (!isSelected) p.AddLine(x + (ClientSize.Width - 1), y + xEnd + 10, x + (ClientSize.Width - 1), y); else p.AddLine(x + ClientSize.Width, y + xEnd + 10, x + ClientSize.Width, y);
        }
        if (tabPosition == TabPosition.Right) {
          p.AddArc(x - ClientSize.Width - 1, y, ClientSize.Width * 2, 30, 270, 90);
          if (y + 30 < y + xEnd) p.AddLine(x + ClientSize.Width - 1, y + 30, x + ClientSize.Width - 1, y + xEnd);
          p.AddArc(x + ClientSize.Width - 11, y + xEnd, 10, 10, 0, 92);
          p.AddLine(x + ClientSize.Width - 11, y + xEnd + 10, x, y + xEnd + 10);
          if (!isSelected) p.AddLine(x, y + xEnd + 10, x, y); else p.AddLine(x - 1, y + xEnd + 10, x - 1, y);
        }
        p.CloseFigure();

        tab.TabGraphicsPath = p;
      }

      StringFormat frmt = new StringFormat();
      frmt.Alignment = StringAlignment.Center;
      frmt.LineAlignment = StringAlignment.Center;

      if (tabPosition == TabPosition.Top || tabPosition == TabPosition.Bottom) {
        if (!isSelected) {
          LinearGradientBrush br = new LinearGradientBrush(new Point(x, y), new Point(x, Height + y), tabColorGradientStart, tabColorGradientEnd);
          g.FillPath(br, p);
          g.DrawPath(new Pen(tabFrameColor), p);

          if (imageList != null && tab.ImageIndex > -1 && drawImagesOnTabs) {
            g.DrawImage(imageList.Images[tab.ImageIndex], new Point(x + 14, (Height - imageList.ImageSize.Height) / 2));
            g.DrawString(tab.Text, Font, new SolidBrush(ForeColor), new RectangleF(x + GetImageWidth(), y, xEnd + 15 - x - GetImageWidth(), Height), frmt);
          }
          else
            g.DrawString(tab.Text, Font, new SolidBrush(ForeColor), new RectangleF(x, y, xEnd + 15 - x, Height), frmt);

        } else {
          g.FillPath(new SolidBrush(selectedTabColor), p);
          g.DrawPath(new Pen(tabFrameColor), p);
          tabs[selectedTab].TabGraphicsPath.Dispose();
          tabs[selectedTab].TabGraphicsPath = null;

          if (imageList != null && tab.ImageIndex > -1 && drawImagesOnTabs) {
            g.DrawImage(imageList.Images[tab.ImageIndex], new Point(x + 14, (Height - imageList.ImageSize.Height) / 2));
            g.DrawString(tab.Text, new Font(Font, FontStyle.Bold), new SolidBrush(selectedTextColor), new RectangleF(x + GetImageWidth(), y, xEnd + 15 - x - GetImageWidth(), Height), frmt);
          }
          else
            g.DrawString(tab.Text, new Font(Font, FontStyle.Bold), new SolidBrush(selectedTextColor), new RectangleF(x, y, xEnd - x + 15, Height), frmt);
          
        }
      } else {
        if (!isSelected) {
          frmt.FormatFlags = StringFormatFlags.DirectionVertical;
          LinearGradientBrush br = new LinearGradientBrush(new Rectangle(x, y, x + ClientSize.Width - 2, xEnd + 10), tabColorGradientStart, tabColorGradientEnd, tabPosition == TabPosition.Left ? 180 : 0);
          g.FillPath(br, p);
          g.DrawPath(new Pen(tabFrameColor), p);
          if (imageList != null && tab.ImageIndex > -1 && drawImagesOnTabs) {
            g.DrawImage(imageList.Images[tab.ImageIndex], new Point((ClientSize.Width - imageList.ImageSize.Width - 1) / 2, y + 14));
            g.DrawString(tab.Text, this.Font, new SolidBrush(ForeColor), new Rectangle(x, y + GetImageWidth(), x + (ClientSize.Width - (tabPosition == TabPosition.Left ? 1 : 4)), xEnd + 15 - GetImageWidth()), frmt);
          }
          else
            g.DrawString(tab.Text, this.Font, new SolidBrush(ForeColor), new Rectangle(x, y, x + (ClientSize.Width - (tabPosition == TabPosition.Left ? 1 : 4)), xEnd + 15), frmt);
            

        } else {
          frmt.FormatFlags = StringFormatFlags.DirectionVertical;
          g.FillPath(new SolidBrush(selectedTabColor), p);
          g.DrawPath(new Pen(tabFrameColor), p);

          tabs[selectedTab].TabGraphicsPath.Dispose();
          tabs[selectedTab].TabGraphicsPath = null;

         if (imageList != null && tab.ImageIndex > -1 && drawImagesOnTabs) {
            g.DrawImage(imageList.Images[tab.ImageIndex], new Point((ClientSize.Width - imageList.ImageSize.Width - 1) / 2, y + 14));
            g.DrawString(tab.Text, new Font(Font, FontStyle.Bold), new SolidBrush(selectedTextColor), new Rectangle(x, y + GetImageWidth(), x + ClientSize.Width - (tabPosition == TabPosition.Left ? 1 : 4), xEnd + 15 - GetImageWidth()), frmt);
          }
          else
            g.DrawString(tab.Text, new Font(Font, FontStyle.Bold), new SolidBrush(selectedTextColor), new Rectangle(x, y, x + ClientSize.Width - (tabPosition == TabPosition.Left ? 1 : 4), xEnd + 15), frmt);
          
        }

      }
    }

    protected override void OnMouseClick(MouseEventArgs e) {
      if (e.Button == MouseButtons.Left) {
        if (tabs.Count > 0) {
          if (selectedTab != -1 && tabs[selectedTab].TabGraphicsPath != null && tabs[selectedTab].TabGraphicsPath.IsVisible(new Point(e.X, e.Y))) return;
          else {
            for (int i = 0; i < tabs.Count; i++) {
              if (tabs[i].TabGraphicsPath != null && tabs[i].TabGraphicsPath.IsVisible(new Point(e.X, e.Y))) {
                SelectTab(i);
                break;
              }
            }
          }
        }
      }
      base.OnMouseClick(e);
    }

    public MenuButton DropDownMenuButton {
      get { return menuButton; }
    }

    public int TabSpacing {
      get { return tabSpacing; }
      set {
        if (tabSpacing != value) {
          tabSpacing = value;
          DisposeGraphicsPaths();
          Invalidate();
        }
      }
    }

    public int SelectedTab {
      get { return selectedTab; }
      set {
        if (selectedTab != value) {
          SelectTab(value);
        }
      }
    }

    public List<AVTab> Tabs {
      get { return tabs; }
    }

    public Color SelectedTextColor {
      get { return selectedTextColor; }
      set { 
        if(selectedTextColor != value){
          selectedTextColor = value;
          Invalidate();
        }
      }
    }

    public Color SelectedTabColor {
      get {return selectedTabColor;}
      set {
        if (selectedTabColor != value) {
          selectedTabColor = value;
          Invalidate();
        }
      }
    }

    public Color TabColorGradientStart {
      get {return tabColorGradientStart;}
      set {
        if (tabColorGradientStart != value) {
          tabColorGradientStart = value;
          Invalidate();
        }
      }
    }

    public Color TabColorGradientEnd {
      get {return tabColorGradientEnd;}
      set {
        if (tabColorGradientEnd != value) {
          tabColorGradientEnd = value;
          Invalidate();
        }
      }
    }

    public Color TabFrameColor {
      get {return tabFrameColor;}
      set {
        if (tabFrameColor != value) {
          tabFrameColor = value;
          Invalidate();
        }
      }
    }

    public ImageList ImageList {
      get { return imageList; }
      set { imageList = value; }
    }

    public bool DrawImagesOnTabs {
      get { return drawImagesOnTabs; }
      set { 
        if(drawImagesOnTabs != value){
          drawImagesOnTabs = value;
          Invalidate();
        }
      }
    }

    public int MenuButtonsWidth {
      get {return menuButtonsWidth;}
      set {
        if (menuButtonsWidth != value) {
          menuButtonsWidth = value;
          DisposeGraphicsPaths();
          Invalidate();
        }
      }
    }

    public string MenuButtonToolTip {
      get { return menuButtonToolTip; }
      set {
        menuButtonToolTip = value;
        if (toolTip != null) toolTip.SetToolTip(menuButton, value);
      }
    }

    public bool ShowOnlyInvisibleTabsInMenuStrip {
      get { return showOnlyInvisibleTabsInMenuStrip; }
      set { showOnlyInvisibleTabsInMenuStrip = value; }
    }

    public TabPosition TabsPosition {
      get { return tabPosition;}
      set {
        bool change = tabPosition != value;
        if (change) {
          tabPosition = value;
          if (menuButton != null) {
            if (tabPosition == TabPosition.Top || tabPosition == TabPosition.Bottom) {
              menuButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
              menuButton.Top = 0;
              menuButton.Left = this.ClientSize.Width - menuButton.Width - 1;
            } else {
              menuButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
              menuButton.Left = (this.ClientSize.Width - menuButton.Width - 1) / 2;
              menuButton.Top = this.ClientSize.Height - menuButton.Height - 1;
            }
          }
          DisposeGraphicsPaths();
          Invalidate();
        }

      }
    }

    protected override void Dispose(bool disposing) {
      DisposeGraphicsPaths();
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    }

    #endregion
  }
}
