/*
 * Fills a product editor's tab pages from the current Product, validates and saves it, and keeps
 * its per-language texts in step as the user switches or adds languages. Setting ActualItem runs
 * UpdateGUIData, which refreshes the language tabs and then loads only the selected tab page.
 * Pictures and URL references are loaded or built only the first time their page is shown.
 * UpdateObject runs its checks in a fixed order and saves the discount and margin objects and own
 * fields before the product itself, then applies file changes. The dataChanged flag is shared by
 * all these paths: loading code saves and restores it, while edit handlers set it through
 * DataChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using Image = System.Drawing.Image;
using System.Text;
using System.Windows.Forms;
using Quaretix;

using ValleTra = Quaretix.ValleTra.BusinessLayer;
using ValleTraDesigner = Quaretix.ValleTra.Designer;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.Codebooks;
using Quaretix.ValleTra.Designer.GUI.Dialogs;
using Quaretix.ValleTra.Misc.Exceptions;
using Quaretix.ValleTra.Designer;

using Quaretix.ValleTra.Misc.Constants;

namespace Quaretix.ValleTra.Designer.Modules
{
	public partial class ProductsCodebookEdit : UserControl, IMasterEditControl
	{
		#region UPDATE DATA

		/// <summary>
		/// Loads the product into the controls of the selected tab page only; switching tabs or
		/// languages calls it again. Does nothing while no item is set.
		/// </summary>
		private void UpdateGUIData()
		{
			if (this.actualItem == null) return;
	
			this.actualItem.PrepareForUpdate();
			// dataChanged is captured here and written back at the end, so anything that sets it
			// while the controls are being filled is undone.
			bool wasDataChanged = dataChanged;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				if (ActualItemObject.ProductBase.ProductBaseLangAttrs != null)
				{
					tbLangAttrs.RefreshLanguages(ActualItemObject.ProductBase.ProductBaseLangAttrs);
				}
				// When no language is selected, attributes for the active language are added.
				// AddLangAttrs selects that language and calls this method again, so the nested
				// pass fills the controls with a language present.
				if (tbLangAttrs.GetSelectedLanguageID() == -1)
				{
					this.AddLangAttrs(this.infrastructure.BusinessCore.ActiveLanguage);
				}
				else
				{	
					leProductName.Enabled = true;
					ProductBaseLangAttrs langAttr = (ProductBaseLangAttrs)tbLangAttrs.GetLanguageAttribute(ActualItemObject.ProductBase.ProductBaseLangAttrs, tbLangAttrs.GetSelectedLanguageID());
					if (langAttr != null)
					{
						leProductName.Text = langAttr.Name;
						leProductName.Enabled = true;
					}
				}
				// The components page is shown only for types other than Product and ExtraPay. The
				// IndexOf checks keep the page from being removed or added twice.
				if ((ActualItemObject.Type == (int)ProductType.Product) || (ActualItemObject.Type == (int)ProductType.ExtraPay))
				{
					// remove tpComponents tab from pages in products tabs
					if (this.tcMain.TabPages.IndexOf(this.tpComponents) >= 0) this.tcMain.TabPages.Remove(this.tpComponents);
				}
				else
				{
					if (this.tcMain.TabPages.IndexOf(this.tpComponents) == -1) this.tcMain.TabPages.Add(this.tpComponents);
				}

				// Case labels are tab positions, not source order, so case 11 sitting before case
				// 8 makes no difference.
				switch (tcMain.SelectedIndex)
				{
					case 0:
						if (ActualItemObject.ProductBase.ProductBaseLangAttrs != null) tbLangAttrs.RefreshLanguages(ActualItemObject.ProductBase.ProductBaseLangAttrs);
						// Without a selected language the name field is emptied and disabled. If a
						// language is selected but has no attribute, the name text is left
						// unchanged.
						if (tbLangAttrs.GetSelectedLanguageID() == -1)
						{
							this.leProductName.Text = String.Empty;
							leProductName.Enabled = false;
						}
						else
						{
							leProductName.Enabled = true;
							ProductBaseLangAttrs langAttr = (ProductBaseLangAttrs)tbLangAttrs.GetLanguageAttribute(ActualItemObject.ProductBase.ProductBaseLangAttrs, tbLangAttrs.GetSelectedLanguageID());
							if (langAttr != null)
							{
								leProductName.Text = langAttr.Name;
								leProductName.Enabled = true;
							}
						}
						this.leCatalogueNumber.Text = ActualItemObject.CatalogueNumber;
						this.leManufacturer.Text = (ActualItemObject.Manufacturer != null) ? ActualItemObject.Manufacturer.Name : String.Empty;
						this.leSupplier.Text = (ActualItemObject.Supplier != null) ? ActualItemObject.Supplier.Name : String.Empty;
						this.leMernaJednotka.Text = ActualItemObject.MeasurementUnit;
						this.UpdateMeasureUnit();
						this.lePriceAmount.Value = ActualItemObject.AmountUnit;
						this.leUnitAmount.Value = ActualItemObject.PieceAmount;
						// SelectedIndex is the enum value cast to int, so the item order of cbType
						// and cbKind must match the enum values; for example, a Type of 2 selects
						// the third item.
						this.cbType.SelectedIndex = (int)ActualItemObject.Type;
						this.cbKind.SelectedIndex = (int)ActualItemObject.Kind;
						this.leWarranty.Value = ActualItemObject.Guarantee;
						// A DateTimePicker rejects values below its MinDate. An unset date
						// (DateTime.MinValue) or a year before 1990 therefore shows the picker's
						// MinDate instead.
						if ((ActualItemObject.AddedOn != DateTime.MinValue) && (ActualItemObject.AddedOn.Year >= 1990))
						{
							dtAddedOn.Value = ActualItemObject.AddedOn;
						}
						else
						{
							dtAddedOn.Value = dtAddedOn.MinDate;
						}
						this.leDeliveryTime.Value = ActualItemObject.DeliveryTime;
						this.leVATRate.Text = ActualItemObject.VATRate == null ? string.Empty : ActualItemObject.VATRate.Description;
						this.leItemsInStore.Value = ActualItemObject.AmountInStore;
						this.leMass.Value = ActualItemObject.Weight;
						this.lePackageMass.Value = ActualItemObject.PackingWeight;
						this.leItemsInPackage.Value = ActualItemObject.PiecesInPackage;
						this.cbOnePackage.Checked = ActualItemObject.AlwaysSeparatePack;
						this.cbWholePackage.Checked = ActualItemObject.OnlySellWholePackages;
						this.cbAllInOnePack.Checked = ActualItemObject.AllInOnePack;
						this.cbSupportPartialPacking.Checked = ActualItemObject.SupportPartialPacking;
						this.avleEAN.Text = ActualItemObject.EAN;
						this.avleISBN.Text = ActualItemObject.ProductNo;

						// Each flag is ticked or cleared in lbFlags from the matching boolean
						// property of the product.
						this.SetFlagInList(ProductFlag.Action, ActualItemObject.Action);
						this.SetFlagInList(ProductFlag.Hidden, ActualItemObject.Hidden);
						this.SetFlagInList(ProductFlag.New, ActualItemObject.New);
						this.SetFlagInList(ProductFlag.NotInStore, ActualItemObject.NotInStore);
						this.SetFlagInList(ProductFlag.Preparing, ActualItemObject.Preparing);
						this.SetFlagInList(ProductFlag.PriceHidden, ActualItemObject.PriceHidden);
						this.SetFlagInList(ProductFlag.Sale, ActualItemObject.Sale);
						this.SetFlagInList(ProductFlag.SaleForbidden, ActualItemObject.SaleForbidden);
						this.SetFlagInList(ProductFlag.Sign1, ActualItemObject.Sign1);
						this.SetFlagInList(ProductFlag.Sign2, ActualItemObject.Sign2);
						this.SetFlagInList(ProductFlag.Sign3, ActualItemObject.Sign3);
						this.SetFlagInList(ProductFlag.Tip, ActualItemObject.Tip);
						this.SetFlagInList(ProductFlag.FreeShipping, ActualItemObject.FreeShipping);
						this.SetFlagInList(ProductFlag.FreeShippingForOrder, ActualItemObject.FreeShippingForOrder);
						this.SetFlagInList(ProductFlag.Forbidden, ActualItemObject.Forbidden);
						this.SetFlagInList(ProductFlag.XmlForbidden, ActualItemObject.XMLForbidden);

						break;
					case 1:
						categoryTreeView.LoadTree(tbLangAttrs.GetSelectedLanguage());
						this.ShowProductCategories();
						break;
					case 2:
						// The price-list menu is rebuilt on each visit, so entries never pile up.
						// The end price is always listed; the buying and recommended prices appear
						// only when the price module uses them.
						this.stripSelectPriceList.DropDownItems.Clear();
						this.stripSelectPriceList.DropDownItems.Add(this.stripEndPrice);
						if(this.infrastructure.BusinessCore.PriceModule.UsingBuyingPrice)
                            stripSelectPriceList.DropDownItems.Add(this.stripBuying);
						if (this.infrastructure.BusinessCore.PriceModule.UsingRecommendedPrice)
							stripSelectPriceList.DropDownItems.Add(this.stripRecPrice);
						this.ShowPrices();
						break;
					case 3:
						if (ActualItemObject.ProductBase.ProductBaseLangAttrs != null) tbLangAttrs.RefreshLanguages(ActualItemObject.ProductBase.ProductBaseLangAttrs);
						if (tbLangAttrs.GetSelectedLanguageID() == -1)
						{
							this.tbDescription.HtmlText = string.Empty;
							this.tbEnhancedDescription.HtmlText = string.Empty;
							this.tbDescription.Enabled = false;
							this.tbEnhancedDescription.Enabled = false;
							this.lbKeyWords.Enabled = false;
							this.UpdateKeywordButtons();
							this.lbKeyWords.Items.Clear();
						}
						else
						{
							ProductBaseLangAttrs langAttr = (ProductBaseLangAttrs)tbLangAttrs.GetLanguageAttribute(ActualItemObject.ProductBase.ProductBaseLangAttrs, tbLangAttrs.GetSelectedLanguageID());
							if (langAttr != null)
							{
								this.tbDescription.HtmlText = langAttr.Description;
								this.tbEnhancedDescription.HtmlText = langAttr.EnhancedDescription;
								this.tbDescription.Enabled = true;
								this.tbEnhancedDescription.Enabled = true;
								// EndUpdate sits in finally so the list box resumes drawing even
								// if filling it throws.
								this.lbKeyWords.BeginUpdate();
								try
								{
									this.lbKeyWords.Items.Clear();
									// Keywords are stored as one comma-separated string, and empty
									// parts are dropped. For example, "red,, blue," lists two
									// items, "red" and " blue"; the leading space is kept because
									// nothing is trimmed.
									this.lbKeyWords.Items.AddRange(langAttr.Keywords.Split(new char[] { ',' },
										StringSplitOptions.RemoveEmptyEntries));
								}
								finally
								{
									this.lbKeyWords.EndUpdate();
								}
								this.lbKeyWords.Enabled = true;
								this.UpdateKeywordButtons();
							}
						}
						break;
					case 4:
						this.ShowProductRelations();
						break;
					case 5:
						// Pictures for the product level are read from the SQL file system once,
						// guarded by PictureRead. Later visits only redisplay the list box.
						if (!this.PictureRead)
						{
							this.sqlFileSystem.LoadFilesFromLevel(ValleTraDesigner.SQLFS.SQLLevels.Product,
								this.ActualItemObject.IDProduct);
							this.PictureRead = true;
						}
						this.ShowImagesInListBox();
						break;
					case 6:
						this.ShowProductParameters();
						this.ShowProductSelectableParameters();
						break;
					case 7:
						this.ShowProductActionDiscount();
						this.chbDiscountsDisabled.Checked = this.ActualItemObject.DiscountsDisabled;
						ShowDiscountToRecommendedPrice();
						ShowMinimalMarginToBuyingPrice();
						ShowMarginToBuyingPrice();
						// The extra-pay control receives the current product on every visit to
						// this page.
						this.prodExtraPay.ActualProduct = this.ActualItemObject;
						break;
					case 11:
						this.ShowProductAssemblies(new int[0]);
						break;
					case 8:
						this.ShowSEOData();
						break;
					case 9:
						// Own fields load the whole object first, then the texts of the selected
						// language.
						this.ownfields.LoadData(this.actualItem as ISObjectBase);
                        ProductBaseLangAttrs curLangAttr = (ProductBaseLangAttrs) tbLangAttrs.GetLanguageAttribute(ActualItemObject.ProductBase.ProductBaseLangAttrs, tbLangAttrs.GetSelectedLanguageID());
                        this.ownfields.RefreshLangData(curLangAttr);
						break;
                    case 10:
                        // The URL references control is built only on the first visit and kept in
                        // urlControl. The page is cleared, the control is added and docked to fill
                        // it, and its data is loaded. Only then is DataChanged subscribed, so
                        // events raised during that first UpdateData do not reach this editor.
                        if (urlControl == null)
                        {						
							tpOtherRefers.Controls.Clear();
                            urlControl = new Quaretix.ValleTra.Designer.UrlReferences.OtherUrlReferences(infrastructure, ActualItemObject);
						    tpOtherRefers.Controls.Add(urlControl);
						    urlControl.Dock = DockStyle.Fill;

							tpOtherRefers.Refresh();

							urlControl.UpdateData();
							urlControl.DataChanged += new EventHandler(urlControl_DataChanged);
						}
                        urlControl.Refresh();

						break;
				}

				// Reached only when no exception occurs. Errors are logged below, and the cursor
				// is reset in finally either way.
				this.dataChanged = wasDataChanged;
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, this.infrastructure);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}



        /// <summary>
        /// Forwards edits made in the URL references control to this editor's changed state.
        /// </summary>
        void  urlControl_DataChanged(object Sender, EventArgs e)
        {
            DataChanged();
        }

		/// <summary>
		/// Fills the SEO fields for the selected language. disableEvents is raised for the duration
		/// and then restored to its earlier value rather than to false, so a caller that already
		/// had events disabled keeps them disabled.
		/// </summary>
		private void ShowSEOData()
		{
			bool disableEventsSecure = this.disableEvents;
			this.disableEvents = true;

			try
			{
				if (ActualItemObject.ProductBase.ProductBaseLangAttrs != null)
				{
					tbLangAttrs.RefreshLanguages(ActualItemObject.ProductBase.ProductBaseLangAttrs);
				}
				if (tbLangAttrs.GetSelectedLanguageID() == -1)
				{
					this.avleEnhancedProductName.Text = String.Empty;
					this.leProductName.Text = String.Empty;
					this.tbFriendlyName.Text = String.Empty;
					this.tbTitle.Text = String.Empty;
					this.tbFriendlyName.Enabled = false;
					this.tbTitle.Enabled = false;
					this.tbPageDescription.Text = String.Empty;
					this.chbFriendlyNameEnabled.Checked = false;
					this.chbTitleEnabled.Checked = false;
					this.lbKeyWords.Enabled = false;
					this.UpdateKeywordButtons();
					this.lbKeyWords.Items.Clear();
				}
				else
				{
					ProductBaseLangAttrs langAttr = (ProductBaseLangAttrs)tbLangAttrs.GetLanguageAttribute(ActualItemObject.ProductBase.ProductBaseLangAttrs, tbLangAttrs.GetSelectedLanguageID());
					this.avleEnhancedProductName.Text = langAttr.EnhancedName;
					this.leProductName.Text = langAttr.Name;
					this.tbFriendlyName.Text = langAttr.FriendlyName;
					this.tbTitle.Text = langAttr.Title;
					this.tbPageDescription.Text = langAttr.PageDescription;
					// Each checkbox is ticked when its stored text is not empty, and the matching
					// text box is enabled to follow it. For example, a Title of "" leaves
					// chbTitleEnabled unticked and tbTitle disabled.
					this.chbFriendlyNameEnabled.Checked = langAttr.FriendlyName != string.Empty;
					this.chbTitleEnabled.Checked = langAttr.Title != string.Empty;
					this.tbTitle.Enabled = chbTitleEnabled.Checked;
					this.tbFriendlyName.Enabled = chbFriendlyNameEnabled.Checked;
					this.lbKeyWords.BeginUpdate();
					try
					{
						this.lbKeyWords.Items.Clear();
						this.lbKeyWords.Items.AddRange(langAttr.Keywords.Split(new char[] { ',' },
							StringSplitOptions.RemoveEmptyEntries));
					}
					finally
					{
						this.lbKeyWords.EndUpdate();
					}
					this.lbKeyWords.Enabled = true;
					this.UpdateKeywordButtons();
				}
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, this.infrastructure);
			}
			finally
			{
				this.disableEvents = disableEventsSecure;
			}
		}

		/// <summary>
		/// Looks the flag up in lbFlags by equality. A flag that is not in the list is skipped
		/// without error.
		/// </summary>
		private void SetFlagInList(ProductFlag flag, bool value)
		{
			int i = this.lbFlags.Items.IndexOf(flag);
			if (i >= 0) this.lbFlags.SetItemChecked(i, value);
		}

		public bool IsURL(String text)
		{
			return text.ToLower().StartsWith("http:");
		}

		#endregion

		#region IMasterEditControl Members

		/// <summary>
		/// Setting this replaces the item and at once reloads the controls and language texts. The
		/// ActualItemObject setter only replaces the item, with no reload.
		/// </summary>
		public BaseBusinessObject ActualItem
		{
			get { return actualItem; }
			set { actualItem = value; UpdateGUIData(); ShowLangTexts(); }
		}
		public Product ActualItemObject
		{
			// The 'as' cast yields null when the current item is not a Product.
			get { return this.actualItem as Product; }
			set { this.actualItem = value; }
		}

		/// <summary>
		/// Returns true when the item is saved or the user declines to save. Returns false when a
		/// check fails, saving throws, or the user refuses to overwrite a newer version.
		/// </summary>
		public bool UpdateObject(bool showMessage, bool checkVersion)
		{
			// Focusing the accept button moves focus off the control being edited. That raises its
			// Leave and Validating events before the checks below read the control values.
			if (masterEditForm.AcceptButton != null) (masterEditForm.AcceptButton as Button).Focus();
			// Answering No skips every check and the save, returns true, and leaves dataChanged
			// set.
			if (showMessage && dataChanged)
			{
				if (StandardHTMLDialog.Show(
					infrastructure.LanguageManager.GetString(ValleTra.Misc.Constants.StringId.DataChangedSave),
					infrastructure.LanguageManager.GetString(StringId.SaveChanges), 
					MessageBoxButtons.YesNo, MessageBoxIcon.Question, infrastructure.LanguageManager)
					== DialogResult.No) return true;
			}

			// zda je zadano mnozstvi v baleni v pripade, kdy se prodava jen cele baleni
			if (cbWholePackage.Checked && String.IsNullOrEmpty(leItemsInPackage.Text))
			{
				StandardHTMLDialog.Show(
					infrastructure.LanguageManager.GetString(StringId.ERROR),
					infrastructure.LanguageManager.GetString(StringId.OnlyWholePackDisabled),
					MessageBoxButtons.OK, MessageBoxIcon.Error, infrastructure.LanguageManager);
				leItemsInPackage.Focus();
				return false;
			}

			// zda je zadana sazba DPH
			if (ActualItemObject.VATRate == null)
			{
				StandardHTMLDialog.Show(
					infrastructure.LanguageManager.GetString(StringId.ERROR), 
					infrastructure.LanguageManager.GetString(StringId.VATRateNotSelected),
					MessageBoxButtons.OK, MessageBoxIcon.Error, infrastructure.LanguageManager);
				btnSelectVATRate.Focus();
				return false;
			}

			if (!CheckNameAndCatalogueNumberBeforeUpdate())
			{
				return false;
			}

			// A ticked action discount with no discount object, or with a value of zero, is
			// unticked here instead of blocking the save.
			if (cbUseActionDiscount.Checked)
			{
				if (ActualItemObject.ActionDiscount == null || ActualItemObject.ActionDiscount.Value == 0)
				{
					cbUseActionDiscount.Checked = false;
				}
				
			}

			if (!CheckAssemblies()) return false;

			if (prodExtraPay != null)
				prodExtraPay.UpdateObject();

			// The discount and margin objects are saved separately, ahead of the product. Own
			// fields are copied into the object so they travel with actualItem.Save.
			try
			{
				if (ActualItemObject.ActionDiscount != null)
					ActualItemObject.ActionDiscount.Save();
				
				if (ActualItemObject.MarginToBuyingPrice != null)
					ActualItemObject.MarginToBuyingPrice.Save();
				
				if (ActualItemObject.DiscountToRecommendedPrice != null)
					ActualItemObject.DiscountToRecommendedPrice.Save();
				
				if (ActualItemObject.MinimalMarginToBuyingPrice != null)
					ActualItemObject.MinimalMarginToBuyingPrice.Save();

				ownfields.UpdateObject(this.actualItem as ISObjectBase);

                try
                {
                    actualItem.Save(checkVersion);
                }
                catch (ESQLError ex)
                {
                    // A duplicate catalogue number is recognised only by the text
                    // DUPLICATECATALOGUENUMBER in the SQL error or its inner exception; the user
                    // is told and the field is focused. Other SQL errors are thrown again and
                    // reach the general handler below, which logs them and returns false.
                    if (ex.Message.Contains("DUPLICATECATALOGUENUMBER") ||
                        (ex.InnerException != null && ex.InnerException.Message.Contains("DUPLICATECATALOGUENUMBER")))
                    {
                        StandardHTMLDialog.Show(
                            InstanceInfo.Infrastructure.LanguageManager.GetString(
                                2270),
                            InstanceInfo.Infrastructure.LanguageManager.GetString(
                                StringId.DUPLCATECATALOGNUMBER),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        leCatalogueNumber.Focus();

                        return false;
                    }
                    else
                        throw ex;
                }

				// The product's id is known only after Save, so files added while creating the
				// product are pointed at it before ApplyChanges writes them.
				if (this.editorMode == EditorModes.AddNew)
				{
					foreach (SQLFS.SQLFile file in this.sqlFileSystem.Files) file.SubLevelID = this.ActualItemObject.IDProduct;
				}
				this.sqlFileSystem.ApplyChanges();

				// The changed flag is cleared only after both the product and its files are saved.
				this.dataChanged = false;
				return true;
			}
			catch(EObjectOldVersion)
			{
				// On a version conflict, Yes retries with checkVersion false, which skips the
				// version check. The retry re-runs every check and, when showMessage is set, asks
				// the save question again, because dataChanged is still true. No reloads the item
				// through the master form.
				if (StandardHTMLDialog.Show(
					this.infrastructure.LanguageManager.GetString(StringId.EObjectOldVersionTitle),
					this.infrastructure.LanguageManager.GetString(StringId.EObjectOldVersion),
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					return this.UpdateObject(showMessage, false);
				}
				else
				{
					this.masterEditForm.RefreshActualItem();
					return false;
				}
			}
			catch (Exception e)
			{
				ProtocolSender.Instance.LogException(e, infrastructure);
				return false;
			}
		}

		/// <summary>
		/// Both fields are tested on trimmed text, so whitespace alone counts as empty. When both
		/// are missing, one message joins the two errors with two HTML line breaks; otherwise each
		/// missing field gets its own message. On failure the tpInfo tab is shown and the field is
		/// focused. Any exception is logged and yields false.
		/// </summary>
		private bool CheckNameAndCatalogueNumberBeforeUpdate()
		{
			try
			{
				if (String.IsNullOrEmpty(this.leCatalogueNumber.Text.Trim()) && String.IsNullOrEmpty(this.leProductName.Text.Trim()))
				{
					
					StandardHTMLDialog.Show(
						infrastructure.LanguageManager.GetString(StringId.ERROR),
						infrastructure.LanguageManager.GetString(StringId.ENTER_PRODUCTCAT_ERROR) + "<br><br>" +
						String.Format(infrastructure.LanguageManager.GetString(ValleTra.Misc.Constants.StringId.ENTER_PRODUCTNAME_ERROR),
						InstanceInfo.Infrastructure.LanguageManager.SelectedLanguage.LanguageName),
						MessageBoxButtons.OK, MessageBoxIcon.Warning);

					tcMain.SelectTab("tpInfo");
					leProductName.Focus();
					return false;
				}

				if (String.IsNullOrEmpty(this.leCatalogueNumber.Text.Trim()))
				{
					StandardHTMLDialog.Show(
						infrastructure.LanguageManager.GetString(StringId.ERROR),
						infrastructure.LanguageManager.GetString(StringId.ENTER_PRODUCTCAT_ERROR),
						MessageBoxButtons.OK, MessageBoxIcon.Warning);

					tcMain.SelectTab("tpInfo");
					leCatalogueNumber.Focus();
					return false;
				}

				if (String.IsNullOrEmpty(this.leProductName.Text.Trim()))
				{
					StandardHTMLDialog.Show(
						infrastructure.LanguageManager.GetString(StringId.ERROR),
						String.Format(infrastructure.LanguageManager.GetString(ValleTra.Misc.Constants.StringId.ENTER_PRODUCTNAME_ERROR),
						InstanceInfo.Infrastructure.LanguageManager.SelectedLanguage.LanguageName), MessageBoxButtons.OK, MessageBoxIcon.Warning);

					tcMain.SelectTab("tpInfo");
					leProductName.Focus();
					return false;
				}
				return true;
			}
			catch (Exception e)
			{
				ProtocolSender.Instance.LogException(e, infrastructure);
				return false;
			}
		}

		/// <summary>
		/// Removes language attributes whose language is no longer in the business core's list. It
		/// walks backwards, so Remove(j) shifts only entries already visited. The loop stops before
		/// index 0, so the first attribute is never removed here. For example, attributes for
		/// languages 1, 2 and 5 against a list of 1 and 2 lose the entry for 5, provided it is not
		/// first.
		/// </summary>
		private void DeleteDeletedLanguages()
		{
			LanguageCollection langCollection = this.infrastructure.BusinessCore.GetLanguages();

			for (int j = ActualItemObject.ProductBase.ProductBaseLangAttrs.Count - 1; j > 0; j--)
			{
				bool exists = false;
				for (int i = 0; i < langCollection.Count; i++)
				{
					if (langCollection[i].IDLanguage == ActualItemObject.ProductBase.ProductBaseLangAttrs[j].IDLanguage)
					{
						exists = true;
						break;
					}
				}
				if (!exists) ActualItemObject.ProductBase.ProductBaseLangAttrs.Remove(j);
			}
		}

		/// <summary>Je DuR prvku zmeneno?</summary>
		public bool IsDataChanged
		{
			get { return dataChanged; }
		}

        /// <summary>
        /// Returns this control itself.
        /// </summary>
        public System.Windows.Forms.UserControl ClientUserControl
		{
			get { return (UserControl)this; }
		}

		public EditorModes EditorMode
		{
			get { return editorMode; }
			set { editorMode = value; }
		}

		/// <summary>
		/// Write-only. UpdateObject uses it for the accept button and RefreshActualItem, so it must
		/// be set before saving.
		/// </summary>
		public MasterEditForm MasterEditForm
		{
			set { masterEditForm = value; }
		}

		/// <summary>Create new object</summary>
		public BaseBusinessObject CreateNewItem()
		{
			// The new product is prefilled and attached to sourceLevel before it is returned;
			// nothing is saved here.
			Product product = infrastructure.BusinessCore.CreateNewProduct();
			product.PrefillValues();
			product.AddNewLevel(this.sourceLevel);
			return product;
		}

		public void FocusDefaultControl()
		{
			leProductName.Focus();
		}

		/// <summary>
		/// Always returns false, whatever the index.
		/// </summary>
		public bool RefreshItemInCollection(int index, SortedCollection dataCollection)
		{
			return false;
		}
		#endregion

		#region GUI EVENTS

		/// <summary>
		/// Runs when another language is chosen in the language tabs. Any exception is logged
		/// instead of reaching the tab control.
		/// </summary>
		private void tbLangAttrs_OnLanguageChanged(object sender, EventArgs e)
        {
            try
            {
                bool actuallyChanged = dataChanged;
				if (ownfields != null) ownfields.UpdateLangAttrs(); // stores values from ownfields for actual language
                this.UpdateGUIData(); // loads productattrs according to new language
                dataChanged = actuallyChanged; // set data changed flag
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, this.infrastructure);
            }
        }



		private void OwnFields_DataChanged(object sender, EventArgs e)
		{
			this.DataChanged();
		}

		/// <summary>
		/// Marks the editor changed and copies the own-field values into the attribute of the
		/// selected language.
		/// </summary>
		private void OwnFields_OnLangAttrsChanged(object sender, EventArgs e)
		{
			try
			{
				DataChanged();
				ProductBaseLangAttrs langAttr = (ProductBaseLangAttrs)tbLangAttrs.GetLanguageAttribute(ActualItemObject.ProductBase.ProductBaseLangAttrs, tbLangAttrs.GetSelectedLanguageID());
				ownfields.UpdateLanguageAttributeValues(langAttr);
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, this.infrastructure);
			}
		}



		/// <summary>
		/// Before the language picker opens, the name, descriptions and keywords from the controls
		/// are written into the current attribute. Each field marks the editor changed only when it
		/// differs, and the values survive the reload that follows.
		/// </summary>
		private void tbLangAttrs_OnAddLanguageClicked(object sender, EventArgs e)
		{
			try
			{
				ProductBaseLangAttrs nameAttr = (ProductBaseLangAttrs)tbLangAttrs.GetLanguageAttribute(ActualItemObject.ProductBase.ProductBaseLangAttrs, tbLangAttrs.GetSelectedLanguageID());
				if (nameAttr != null)
				{
					// Save name changes to product base attributes
					if (nameAttr.Name != leProductName.Text)
					{
						nameAttr.Name = leProductName.Text;
						DataChanged();
					}

					if (nameAttr.Description != this.tbDescription.HtmlText)
					{
						nameAttr.Description = this.tbDescription.HtmlText;
						DataChanged();
					}

					if (nameAttr.EnhancedDescription != this.tbEnhancedDescription.HtmlText)
					{
						nameAttr.EnhancedDescription = tbEnhancedDescription.HtmlText;
						DataChanged();
					}

					if (nameAttr.Keywords != this.GetKeywords())
					{
						nameAttr.Keywords = GetKeywords();
						DataChanged();
					}
				}

				// Only the first selected language is used.
				List<BaseBusinessObject> selectedLang = CodebookHelper.ShowCodebookForSelection(false,
					new LanguagesCodebook(), infrastructure, invoker);
				// Pruning of removed languages runs even when the picker returns nothing.
				DeleteDeletedLanguages();
				if (selectedLang.Count == 0) return;

				// Language STILL exists
				if (tbLangAttrs.LanguageExists(((Language)selectedLang[0]).IDLanguage))
				{
					tbLangAttrs.SelectLanguage(((Language)selectedLang[0]).IDLanguage);
					this.UpdateGUIData();
					this.leProductName.Focus();
					return;
				}
				
				// Add new languages

				ActualItemObject.AddNewProductAttrs((Language)selectedLang[0]);
					
				
				tbLangAttrs.RefreshLanguages(ActualItemObject.ProductBase.ProductBaseLangAttrs);
				tbLangAttrs.SelectLanguage(((Language)selectedLang[0]).IDLanguage);
				this.UpdateGUIData();
				this.leProductName.Focus();
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, this.infrastructure);
			}
		}

		/// <summary>
		/// Adds attributes for lang, selects it and reloads the controls; does nothing without a
		/// Product. UpdateGUIData calls this when no language is selected, so that call re-enters
		/// UpdateGUIData.
		/// </summary>
		private void AddLangAttrs(Language lang)
		{
			if (this.ActualItemObject != null)
			{
				ActualItemObject.AddNewProductAttrs(lang);
				tbLangAttrs.RefreshLanguages(ActualItemObject.ProductBase.ProductBaseLangAttrs);
				tbLangAttrs.SelectLanguage(lang.IDLanguage);
				this.UpdateGUIData();
				this.leProductName.Focus();
			}
		}
		#endregion
	}
}
