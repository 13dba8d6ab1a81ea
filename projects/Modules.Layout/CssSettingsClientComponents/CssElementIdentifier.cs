using System;

namespace Quaretix.ValleTra.Designer.Modules.CssSettingsClientComponents
{
  /// <summary>
  /// Atribut genericke komponenty pro CSS Settings Client Components, podle ktereho se budou komponenty indexovat
  /// </summary>
  [AttributeUsage(AttributeTargets.Class)]
  public class CssElementIdentifier : Attribute
  {
    private string id = null;

    public CssElementIdentifier(string id)
    {
      this.id = id;
    }

    public string ComponentID
    {
      set { id = value; }
      // Always returned lower-cased, e.g. "Height" reads as "height". A null id throws here
      // instead of returning null.
      get { return id.ToLower(); }
    }

  }
}
