namespace Quaretix.ValleTra.Designer.Modules {
  using System.Drawing;

  /// <summary>
  /// Template makety tisku
  /// </summary>
  public class PrinterTemplate {
    private string name;
    private string templateName;
    private Image icon;
    private string templateHeader;

    /// <summary>
    /// Konstruktor
    /// </summary>
    public PrinterTemplate() {

    }
    /// <summary>
    /// Konstruktor
    /// </summary>
    /// <param name="name">Jméno template - zobrazuje se v combo</param>
    /// <param name="templateName">Name .xml template souboru</param>
    /// <param name="icon">Ikona makety</param>
    /// <param name="templateHeader">Hlavièka/záhlaví tisku</param>
    /// <param name="templateFooter">Pata / grid tisku</param>
    public PrinterTemplate(string name, string templateName, Image icon, string templateHeader, string templateFooter) {
      this.name = name;
      this.templateName = templateName;
      this.icon = icon;
      this.templateHeader = templateHeader;
      this.templateFooter = templateFooter;
    }

    /// <summary>
    /// Name template - zobrazuje se v combo
    /// </summary>
    public string Name {
      get { return this.name; }
      set { this.name = value; }
    }

    /// <summary>
    /// Name .xml template souboru
    /// </summary>
    public string TemplateName {
      get { return this.templateName; }
      set { this.templateName = value; }
    }

    /// <summary>
    /// Ikona makety
    /// </summary>
    public Image Image {
      // The property is named Image but is backed by the icon field passed to the constructor.
      get { return this.icon; }
      set { this.icon = value; }
    }

    /// <summary>
    /// Hlavièka/záhlaví tisku
    /// </summary>
    public string TemplateHeader {
      get { return this.templateHeader; }
      set { this.templateHeader = value; }
    }

    private string templateFooter;
    /// <summary>
    /// Pata / grid tisku
    /// </summary>
    public string TemplateFooter {
      get { return this.templateFooter; }
      set { this.templateFooter = value; }
    }
  }
}
