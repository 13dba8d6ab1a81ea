/*
 * Handles the keyword list and the price-list grid of the product editor. The keyword buttons edit
 * lbKeyWords as a list with no case-insensitive duplicates. After each change, GetKeywords joins
 * the list back into the Keywords string of the product attributes for the language chosen in
 * tbLangAttrs, and the two description fields are written back the same way when they lose focus.
 * ShowCurrencies fills cbCurrencies and keeps the currency IDs in its Tag; ShowPrices reads that
 * selection, keeps the price-list ID of each grid row in dgPriceLists.Tag, and paints names, roles
 * and amounts. The row helpers and cell-edit handlers find rows through these two Tag lists, so
 * ShowCurrencies must run before ShowPrices, and changes are reported through DataChanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Quaretix.ValleTra.BusinessLayer;

using Quaretix.ValleTra.Designer.Codebooks;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.Designer.GUI.Dialogs;
using Quaretix.ValleTra.Modules;

using Image = System.Drawing.Image;
using Point = System.Drawing.Point;

namespace Quaretix.ValleTra.Designer.Modules
{

  public partial class ProductsCodebookEdit : UserControl, IMasterEditControl
  {
    #region Methods

    /// <summary>
    /// Sestaví string z okiet
    /// </summary>
    private String GetKeywords()
    {
      // Joins the items in list order with a bare comma and no space: the items Red, Blue, Green
      // give "Red,Blue,Green", and an empty list gives an empty string. The add and edit handlers
      // split input on commas and trim each part, so this format reads back into the same items.
      StringBuilder keyWordString = new StringBuilder();
      for (int iw = 0; iw < lbKeyWords.Items.Count; iw++)
      {
        keyWordString.Append(lbKeyWords.Items[iw]);
        // The separator goes only between items, never after the last one.
        if (iw < lbKeyWords.Items.Count - 1)
          keyWordString.Append(",");
      }

      return keyWordString.ToString();
    }

    /// <summary>
    /// Přidání klíčových slov
    /// </summary>
    private void btnAddKeyWord_Click(object sender, EventArgs e)
    {
      try
      {
        String value = String.Empty;
        // Drops any earlier selection before the input is processed; matched and added keywords
        // are then selected as they are found.
        lbKeyWords.SelectedItems.Clear();

        // The rest runs only when the input dialog returns true; UpdateKeywordButtons below still
        // runs after a cancelled dialog.
        if (InputQuery.Show(infrastructure.LanguageManager.GetString(StringId.TextBoxCaption), null, infrastructure.LanguageManager.GetString(StringId.EnterNewKeyword), infrastructure.LanguageManager.GetString(StringId.InputLabel), String.Empty, infrastructure, out value))
        {
          Boolean find;
          // Several keywords may be typed at once, separated by commas; empty parts between
          // consecutive commas are dropped, so "blue, Green,," yields "blue" and " Green".
          String[] subValues = value.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
          foreach (String subValue in subValues)
          {
            String trimmedValue = subValue.Trim();
            find = false;
            // Linear case-insensitive search through ToLower: with the list Red, Blue, the part
            // "blue" matches Blue, which is selected instead of being added again, while " Green"
            // is trimmed and appended.
            for (int iw = 0; iw < lbKeyWords.Items.Count; iw++)
            {
              if (((String)lbKeyWords.Items[iw]).ToLower().CompareTo(trimmedValue.ToLower()) == 0)
              {
                find = true;
                lbKeyWords.SelectedIndex = iw;
                break;
              }
            }
            if (!find)
            {
              lbKeyWords.Items.Add(trimmedValue);
              // Selects the item just added; ClearSelected drops the earlier selection first, so
              // at that point only the new keyword is highlighted.
              if (lbKeyWords.Items.IndexOf(trimmedValue) > -1)
              {
                lbKeyWords.ClearSelected();
                lbKeyWords.SelectedIndex = lbKeyWords.Items.IndexOf(trimmedValue);
              }
            }
          }

          // Writes the whole joined list to the attributes of the language currently chosen in
          // tbLangAttrs; if no attribute object comes back, only the list box changes, but
          // DataChanged is still reported.
          ProductBaseLangAttrs productLAttrs = tbLangAttrs.GetLanguageAttribute(this.ActualItemObject.ProductBase.ProductBaseLangAttrs, tbLangAttrs.GetSelectedLanguageID()) as ProductBaseLangAttrs;
          if (productLAttrs != null)
            productLAttrs.Keywords = GetKeywords();

          DataChanged();
        }
        // Refreshes the keyword buttons for both the confirmed and the cancelled dialog.
        UpdateKeywordButtons();
      }
      catch (Exception ex)
      {
        // Exceptions are logged instead of leaving the click handler.
        ProtocolSender.Instance.LogException(ex, infrastructure);
      }
    }

    /// <summary>
    /// Editace klíčového slova
    /// </summary>
    private void btnUpdateKeyWord_Click(object sender, EventArgs e)
    {
      try
      {
        // Editing needs a selected item; with none, the button does nothing.
        if (lbKeyWords.SelectedIndex != -1)
        {
          String value = (String)lbKeyWords.SelectedItem;
          // The dialog opens with the current keyword, and value is overwritten with what the user
          // enters.
          if (InputQuery.Show(infrastructure.LanguageManager.GetString(StringId.UpdateKeywordCaption), null, infrastructure.LanguageManager.GetString(StringId.UpdateKeywordText), infrastructure.LanguageManager.GetString(StringId.InputLabel), value, infrastructure, out value))
          {
            // The edited item is removed first. The new values are then inserted where it stood,
            // and any other case-insensitive copies of them are removed.
            int previosInsertedIndex = lbKeyWords.SelectedIndex;
            // Removing the item before the search keeps the edited item from counting as a
            // duplicate of its own new text.
            lbKeyWords.Items.RemoveAt(lbKeyWords.SelectedIndex);

            String[] subValues = value.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (String subValue in subValues)
            {
              String trimmedValue = subValue.Trim();
              // Scans backward so RemoveAt does not shift items still to be checked, and a removed
              // copy in front of the insert point moves that point down by one. Example: list x,
              // a, b with b edited to "x": b is removed and the index is 2; x at 0 is removed and
              // the index drops to 1; x is inserted at 1, giving a, x.
              for (int iw = lbKeyWords.Items.Count - 1; iw >= 0; iw--)
              {
                if (((String)lbKeyWords.Items[iw]).ToLower().CompareTo(trimmedValue.ToLower()) == 0)
                {
                  lbKeyWords.Items.RemoveAt(iw);
                  if (iw < previosInsertedIndex)
                    previosInsertedIndex--;
                }
              }

              // Each value goes in at the same index, so several values end up in reverse order:
              // editing b in a, b, c to "c, d" gives a, d, c.
              lbKeyWords.Items.Insert(previosInsertedIndex, trimmedValue);
            }

            lbKeyWords.SelectedItems.Clear();
            // Selects the position where the last value was inserted.
            lbKeyWords.SelectedIndex = previosInsertedIndex;

            ProductBaseLangAttrs productLAttrs = tbLangAttrs.GetLanguageAttribute(this.ActualItemObject.ProductBase.ProductBaseLangAttrs, tbLangAttrs.GetSelectedLanguageID()) as ProductBaseLangAttrs;
            if (productLAttrs != null)
              productLAttrs.Keywords = GetKeywords();
            DataChanged();
          }
        }
      }
      catch (Exception ex)
      {
        ProtocolSender.Instance.LogException(ex, infrastructure);
      }
    }

    /// <summary>
    /// Smazání klíčového slova
    /// </summary>
    private void btnDeleteKeyWord_Click(object sender, EventArgs e)
    {
      try
      {
        // Requires both a selected index and at least one selected item; the list allows several
        // items to be selected at once.
        if (lbKeyWords.SelectedIndex != -1)
        {
          if (lbKeyWords.SelectedItems.Count > 0)
          {
            // Builds a ", "-separated list of the selected keywords, such as "Red, Blue", for the
            // confirmation message.
            StringBuilder textWithKeywordsToDelete = new StringBuilder();
            for (Int32 indexSelectedKeyword = 0; indexSelectedKeyword < lbKeyWords.SelectedItems.Count; indexSelectedKeyword++)
            {
              textWithKeywordsToDelete.Append(lbKeyWords.SelectedItems[indexSelectedKeyword] as String);
              if (indexSelectedKeyword < lbKeyWords.SelectedItems.Count - 1)
                textWithKeywordsToDelete.Append(", ");
            }

            if (StandardHTMLDialog.Show(infrastructure.LanguageManager.GetString(StringId.QuestionTitle), String.Format(infrastructure.LanguageManager.GetString(StringId.DeleteKeywordText), textWithKeywordsToDelete.ToString()), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
              // The backward loop removes every item whose value is in the selection without the
              // removals shifting items still to be visited; matching is by value, so equal
              // strings are removed together.
              for (int ka = lbKeyWords.Items.Count - 1; ka >= 0; ka--)
              {
                if (lbKeyWords.SelectedItems.IndexOf(lbKeyWords.Items[ka]) >= 0)
                  lbKeyWords.Items.RemoveAt(ka);
              }

              lbKeyWords.SelectedItems.Clear();
              // After deletion the first remaining keyword is selected, or nothing if the list is
              // empty.
              if (lbKeyWords.Items.Count > 0)
                lbKeyWords.SelectedIndex = 0;
            }

            // This write-back and DataChanged sit outside the Yes branch, so they run after either
            // answer.
            ProductBaseLangAttrs productLAttrs = tbLangAttrs.GetLanguageAttribute(this.ActualItemObject.ProductBase.ProductBaseLangAttrs, tbLangAttrs.GetSelectedLanguageID()) as ProductBaseLangAttrs;
            if (productLAttrs != null)
              productLAttrs.Keywords = GetKeywords();

            DataChanged();
          }
          UpdateKeywordButtons();
        }
      }
      catch (Exception ex)
      {
        ProtocolSender.Instance.LogException(ex, infrastructure);
      }
    }

    /// <summary>
    /// Ztráta fokusu -> aktualizace popisu zboží
    /// </summary>
    private void tbDescription_Leave(object sender, EventArgs e)
    {
      try
      {
        // The field's text is trimmed before HtmlText is read and compared.
        tbDescription.Text = tbDescription.Text.Trim();
        ProductBaseLangAttrs productLAttrs = tbLangAttrs.GetLanguageAttribute(this.ActualItemObject.ProductBase.ProductBaseLangAttrs, tbLangAttrs.GetSelectedLanguageID()) as ProductBaseLangAttrs;
        if (productLAttrs != null)
        {
          // The value is stored and reported only when it differs, so leaving the field unedited
          // does not mark the item as modified.
          if (productLAttrs.Description != tbDescription.HtmlText)
          {
            productLAttrs.Description = tbDescription.HtmlText;
            DataChanged();
          }
        }
      }
      catch (Exception ex)
      {
        ProtocolSender.Instance.LogException(ex, infrastructure);
      }
    }

    /// <summary>
    /// Ztráta fokusu -> aktualizace rozš. popisu zboží
    /// </summary>
    private void tbEnhancedDescription_Leave(object sender, EventArgs e)
    {
      try
      {
        // Same trim, compare and store steps as for the description field, applied to the enhanced
        // description.
        tbEnhancedDescription.Text = tbEnhancedDescription.Text.Trim();
        ProductBaseLangAttrs productLAttrs = tbLangAttrs.GetLanguageAttribute(this.ActualItemObject.ProductBase.ProductBaseLangAttrs, tbLangAttrs.GetSelectedLanguageID()) as ProductBaseLangAttrs;
        if (productLAttrs != null)
        {
          if (productLAttrs.EnhancedDescription != tbEnhancedDescription.HtmlText)
          {
            productLAttrs.EnhancedDescription = tbEnhancedDescription.HtmlText;
            DataChanged();
          }
        }
      }
      catch (Exception ex)
      {
        ProtocolSender.Instance.LogException(ex, infrastructure);
      }
    }

    /// <summary>
    /// Vypise typy men
    /// </summary>
    private void ShowCurrencies()
    {
      // Stays 0 when the active currency is not among those loaded, so the first currency is
      // selected in that case.
      Int32 activeIndex = 0;

      // BeginUpdate and EndUpdate stop the combo box from redrawing for each item; EndUpdate is in
      // finally so it runs even if loading fails.
      cbCurrencies.BeginUpdate();
      try
      {
        cbCurrencies.Items.Clear();
        // Tag holds the currency IDs in the same order as the combo items, so SelectedIndex maps
        // directly to an IDCurrency; ShowPrices and CreateOrGetPrice read it this way.
        cbCurrencies.Tag = new List<Int32>();
        CurrencyCollection currs = infrastructure.BusinessCore.GetCurrencies();
        for (int ic = 0; ic < currs.Count; ic++)
        {
          String name = String.Empty;
          try
          {
            // Reading the selected-language name may throw; the catch then falls back to the name
            // in the default language and, if that is missing or empty, to the currency's TextID.
            name = currs[ic].SelectedLangAttrs.Name;
          }
          catch
          {
            for (int il = 0; il < currs[ic].LanguageDependant.LanguageAttrs.Count; il++)
              if (((LanguageAttrs)currs[ic].LanguageDependant.LanguageAttrs[il]).IDLanguage == infrastructure.DefaultLanguage.IDLanguage)
              {
                name = ((LanguageAttrs)currs[ic].LanguageDependant.LanguageAttrs[il]).Name;
                break;
              }

            if (name == String.Empty)
              name = currs[ic].ISObject.TextID;
          }

          cbCurrencies.Items.Add(name);
          // Compared with the active currency of the price module to choose the initial selection.
          if (currs[ic].IDCurrency == InstanceInfo.Infrastructure.BusinessCore.PriceModule.ActiveCurrency.IDCurrency)
            activeIndex = ic;

          (cbCurrencies.Tag as List<Int32>).Add(currs[ic].IDCurrency);
        }
      }
      catch (Exception ex)
      {
        ProtocolSender.Instance.LogException(ex, infrastructure);
      }
      finally
      {
        cbCurrencies.EndUpdate();
      }

      // Skipped when no currency was loaded, since index 0 would then be out of range.
      if (cbCurrencies.Items.Count > 0)
        cbCurrencies.SelectedIndex = activeIndex;
    }

    /// <summary>
    /// Vraceni indexu radku tabulky
    /// </summary>
    private Int32 GetPriceGridRowIndex(Int32 idPriceList)
    {
      // Linear search of the row-order list in dgPriceLists.Tag; returns the row index that shows
      // the given price-list ID, or -1 if no row shows it.
      Int32 result = -1;
      for (Int32 ir = 0; ir < (dgPriceLists.Tag as List<Int32>).Count; ir++)
        if ((dgPriceLists.Tag as List<Int32>)[ir] == idPriceList)
        {
          result = ir;
          break;
        }

      return result;
    }

    /// <summary>
    /// Vraceni ceniku podle indexu z tabulky
    /// </summary>
    private PriceList GetPriceListFromGridIndex(Int32 index)
    {
      // Maps a grid row to its PriceList through the ID stored at that position in
      // dgPriceLists.Tag, then searches the collection from the business core; returns null if the
      // index is past the end of the list or no price list has that ID.
      PriceList result = null;
      if ((dgPriceLists.Tag as List<Int32>).Count > 0)
        if ((dgPriceLists.Tag as List<Int32>).Count > index)
        {
          PriceListCollection pls = infrastructure.BusinessCore.GetPriceLists();
          for (int ip = 0; ip < pls.Count; ip++)
            if (pls[ip].IDPriceList == (dgPriceLists.Tag as List<Int32>)[index])
            {
              result = pls[ip];
              break;
            }
        }

      return result;
    }

    /// <summary>
    /// Vypsani cen
    /// </summary>
    private void ShowPrices()
    {
      try
      {
        // Nothing is shown without an edited item.
        if (actualItem == null) return;

        Point activeCellCoords;
        // Records the selected cell as (column, price-list ID) rather than a row index, because
        // the row order may be rebuilt below; later code only checks whether it was set, to decide
        // on UpdateRecalcPrices.
        if (dgPriceLists.SelectedCells.Count > 0)
          activeCellCoords = new Point(dgPriceLists.SelectedCells[0].ColumnIndex, (dgPriceLists.Tag as List<Int32>)[dgPriceLists.SelectedCells[0].RowIndex]);
        else
          activeCellCoords = new Point(-1, -1);

        // Prices are shown for the currency chosen in cbCurrencies, found through the ID list in
        // its Tag.
        Int32 idCurr = (cbCurrencies.Tag as List<Int32>)[cbCurrencies.SelectedIndex];

        if (dgPriceLists.Tag == null)
          dgPriceLists.Tag = new List<Int32>();
        List<Int32> currPriceLists = (dgPriceLists.Tag as List<Int32>);

        // The row order is rebuilt only while onlyRefreshPrice is false; once it is built the flag
        // is set, so later calls reuse the order and only repaint the cells.
        if (!this.onlyRefreshPrice)
        {
          currPriceLists.Clear();
          PriceListCollection plc = infrastructure.BusinessCore.GetPriceLists();
          // Sizes the grid to one row per price list known to the business core.
          dgPriceLists.RowCount = plc.Count;

          //pokud je produkt na sklade
          if (ActualItemObject.BuyingPriceList != null)
          {
            // The item's buying, end and recommended price lists come first, in that order, each
            // added once, and the matching strip buttons are checked.
            if (currPriceLists.IndexOf(ActualItemObject.BuyingPriceList.IDPriceList) == -1)
              currPriceLists.Add(ActualItemObject.BuyingPriceList.IDPriceList);
            stripBuying.Checked = true;
          }

          //pokud je produkt na vyprodeji
          if (ActualItemObject.EndPriceList != null)
          {
            if (currPriceLists.IndexOf(ActualItemObject.EndPriceList.IDPriceList) == -1)
              currPriceLists.Add(ActualItemObject.EndPriceList.IDPriceList);
            stripEndPrice.Checked = true;
          }

          if (ActualItemObject.RecommendedPriceList != null)
          {
            if (currPriceLists.IndexOf(ActualItemObject.RecommendedPriceList.IDPriceList) == -1)
              currPriceLists.Add(ActualItemObject.RecommendedPriceList.IDPriceList);
            stripRecPrice.Checked = true;
          }

          //pokud neni nikde zaskrtnuty a nema ani cenu
          if (ActualItemObject.RecommendedPriceList == null && ActualItemObject.EndPriceList == null && ActualItemObject.BuyingPriceList == null)
          {
            // When the item has none of the three roles, the profile's DefaultPriceListID list
            // takes the first row instead.
            if (currPriceLists.IndexOf((Int32) InstanceInfo.Infrastructure.BusinessCore.ActiveProfile.GetValue("DefaultPriceListID")) == -1)
              currPriceLists.Add((Int32) InstanceInfo.Infrastructure.BusinessCore.ActiveProfile.GetValue("DefaultPriceListID"));
          }

          //zkontroluji jestli se nenachazeji ceny, ktere nejsou v hlavnim seznamu
          for (int icurpl = 0; icurpl < plc.Count; icurpl++)
          {
            // Next come the price lists where the item has a price in the selected currency with
            // at least one of Value and ValueWithVat set; Int32.MinValue marks an unset amount,
            // and only the first matching price for each list is checked.
            for (int ipli = 0; ipli < ActualItemObject.Prices.Count; ipli++)
            {
              if (ActualItemObject.Prices[ipli].IDPriceList == plc[icurpl].IDPriceList && ActualItemObject.Prices[ipli].IDCurrency == idCurr)
              {
                if (!(ActualItemObject.Prices[ipli].Value == Int32.MinValue && ActualItemObject.Prices[ipli].ValueWithVat == Int32.MinValue))
                {
                  if (currPriceLists.IndexOf(plc[icurpl].IDPriceList) == -1)
                    currPriceLists.Add(plc[icurpl].IDPriceList);
                }

                break;
              }
            }
          }

          // All remaining price lists follow in collection order. Example: lists 1, 2, 3, 4, with
          // buying list 3 and a price only in list 4, give the rows 3, 4, 1, 2.
          for (int ipc = 0; ipc < plc.Count; ipc++)
            if (currPriceLists.IndexOf(plc[ipc].IDPriceList) == -1)
              currPriceLists.Add(plc[ipc].IDPriceList);

          this.onlyRefreshPrice = true;
        }

        //print price in grid
        StringBuilder additInfo = new StringBuilder();
        for (Int32 ir = 0; ir < currPriceLists.Count; ir++)
        {
          // Reset for each row; collects the role labels that are appended to the name.
          additInfo.Length = 0;
          PriceList pl = GetPriceListFromGridIndex(ir);
          if (pl != null && pl.ISObject != null)
            dgPriceLists.Rows[ir].Cells[1].Value = pl.ISObject.TextID;

          // Both amount cells start with the localized None text in gray; they are overwritten
          // below where a price exists.
          dgPriceLists.Rows[ir].Cells[3].Value = dgPriceLists.Rows[ir].Cells[2].Value = infrastructure.LanguageManager.GetString(StringId.None);

          dgPriceLists.Rows[ir].Cells[1].Style.ForeColor = SystemColors.ControlText;
          dgPriceLists.Rows[ir].Cells[2].Style.ForeColor = SystemColors.GrayText;
          dgPriceLists.Rows[ir].Cells[3].Style.ForeColor = SystemColors.GrayText;

          // Even and odd rows take the two grid colours of the current theme.
          if (ir % 2 == 0)
            dgPriceLists.Rows[ir].Cells[3].Style.BackColor = dgPriceLists.Rows[ir].Cells[2].Style.BackColor = dgPriceLists.Rows[ir].Cells[1].Style.BackColor = dgPriceLists.Rows[ir].Cells[0].Style.BackColor = ThemeColorManager.GetColorElementData(ColorElement.Grid).FirstColor;
          else
            dgPriceLists.Rows[ir].Cells[3].Style.BackColor = dgPriceLists.Rows[ir].Cells[2].Style.BackColor = dgPriceLists.Rows[ir].Cells[1].Style.BackColor = dgPriceLists.Rows[ir].Cells[0].Style.BackColor = ThemeColorManager.GetColorElementData(ColorElement.AlternativeGrid).FirstColor;

          // Default icon for a row with no role. Each matching role below replaces the row tint
          // and the icon, so with several roles the last match wins, while all of their labels are
          // collected.
          dgPriceLists.Rows[ir].Cells[0].Value = imageList.Images[9];

          if (ActualItemObject.BuyingPriceList != null)
          {
            if (ActualItemObject.BuyingPriceList.IDPriceList == pl.IDPriceList)
            {
              dgPriceLists.Rows[ir].Cells[3].Style.BackColor = dgPriceLists.Rows[ir].Cells[2].Style.BackColor = dgPriceLists.Rows[ir].Cells[1].Style.BackColor = dgPriceLists.Rows[ir].Cells[0].Style.BackColor = Color.FromArgb(255, 235, 235);
              dgPriceLists.Rows[ir].Cells[0].Value = imageList.Images[TAB_OWNFILES];
              if (additInfo.Length > 0)
                additInfo.Append(", ");
              additInfo.Append(infrastructure.LanguageManager.GetString(StringId.StoreItemPriceList));
            }
          }

          if (ActualItemObject.EndPriceList != null)
          {
            if (ActualItemObject.EndPriceList.IDPriceList == pl.IDPriceList)
            {
              dgPriceLists.Rows[ir].Cells[3].Style.BackColor = dgPriceLists.Rows[ir].Cells[2].Style.BackColor = dgPriceLists.Rows[ir].Cells[1].Style.BackColor = dgPriceLists.Rows[ir].Cells[0].Style.BackColor = Color.FromArgb(255, 255, 235);
              dgPriceLists.Rows[ir].Cells[0].Value = imageList.Images[TAB_COMPONENTS];
              if (additInfo.Length > 0)
                additInfo.Append(", ");
              additInfo.Append(infrastructure.LanguageManager.GetString(StringId.EndPriceList));
            }
          }

          if (ActualItemObject.RecommendedPriceList != null)
          {
            if (ActualItemObject.RecommendedPriceList.IDPriceList == pl.IDPriceList)
            {
              dgPriceLists.Rows[ir].Cells[3].Style.BackColor = dgPriceLists.Rows[ir].Cells[2].Style.BackColor = dgPriceLists.Rows[ir].Cells[1].Style.BackColor = dgPriceLists.Rows[ir].Cells[0].Style.BackColor = Color.FromArgb(235, 255, 235);
              dgPriceLists.Rows[ir].Cells[0].Value = imageList.Images[12];
              if (additInfo.Length > 0)
                additInfo.Append(", ");
              additInfo.Append(infrastructure.LanguageManager.GetString(StringId.RecommendedPriceList));
            }
          }

          if (ActualItemObject.RecommendedPriceList == null && ActualItemObject.EndPriceList == null && ActualItemObject.BuyingPriceList == null)
          {
            if ((Int32) Infrastructure.BusinessCore.ActiveProfile.GetValue("DefaultPriceListID") == pl.IDPriceList)
            {
              dgPriceLists.Rows[ir].Cells[3].Style.BackColor = dgPriceLists.Rows[ir].Cells[2].Style.BackColor = dgPriceLists.Rows[ir].Cells[1].Style.BackColor = dgPriceLists.Rows[ir].Cells[0].Style.BackColor = Color.FromArgb(255, 255, 243);
              dgPriceLists.Rows[ir].Cells[0].Value = imageList.Images[13];
              if (additInfo.Length > 0)
                additInfo.Append(", ");
              additInfo.Append(infrastructure.LanguageManager.GetString(StringId.DefaultPriceList));
            }
          }
          if (additInfo.Length > 0)
            dgPriceLists.Rows[ir].Cells[1].Value = pl.ISObject.TextID + "     (" + additInfo.ToString() + ")";

          // The selection colours copy the row tint, so the icon and name cells keep their role
          // colour when selected.
          dgPriceLists.Rows[ir].Cells[1].Style.SelectionBackColor = dgPriceLists.Rows[ir].Cells[0].Style.SelectionBackColor = dgPriceLists.Rows[ir].Cells[0].Style.BackColor;
          dgPriceLists.Rows[ir].Cells[1].Style.SelectionForeColor = SystemColors.ControlText;

          dgPriceLists.Rows[ir].Cells[0].Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
          dgPriceLists.Rows[ir].Cells[1].Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
          dgPriceLists.Rows[ir].Cells[2].Style.Alignment = DataGridViewContentAlignment.MiddleRight;
          dgPriceLists.Rows[ir].Cells[3].Style.Alignment = DataGridViewContentAlignment.MiddleRight;
        }


        for (Int32 il = 0; il < currPriceLists.Count; il++)
        {
          // When GetPrice returns a price for the row, column 2 shows its Value and column 3 its
          // ValueWithVat, formatted by the price's currency.
          Price pr = GetPrice(il);
          if (pr != null)
          {
            // If only one of the two amounts is set, the other column shows the localized
            // WithoutVAT text instead of None; if neither is set, both columns keep None.
            if (pr.Value != Int32.MinValue)
            {
              dgPriceLists.Rows[il].Cells[2].Value = pr.Currency.FormatPrice(pr.Value);
              dgPriceLists.Rows[il].Cells[2].Style.ForeColor = SystemColors.ControlText; //abychom prepsali sedou proc. sloupce pokud je tam zaznam
            }
            else if (pr.ValueWithVat != Int32.MinValue)
            {
              dgPriceLists.Rows[il].Cells[2].Value = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.WithoutVAT);
            }

            if (pr.ValueWithVat != Int32.MinValue)
            {
              dgPriceLists.Rows[il].Cells[3].Value = pr.Currency.FormatPrice(pr.ValueWithVat);
              dgPriceLists.Rows[il].Cells[3].Style.ForeColor = SystemColors.ControlText; //abychom prepsali sedou proc. sloupce pokud je tam zaznam
            }
            else if (pr.Value != Int32.MinValue)
            {
              dgPriceLists.Rows[il].Cells[3].Value = InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.WithoutVAT);
            }
          }
        }

        SetPriceListView();

        // UpdateRecalcPrices runs only if a cell was selected before the refresh.
        if (activeCellCoords.X > -1 && activeCellCoords.Y > -1)
        {
          UpdateRecalcPrices();
        }
      }
      catch (Exception ex)
      {
        ProtocolSender.Instance.LogException(ex, infrastructure);
      }
    }

    #region Radky tabulky cen

    private void dgPriceLists_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
    {
      try
      {
        // Editing is always allowed, and the cell switches to the info colours while it is edited.
        e.Cancel = false;
        dgPriceLists.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.ForeColor = SystemColors.InfoText;
        dgPriceLists.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = SystemColors.Info;

        // Replaces the formatted text with the raw integer amount for editing. Column 2 edits
        // Value and any other column edits ValueWithVat; an unset amount (Int32.MinValue) shows as
        // 0, and the cell is empty when the row has no price record.
        Price currentPrice = GetPrice(e.RowIndex);
        if (currentPrice == null)
          dgPriceLists.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = String.Empty;
        else
        {
          if (e.ColumnIndex == 2)
            dgPriceLists.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = currentPrice.Value == Int32.MinValue ? 0 : currentPrice.Value;
          else
            dgPriceLists.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = currentPrice.ValueWithVat == Int32.MinValue ? 0 : currentPrice.ValueWithVat;
        }

        // The item is reported as changed as soon as editing starts.
        DataChanged();
      }
      catch (Exception ex)
      {
        ProtocolSender.Instance.LogException(ex, infrastructure);
      }
    }

    private void dgPriceLists_CellEndEdit(object sender, DataGridViewCellEventArgs e)
    {
      try
      {
        // Stores the edited cell as (column, row) in the timer's Tag and starts the timer, so the
        // follow-up work runs on a later tick rather than inside the end-edit event; this is a
        // different pairing from the (column, price-list ID) point in ShowPrices.
        timeFocusSender.Tag = new Point(e.ColumnIndex, e.RowIndex);
        timeFocusSender.Enabled = true;
      }
      catch (Exception ex)
      {
        ProtocolSender.Instance.LogException(ex, infrastructure);
      }
    }

    private String RemoveAlphabetFromString(String value)
    {
      // The currency decimal separator of the current UI culture is the only non-digit character
      // kept.
      String dSep = System.Globalization.CultureInfo.CurrentUICulture.NumberFormat.CurrencyDecimalSeparator;

      // Both '.' and ',' become that separator, and doubled separators collapse to one. With '.'
      // as separator, " 12,5 EUR" becomes "12.5 EUR" and then "12.5", and "12,.5" becomes "12..5"
      // and then "12.5".
      value = value.Trim().Replace(".", dSep).Replace(",", dSep).Replace(dSep + dSep, dSep);

      String validChars = "0123456789" + System.Globalization.CultureInfo.CurrentUICulture.NumberFormat.CurrencyDecimalSeparator;
      StringBuilder result = new StringBuilder();

      // Every character other than digits and the separator is dropped, including minus signs and
      // spaces, so more than one separator can remain: "1.234,50" gives "1.234.50".
      for (Int32 ic = 0; ic <= value.Length - 1; ic++)
        if (validChars.IndexOf(value[ic]) >= 0)
          result.Append(value[ic]);

      return result.ToString();
    }

    private Price CreateOrGetPrice(Int32 gridRowIndex)
    {
      // Finds the row's price-list ID and the selected currency ID through the two Tag lists and
      // returns the item's first price for that pair; if there is none, a new one is added through
      // AddNewPrice and returned, without calling DataChanged here.
      Int32 idPriceList = (dgPriceLists.Tag as List<Int32>)[gridRowIndex];
      Int32 idCurr = (cbCurrencies.Tag as List<Int32>)[cbCurrencies.SelectedIndex];
      Price result = null;
      for (Int32 il = 0; il < ActualItemObject.Prices.Count; il++)
        if (ActualItemObject.Prices[il].IDPriceList == idPriceList && ActualItemObject.Prices[il].IDCurrency == idCurr)
        {
          result = ActualItemObject.Prices[il];
          break;
        }

      if (result == null)
        result = ActualItemObject.AddNewPrice(infrastructure.BusinessCore.GetCurrency(idCurr), infrastructure.BusinessCore.GetPriceList(idPriceList));

      return result;
    }

    #endregion

    #endregion
  }
}
