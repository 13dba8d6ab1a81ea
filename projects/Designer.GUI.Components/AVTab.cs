/*
 * Holds one tab's state: its text, image index, measured width and a cached outline path; the path
 * starts null and is cleared whenever the text changes.
 */
using System.Drawing.Drawing2D;

namespace Quaretix.ValleTra.Designer.GUI.Components {
  public class AVTab {
    private GraphicsPath graphicsPath;
    private string text;
    private int index;
    private int imageIndex;
    private int tabWidth;

    /// <summary>
    /// Inicializuje novou instanci 
    /// </summary>
    /// <param name="text">Button's text</param>
    public AVTab(string text, int imageIndex) {
      this.text = text;
      this.imageIndex = imageIndex;
      graphicsPath = null;
    }

    /// <summary>
    /// Vrací/nastavuje text buttonu
    /// </summary>
    public string Text {
      get { return text; }
      set {
        text = value;
        // Drops the cached outline so the next paint rebuilds it for the new text.
        graphicsPath = null;
      }
    }

    /// <summary>
    /// The setter does not dispose the old path, so callers must dispose it before replacing it.
    /// </summary>
    public GraphicsPath TabGraphicsPath {
      get { return graphicsPath; }
      set {graphicsPath = value;}
    }

    public int ImageIndex {
      get {return imageIndex;}
      set {
        imageIndex = value;
      } 
    }

    public int TabWidth {
      get { return tabWidth; }
      set { tabWidth = value; }
    }
  }
}
