/*
 * Event handlers and helpers for the product edit control. They filter the price-list grid, edit
 * assembly, keyword, refinement, manufacturer and supplier data, build product thumbnails, copy
 * language texts, link the product into coupled-product relations and keep three discount editors
 * in step. Most handlers write the change straight into ActualItemObject and then call
 * DataChanged. The shared disableEvents flag guards against re-entry: the discount handlers set it
 * while they write to sibling editors, so those editors' change events do no further work.
 * Relation binding needs a saved product and writes its links inside one database transaction.
 * Most exceptions are passed to ProtocolSender for logging rather than shown.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Codebooks;

using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Modules;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.Designer.GUI.Dialogs;
using Quaretix.ValleTra.Designer.WaitForm;
using Quaretix.ValleTra.Designer.ImageSelector;
using Quaretix.ValleTra.Designer.SQLFS;
using Quaretix.ValleTra.Misc.Exceptions;
using EnumSaveState = Quaretix.ValleTra.BusinessLayer.EnumBaseBusinessObject.EnumSaveState;

namespace Quaretix.ValleTra.Designer.Modules
{
    /// <summary>
    /// Codebook Product edit.
    /// </summary>
    public partial class ProductsCodebookEdit : UserControl, IMasterEditControl
    {
		/// <summary>
		/// Shows or hides the rows of the price-list grid according to the two radio buttons, then
		/// enables the currency combo and the price-list selector strip to match.
		/// </summary>
		private void SetPriceListView()
		{
			// Declared outside the try so the catch can log which row index was being processed
			// when the exception occurred.
			int i = 0;

			try
			{
				// The grid's Tag holds a list of price-list ids, one for each row and in row
				// order. Nothing is done until that list exists and the grid has rows.
				if (dgPriceLists.Tag != null && dgPriceLists.Rows.Count > 0)
				{
					if (rbAllPrice.Checked)
					{
						int index = (actualItem as Product).GetPriceListWithEndPrices();
						// In the all-prices view, every row covered by the Tag list is made
						// visible.
						for (i = 0; i < (dgPriceLists.Tag as List<int>).Count; i++)
							dgPriceLists.Rows[i].Visible= true;
					}
					else
					{
						int index = (actualItem as Product).GetPriceListWithEndPrices();
						// Otherwise, only the row whose id equals the product's end-price list
						// stays visible. For example, with Tag ids [3, 5, 7] and an end-price list
						// of 5, only the second row is shown.
						for (i = 0; i < (dgPriceLists.Tag as List<int>).Count; i++)
							dgPriceLists.Rows[i].Visible = (dgPriceLists.Tag as List<int>)[i] == index;
					}
					cbCurrencies.Enabled = rbAllPrice.Checked;
					// The price-list selector is offered only in the all-prices view, and only
					// when the price module uses buying or recommended prices.
					stripSelectPriceList.Visible = rbAllPrice.Checked && (infrastructure.BusinessCore.PriceModule.UsingBuyingPrice || infrastructure.BusinessCore.PriceModule.UsingRecommendedPrice);
				}
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex,infrastructure,"i = " + i.ToString());
			}
		}

        #region ASSEMBLIES

        /// <summary>
        /// Updates the Required flag of the component group behind the selected assembly. The list
        /// index is mapped through assemblyIndexes to the index in ComponentGroupForProducts.
        /// </summary>
        private void chbRequired_CheckedChanged(object sender, EventArgs e)
		{
			ComponentGroupForProduct cgfp = ActualItemObject.ComponentGroupForProducts[this.assemblyIndexes[lbAssemblies.SelectedIndex]];
			// The stored flag is the negation of the box state, so checking the box clears
			// Required and unchecking it sets Required.
			cgfp.Required = !chbRequired.Checked;
            if (!disableEvents)
                DataChanged();
		}
		#endregion
		#region EVENT TOOLS
        private void leManufacturer_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete clears the manufacturer reference and the shown text together, then marks the
            // product as changed.
            if (e.KeyCode == Keys.Delete)
            {
                ActualItemObject.Manufacturer = null;
                leManufacturer.Text= string.Empty;
                DataChanged();
            }
        }

        private void leSupplier_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete clears the supplier reference and the shown text together, then marks the
            // product as changed.
            if (e.KeyCode == Keys.Delete)
            {
                ActualItemObject.Supplier = null;
                leSupplier.Text = string.Empty;
                DataChanged();
            }
        }

		private void leVATRate_KeyDown(object sender, KeyEventArgs e)
		{

		}

		private void checkBox1_CheckedChanged(object sender, EventArgs e)
		{

		}

		private void chbMustChoose_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				// The check box state is written to the selected refinement only when events are
				// enabled and a refinement is selected. A missing selection leaves all data
				// unchanged.
				if (!disableEvents && lbSelectableParameters.SelectedItem != null)
				{
					(lbSelectableParameters.SelectedItem as ProductPropertyRefinement).DB_MustChoose = chbMustChoose.Checked;
					DataChanged();
				}
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
		}
        #endregion

        /// <summary>
        /// Updatuje item o vlastních polích.
        /// </summary>
        private void tbOwnFields_Leave(object sender, EventArgs e)
        {
            // Pushes the own-fields editor's values into the current item when the editor loses
            // focus.
            ownfields.UpdateObject(actualItem as ISObjectBase);
        }

        /// <summary>
        /// Potvrdí akci generování thumbnailu z obrázku, doplní data do daných textových polí
        /// </summary>
        private void btnGenerateImage_Click(object sender, EventArgs e)
        {
            // Chooses a source image for the thumbnail dialog. The first choice is the image list:
            // its only item, or the selected item when there are several. The fallback is the
            // product's stored picture, first from the SQL file system and then from its http URL.
            try
            {
                Image img = null;
                ImageListBoxItem item = null;
                if (imageListBox.Items.Count == 1)
                {
                    item = imageListBox.Items[0] as ImageListBoxItem;
                }
                else
                {
                    if (imageListBox.Items.Count > 1 && imageListBox.SelectedIndex > -1)
                    {
                        item = imageListBox.SelectedItem as ImageListBoxItem;
                    }
                }
                // A list item is used only when it has a picture file with an original image and a
                // size above zero. Otherwise, the product picture fallback is used.
                if ((item != null) && (item.PictureFile != null) && (item.PictureFile.OriginalImage != null) && (item.PictureFile.Size > 0))
                {
                    using (MemoryStream sr = new MemoryStream(item.PictureFile.Data))
                    {
                        // The decoded image is copied into a new Bitmap. GDI+ images read with
                        // FromStream need their stream kept open, so the copy stays usable once
                        // the stream is closed and disposed.
                        using (Image src = Image.FromStream(sr)) img = new Bitmap(src);
                        sr.Close();
                    }
                }
                else
                {
                    // The fallback needs a picture id; with an empty IDPicture no image is found
                    // and no dialog is shown.
                    if ((ActualItemObject.IDPicture != string.Empty) && (img == null))
                    {
                        SQLFile sFile = sqlFileSystem.GetFileByID(ActualItemObject.IDPicture);

                        if (sFile.Data != null)
                        {
                            using (MemoryStream sr = new MemoryStream(sFile.Data))
                            {
                                using (Image src = Image.FromStream(sr)) img = new Bitmap(src);
                                sr.Close();
                            }
                        }   // potrebuje stahnout
                        else if (ActualItemObject.Picture.StartsWith("http://"))
                        {
                            if (!ImageProcessor.GetImageFromUrl(ActualItemObject.Picture, InstanceInfo.Infrastructure, out img))
                            {
                                if (img == null)
                                {
                                    MessageBox.Show(Infrastructure.LanguageManager.GetString(1169));
                                    return;
                                }
                            }
                        }
                    }
                }
                // When no image source is found, the handler ends silently.
                if (img != null)
                {
                    ShowThumbnailDialog(img);
                }
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
        }

        /// <summary>
        /// Ukáže thumbnail dialog, rovnou připraví data pro uložení obrázku.
        /// </summary>
        private void ShowThumbnailDialog(Image img)
        {
            try
            {
                // The thumbnail tool needs the infrastructure before UpdateGuiData receives the
                // image.
                ThumbForm f = new ThumbForm();
                f.Tool.Infrastructure = infrastructure;

                f.Tool.UpdateGuiData(img);

                // All storage work happens only when the user confirms with OK; a cancelled dialog
                // leaves the product's thumbnail untouched.
                if (f.ShowDialog() == DialogResult.OK)
                {
                    // The existing thumbnail file is deleted only now, when the new one replaces it.
                    if (!string.IsNullOrEmpty(ActualItemObject.IDThumbnail))
                        sqlFileSystem.DeleteFile(ActualItemObject.IDThumbnail);
                    // The thumbnail is written to a fixed temporary JPEG path, and that file then
                    // feeds both the thumbnail stream and the file data. Each call overwrites it.
                    string sTempThumb = Path.Combine(InstanceInfo.Infrastructure.DesignerPaths.Temp, "~thumb.jpg");
                    //základ je dát JPEG thumbnail do souboru.
                    f.Tool.Thumbnail.Save(sTempThumb, System.Drawing.Imaging.ImageFormat.Jpeg);
                    // Creates a new file record at product level, keyed by the product id.
                    SQLFile thumb = sqlFileSystem.CreateFile(SQLLevels.Product, ActualItemObject.IDProduct);
                    using (MemoryStream ms = new MemoryStream())
                    {
                        int width;
                        int height;
                        int imgType;
                        // The stream thumbnail is assigned only when CreateThumbnailFromFile
                        // succeeds. The width and height it reports are still stored on the file
                        // further down.
                        if (ImageProcessor.CreateThumbnailFromFile(sTempThumb, ms, infrastructure, out width, out height, out imgType))
                        {
                            thumb.AssignThumbnailFromStream(ms);
                        }

                        // The thumbnail name is derived from the picture name. For example, a
                        // picture "shoe.png" gives the thumbnail "shoe_thumb.jpg", an
                        // OriginalFileName of "shoe_thumb" and an OriginalExtension of ".jpg".
                        string thumbName = Path.GetFileNameWithoutExtension(ActualItemObject.Picture);
                        ActualItemObject.Thumbnail = thumbName + "_thumb.jpg";
                        // The product now points at the new file id. The old thumbnail file was
                        // deleted above.
                        ActualItemObject.IDThumbnail = thumb.ID.ToString();

                        thumb.OriginalFileName = Path.GetFileNameWithoutExtension(ActualItemObject.Thumbnail);
                        thumb.OriginalExtension = Path.GetExtension(sTempThumb);
                        thumb.OriginalPath = Path.GetDirectoryName(sTempThumb);
                        sqlFileSystem.SetFileDescription(thumb, thumb.OriginalExtension);

                        thumb.DataAssigned = true;
                        thumb.AssignDataFromFile(sTempThumb);
                        thumb.DataWidth = width;
                        thumb.DataHeight = height;
                        thumb.ImageType = 0;
                    }
                    // Marks the product as changed and reloads the image list so the new thumbnail
                    // appears.
                    DataChanged();
                    ShowImagesInListBox();
                }
            }
            catch (Exception e)
            {
                ProtocolSender.Instance.LogException(e, infrastructure);
            }
        }

        private void btnAddPicture_DropDownOpened(object sender, EventArgs e)
        {
            // Generating a thumbnail is offered only when the product has a stored picture id.
            btnGenerateImage.Enabled = !string.IsNullOrEmpty(ActualItemObject.IDPicture);
        }
        
		private void tbLangAttrs_OnCopyDefaultLangAttrs(object sender, EventArgs e)
		{
            // Copies the default language texts into the language selected in the language tab.
            // Nothing happens when no language is selected.
            if (tbLangAttrs.GetSelectedLanguage() != null)
            {
                // If the target language already has texts, the user must confirm the overwrite.
                // Answering No leaves them untouched.
                if (ActualItem.ExistLangTexts(tbLangAttrs.GetSelectedLanguage()))
                {
                    if  (StandardHTMLDialog.Show(Infrastructure.LanguageManager.GetString(
                        (int)LangPhrases.ErrorTitle), Infrastructure.LanguageManager.GetString(
                        (int)LangPhrases.ProductExistLangTexts),
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                        return;
                }
                ActualItem.CopyLangTexts(tbLangAttrs.GetSelectedLanguage());
                // The GUI is reloaded from the item before DataChanged, so the editors show the
                // copied texts.
                UpdateGUIData();
                DataChanged();
            }
		}

		private void chbDiscountsDisabled_CheckedChanged(object sender, EventArgs e)
		{
			// While events are disabled, the box change is not written to the product.
			if (!disableEvents)
			{
			    ActualItemObject.DiscountsDisabled = chbDiscountsDisabled.Checked;
			    DataChanged();
			}
		}

		private void lbKeyWords_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The update and delete buttons are only enabled here; a cleared selection leaves them
			// as they were.
			if (lbKeyWords.SelectedIndex > -1)
			{
				btnUpdateKeyWord.Enabled = true;
				btnDeleteKeyWord.Enabled = true;
			}
		}

		private void ceActionDiscount_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // The discounted price is recalculated on every text change, even while events are
                // disabled. Only the DataChanged notification is suppressed then.
                ShowDiscountPrice();
				
				if (!disableEvents)
				{
					DataChanged();
				}
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
        }
        /// <summary>
        /// Zobrazí uživatelsky navrhnutou cenu s odpočtem slevy
        /// </summary>
        private void ShowDiscountPrice()
        {
            // Keeps the caller's disableEvents value, so the flag is restored afterwards instead
            // of always being cleared.
            bool tmpDisableEvents = disableEvents;
            try
            {
                // Builds a price calculator for the active currency and for the VAT rate of the
                // active VAT country that matches the product's VAT rate id.
                ValleTra.Modules.PriceModule.CalcPrice i = new ValleTra.Modules.PriceModule.CalcPrice(infrastructure.BusinessCore,
                    infrastructure.BusinessCore.PriceModule.ActiveCurrency,
                    infrastructure.BusinessCore.PriceModule.ActiveVatCountry.CountryVATRates.
                                                                FindValueByVATRate(ActualItemObject.IDVATRate));
                i.Value = ActualItemObject.EndPriceValue;
                i.ValueWithVat = ActualItemObject.EndPriceValueWithVat;

                // Both the net and the gross end price are set before the VAT recalculation and
                // the discount are applied.
                i.CalculatePricesForVat(i.CountryVatRate);
                // The percentage discount becomes a multiplier. For example, 25 gives 1 - 25 *
                // 0.01 = 0.75, so a net 200 becomes 150.
                i.Multiply(1 - ceActionDiscount.Value * 0.01);
                lblShowDiscountPrice.Text = string.Format(InstanceInfo.Infrastructure.LanguageManager.GetString((int)LangPhrases.CalcResult), i.Currency.FormatPrice(i.Value), i.Currency.FormatPrice(i.ValueWithVat));
                // Events are disabled while the final-value editor is written, so its change
                // handler does no recalculation and does not loop back here.
                disableEvents = true;
                ceFinallyValue.Value = i.Value;
                if (!tmpDisableEvents)
                    disableEvents = false;
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
                if (!tmpDisableEvents)
                    disableEvents = false;
            }
        }

        private void tsbBindCopyItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Binding needs a saved product. When the total save state is Default, the user is
                // asked to save first: Yes validates and saves, No explains why the operation
                // cannot run, and Cancel or Abort do nothing.
                if (actualItem.GetTotalSaveState() == EnumSaveState.Default)
                {
                    switch (StandardHTMLDialog.Show(infrastructure.LanguageManager.GetString((int)LangPhrases.ErrorTitle), infrastructure.LanguageManager.GetString((int)LangPhrases.SaveActualProduct), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                    {
                        case DialogResult.Abort: break;
                        case DialogResult.Cancel: break;
                        case DialogResult.No:
                            StandardHTMLDialog.Show(infrastructure.LanguageManager.GetString((int)LangPhrases.ErrorTitle),
                                infrastructure.LanguageManager.GetString((int)LangPhrases.CannotPerformOperationOnTemporaryItem)
                                + "<br><br>" + infrastructure.LanguageManager.GetString((int)LangPhrases.PleaseSaveBeforePerform),
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                            break;
                        case System.Windows.Forms.DialogResult.Yes:
                            // BindItems runs only if the name and catalogue number check passes
                            // and the save completes.
                            if (CheckNameAndCatalogueNumber())
                            {
                                actualItem.Save(true);
                                BindItems();
                            }
                            break;
                    }

                }
                else
                    BindItems();

            }
            catch (ESQLError sql)
            {
                // A duplicate catalogue number is recognised by the exact message text, either on
                // the SQL error itself or on its inner exception. Other SQL errors are only logged
                // with a note saying they were not matched.
                if ((sql.Message == "DUPLICATECATALOGUENUMBER") || ((sql.InnerException != null) && (sql.InnerException.Message == "DUPLICATECATALOGUENUMBER")))
                {
                    StandardHTMLDialog.Show(infrastructure.LanguageManager.GetString((int)LangPhrases.ErrorTitle), infrastructure.LanguageManager.GetString((int)LangPhrases.ErrorTitle), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                else
                {
                    ProtocolSender.Instance.LogException(sql, infrastructure, "Nebylo zachyceno jako DUPLICATECATALOGUENUMBER."); return;
                }
            }
            catch (EPrimaryObjectsNotSaved ex2)
            {
                ProtocolSender.Instance.LogException(ex2, infrastructure);
            }
            catch (Exception ex)
            {
                // Any other exception rolls back the open database transaction, is logged and its
                // message is shown to the user.
                infrastructure.BusinessCore.DBEngineMod.RollbackTransaction();
                ProtocolSender.Instance.LogException(ex, infrastructure);
                StandardHTMLDialog.Show(infrastructure.LanguageManager.GetString((int)LangPhrases.ErrorTitle), ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns true only when both the catalogue number and the product name contain more than
        /// whitespace. On failure it warns the user, switches to the info tab and focuses the field
        /// to fill in; any exception also returns false.
        /// </summary>
        private bool CheckNameAndCatalogueNumber()
        {
            try
            {
                // When both fields are empty, one combined message is shown and the name field
                // gets focus. The two checks below each handle a single missing field.
                if (string.IsNullOrEmpty(leCatalogueNumber.Text.Trim()) && string.IsNullOrEmpty(leProductName.Text.Trim()))
                {
                    string message = infrastructure.LanguageManager.GetString((int)LangPhrases.PleaseEnterProductNumber) + "<br><br>" + string.Format(infrastructure.LanguageManager.GetString((int)LangPhrases.MissingLanguageTextField), InstanceInfo.Infrastructure.LanguageManager.SelectedLanguage.LanguageName) + "<br><br>" + infrastructure.LanguageManager.GetString((int)LangPhrases.CannotPerformOperationOnTemporaryItem);
                    StandardHTMLDialog.Show(infrastructure.LanguageManager.GetString((int)LangPhrases.Warning), message, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    tcMain.SelectTab("tpInfo");
                    leProductName.Focus();
                    return false;
                }
                if (string.IsNullOrEmpty(leCatalogueNumber.Text.Trim()))
                {
                    StandardHTMLDialog.Show(infrastructure.LanguageManager.GetString((int)LangPhrases.Warning), infrastructure.LanguageManager.GetString((int)LangPhrases.PleaseEnterProductNumber) + "<br><br>" + infrastructure.LanguageManager.GetString((int)LangPhrases.CannotPerformOperationOnTemporaryItem), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    tcMain.SelectTab("tpInfo");
                    leCatalogueNumber.Focus();
                    return false;
                }
                if (string.IsNullOrEmpty(leProductName.Text.Trim()))
                {
                    StandardHTMLDialog.Show(infrastructure.LanguageManager.GetString((int)LangPhrases.Warning), string.Format(infrastructure.LanguageManager.GetString((int)LangPhrases.MissingLanguageTextField), InstanceInfo.Infrastructure.LanguageManager.SelectedLanguage.LanguageName) + "<br><br>" + infrastructure.LanguageManager.GetString((int)LangPhrases.CannotPerformOperationOnTemporaryItem), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    tcMain.SelectTab("tpInfo");
                    leProductName.Focus();
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
                return false;
            }
        }

        private void BindItems()
        {
            // The relations grid's Tag holds the collection behind its rows, so a selected row's
            // Index is used directly as the collection index.
            BasicCollection relations = (BasicCollection)dgRelations.Tag;
            WaitFormHelper wait;
            // The links are written in one transaction, committed below; only the general exception
            // handler of tsbBindCopyItem_Click rolls it back.
            infrastructure.BusinessCore.DBEngineMod.BeginTransaction();

            if (dgRelations.SelectedRows.Count > 0)
            {
                wait = new WaitFormHelper(Infrastructure, false);
                wait.SetInfoLabel(Infrastructure.LanguageManager.GetString((int)
                    LangPhrases.CopyProductsToRelation));
                wait.SetProgressBarMaxValue(dgRelations.SelectedRows.Count);
                wait.Show();
                // For each selected row, the current product is added as a coupled product of that
                // row's product, with the relation type chosen in cbRelations. The row's product
                // is saved, and the progress bar is set to the zero-based row counter.
                for (int i = 0; i < dgRelations.SelectedRows.Count; i++)
                {
                    CoupledProduct newRelation = relations[dgRelations.SelectedRows[i].Index] as CoupledProduct;
                    newRelation.BandedProduct.AddNewCoupledProduct(ActualItemObject,
                         TranslateToEnum((cbRelations.Tag as List<ProductsRelationsType>)[cbRelations.SelectedIndex]));

                    (newRelation.BandedProduct as BaseBusinessObject).Save();
                    wait.SetProgressBarValue(i);
                }
                wait.Hide();
                wait.Dispose();
            }
            // The commit runs even when no row is selected.
            infrastructure.BusinessCore.DBEngineMod.CommitTransaction();
            StandardHTMLDialog.Show(infrastructure.LanguageManager.GetString((int)LangPhrases.ErrorTitle), infrastructure.LanguageManager.GetString((int)LangPhrases.MenuSelectProductsCopyAllDescription), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Follows the same save-first flow as the single-item binding, but links every row of the
        /// relation grid and reports errors only through logging.
        /// </summary>
        private void tsbBindCopyTable_Click(object sender, EventArgs e)
        {
            try
            {
                if (actualItem.GetTotalSaveState() == EnumSaveState.Default)
                {
                    switch (StandardHTMLDialog.Show(infrastructure.LanguageManager.GetString((int)LangPhrases.ErrorTitle), infrastructure.LanguageManager.GetString((int)LangPhrases.SaveActualProduct), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                    {
                        case DialogResult.Abort: break;
                        case DialogResult.Cancel: break;
                        case System.Windows.Forms.DialogResult.No:
                            StandardHTMLDialog.Show(infrastructure.LanguageManager.GetString((int)LangPhrases.ErrorTitle),
                                infrastructure.LanguageManager.GetString((int)LangPhrases.CannotPerformOperationOnTemporaryItem)
                                + "<br><br>" + infrastructure.LanguageManager.GetString((int)LangPhrases.PleaseSaveBeforePerform),
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                            break;
                        case System.Windows.Forms.DialogResult.Yes:
                            if (CheckNameAndCatalogueNumber())
                            {
                                this.actualItem.Save(true);
                                BindAllItems();
                            }
                            break;
                    }
                }
                else
                    BindAllItems();
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
        }

        /// <summary>
        /// Links the current product and every product in the grid to one another inside one
        /// transaction. Any failure rolls everything back, logs the product id where possible and
        /// shows the error message.
        /// </summary>
        private void BindAllItems()
        {
            BasicCollection relations = (BasicCollection)dgRelations.Tag;
            WaitFormHelper wait = new WaitFormHelper(Infrastructure, false);
            wait.SetInfoLabel(Infrastructure.LanguageManager.GetString((int)
                LangPhrases.CopyProductsToRelation));
            // The progress range is the number of rows, which is also the loop bound used to index
            // the relations collection.
            wait.SetProgressBarMaxValue(dgRelations.Rows.Count);
            wait.Show();
            infrastructure.BusinessCore.DBEngineMod.BeginTransaction();
            try
            {
                for (int i = 0; i < dgRelations.Rows.Count; i++)
                {
                    CoupledProduct newRelation = relations[i] as CoupledProduct;
                    newRelation.BandedProduct.AddNewCoupledProduct(ActualItemObject,
                        TranslateToEnum((cbRelations.Tag as List<ProductsRelationsType>)[cbRelations.SelectedIndex]));
                    // Each row's product also gets every other row's product, and never itself.
                    // For example, with rows A, B and C, A is linked to the current product, B and
                    // C; n rows give n * n links in all.
                    for (int j = 0; j < dgRelations.Rows.Count; j++)
                    {
                        if (i != j)
                            newRelation.BandedProduct.AddNewCoupledProduct((relations[j] as CoupledProduct).BandedProduct,
                                TranslateToEnum((cbRelations.Tag as List<ProductsRelationsType>)[cbRelations.SelectedIndex]));
                    }

                    (newRelation.BandedProduct as BaseBusinessObject).Save();
                    wait.SetProgressBarValue(i);
                }
                wait.Hide();
                wait.Dispose();
                infrastructure.BusinessCore.DBEngineMod.CommitTransaction();
                StandardHTMLDialog.Show(infrastructure.LanguageManager.GetString((int)LangPhrases.Information), infrastructure.LanguageManager.GetString((int)LangPhrases.MenuSelectProductsCopyAllDescription), MessageBoxButtons.OK);
            }
            catch (Exception ex)
            {
                if (wait != null)
                    wait.Dispose();
                infrastructure.BusinessCore.DBEngineMod.RollbackTransaction();
                if ((this.actualItem != null) && (this.actualItem is Product))
                {
                    string strDesc = string.Empty;
                    Product actProd = this.actualItem as Product;
                    if (actProd != null)
                    {
                        strDesc = "product.IDProduct: " + actProd.IDProduct;
                    }

                    ProtocolSender.Instance.LogException(ex, infrastructure, strDesc);
                }
                else
                {
                    ProtocolSender.Instance.LogException(ex, infrastructure);
                }
                StandardHTMLDialog.Show(infrastructure.LanguageManager.GetString((int)LangPhrases.Information), ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The wait form is disposed in finally on every path, and it may already have been
                // disposed in the try or the catch.
                if (wait != null)
                    wait.Dispose();
            }
        }

        /// <summary>
        /// Ověřuje, zda jsou nastaveny požadované texty v daném edit controlu - zpřehlední event, vizuálně se zobrazí stav.
        /// </summary>
        private void RequiredTextChanged(object sender, EventArgs e)
        {
            try
            {
                // Only AVLabeledEdit senders are coloured: an empty or whitespace-only text gets a
                // salmon background and any other text a white one.
                if (sender is AVLabeledEdit)
                {
                    AVLabeledEdit source = sender as AVLabeledEdit;
                    if (string.IsNullOrEmpty(source.Text.Trim()))
                    {
                        source.BackColor = Color.LightSalmon;
                    }
                    else
                    {
                        source.BackColor = Color.White;
                    }
                }
                // Every sender, coloured or not, is then passed to the general text-change
                // handling.
                TextBoxTextChanged(sender, e);
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
        }

        private void ceDiscountValue_OnValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (!disableEvents)
                {
                    // Events stay disabled while the sibling editors are written, so their change
                    // handlers do not run the calculation again.
                    disableEvents = true;
                    double dPriceWithoutVat = 0;
                    // int.MinValue marks a price that has no value. The net price is taken
                    // directly when set, or derived from the gross price. For example, a gross 242
                    // at 21 % VAT gives 242 / 121 * 100 = 200.
                    if ((this.ActualItemObject.EndPriceValue != int.MinValue)
                        || (this.ActualItemObject.EndPriceValueWithVat != int.MinValue))
                    {
                        if (this.ActualItemObject.EndPriceValue == int.MinValue)
                        {
                            dPriceWithoutVat = ((this.ActualItemObject.EndPriceValueWithVat
                                                / (100 + this.ActualItemObject.VatRateValue))
                                                * 100);
                        }
                        else
                            dPriceWithoutVat = ActualItemObject.EndPriceValue;
                    }
                    else
                    {
                        // With neither price set, all three discount editors are zeroed, and the
                        // calculation below then runs with a price of 0.
                        actionDiscount.Value = 0;
                        ceDiscountValue.Value = 0;
                        ceFinallyValue.Value = 0;
                    }
                    // The discount amount is capped at the net price. For example, a net 200 with
                    // a discount of 50 gives a final value of 150 and a percentage of 25; a
                    // discount of 300 is capped to 200, giving 0 and 100 %.
                    double dVal = Math.Min(ceDiscountValue.Value, dPriceWithoutVat);
                    ceFinallyValue.Value = (dPriceWithoutVat - dVal);
                    ceActionDiscount.Value = dPriceWithoutVat == 0 ? 0 : (dVal / dPriceWithoutVat) * 100;// procentualni vypocet
                    actionDiscount.Value = ceActionDiscount.Value;
                    disableEvents = true;
                    // Events are still disabled here, so ShowDiscountPrice keeps them disabled
                    // when it writes the final value. They are re-enabled just before DataChanged.
                    ShowDiscountPrice();
                    disableEvents = false;
                    DataChanged();
                }
            
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
                disableEvents = false;
            }
        }

        private void ceFinallyValue_OnValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Works backwards from the final price the user typed to the discount percentage
                // and amount, using the same net-price rules as the discount-value handler.
                if (!disableEvents)
                {
                    double dPriceWithoutVat = 0;
                    disableEvents = true;
                    if ((this.ActualItemObject.EndPriceValue != int.MinValue)
                        || (this.ActualItemObject.EndPriceValueWithVat != int.MinValue))
                    {
                        if (this.ActualItemObject.EndPriceValue == int.MinValue)
                        {
                            dPriceWithoutVat = ((this.ActualItemObject.EndPriceValueWithVat
                                                / (100 + this.ActualItemObject.VatRateValue))
                                                * 100);
                        }
                        else
                            dPriceWithoutVat = ActualItemObject.EndPriceValue;
                    }
                    else
                    {
                        actionDiscount.Value = 0;
                        ceDiscountValue.Value = 0;
                        ceFinallyValue.Value = 0;
                    }
                    double dActionDiscount = 0d;
                    // A final value above the price first gives a ratio over 100, which the next
                    // step turns negative. For example, a price of 200 and a final value of 250
                    // give 125, then -25, and the discount amount becomes 200 * -0.25 = -50. A
                    // final value of 150 gives 25 and an amount of 50.
                    if (dPriceWithoutVat != 0)
                        dActionDiscount = ceFinallyValue.Value > dPriceWithoutVat ? (ceFinallyValue.Value / dPriceWithoutVat) * 100
            : (((dPriceWithoutVat - ceFinallyValue.Value) / dPriceWithoutVat) * 100);
                    // pokud je dische mensi (na vic desetin) tak by to dalo cislo vetsi jak 100 a pak uz jen odecitame sto... tju
                    dActionDiscount = dActionDiscount > 100 ? ((dActionDiscount - 100) * -1) : dActionDiscount;
                    // Only the upper end of the stored percentage is clamped, at 100.
                    actionDiscount.Value = Math.Min(dActionDiscount, 100);
                    ceDiscountValue.Value = dPriceWithoutVat * (dActionDiscount / 100);
                    ShowProductActionDiscount();
                    ShowDiscountPrice();

                    DataChanged();
                    // Events are re-enabled only after both displays are refreshed and DataChanged
                    // has run.
                    disableEvents = false;
                }

            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
                disableEvents = false;
            }
        }

        private void lbKeyWords_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Keyboard shortcuts in the keyword list: Delete removes the keyword, Ctrl+U
                // updates it, and the numeric keypad plus adds one. Each calls the matching button
                // handler.
                if (e.KeyCode == Keys.Delete)
                {
                    btnDeleteKeyWord_Click(sender, new EventArgs());
                }
                if (e.Control && (e.KeyCode == Keys.U))
                {
                    btnUpdateKeyWord_Click(sender, new EventArgs());
                }
                if (e.KeyCode == Keys.Add)
                {// add
                    btnAddKeyWord_Click(sender, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                // Reloads the product parameters shown in the control.
                ShowProductParameters();
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
        }



        private void ProductsCodebookEdit_MouseHover(object sender, EventArgs e)
        {
            try
            {
                // The control takes focus whenever the mouse hovers over it.
                this.Focus();
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
            }
        }
    }
}
