using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Languages;
using Quaretix.ValleTra.Designer.GUI.Components;

namespace Quaretix.ValleTra.Designer.Modules {
  /// <summary>
  /// Provides helper methods for grids and image file names.
  /// </summary>
  public class GlobalUtils {

    /// <summary>
    /// Nastavuje hlavièky sloupcù v gridu podle pøíslušného lang manageru
    /// </summary>
    /// <param name="lm">Instance jazykového zdroje</param>
    /// <param name="grid">Grid v kterém se budou textinky pohybovat</param>
    public void SetGridColumnHeaders(LanguageManager lm, AVDataGrid grid) {
      // Does nothing when there is no language manager, no grid definition, or the definition has
      // no columns.
      if (grid == null || grid.GridDefinition == null || grid.GridDefinition.Columns.Count == 0 || lm == null)
        return;

      // Assumes grid column i matches definition column i. If the grid has more columns than the
      // definition, indexing the definition throws.
      for (int i = 0; i <= grid.Columns.Count - 1; i++)
        grid.Columns[i].HeaderText = lm.GetString(grid.GridDefinition.Columns[i].NameTextID);
    }

    /// <summary>
    /// Returns file name (unique file which can serve as file name of image).
    /// </summary>
    /// <param name="originalFileName">Original file name</param>
    /// <param name="fileUniqueID">Unique ID of the file.</param>
    /// <returns>File name with hash and original extension</returns>
    public string GetImageFileName(string originalFileName, string fileUniqueID) {
      // string.GetHashCode is not guaranteed stable across runtimes or processes, so the same
      // inputs may give different names in other environments. The hash may be negative, and its
      // '-' is then replaced below.
      string result = Path.GetFileNameWithoutExtension(originalFileName) + "_" + (originalFileName + fileUniqueID).GetHashCode().ToString();

      string allowedChars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
      StringBuilder sb = new StringBuilder();

      // Every character outside ASCII letters and digits becomes '_'. For example "my pic_-123"
      // becomes "my_pic__123".
      for (int i = 0; i <= result.Length - 1; i++)
        if (allowedChars.IndexOf(result[i]) >= 0)
          sb.Append(result[i]);
        else
          sb.Append("_");

      // The extension is appended after filtering, so its dot and any unusual characters are kept.
      sb.Append(Path.GetExtension(originalFileName));
      return sb.ToString();
    }
 }
}
