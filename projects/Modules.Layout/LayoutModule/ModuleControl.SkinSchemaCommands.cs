/*
 * Handles the layout module's commands for schemata, skins and profiles: cloning and deleting
 * schemata and skins, exporting the CSS structure, choosing a profile's default category and price
 * list, and painting the default entries in the schema and template-set lists. Schemata are held
 * in cbSchemata and skins in lbSkins, and most commands read the current selection there, save
 * business objects, then reselect or remove list items so a valid item stays selected. New
 * identifiers pass through CheckDuplicalSchema or CheckDuplicalSkin, which keep prompting until
 * the text is non-empty and unique or the user cancels. Saves that may take time show the wait
 * cursor and restore the default cursor in a finally block.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Quaretix.ValleTra.Modules;
using Quaretix.ValleTra.LayoutModule;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.GUI.Dialogs;
using Quaretix.ValleTra.Designer.Codebooks;
using Quaretix.ValleTra.DatabaseLayer;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.Designer.DesignerUtilities;
using System.Drawing.Drawing2D;
#region Using directives.
using System.ComponentModel;
using System.Data;
using System.Resources;
using Quaretix.Utils;
#endregion

namespace Quaretix.ValleTra.Designer.Modules.LayoutModule
{
	public partial class ModuleControl : UserControl
	{
    /// <summary>
    /// Creates copy of actual schema,
    /// with copy of its layout files
    /// </summary>
    /// <returns></returns>
    bool CloneActualSchema(string stringID)
    {
      // Stays true unless an exception is caught. The identifier typed by the user is stripped of
      // diacritics and normalized before use, and that form names the clone and the directory its
      // files are copied to.
      bool ret = true;
      //ustraneni diakritiky z textID
      string modTextID = DiacriticRemover.NormalizeToStringIdentifier(DiacriticRemover.RemoveDiacritic(stringID));
      // set wait cursor
      Cursor.Current = Cursors.WaitCursor;
      Schema schema = (Schema)cbSchemata.SelectedItem;
      try
      {
        // clone schema
        Schema newSchema = schema.Clone(modTextID);
        // The clone is built from the stripped identifier, but its TextID is set back to the text
        // as typed, so the shown ID may keep diacritics while the files go under the stripped
        // name.
        newSchema.TextID = stringID;
        // The new schema is saved before any of its files are copied.
        newSchema.Save();
        for (int i = 0; i < schema.PossibleSchemata.Count; i++)
        { // copy all files of schema
          // Source path is the original schema's directory plus one entry of PossibleSchemata; the
          // target uses the stripped identifier as directory, so for entry "main.xml" the target
          // is modTextID + "/main.xml".
          string path = schema.Directory + @"/" + schema.PossibleSchemata[i];
          string newPath = modTextID + @"/" + schema.PossibleSchemata[i];
          // Files are identified to the database by the hash codes of these path strings, not by
          // the paths themselves.
          int actualHash = path.GetHashCode();
          int newHash = newPath.GetHashCode();

          // One stored procedure call per entry of PossibleSchemata, passing the source and target
          // hashes.
          InstanceInfo.Infrastructure.DbEngine.ExecuteNonQuery("DSG_LayoutModule_CloneSchemeFiles", actualHash, newHash);
        }

        // Reloads the schema list so the new schema can be found in it; the search below depends
        // on this running first.
        ShowPrefferedSchemata();

        // find cloned schema
        for (int i = 0; i <= cbSchemata.Items.Count - 1; i++)
        {
          // Matched by PrimaryKey rather than by reference, because the list items come from the
          // reload.
          if (((Schema)cbSchemata.Items[i]).PrimaryKey == newSchema.PrimaryKey)
          { // clone schema found
            cbSchemata.SelectedIndex = i;
            break; // for
          }
        }
      }
      catch (Exception exc)
      {
        // exception handler
        StandardHTMLDialog.Show(
          InstanceInfo.Infrastructure.LanguageManager.GetString(Constants.STSchemaCloneTitle),
          string.Format(InstanceInfo.Infrastructure.LanguageManager.GetString(Constants.STSchemaCloneMessage), exc.ToString()),
          MessageBoxButtons.OK, MessageBoxIcon.Error);
        // The error dialog includes the full exception text; false tells the caller the clone did
        // not complete.
        ret = false;
      }
      finally
      {
        // Runs on success and failure alike, so the wait cursor never stays set.
        Cursor.Current = Cursors.Default;
      }
      return ret;
    }

    /// <summary>
    /// Creates a skin from the schema and template set currently selected in the combo boxes, using
    /// each as both current and default value, with newName as TextID and Name. Returns false if
    /// saving throws, after showing the same error texts as the schema clone.
    /// </summary>
    bool CloneActualSkin(string newName)
    {
      bool ret = true;
      // set wait cursor
      Cursor.Current = Cursors.WaitCursor;
      Skin actSkin = (Skin)lbSkins.SelectedItem;
      try
      {
        // creating new skin from actual skin
        Skin newSkin = new Skin(InstanceInfo.Infrastructure.BusinessCore);
        newSkin.DefaultSchema = cbSchemata.SelectedItem as Schema;
        newSkin.Schema = cbSchemata.SelectedItem as Schema;
        newSkin.TemplateSet = cbTemplateSets.SelectedItem as TemplateSet;
        newSkin.TextID = newName;
        newSkin.Name = newName;
        newSkin.DefaultTemplateSet = cbTemplateSets.SelectedItem as TemplateSet;
        newSkin.Save();

        // Selects the new skin only when lbSkins already holds an item with its primary key; this
        // method does not add one.
        for (int i = 0; i <= lbSkins.Items.Count - 1; i++)
        {
          if (((Skin)lbSkins.Items[i]).PrimaryKey == newSkin.PrimaryKey)
          { // clone skin found
            lbSkins.SelectedIndex = i;
            break; // for
          }
        }
      }
      catch (Exception exc)
      {
        // exception handler
        StandardHTMLDialog.Show(
          InstanceInfo.Infrastructure.LanguageManager.GetString(Constants.STSchemaCloneTitle),
          string.Format(InstanceInfo.Infrastructure.LanguageManager.GetString(Constants.STSchemaCloneMessage), exc.ToString()),
          MessageBoxButtons.OK, MessageBoxIcon.Error);
        ret = false;
      }
      finally
      {
        Cursor.Current = Cursors.Default;
      }
      return ret;
    }

    /// <summary>
    /// Owner-draw callback for the template-set list. The entry that is the selected skin's
    /// DefaultTemplateSet gets a horizontal gradient (angle 0) from light blue to the window colour
    /// across the item bounds; all other entries, and all entries when no skin is selected, get a
    /// plain window background.
    /// </summary>
    void cbTemplateSets_NeedColor(object sender, DrawItemEventArgs e, int index, object listItem, ref Brush foreColorBrush, ref Brush backColorBrush)
    {
      if (lbSkins.SelectedItem != null &&
          ((TemplateSet)listItem).PrimaryKey == ((Skin)lbSkins.SelectedItem).DefaultTemplateSet.PrimaryKey)
      {
        foreColorBrush = new SolidBrush(SystemColors.ControlText);
        backColorBrush = new LinearGradientBrush(e.Bounds, Color.FromArgb(192, 237, 255), SystemColors.Window, 0.0f);
      }
      else
      {
        foreColorBrush = new SolidBrush(SystemColors.ControlText);
        backColorBrush = new SolidBrush(SystemColors.Window);
      }
    }

    /// <summary>
    /// Same colouring rule as cbTemplateSets_NeedColor, applied to the schema matching the selected
    /// skin's DefaultSchema.
    /// </summary>
    void cbSchemata_NeedColor(object sender, DrawItemEventArgs e, int index, object listItem, ref Brush foreColorBrush, ref Brush backColorBrush)
    {
      if (lbSkins.SelectedItem != null &&
          ((Schema)listItem).PrimaryKey == ((Skin)lbSkins.SelectedItem).DefaultSchema.PrimaryKey)
      {
        foreColorBrush = new SolidBrush(SystemColors.ControlText);
        backColorBrush = new LinearGradientBrush(e.Bounds, Color.FromArgb(192, 237, 255), SystemColors.Window, 0.0f);
      }
      else
      {
        foreColorBrush = new SolidBrush(SystemColors.ControlText);
        backColorBrush = new SolidBrush(SystemColors.Window);
      }
    }

    /// <summary>
    /// Button 'Export CSS' click event handler
    /// Export CSS structure by actual setting to XML file.
    /// </summary>
    private void btnExportCss_Click(object sender, EventArgs e)
    {
      DoExportCss();
    }

    /// <summary>
    /// Export CSS structure by actual setting to XML file.
    /// </summary>
    private void DoExportCss()
    {
      // A negative index means no active layout, giving an empty suggested file name; index 2
      // would suggest the third entry of the selected schema's PossibleSchemata.
      int i = GetActiveLayoutIndex();
      string file = i < 0 ? string.Empty : ((Schema)cbSchemata.SelectedItem).PossibleSchemata[i];

      saveFileDialog.Filter = InstanceInfo.Infrastructure.LanguageManager.GetString(Constants.STTemplateXMLFilter);
      saveFileDialog.FileName = file;
      saveFileDialog.Title = InstanceInfo.Infrastructure.LanguageManager.GetString(Constants.STCaptionSingleItem);

      if (saveFileDialog.ShowDialog() == DialogResult.OK)
      {
        // The false argument overwrites an existing file rather than appending; content is written
        // as UTF-8. Cancelling the dialog writes nothing.
        using (StreamWriter writer = new StreamWriter(saveFileDialog.FileName, false, Encoding.UTF8))
        {
          writer.Write(cssParser.ExportCss());
        }
        // The confirmation names the exported schema's TextID and the chosen file path.
        StandardHTMLDialog.Show(
          InstanceInfo.Infrastructure.LanguageManager.GetString(Constants.STExportResultCaption),
          string.Format(InstanceInfo.Infrastructure.LanguageManager.GetString(Constants.STExportResultSaved),
                        ((Schema)cbSchemata.SelectedItem).ISObject.TextID,
                        saveFileDialog.FileName),
          MessageBoxButtons.OK, MessageBoxIcon.Information,
          InstanceInfo.Infrastructure.LanguageManager
          );
      }
    }
    #region Profile properties handling
    /// <summary>
    /// Empty handler.
    /// </summary>
    void btnProfLanguages_Click(object sender, EventArgs e)
    {
    }

    void btnSelectDefaultPriceList_Click(object sender, EventArgs e)
    {
      // Only a selection of exactly one price list is applied; zero or several selections leave
      // the profile unchanged.
      List<BaseBusinessObject> priceList = CodebookHelper.ShowCodebookForSelection(false, new PriceListsCodebook(), InstanceInfo.Infrastructure, InstanceInfo.Invoker);

      if (priceList.Count == 1)
      {
        Cursor.Current = Cursors.WaitCursor;
        try
        { // save profile with defined default price list for historical records
          // profiles and cbProfiles must stay aligned, since the combo's SelectedIndex indexes the
          // profiles collection directly.
          Profile selectedProfile = (Profile)profiles[cbProfiles.SelectedIndex];
          // PrepareForUpdate is called before the property change and Save, the same order used
          // for the default category.
          selectedProfile.PrepareForUpdate();
          selectedProfile.DefaultPriceList = (PriceList)priceList[0];
          selectedProfile.Save();

          // and show it in form
          ShowSelectedProfileProperties();
        }
        finally
        {
          // There is no catch, so a failed save propagates to the caller after the cursor is
          // reset.
          Cursor.Current = Cursors.Default;
        }
      }
    }

    /// <summary>
    /// Shows default category and default price list
    /// of the selected profile
    /// </summary>
    void ShowSelectedProfileProperties()
    {
      // Category text falls back in steps: the selected language attributes' name, else the name
      // in the installation's default language, else an empty string; a profile with no default
      // level shows the "not defined" text.
      if (((Profile)profiles[cbProfiles.SelectedIndex]).DefaultLevel != null)
      {
        if (((Profile)profiles[cbProfiles.SelectedIndex]).DefaultLevel.SelectedLevelLangAttrs != null)
          leDefaultCategory.Text = ((Profile)profiles[cbProfiles.SelectedIndex]).DefaultLevel.SelectedLevelLangAttrs.Name;
        else
          leDefaultCategory.Text = (((Profile)profiles[cbProfiles.SelectedIndex]).DefaultLevel.LevelLangAttrs.FindValueByLanguage(
                                      InstanceInfo.Infrastructure.DefaultLanguage.IDLanguage) != null) ?
                                      ((Profile)profiles[cbProfiles.SelectedIndex]).DefaultLevel.LevelLangAttrs.FindValueByLanguage(
                                      InstanceInfo.Infrastructure.DefaultLanguage.IDLanguage).Name : string.Empty;
      }
      else
        leDefaultCategory.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(Constants.STNotDefined);

      // The price list is shown by its TextID, or by the "not defined" text when the profile has
      // none.
      if (((Profile)profiles[cbProfiles.SelectedIndex]).DefaultPriceList != null)
        leDefaultPriceList.Text = ((Profile)profiles[cbProfiles.SelectedIndex]).DefaultPriceList.ISObject.TextID;
      else
        leDefaultPriceList.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(Constants.STNotDefined);
    }

    void btnSelectDefaultCategory_Click(object sender, EventArgs e)
    {
      // A null result means the dialog was cancelled and nothing is saved.
      Level newCategory = CategorySelectorHelper.ShowDialog();
      if (newCategory != null)
      {
        Cursor.Current = Cursors.WaitCursor;
        try
        { // save profile with defined default category for historical records
          Profile selectedProfile = (Profile)profiles[cbProfiles.SelectedIndex];
          selectedProfile.PrepareForUpdate();
          selectedProfile.DefaultLevel = newCategory;
          selectedProfile.Save();

          // and show it in form
          ShowSelectedProfileProperties();
        }
        finally
        {
          Cursor.Current = Cursors.Default;
        }
      }
    }
    #endregion

    #region eventhandlers
    /// <summary>
    /// Empty handler.
    /// </summary>
    void tsPictureSel_Click(object sender, EventArgs e)
    {
    }
    void tsPictureSel_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Reloads images whenever the picture selection changes.
      LoadImages();
    }

    /// <summary>
    /// Empty handler.
    /// </summary>
    void tsSelCssCombo_Click(object sender, EventArgs e)
    {
    }
    void tsSelCssCombo_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Re-parses and shows the CSS XML elements for the newly chosen entry.
      ParseAndShowCSSXmlElements();
    }
    #endregion

    /// <summary>
    /// Empty handler.
    /// </summary>
    void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
    {
      
    }
    void btnPosLayout_Click(object sender, EventArgs e)
    {
      // The layout picker gets the layout image list and the selected schema.
      LayoutForm lform = new LayoutForm();
      lform.InitForm(InstanceInfo.Infrastructure, ilLayouts, cbSchemata.SelectedItem as Schema);
      if (lform.ShowDialog(this) == DialogResult.OK)
      {
        // Save is enabled only when no layout is stored in the button's Tag or the chosen one
        // differs from it; the image is updated either way.
        if (btnPosLayout.Tag == null || (Layout)btnPosLayout.Tag != (Layout)lform.SelectedItem)
          btnSave.Enabled = true;
        SetImage((Layout)lform.SelectedItem);
      }
    }

    /// <summary>
    /// Returns true if skin is defined as default for current profile
    /// </summary>
    /// <param name="skin"></param>
    /// <returns></returns>
    bool IsDefaultSkin(Skin skin)
    {
      // Uses the active profile from BusinessCore, not the one selected in cbProfiles.
      Profile selectedProfile = InstanceInfo.Infrastructure.BusinessCore.ActiveProfile as Profile;
      // int.MinValue marks that no usage condition is default.
      int defSkinId = int.MinValue;
      // When several conditions are default, the last wins: defaults on skins 5 then 7 give 7.
      for (int i = 0; i < selectedProfile.AllSkinUsageConditions.Count; i++)
      {
        if ((selectedProfile.AllSkinUsageConditions[i] as SkinUsageCondition).IsDefault)
          defSkinId = (selectedProfile.AllSkinUsageConditions[i] as SkinUsageCondition).IDSkin;
      }
      // With no default condition the first skin in lbSkins is treated as default, which needs at
      // least one skin in the list.
      if (defSkinId == int.MinValue)
        defSkinId = (lbSkins.Items[0] as Skin).IDSkin;

      return defSkinId == skin.IDSkin;
    }

    void tsDeleteSkin_Click(object sender, EventArgs e)
    {
      if (lbSkins.SelectedItem != null)
      {
        // The default-skin check and the built-in check both run before the user is asked to
        // confirm.
        Skin lb = lbSkins.SelectedItem as Skin;

        // is user trying delete default skin in actual profile - not allowed
        if (IsDefaultSkin(lb))
        {
          StandardHTMLDialog.Show(
            InstanceInfo.Infrastructure.LanguageManager.GetString(Constants.STCSSSkinDeleteTitle),
            InstanceInfo.Infrastructure.LanguageManager.GetString(Constants.STCSSIsDefaultSkinMessage),
            MessageBoxButtons.OK, MessageBoxIcon.Error);
          return; // if.then
        }

        // build-in skin cannot be deleted
        if (lb.ISObject.BuiltIn)
        {
          // A built-in skin is refused with the same message text as the default skin.
          StandardHTMLDialog.Show(
            InstanceInfo.Infrastructure.LanguageManager.GetString(Constants.STCSSSkinDeleteTitle),
            InstanceInfo.Infrastructure.LanguageManager.GetString(Constants.STCSSIsDefaultSkinMessage),
            MessageBoxButtons.OK, MessageBoxIcon.Error);
          return; // if.then
        }

        if (StandardHTMLDialog.Show(
          InstanceInfo.Infrastructure.LanguageManager.GetString(Constants.STCSSSkinDeleteTitle),
          InstanceInfo.Infrastructure.LanguageManager.GetString(Constants.STDeleteConfirm),
          MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
        {
          // The skin is marked deleted and saved before it leaves the list.
          lb.SignedAsDeleted(false);
          lb.Save();
          // Selection moves off the skin before it is removed: to the first item, or to the second
          // when the deleted skin is first. With three skins, deleting index 0 selects index 1,
          // which becomes index 0 after removal.
          if (lbSkins.SelectedIndex > 0)
            lbSkins.SelectedItem = lbSkins.Items[0];
          else
            lbSkins.SelectedItem = lbSkins.Items[1];
          lbSkins.Items.Remove(lb);
        }
      }
    }

    /// <summary>
    /// Returns true when stringID is non-empty and matches no schema TextID, false when the user
    /// cancels the prompt. stringID is passed by ref so the caller receives any text the user
    /// entered instead.
    /// </summary>
    bool CheckDuplicalSchema(ref string stringID)
    {
      bool ret = true;
      for (int i = 0; i < cbSchemata.Items.Count; i++)
      {
        // The comparison ignores case, so "Blue" clashes with an existing "blue"; an empty ID
        // triggers the prompt as well.
        if (((cbSchemata.Items[i] as Schema).TextID.ToLower() == stringID.ToLower()) || stringID == string.Empty)
        {
          // The prompt is prefilled with the rejected text and its result overwrites stringID
          // through the out argument.
          ret = InputQuery.Show(InstanceInfo.Infrastructure.LanguageManager.GetString(Constants.STMessTitle),
            InstanceInfo.Infrastructure.LanguageManager.GetString(Constants.STMessTitle),
            InstanceInfo.Infrastructure.LanguageManager.GetString(Constants.STCSSNewSchemaPrompt),
            InstanceInfo.Infrastructure.LanguageManager.GetString(Constants.STStringIDNotUnique) + "\n" +
            InstanceInfo.Infrastructure.LanguageManager.GetString(1521),
            stringID, InstanceInfo.Infrastructure, out stringID);
          // The recursive call rechecks the whole list against the new text, so the loop can stop
          // at the first clash.
          if (ret == true)
            ret = CheckDuplicalSchema(ref stringID);
          break;
        }
      }
      return ret;
    }

    /// <summary>
    /// Same rule as CheckDuplicalSchema, applied to the TextIDs of the skins in lbSkins.
    /// </summary>
    bool CheckDuplicalSkin(ref string stringID)
    {
      bool ret = true;
      for (int i = 0; i < lbSkins.Items.Count; i++)
      {
        if (((lbSkins.Items[i] as Skin).TextID.ToLower() == stringID.ToLower()) || stringID == string.Empty)
        {
          ret = InputQuery.Show(
            InstanceInfo.Infrastructure.LanguageManager.GetString(Constants.STCSSSkinCreateTitle),
            InstanceInfo.Infrastructure.LanguageManager.GetString(Constants.STCSSSkinCreateTitle),
            InstanceInfo.Infrastructure.LanguageManager.GetString(Constants.STCSSSkinCreatePrompt),
            InstanceInfo.Infrastructure.LanguageManager.GetString(Constants.STStringIDNotUnique) + "\n" +
            InstanceInfo.Infrastructure.LanguageManager.GetString(Constants.STStringIDRequire),
            stringID, InstanceInfo.Infrastructure, out stringID);
          if (ret == true)
            ret = CheckDuplicalSkin(ref stringID);
          break;
        }
      }
      return ret;
    }

    void tsCloneSkin_Click(object sender, EventArgs e)
    {
      if (lbSkins.SelectedItem != null)
      {
        string stringID;
        // The user's text is accepted only after the prompt confirms and the duplicate check
        // passes.
        if (InputQuery.Show(
          InstanceInfo.Infrastructure.LanguageManager.GetString(Constants.STCSSSkinCreateTitle),
          InstanceInfo.Infrastructure.LanguageManager.GetString(Constants.STCSSSkinCreateTitle),
          InstanceInfo.Infrastructure.LanguageManager.GetString(Constants.STCSSSkinCreatePrompt),
          InstanceInfo.Infrastructure.LanguageManager.GetString(Constants.STStringIDRequire),
          InstanceInfo.Infrastructure.LanguageManager.GetString(Constants.STCSSSkinCloneDefaultName),
          InstanceInfo.Infrastructure, out stringID))
        {
          if (CheckDuplicalSkin(ref stringID) == true)
          {
            Skin skin = new Skin(InstanceInfo.Infrastructure.BusinessCore);
            // The new skin takes the selected skin's current and default schema and template set.
            skin.Schema = (lbSkins.SelectedItem as Skin).Schema;
            skin.TemplateSet = (lbSkins.SelectedItem as Skin).TemplateSet;
            skin.DefaultSchema = (lbSkins.SelectedItem as Skin).DefaultSchema;
            skin.DefaultTemplateSet = (lbSkins.SelectedItem as Skin).DefaultTemplateSet;
            skin.TextID = stringID;
            skin.Save();
            // Tag is set to 0 only after Save.
            skin.Tag = 0;
            //zapis nove hodnoty
            lbSkins.Items.Add(skin);
          }
        }
      }
    }
    void tsCloneSchema_Click(object sender, EventArgs e)
    {
      // The false argument is passed through to DoCloneActualSchema.
      DoCloneActualSchema(false);
    }

    void tsDeleteSchema_Click(object sender, EventArgs e)
    {
      if (cbSchemata.SelectedItem != null)
      {
        Schema sch = cbSchemata.SelectedItem as Schema;
        // build-in schema cannot be deleted
        if (sch.ISObject.BuiltIn)
        {
          StandardHTMLDialog.Show(
            InstanceInfo.Infrastructure.LanguageManager.GetString(Constants.STCSSSchemaCantBeDeletedTitle),
            InstanceInfo.Infrastructure.LanguageManager.GetString(Constants.STCSSSchemaCantBeDeletedMessage),
            MessageBoxButtons.OK, MessageBoxIcon.Error);
          return; // if.then
        }
        if (StandardHTMLDialog.Show(
          InstanceInfo.Infrastructure.LanguageManager.GetString(Constants.STCSSSchemaCantBeDeletedTitle),
          InstanceInfo.Infrastructure.LanguageManager.GetString(Constants.STDeleteConfirm),
          MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
        {
          // The selected skin is exempt from the usage check below, because it is re-pointed to
          // another schema instead of blocking deletion.
          Skin sk = lbSkins.SelectedItem as Skin;
          //zjisteni jestli je schema pouzivan nejakym skinem - zamitnuti smazani
          for (int i = 0; i < lbSkins.Items.Count; i++)
          {
            // Any other skin using this schema blocks deletion; the message names the first such
            // skin found.
            if (lbSkins.Items[i] != sk && (lbSkins.Items[i] as Skin).IDSchema == sch.IDSchema)
            {
              StandardHTMLDialog.Show(InstanceInfo.Infrastructure.LanguageManager.GetString(Constants.STCSSSchemaCantBeDeletedTitle),
                string.Format(InstanceInfo.Infrastructure.LanguageManager.GetString(Constants.STCSSSchemaNotDeletable), (lbSkins.Items[i] as Skin).TextID),
                MessageBoxButtons.OK, MessageBoxIcon.Error);
              return;
            }
          }
          bool updateNeed = false;
          if (sk.IDSchema == sch.IDSchema)
          {
            updateNeed = true;
            // If the schema being deleted is both the current and the default schema, the skin
            // falls back to the first other schema in the list. Otherwise it falls back to its own
            // default.
            if (sk.IDDefaultSchema == sk.IDSchema)
            {//pokud maze default tak se automaticky nastavi nejprvni dostupny schema ze seznamu
              // Skips the schema being deleted: with items A, B, C, deleting A falls back to B and
              // deleting B falls back to A.
              Schema firstSchema = ((cbSchemata.Items[0] as Schema).IDSchema == sch.IDSchema) ? cbSchemata.Items[1] as Schema : cbSchemata.Items[0] as Schema;
              sk.DefaultSchema = firstSchema;
              sk.Schema = firstSchema;
            }
            else
              sk.Schema = sk.DefaultSchema;
          }
          // The skin is saved with its new schema before the schema is marked deleted.
          if (updateNeed)
            sk.Save();
          sch.SignedAsDeleted(false);
          sch.Save();
          //nastaveni vybraneho objektu
          for (int i = 0; i < cbSchemata.Items.Count; i++)
          {
            // Reselects the combo on the schema the skin now uses, before the deleted schema is
            // removed from the items.
            if ((cbSchemata.Items[i] as Schema).IDSchema == sk.IDSchema)
            {
              cbSchemata.SelectedIndex = i;
              break;
            }
          }
          cbSchemata.Items.Remove(sch);
        }
      }
    }
    /// <summary>
    /// Empty handler.
    /// </summary>
    void lbSkins_SelectedValueChanged(object sender, EventArgs e)
    {

    }
    /// <summary>
    /// Designer components are disposed only when called with disposing true, then the base class
    /// is disposed.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
	}
}
