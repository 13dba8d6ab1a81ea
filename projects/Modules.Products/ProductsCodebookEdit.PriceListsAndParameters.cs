/*
 * Covers the price-list, image, related-product ordering, measurement-unit and parameter parts of
 * the product editor, all working on ActualItemObject and the shared infrastructure. Price-list
 * handlers read the selected row of dgPriceLists, assign or clear one of three price-list roles on
 * the product, then call ShowPrices and DataChanged so the view and the edited state follow the
 * change. Parameter editing goes through ShowProductParameters, which registers the parameter
 * collection with the business event listener while it builds a sorted list, and then
 * ShowSelectedProductProperty, which shows the settings control matching the selected property's
 * type. Measurement units are kept as one comma-joined string in SQLConfig under "Modules.Global".
 * Most methods wrap their body in try/catch and pass exceptions to
 * ProtocolSender.Instance.LogException rather than rethrowing them.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.Codebooks;
using Quaretix.ValleTra.Designer.GUI.Dialogs;
using Quaretix.ValleTra.Modules.PriceModule;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.Designer.SQLFS;

namespace Quaretix.ValleTra.Designer.Modules
{
    public partial class ProductsCodebookEdit : System.Windows.Forms.UserControl, IMasterEditControl
    {
        /// <summary>
        /// Rebuilds imageListBox with at most one ImageListBoxItem that pairs the thumbnail with
        /// the big picture. A file stored in sqlFileSystem and found by its ID is used when there
        /// is one; otherwise a placeholder SQLFile is built from the plain path string, so a path
        /// can be shown even with no stored file.
        /// </summary>
        private void ShowImagesInListBox()
        {
            // BeginUpdate is paired with EndUpdate in the finally block, so redrawing resumes even
            // when loading a file throws.
            imageListBox.BeginUpdate();
            try
            {
                imageListBox.Items.Clear();

                // This test looks at the path strings, not the IDs: when both paths are empty the
                // box stays empty and no file lookup is made.
                if (ActualItemObject.Thumbnail != string.Empty || ActualItemObject.Picture != string.Empty)
                {
                    SQLFile thumb = null;
                    SQLFile pic = null;

                    if (ActualItemObject.IDThumbnail != string.Empty)
                    {
                        thumb = sqlFileSystem.GetFileByID(ActualItemObject.IDThumbnail);
                    }
                    if (ActualItemObject.IDPicture != string.Empty)
                    {
                        pic = sqlFileSystem.GetFileByID(ActualItemObject.IDPicture);
                    }
                    // These two buttons are set before the fallbacks below replace null, so they
                    // are enabled only for files actually found by ID.
                    btnDeleteThumbnail.Enabled = thumb != null;
                    btnDeleteBigPicture.Enabled = pic != null;

                    // Fallback for a missing stored file: for a Thumbnail of "a.jpg" the
                    // placeholder gets OriginalExtension ".jpg" and the description
                    // GetFileDescription(".jpg"), with DataAssigned true; with no path at all
                    // DataAssigned stays false.
                    if (thumb == null)
                    {
                        thumb = new SQLFile();
                        if (!string.IsNullOrEmpty(ActualItemObject.Thumbnail))
                        {
                            thumb.OriginalFileName = ActualItemObject.Thumbnail;
                            thumb.OriginalExtension = System.IO.Path.GetExtension(ActualItemObject.Thumbnail);
                            thumb.OriginalPath = ActualItemObject.Thumbnail;
                            thumb.FileDescription = SQLFile.GetFileDescription(thumb.OriginalExtension);
                            thumb.DataAssigned = true;
                        }
                        else thumb.DataAssigned = false;
                    }
                    // Same fallback for the big picture, driven by the Picture path.
                    if (pic == null)
                    {
                        pic = new SQLFile();
                        if (!string.IsNullOrEmpty(ActualItemObject.Picture))
                        {
                            pic.OriginalFileName = ActualItemObject.Picture;
                            pic.OriginalExtension = System.IO.Path.GetExtension(ActualItemObject.Picture);
                            pic.FileDescription = SQLFile.GetFileDescription(pic.OriginalExtension);
                            pic.OriginalPath = ActualItemObject.Picture;
                            pic.DataAssigned = true;
                        }
                        else pic.DataAssigned = false;

                    }
                    ImageListBoxItem item = new ImageListBoxItem(thumb, pic);
                    imageListBox.Items.Add(item);
                }
                // Unlike the two buttons above, btnDeletePicture depends only on the path strings,
                // so it is enabled even when neither ID resolves to a stored file.
                btnDeletePicture.Enabled = (ActualItemObject.Thumbnail != string.Empty || ActualItemObject.Picture != string.Empty);
            }
            catch (Exception exc)
            {
                ProtocolSender.Instance.LogException(exc, infrastructure);
            }
            finally { imageListBox.EndUpdate(); }
        }


        /// <summary>
        /// The timer is switched off first so that each Enabled = true elsewhere leads to exactly
        /// one ShowPrices call.
        /// </summary>
        private void timeFocusSender_Tick(object sender, EventArgs e)
        {
            try
            {
                timeFocusSender.Enabled = false;

                ShowPrices();
            }
            catch (Exception exc)
            {
                ProtocolSender.Instance.LogException(exc,infrastructure);
            }
        }

        /// <summary>
        /// Keeps the three price-list role buttons in step with the selected grid row. Their
        /// Checked state is what the click handlers below read to decide between assigning and
        /// removing a role, so it must be refreshed on every selection change.
        /// </summary>
        private void dgPriceLists_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                // With no selected cell the buttons are disabled and the method returns before
                // touching lPrice.
                if (dgPriceLists.SelectedCells.Count == 0)
                {
                    btnNakupniCenik.Enabled = false;
                    btnKoncovyCenik.Enabled = false;
                    btnDoporucenyKoncovyCenik.Enabled = false;
                    return;
                }

                btnNakupniCenik.Enabled = true;
                btnKoncovyCenik.Enabled = true;
                btnDoporucenyKoncovyCenik.Enabled = true;

                // When the row maps to no price list, pl is null and all three buttons end up
                // unchecked.
                PriceList pl = GetPriceListFromGridIndex(dgPriceLists.SelectedCells[0].RowIndex);

                // A role counts as checked when the product's assigned list has the same
                // IDPriceList as the row's list; the objects themselves are not compared.
                btnNakupniCenik.Checked = (pl != null && ActualItemObject.BuyingPriceList != null &&
                    ActualItemObject.BuyingPriceList.IDPriceList == pl.IDPriceList);

                btnKoncovyCenik.Checked = (pl != null && ActualItemObject.EndPriceList != null &&
                    ActualItemObject.EndPriceList.IDPriceList == pl.IDPriceList);

                btnDoporucenyKoncovyCenik.Checked = (pl != null && ActualItemObject.RecommendedPriceList != null &&
                    ActualItemObject.RecommendedPriceList.IDPriceList == pl.IDPriceList);

                UpdateRecalcPrices();
            }
            catch (Exception exc)
            {
                ProtocolSender.Instance.LogException(exc,infrastructure);
            }
        }

        /// <summary>
        /// Shows in lPrice the net and gross price recalculated for the current grid cell. Nothing
        /// happens while disableEvents is set. The guard requires a current cell whose row index
        /// lies within Rows.Count and a non-null dgPriceLists.Tag.
        /// </summary>
        private void UpdateRecalcPrices()
        {
            try
            {
                if (!disableEvents)
                {
                    if (dgPriceLists.CurrentCell != null && dgPriceLists.CurrentCell.RowIndex > -1 && dgPriceLists.Tag != null &&
                        dgPriceLists.CurrentCell.RowIndex < dgPriceLists.Rows.Count)
                    {
                        // ziska cenu pro kurzor v tabulce
                        Price currPrice = GetPrice(dgPriceLists.CurrentCell.RowIndex);

                        // A Value or ValueWithVat equal to int.MinValue is treated as unset; the
                        // label is shown when at least one of the two is set and hidden otherwise.
                        if (currPrice != null && (currPrice.Value != int.MinValue || currPrice.ValueWithVat != int.MinValue))
                        {
                            lPrice.Visible = true;

                            // The VAT rate comes from the active VAT country, matched on the
                            // product's IDVATRate; actualItem is cast to Product for this.
                            CountryVATRate cvr = InstanceInfo.Infrastructure.BusinessCore.PriceModule.ActiveVatCountry.CountryVATRates.FindValueByVATRate((actualItem as Product).IDVATRate);

                            // Both raw values are copied into CalcPrice, CalculatePricesForVat
                            // runs with the same rate, and the two resulting values are formatted
                            // in the price's own currency into the two placeholders of the
                            // PrepoctenaCena text.
                            CalcPrice calcPrice = new CalcPrice(InstanceInfo.Infrastructure.BusinessCore, currPrice.Currency, cvr);
                            calcPrice.Value = currPrice.Value;
                            calcPrice.ValueWithVat = currPrice.ValueWithVat;

                            calcPrice.CalculatePricesForVat(cvr);

                            lPrice.Text = String.Format(InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.PrepoctenaCena),
                                currPrice.Currency.FormatPrice(calcPrice.Value), currPrice.Currency.FormatPrice(calcPrice.ValueWithVat));
                        }
                        else
                        {
                            lPrice.Visible = false;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                ProtocolSender.Instance.LogException(exc,infrastructure);
            }
        }

        /// <summary>
        /// Toggles the buying price-list role for the selected row. The price is looked up in the
        /// default currency, and assigning is refused with a dialog when that price is missing or
        /// has neither value set. A successful assignment also clears the end and recommended
        /// roles, so right after it only this role is set; removal clears only this role.
        /// </summary>
        private void btnNakupniCenik_Click(object sender, EventArgs e)
        {
            try
            {
                if (dgPriceLists.SelectedCells.Count == 0) return;

                // ziska cenu pro zjistenou bunku v tabulce cen
                Price currPrice = GetPrice(dgPriceLists.SelectedCells[0].RowIndex, infrastructure.DefaultCurrency.IDCurrency);

                // btnNakupniCenik.Checked tells whether the selected row is the buying price list:
                // unchecked means the user is assigning it, checked that the assignment is removed.
                if (!btnNakupniCenik.Checked)
                {
                    // The refusal dialog names the row's price list from column 1 and the default
                    // currency by its localized name, or by its TextID when no language attributes
                    // are selected.
                    if (currPrice == null || (currPrice.Value == int.MinValue && currPrice.ValueWithVat == int.MinValue))
                    {
                        StandardHTMLDialog.Show(infrastructure.LanguageManager.GetString(StringId.PrazdnaHTML),
                          String.Format(infrastructure.LanguageManager.GetString(StringId.NakupniCenik_CenikIMena),
                           dgPriceLists.Rows[dgPriceLists.SelectedCells[0].RowIndex].Cells[1].Value, infrastructure.DefaultCurrency.SelectedLangAttrs == null ?
                          infrastructure.DefaultCurrency.ISObject.TextID : infrastructure.DefaultCurrency.SelectedLangAttrs.Name),
                          MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    else
                    {
                        ActualItemObject.BuyingPriceList = GetPriceListFromGridIndex(dgPriceLists.SelectedCells[0].RowIndex);
                        ActualItemObject.RecommendedPriceList = null;
                        ActualItemObject.EndPriceList = null;
                        ShowPrices();
                    }
                }
                else
                {
                    ActualItemObject.BuyingPriceList = null;
                    ShowPrices();
                }

                // DataChanged runs in every path past the early return, including the one where
                // the dialog was shown and nothing changed.
                DataChanged();
            }
            catch (Exception exc)
            {
                ProtocolSender.Instance.LogException(exc,infrastructure);
            }
        }

        /// <summary>
        /// Toggles the end price-list role with the same rules as the buying role: a price in the
        /// default currency is required to assign it, and assigning clears the recommended and
        /// buying roles.
        /// </summary>
        private void btnKoncovyCenik_Click(object sender, EventArgs e)
        {
            try
            {
                if (dgPriceLists.SelectedCells.Count == 0) return;

                // ziska cenu pro zjistenou bunku v tabulce cen
                Price currPrice = GetPrice(dgPriceLists.SelectedCells[0].RowIndex, infrastructure.DefaultCurrency.IDCurrency);

                if (!btnKoncovyCenik.Checked)
                {
                    if (currPrice == null || (currPrice.Value == int.MinValue && currPrice.ValueWithVat == int.MinValue))
                    {
                        StandardHTMLDialog.Show(infrastructure.LanguageManager.GetString(StringId.PrazdnaHTML),
                          String.Format(infrastructure.LanguageManager.GetString(StringId.KoncovyCenik_CenikIMena),
                           dgPriceLists.Rows[dgPriceLists.SelectedCells[0].RowIndex].Cells[1].Value, infrastructure.DefaultCurrency.SelectedLangAttrs == null ?
                           infrastructure.DefaultCurrency.ISObject.TextID : infrastructure.DefaultCurrency.SelectedLangAttrs.Name),
                          MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    else
                    {
                        // The other two roles are cleared so the product does not keep an end list
                        // together with a buying or recommended list assigned earlier.
                        ActualItemObject.EndPriceList = GetPriceListFromGridIndex(dgPriceLists.SelectedCells[0].RowIndex);
                        ActualItemObject.RecommendedPriceList = null;
                        ActualItemObject.BuyingPriceList = null;
                        ShowPrices();
                    }
                }
                else
                {
                    ActualItemObject.EndPriceList = null;
                    ShowPrices();
                }

                DataChanged();
            }
            catch (Exception exc)
            {
                ProtocolSender.Instance.LogException(exc,infrastructure);
            }
        }

        /// <summary>
        /// Toggles the recommended end price-list role with the same pattern; assigning clears the
        /// end and buying roles, and removing clears only this one.
        /// </summary>
        private void btnDoporucenyKoncovyCenik_Click(object sender, EventArgs e)
        {
            try
            {
                if (dgPriceLists.SelectedCells.Count == 0) return;

                // ziska cenu pro zjistenou bunku v tabulce cen
                Price currPrice = GetPrice(dgPriceLists.SelectedCells[0].RowIndex, infrastructure.DefaultCurrency.IDCurrency);

                // Unchecked means the selected row is not yet the recommended list, so the click
                // assigns it.
                if (!btnDoporucenyKoncovyCenik.Checked)
                {
                    if (currPrice == null || (currPrice.Value == int.MinValue && currPrice.ValueWithVat == int.MinValue))
                    {
                        StandardHTMLDialog.Show(infrastructure.LanguageManager.GetString(StringId.PrazdnaHTML),
                          String.Format(infrastructure.LanguageManager.GetString(StringId.DoporucenyKoncovyCenik_CenikIMena),
                           dgPriceLists.Rows[dgPriceLists.SelectedCells[0].RowIndex].Cells[1].Value, infrastructure.DefaultCurrency.SelectedLangAttrs == null ?
                           infrastructure.DefaultCurrency.ISObject.TextID : infrastructure.DefaultCurrency.SelectedLangAttrs.Name),
                          MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    else
                    {
                        ActualItemObject.RecommendedPriceList = GetPriceListFromGridIndex(dgPriceLists.SelectedCells[0].RowIndex);
                        ActualItemObject.EndPriceList = null;
                        ActualItemObject.BuyingPriceList = null;
                        ShowPrices();
                    }
                }
                else
                {
                    ActualItemObject.RecommendedPriceList = null;
                    ShowPrices();
                }

                DataChanged();
            }
            catch (Exception exc)
            {
                ProtocolSender.Instance.LogException(exc,infrastructure);
            }
        }

        #region Metody tlačítek, které vám umožňují měnit pořadí souvisejícíh produktů
        /// <summary>
        /// Moves the selected related product one row down by swapping its Ordering with the next
        /// row's item. dgRelations.Tag holds the BasicCollection, and its Tag is a List&lt;int&gt;
        /// that maps a grid row index to the index in the collection. Example: rows 2 and 3 with
        /// Ordering 5 and 7 end up with 7 and 5.
        /// </summary>
        private void Relations_MoveSelectedItemDown()
        {
            try
            {
                int itemIndex = dgRelations.SelectedRows[0].Index;

                BasicCollection relations = (BasicCollection)dgRelations.Tag;

                // PrepareForUpdate is called on both items before their Ordering is changed.
                CoupledProduct current = (CoupledProduct)relations[(relations.Tag as List<int>)[itemIndex]];
                current.PrepareForUpdate();

                CoupledProduct actualNext = (CoupledProduct)relations[(relations.Tag as List<int>)[itemIndex + 1]];
                actualNext.PrepareForUpdate();

                short swap = current.Ordering;
                current.Ordering = actualNext.Ordering;
                actualNext.Ordering = swap;

                DataChanged();

                // The grid is rebuilt from the changed orderings, and only then is the current
                // cell set, so the cursor follows the moved item to its new row.
                ShowProductRelations();

                dgRelations.CurrentCell = dgRelations.Rows[itemIndex + 1].Cells[0];
            }
            catch (Exception exc)
            {
                ProtocolSender.Instance.LogException(exc,infrastructure);
            }
        }

        /// <summary>
        /// Mirror of the move down: swaps the selected item's Ordering with the previous row's item
        /// and puts the cursor on row itemIndex - 1.
        /// </summary>
        private void Relations_MoveSelectedItemUp()
        {
            try
            {
                int itemIndex = dgRelations.SelectedRows[0].Index;

                BasicCollection relations = (BasicCollection)dgRelations.Tag;

                CoupledProduct current = (CoupledProduct)relations[(relations.Tag as List<int>)[itemIndex]];
                current.PrepareForUpdate();

                CoupledProduct actualPrevious = (CoupledProduct)relations[(relations.Tag as List<int>)[itemIndex - 1]];
                actualPrevious.PrepareForUpdate();

                short swap = current.Ordering;
                current.Ordering = actualPrevious.Ordering;
                actualPrevious.Ordering = swap;

                DataChanged();

                ShowProductRelations();

                dgRelations.CurrentCell = dgRelations.Rows[itemIndex - 1].Cells[0];
            }
            catch (Exception exc)
            {
                ProtocolSender.Instance.LogException(exc,infrastructure);
            }
        }
        #endregion

        /// <summary>
        /// Shows the wait cursor while the row moves up; the finally block always restores the
        /// default cursor.
        /// </summary>
        private void btnUp_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                Relations_MoveSelectedItemUp();
            }
            catch (Exception exc)
            {
                ProtocolSender.Instance.LogException(exc,infrastructure);
            }
            finally { Cursor.Current = Cursors.Default; }
        }

        /// <summary>
        /// Same as btnUp_Click for moving the row down.
        /// </summary>
        private void btnDown_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                Relations_MoveSelectedItemDown();
            }
            catch (Exception exc)
            {
                ProtocolSender.Instance.LogException(exc,infrastructure);
            }
            finally { Cursor.Current = Cursors.Default; }
        }

        /// <summary>
        /// Joins all measurement units into one comma-separated string with no trailing comma and
        /// writes it to SQLConfig. Example: items "kg" and "m " give "kg,m". An empty list writes
        /// an empty string.
        /// </summary>
        private void SaveMeasurementUnits()
        {
            try
            {
                System.Text.StringBuilder regStringBuilder = new System.Text.StringBuilder();
                for (int i = 0; i < leMernaJednotka.Items.Count; i++)
                {
                    // z textu se odstrani konecne bile znaky, aby nevznikaly 2x stejne jednotky lisici se jen bilym znakem na konci
                    regStringBuilder.Append(leMernaJednotka.Items[i].ToString().Trim());
                    if (i != leMernaJednotka.Items.Count - 1) regStringBuilder.Append(",");
                }

                infrastructure.SQLConfig.WriteValue("Modules.Global", MEASUREMENT_UNIT_KEYNAME, regStringBuilder.ToString());
            }
            catch (Exception exc)
            {
                ProtocolSender.Instance.LogException(exc,infrastructure);
            }
        }

        /// <summary>
        /// Refills leMernaJednotka from the saved string when the key exists, otherwise from the
        /// DefaultniJednotky language string. RemoveEmptyEntries drops empty parts, so "kg,,m"
        /// loads as two units and an empty saved string loads as no units.
        /// </summary>
        private void LoadMeasurementUnits()
        {
            leMernaJednotka.BeginUpdate();
            try
            {
                leMernaJednotka.Items.Clear();
                if (infrastructure.SQLConfig.ValueExists("Modules.Global", MEASUREMENT_UNIT_KEYNAME))
                    leMernaJednotka.Items.AddRange(infrastructure.SQLConfig.ReadString("Modules.Global", MEASUREMENT_UNIT_KEYNAME).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                else leMernaJednotka.Items.AddRange(infrastructure.LanguageManager.GetString(StringId.DefaultniJednotky).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception exc)
            {
                ProtocolSender.Instance.LogException(exc,infrastructure);
            }
            finally { leMernaJednotka.EndUpdate(); }
        }

        /// <summary>
        /// Passes the selection to leMernaJednotka_Leave, so choosing an item takes the same path
        /// as leaving the field.
        /// </summary>
        private void leMernaJednotka_SelectedIndexChanged(object sender, EventArgs e)
        {
            try {
                leMernaJednotka_Leave(sender, e);
            }
            catch (Exception exc)
            {
                ProtocolSender.Instance.LogException(exc,infrastructure);
            }
        }

        private void leMernaJednotka_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // The Return key is also passed to leMernaJednotka_Leave, with a fresh EventArgs
                // in place of the KeyEventArgs.
                if (e.KeyCode == Keys.Return) leMernaJednotka_Leave(sender, new EventArgs());
            }
            catch (Exception exc)
            {
                ProtocolSender.Instance.LogException(exc,infrastructure);
            }
        }

        /// <summary>
        /// Reset clears the list and saves it at once, which stores an empty string in place of the
        /// previous units.
        /// </summary>
        private void btnResetMeasureUnits_Click(object sender, EventArgs e)
        {
            try
            {
                leMernaJednotka.Items.Clear();
                SaveMeasurementUnits();
            }
            catch (Exception exc)
            {
                ProtocolSender.Instance.LogException(exc,infrastructure);
            }
        }

        /// <summary>
        /// Lets the user choose properties from a PropertiesCodebook and adds each one as a product
        /// parameter. EPropertyRefinementExists is caught per item, so a property that is already
        /// there only triggers a dialog naming it by TextID, and the remaining items are still
        /// added. DataChanged runs only when something was chosen, but the parameter list is always
        /// redrawn.
        /// </summary>
        private void btnAddParameter_Click(object sender, EventArgs e)
        {
            try
			{
                List<BaseBusinessObject> codebooks = CodebookHelper.ShowCodebookForSelection(true, new PropertiesCodebook(), infrastructure);
                if (codebooks.Count > 0)
                {
                    // The wait cursor is set only after the selection dialog closes; the finally
                    // block restores the default cursor on every path.
                    Cursor.Current = Cursors.WaitCursor;

                    for (int i = 0; i < codebooks.Count; i++)
                    {
                        try { ActualItemObject.AddNewProductParameter((Property)codebooks[i]); }
                        catch (Quaretix.ValleTra.Misc.Exceptions.EPropertyRefinementExists)
                        {
                            BusinessLayer.Property prop = (BusinessLayer.Property)codebooks[i];

                            StandardHTMLDialog.Show(string.Format(infrastructure.LanguageManager.GetString(StringId.ParametrJizExistuje_Nadpis),
                                prop.ISObject.TextID),
                                string.Format(infrastructure.LanguageManager.GetString(StringId.ParametrJizExistuje_Text),
                                prop.ISObject.TextID), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                    }

                    DataChanged();
                }
                ShowProductParameters();

			}
			catch(Exception ex)
			{
				ProtocolSender.Instance.LogException(ex,infrastructure);
			}
            finally { Cursor.Current = Cursors.Default; }
        }

        /// <summary>
        /// Redraws lbParameters in sorted order without reordering the collection itself.
        /// ParameterIndexes is filled with 0..n-1 and sorted by a ProductParameterComparer that
        /// holds the product, then items are added through it. Example: three parameters sorted to
        /// [2,0,1] appear as parameters[2], [0], [1].
        /// </summary>
        private void ShowProductParameters()
        {
            lbParameters.BeginUpdate();
            try
            {
                // The collection stays registered with the event listener only while it is read
                // here; UnRegisterCollection in finally undoes this even if an exception was
                // thrown.
                RegisterCollection(ActualItemObject.ProductParameters);

                lbParameters.Items.Clear();

                ParameterIndexes.Clear();
                for (int i = 0; i < ActualItemObject.ProductParameters.Count; i++)
                {
                    ParameterIndexes.Add(i);
                }
                ProductParameterComparer comparer = new ProductParameterComparer();
                comparer.ActualProduct = ActualItemObject;
                ParameterIndexes.Sort(comparer);

                for (int i = 0; i < ActualItemObject.ProductParameters.Count; i++)
                {
                    lbParameters.Items.Add(ActualItemObject.ProductParameters[ParameterIndexes[i]]);
                }

                // Selecting the first item keeps the detail panel filled; with an empty list no
                // item is selected and the call after finally hides the panel.
                if (lbParameters.Items.Count > 0) lbParameters.SelectedIndex = 0;
            }
            catch (Exception exc)
            {
                ProtocolSender.Instance.LogException(exc,infrastructure);
            }
            finally
            {
                UnRegisterCollection(ActualItemObject.ProductParameters);

                lbParameters.EndUpdate();
            }

            // This runs outside the try block, so the detail panel is refreshed even when filling
            // the list failed.
            ShowSelectedProductProperty();
        }

        /// <summary>
        /// Turns on the business event listener, registers the collection with it and records the
        /// collection in masterEditForm. When masterEditForm is null, only an event is logged and
        /// registration with the listener still stands.
        /// </summary>
        private void RegisterCollection(BasicCollection basicCollection)
        {
            try
            {
                infrastructure.BusinessCore.EventListenerEnabled = true;
                infrastructure.BusinessCore.EventListener.RegisterObject(basicCollection);
                if (masterEditForm != null) masterEditForm.AddRegisteredCollection(basicCollection);
                else ProtocolSender.Instance.LogEvent("masterEditForm byl null v 'private void RegisterCollection(BasicCollection basicCollection)' v ProductsCodebookEdit");

            }
            catch (Exception exc)
            {
                ProtocolSender.Instance.LogException(exc,infrastructure);
            }
        }

        /// <summary>
        /// Counterpart of RegisterCollection: sets EventListenerEnabled to true, unregisters the
        /// collection from the listener and removes it from masterEditForm, or logs an event when
        /// that form is null.
        /// </summary>
        private void UnRegisterCollection(BasicCollection basicCollection)
        {
            try
            {
                infrastructure.BusinessCore.EventListenerEnabled = true;
                infrastructure.BusinessCore.EventListener.UnRegisterObject(basicCollection);
                if (masterEditForm != null) masterEditForm.RemoveRegisteredCollection(basicCollection);
                else ProtocolSender.Instance.LogEvent("masterEditForm byl null v 'private void UnRegisterObject(BasicCollection basicCollection)' v ProductsCodebookEdit");

            }
            catch (Exception exc)
            {
                ProtocolSender.Instance.LogException(exc,infrastructure);
            }
        }

        /// <summary>
        /// Fills the parameter detail area for the selected item. With nothing selected, every
        /// settings control is hidden, the name is cleared, the info panel is hidden and delete is
        /// disabled. Otherwise it shows the name, unit and description, then displays only the
        /// settings control whose PropertyType matches the property's Type.
        /// </summary>
        private void ShowSelectedProductProperty()
        {
            try
            {
                if (lbParameters.SelectedItem == null)
                {
                    btnDeleteParameter.Enabled = false;

                    for (int i = 0; i < propertySettings.Count; i++)
                    {
                        propertySettings[i].Visible = false;
                    }

                    lblParameterName.Text = string.Empty;
                    pnlParamInfo.Visible = false;
                    lblParameterInfo.Visible = false;
                    return;
                }
                else { lblParameterInfo.Visible = true; }
                ProductPropertyRefinement ppp = (ProductPropertyRefinement)lbParameters.SelectedItem;

                // Any exception from the language lookup, including a null attribute for the
                // selected language, falls back to the property's TextID.
                try { lblParameterName.Text = ppp.Property.LanguageDependant.GetLangAttr(tbLangAttrs.GetSelectedLanguage()).Name; }
                catch { lblParameterName.Text = ppp.Property.ISObject.TextID; }

                // An empty Unit shows the NotUse text in gray so it does not look like a real
                // unit.
                if (ppp.Property.Unit == string.Empty)
                {
                    leMeasurementUnit.Text = infrastructure.LanguageManager.GetString(StringId.NotUse);
                    leMeasurementUnit.ForeColor = SystemColors.GrayText;
                }
                else { leMeasurementUnit.Text = ppp.Property.Unit; leMeasurementUnit.ForeColor = SystemColors.ControlText; }

                // The description needs both an attribute for the selected language and non-empty
                // text; a vertical scroll bar is shown only for real text.
                if (ppp.Property.LanguageDependant.GetLangAttr(tbLangAttrs.GetSelectedLanguage()) != null &&
                    !string.IsNullOrEmpty(ppp.Property.LanguageDependant.GetLangAttr(tbLangAttrs.GetSelectedLanguage()).Description))
                {
                    leDesc.Text = ppp.Property.LanguageDependant.GetLangAttr(tbLangAttrs.GetSelectedLanguage()).Description;
                    leDesc.ForeColor = SystemColors.ControlText;
                    leDesc.ScrollBars = ScrollBars.Vertical;
                }
                else
                {
                    leDesc.Text = infrastructure.LanguageManager.GetString(StringId.NotUse);
                    leDesc.ForeColor = SystemColors.GrayText;
                    leDesc.ScrollBars = ScrollBars.None;
                }

                pnlParamInfo.Visible = true;
                btnDeleteParameter.Enabled = true;

                for (int i = 0; i < propertySettings.Count; i++)
                {
                    // The matching control gets this editor as CodebookEdit before ShowData runs,
                    // so it can load its values through the editor; all other controls are hidden.
                    if ((int)(propertySettings[i] as IProductPropertyInterface).PropertyType == ActualObjectProperty.Property.Type)
                    {
                        (propertySettings[i] as IProductPropertyInterface).CodebookEdit = this;
                        (propertySettings[i] as IProductPropertyInterface).ShowData();
                        propertySettings[i].BackColor = Color.Transparent;
                        propertySettings[i].Visible = true;
                    }
                    else propertySettings[i].Visible = false;
                }
            }
            catch (Exception exc)
            {
                ProtocolSender.Instance.LogException(exc,infrastructure);
            }
        }

        /// <summary>
        /// Owner-draws a parameter row: the background, a 16×16 icon at the left edge, then the
        /// name in a rectangle offset 20 pixels to the right, drawn on one line with an ellipsis
        /// and centred vertically. Selected rows use the highlight text color. The brush and
        /// StringFormat are disposed in finally, which also runs on the early return, when both are
        /// still null.
        /// </summary>
        private void lbParameters_DrawItem(object sender, DrawItemEventArgs e)
        {
            SolidBrush brush = null;
            StringFormat _stringFormat = null;
            try
            {
                e.DrawBackground();

                // Index -1 occurs when the list has no item to draw, so only the background is
                // painted.
                if (e.Index == -1) return;

                e.Graphics.DrawImage(Properties.Resources.kostka, e.Bounds.X, e.Bounds.Y, 16, 16);

                string s = string.Empty;
                // Same name fallback as in ShowSelectedProductProperty: the localized name, or the
                // TextID if the lookup throws.
                try { s = ((ProductPropertyRefinement)((ListBox)sender).Items[e.Index]).Property.LanguageDependant.GetLangAttr(tbLangAttrs.GetSelectedLanguage()).Name; }
                catch { s = ((ProductPropertyRefinement)((ListBox)sender).Items[e.Index]).Property.ISObject.TextID; }

                _stringFormat = new StringFormat();
                _stringFormat.Trimming = StringTrimming.EllipsisCharacter;
                _stringFormat.LineAlignment = StringAlignment.Center;
                _stringFormat.Alignment = StringAlignment.Near;
                _stringFormat.FormatFlags = StringFormatFlags.NoWrap;

                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                    brush = new SolidBrush(SystemColors.HighlightText);
                else
                    brush = new SolidBrush(SystemColors.ControlText);

                e.Graphics.DrawString(s, ((ListBox)sender).Font,
                                      brush, new RectangleF(e.Bounds.X + 20, e.Bounds.Y, e.Bounds.Width - 20, e.Bounds.Height), _stringFormat);
            }
            catch (Exception exc)
            {
                ProtocolSender.Instance.LogException(exc,infrastructure);
            }
            finally
            {
                if (brush != null) brush.Dispose();
                if (_stringFormat != null) _stringFormat.Dispose();
            }
        }

        private void lbParameters_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowSelectedProductProperty();
        }

        /// <summary>
        /// Removes the selected parameter by its Property, marks the data changed and rebuilds the
        /// list, which also refreshes the detail panel.
        /// </summary>
        private void btnDeleteParameter_Click(object sender, EventArgs e)
        {
            try
            {
                if (lbParameters.SelectedItem == null) return;
                ActualItemObject.RemoveParameter(((ProductPropertyRefinement)(Object)lbParameters.SelectedItem).Property);
                DataChanged();
                ShowProductParameters();
			}
			catch(Exception exc)
			{
				ProtocolSender.Instance.LogException(exc,infrastructure);
			}
        }

        /// <summary>
        /// Returns the selected parameter of lbParameters, or null when nothing is selected;
        /// ShowSelectedProductProperty matches the settings control against its Property.Type.
        /// </summary>
        public ProductPropertyRefinement ActualObjectProperty
        {
            get
            {
                return ((ProductPropertyRefinement)(Object)lbParameters.SelectedItem);
            }
        }

        /// <summary>
        /// Same as ActualObjectProperty, but for the selection in lbSelectableParameters.
        /// </summary>
        public ProductPropertyRefinement ActualObjectSelectableProperty
        {
            get
            {
                return ((ProductPropertyRefinement)(Object)lbSelectableParameters.SelectedItem);
            }
        }

        /// <summary>
        /// Returns the language ID selected in tbLangAttrs, the same tab control that picks the
        /// language for parameter names and descriptions.
        /// </summary>
        public int GetSelectedLanguageID()
        {
            return tbLangAttrs.GetSelectedLanguageID();
        }
    }
}
