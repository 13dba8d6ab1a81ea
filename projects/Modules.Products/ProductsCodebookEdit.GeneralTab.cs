/*
 * Handles the General tab of the product codebook editor by copying values from edits, combo
 * boxes, check boxes, a flag list and a category tree into ActualItemObject, then calling
 * DataChanged so the master edit form learns of the edit. Most handlers skip work when
 * ActualItemObject is null or the shared disableEvents flag is set, so code that loads an item
 * into the controls can set that flag and keep its own changes from counting as user edits. The
 * category tree uses a second flag, disableCategoryCheckEvent, which ShowProductCategories sets
 * while it rebuilds the check marks. Most handlers wrap their body in a try block and pass any
 * exception to ProtocolSender for logging instead of letting it reach the UI.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Quaretix.ValleTra.Modules;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.Codebooks;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.Designer.GUI.Dialogs;

namespace Quaretix.ValleTra.Designer.Modules
{
	public partial class ProductsCodebookEdit : UserControl, IMasterEditControl
	{
		/// <summary>
		/// Deletes the selected language's attribute record from the product after the user
		/// confirms. Nothing happens when there is no current item or when no language is selected,
		/// which GetSelectedLanguageID reports as -1.
		/// </summary>
		private void tbLangAttrs_OnDeleteLanguageClicked(object sender, EventArgs e)
		{
			try
			{
				if (ActualItemObject != null)
				{
					if (tbLangAttrs.GetSelectedLanguageID() == -1)
					{
						return;
					}

					// The confirmation text is built from format string 188 filled with the name
					// of the language whose attributes will be removed; only a Yes answer
					// continues.
					if (StandardHTMLDialog.Show(
						infrastructure.LanguageManager.GetString(186),
						string.Format(infrastructure.LanguageManager.GetString(188),
							((ProductBaseLangAttrs)tbLangAttrs.GetLanguageAttribute(ActualItemObject.ProductBase.ProductBaseLangAttrs, tbLangAttrs.GetSelectedLanguageID())).Language.Name),
						MessageBoxButtons.YesNo,
						MessageBoxIcon.Question, infrastructure.LanguageManager) == DialogResult.Yes)
					{
						// The record is removed by its combo box position, so this relies on the
						// combo list order matching the order of ProductBaseLangAttrs.
						int index = tbLangAttrs.ComboBoxSelectedIndex;
						ActualItemObject.ProductBase.ProductBaseLangAttrs.RemoveAt(index);
						tbLangAttrs.RefreshLanguages(ActualItemObject.ProductBase.ProductBaseLangAttrs);

						// After the refresh, the first remaining language is selected; if no
						// record is left, indexing [0] throws and the exception goes to the catch
						// block.
						tbLangAttrs.SelectLanguage(ActualItemObject.ProductBase.ProductBaseLangAttrs[0].IDLanguage);

						// UpdateGUIData reloads the controls for the newly selected language, and
						// focus then returns to the name field.
						UpdateGUIData();
						leProductName.Focus();
					}
				}
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
		}

		/// <summary>
		/// Supplies the display text for each ProductFlag in the flags list from LanguageManager
		/// string IDs; a flag with no case here keeps the default text already in e.Value.
		/// </summary>
		private void lbFlags_Format(object sender, ListControlConvertEventArgs e)
		{
			try
			{
				switch ((ProductFlag)e.ListItem)
				{
					case ProductFlag.Action:
						e.Value = infrastructure.LanguageManager.GetString(670);
						break;
					case ProductFlag.Hidden:
						e.Value = infrastructure.LanguageManager.GetString(672);
						break;
					case ProductFlag.New:
						e.Value = infrastructure.LanguageManager.GetString(671);
						break;
					case ProductFlag.NotInStore:
						e.Value = infrastructure.LanguageManager.GetString(673);
						break;
					case ProductFlag.Preparing:
						e.Value = infrastructure.LanguageManager.GetString(674);
						break;
					case ProductFlag.PriceHidden:
						e.Value = infrastructure.LanguageManager.GetString(675);
						break;
					case ProductFlag.Sale:
						e.Value = infrastructure.LanguageManager.GetString(676);
						break;
					case ProductFlag.SaleForbidden:
						e.Value = infrastructure.LanguageManager.GetString(677);
						break;
					// Each of the three sign flags can take a custom label from the SQL config
					// section "OWNFIELD" under nproductsigns_1, _2 or _3; when that value is
					// absent, the localized default label is used.
					case ProductFlag.Sign1:
						if (infrastructure.SQLConfig.ValueExists("OWNFIELD", "nproductsigns_1"))
							e.Value = infrastructure.SQLConfig.ReadString("OWNFIELD", "nproductsigns_1");
						else
							e.Value = infrastructure.LanguageManager.GetString(734);
						break;
					case ProductFlag.Sign2:
						if (infrastructure.SQLConfig.ValueExists("OWNFIELD", "nproductsigns_2"))
							e.Value = infrastructure.SQLConfig.ReadString("OWNFIELD", "nproductsigns_2");
						else
							e.Value = infrastructure.LanguageManager.GetString(735);
						break;
					case ProductFlag.Sign3:
						if (infrastructure.SQLConfig.ValueExists("OWNFIELD", "nproductsigns_3"))
							e.Value = infrastructure.SQLConfig.ReadString("OWNFIELD", "nproductsigns_3");
						else
							e.Value = infrastructure.LanguageManager.GetString(736);
						break;
					case ProductFlag.Tip:
						e.Value = infrastructure.LanguageManager.GetString(930);
						break;
					case ProductFlag.FreeShipping:
						e.Value = infrastructure.LanguageManager.GetString(3761);
						break;
					case ProductFlag.FreeShippingForOrder:
						e.Value = infrastructure.LanguageManager.GetString(3896);
						break;
					case ProductFlag.Forbidden:
						e.Value = infrastructure.LanguageManager.GetString(3897);
						break;
					case ProductFlag.XmlForbidden:
						e.Value = infrastructure.LanguageManager.GetString(3898);
						break;				
				}
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
		}

		/// <summary>
		/// When focus leaves the unit box, the text is trimmed and stored. A non-empty unit is
		/// added to the dropdown only if it is not already listed: " kg " is stored as "kg" and
		/// added once, and leaving again with "kg" finds it and adds nothing.
		/// </summary>
		private void leMernaJednotka_Leave(object sender, EventArgs e)
		{
			try
			{
				if (ActualItemObject != null && !disableEvents)
				{
					leMernaJednotka.Text = leMernaJednotka.Text.Trim();
					ActualItemObject.MeasurementUnit = leMernaJednotka.Text;
					if (ActualItemObject.MeasurementUnit != string.Empty)
					{
						if (leMernaJednotka.Items.IndexOf(ActualItemObject.MeasurementUnit) == -1)
							leMernaJednotka.Items.Add(ActualItemObject.MeasurementUnit);
					}
					DataChanged();
					// The quantity formats are refreshed so they show the new unit, and the unit
					// list is then saved through SaveMeasurementUnits.
					UpdateMeasureUnit();
					SaveMeasurementUnits();
				}
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
		}

		#region Data changed zpracoval

		/// <summary>
		/// Marks this control as dirty and forwards the notification to the master edit form. The
		/// call does nothing while disableEvents is set or when no master form is attached, and in
		/// both cases dataChanged is left unchanged.
		/// </summary>
		public void DataChanged()
		{
			if (!disableEvents)
			{
				if (masterEditForm != null)
				{
					this.dataChanged = true;
					masterEditForm.DataChanged();
				}
			}
		}
		#endregion

		/// <summary>
		/// Sets the four quantity edits to the format "{0} " plus the item's unit, or localized
		/// string 631 when the unit is null or empty; for example, unit "kg" gives "{0} kg".
		/// ActualItemObject must not be null here.
		/// </summary>
		private void UpdateMeasureUnit()
		{
			lePriceAmount.CurrencyFormat = leUnitAmount.CurrencyFormat = leItemsInStore.CurrencyFormat =
				leItemsInPackage.CurrencyFormat = "{0} " +
					(string.IsNullOrEmpty(ActualItemObject.MeasurementUnit) ? InstanceInfo.Infrastructure.LanguageManager.GetString(631) : ActualItemObject.MeasurementUnit);
			leItemsInPackage.CurrencyFormat = lePriceAmount.CurrencyFormat;

			// When only whole packages are sold, the unit amount edit uses string 2785 in place of
			// the unit, which overrides the format set just above.
			if (ActualItemObject.OnlySellWholePackages)
			{
				leUnitAmount.CurrencyFormat = "{0} " + infrastructure.LanguageManager.GetString(2785);
			}
		}

		/// <summary>
		/// Chooses one of three format strings by value: exactly 1 gives 748, values strictly
		/// between 1 and 5 (such as 2, 4 or 2.5) give 749, and any other value, including 0 and 5,
		/// gives 750. int.MinValue counts as no value and leaves the format unchanged.
		/// </summary>
		private void leWarranty_OnValueChanged(object sender, EventArgs e)
		{
			try
			{
				double value = ((LabeledCurrencyEdit)sender).Value;

				if (value != int.MinValue)
				{
					if (value == 1)
						((LabeledCurrencyEdit)sender).CurrencyFormat = infrastructure.LanguageManager.GetString(748);
					else
					{
						if (value > 1 && value < 5)
							((LabeledCurrencyEdit)sender).CurrencyFormat = infrastructure.LanguageManager.GetString(749);
						else
							((LabeledCurrencyEdit)sender).CurrencyFormat = infrastructure.LanguageManager.GetString(750);
					}
				}

				// The format is updated even while disableEvents is set, so values loaded into the
				// edit also get the right wording; only the write to the item is gated.
				if (ActualItemObject != null && !disableEvents)
				{
					ActualItemObject.Guarantee = leWarranty.Value;
					DataChanged();
				}
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
		}

		/// <summary>
		/// Uses the same three-way choice as the warranty handler, with strings 751, 752 and 753
		/// for delivery time.
		/// </summary>
		private void leDeliveryTime_OnValueChanged(object sender, EventArgs e)
		{
			try
			{
				double value = ((LabeledCurrencyEdit)sender).Value;
				if (value != int.MinValue)
				{
					if (value == 1)
						((LabeledCurrencyEdit)sender).CurrencyFormat = infrastructure.LanguageManager.GetString(751);
					else
					{
						if (value > 1 && value < 5)
							((LabeledCurrencyEdit)sender).CurrencyFormat = infrastructure.LanguageManager.GetString(752);
						else
							((LabeledCurrencyEdit)sender).CurrencyFormat = infrastructure.LanguageManager.GetString(753);
					}
				}
				if (ActualItemObject != null && !disableEvents)
				{
					ActualItemObject.DeliveryTime = leDeliveryTime.Value;
					DataChanged();
				}
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
		}

		/// <summary>
		/// Keeps the parameters panel at half the client area width using integer division, so a
		/// width of 801 gives 400.
		/// </summary>
		private void pnl1ClientArea_Resize(object sender, EventArgs e)
		{
			try
			{
				pnlParamsContainer.Width = pnl1ClientArea.Width / 2;
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
		}

		private void leUnitAmount_OnValueChanged(object sender, EventArgs e)
		{
			try
			{
				if (ActualItemObject != null && !disableEvents)
				{
					ActualItemObject.PieceAmount = leUnitAmount.Value;
					DataChanged();
				}
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
		}

		private void lePriceAmount_OnValueChanged(object sender, EventArgs e)
		{
			try
			{
				if (ActualItemObject != null && !disableEvents)
				{
					ActualItemObject.AmountUnit = lePriceAmount.Value;
					DataChanged();
				}
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
		}

		/// <summary>
		/// A new product type is accepted only if CheckAssembliesForProductTypeAssembly allows it.
		/// Otherwise the combo box is reset to the stored type, because the combo index is used
		/// directly as the EnumProductType value and is stored as a short.
		/// </summary>
		private void cbType_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (ActualItemObject != null && !disableEvents)
				{
					if (disableEvents)
						ActualItemObject.Type = (short)cbType.SelectedIndex;
					else
					{
						if (CheckAssembliesForProductTypeAssembly((EnumProductType)cbType.SelectedIndex))
						{
							ActualItemObject.Type = (short)cbType.SelectedIndex;
							DataChanged();
						}
						else
						{
							cbType.SelectedIndex = ActualItemObject.Type;
						}
					}
					// The Components tab is shown only for types other than generic and simple
					// products. The IndexOf checks stop the page from being added twice or removed
					// when it is absent, and a re-added page goes to the end of the tabs.
					if (ActualItemObject.Type == (int)EnumProductType.pt_GenericProduct || ActualItemObject.Type == (int)EnumProductType.pt_SimpleProduct)
					{
						if (tcMain.TabPages.IndexOf(tpComponents) >= 0)
							tcMain.TabPages.Remove(tpComponents);
					}
					else
					{
						if (tcMain.TabPages.IndexOf(tpComponents) == -1)
							tcMain.TabPages.Add(tpComponents);
					}
				}
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
		}

		/// <summary>
		/// The combo index is stored directly as the item's Kind code, so the list order must match
		/// those codes.
		/// </summary>
		private void cbKind_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (ActualItemObject != null && !disableEvents)
				{
					ActualItemObject.Kind = (short)cbKind.SelectedIndex;
					DataChanged();
				}
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
		}

		private void dtAddedOn_ValueChanged(object sender, EventArgs e)
		{
			try
			{
				if (ActualItemObject != null && !disableEvents)
				{
					ActualItemObject.AddedOn = dtAddedOn.Value;
					DataChanged();
				}
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
		}

		private void leItemsInStore_OnValueChanged(object sender, EventArgs e)
		{
			try
			{
				if (ActualItemObject != null && !disableEvents)
				{
					ActualItemObject.AmountInStore = leItemsInStore.Value;
					DataChanged();
				}
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
		}

		private void leMass_OnValueChanged(object sender, EventArgs e)
		{
			try
			{
				if (ActualItemObject != null && !disableEvents)
				{
					ActualItemObject.Weight = leMass.Value;
					DataChanged();
				}
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
		}

		private void lePackageMass_OnValueChanged(object sender, EventArgs e)
		{
			try
			{
				if (ActualItemObject != null && !disableEvents)
				{
					ActualItemObject.PackingWeight = lePackageMass.Value;
					DataChanged();
				}
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
		}

		private void leItemsInPackage_OnValueChanged(object sender, EventArgs e)
		{
			if (ActualItemObject != null && !disableEvents)
			{
				ActualItemObject.PiecesInPackage = leItemsInPackage.Value;
				DataChanged();
			}
		}

		private void cbOnePackage_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if (ActualItemObject != null && !disableEvents)
				{
					ActualItemObject.AlwaysSeparatePack = cbOnePackage.Checked;
					DataChanged();
				}
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
		}

		/// <summary>
		/// Switching whole-package mode converts the unit amount between pieces and packages,
		/// rounding up. With 25 pieces and 10 per package, checking the box gives ceil(2.5) = 3
		/// packages, and unchecking it turns 3 back into 30 pieces. The conversion runs only when
		/// both the package size and the piece amount are positive.
		/// </summary>
		private void cbWholePackage_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if (ActualItemObject != null && !disableEvents)
				{
					ActualItemObject.OnlySellWholePackages = cbWholePackage.Checked;
					// The format is updated before the amount changes, so the converted value is
					// shown with the matching package or unit wording.
					UpdateMeasureUnit();

					if ((ActualItemObject.PiecesInPackage > 0) && (ActualItemObject.PieceAmount > 0))
					{
						if (ActualItemObject.OnlySellWholePackages)
						{
							if (ActualItemObject.PiecesInPackage > 0)
								leUnitAmount.Value = Math.Ceiling(leUnitAmount.Value / ActualItemObject.PiecesInPackage);
						}
						else
						{
							if (ActualItemObject.PiecesInPackage > 0)
								leUnitAmount.Value = Math.Ceiling(leUnitAmount.Value * ActualItemObject.PiecesInPackage);
						}
					}

					DataChanged();
				}
				// The package-count field turns light salmon when whole packages are required but
				// no count has been entered. This line runs even while events are disabled, so the
				// highlight also reflects loaded data.
				leItemsInPackage.BackColor = cbWholePackage.Checked && string.IsNullOrEmpty(leItemsInPackage.Text) ? Color.LightSalmon : Color.White;
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
		}

		/// <summary>
		/// This handler is gated only by disableEvents and does not check ActualItemObject for
		/// null.
		/// </summary>
		private void cbAllInOnePack_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if (!disableEvents)
				{
					ActualItemObject.AllInOnePack = cbAllInOnePack.Checked;
					DataChanged();
				}
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
		}

		/// <summary>
		/// Nothing gates this handler, so it also runs during loads; DataChanged then does nothing
		/// while disableEvents is set.
		/// </summary>
		private void cbSupportPartialPacking_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				ActualItemObject.SupportPartialPacking = cbSupportPartialPacking.Checked;
				DataChanged();
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
		}

		/// <summary>
		/// ItemCheck fires before the list updates its own state, so the new value is read from
		/// e.NewValue rather than from the list. Each flag is copied to the matching boolean on the
		/// item.
		/// </summary>
		private void lbFlags_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			try
			{
				switch ((ProductFlag)lbFlags.Items[e.Index])
				{
					case ProductFlag.Action:
						ActualItemObject.Action = e.NewValue == CheckState.Checked;
						DataChanged();
						break;
					case ProductFlag.Hidden:
						ActualItemObject.Hidden = e.NewValue == CheckState.Checked;
						DataChanged();
						break;
					case ProductFlag.New:
						ActualItemObject.New = e.NewValue == CheckState.Checked;
						DataChanged();
						break;
					case ProductFlag.NotInStore:
						ActualItemObject.NotInStore = e.NewValue == CheckState.Checked;
						DataChanged();
						break;
					case ProductFlag.Preparing:
						ActualItemObject.Preparing = e.NewValue == CheckState.Checked;
						DataChanged();
						break;
					case ProductFlag.PriceHidden:
						ActualItemObject.PriceHidden = e.NewValue == CheckState.Checked;
						DataChanged();
						break;
					case ProductFlag.Sale:
						ActualItemObject.Sale = e.NewValue == CheckState.Checked;
						DataChanged();
						break;
					case ProductFlag.SaleForbidden:
						ActualItemObject.SaleForbidden = e.NewValue == CheckState.Checked;
						DataChanged();
						break;
					case ProductFlag.Sign1:
						ActualItemObject.Sign1 = e.NewValue == CheckState.Checked;
						DataChanged();
						break;
					case ProductFlag.Sign2:
						ActualItemObject.Sign2 = e.NewValue == CheckState.Checked;
						DataChanged();
						break;
					case ProductFlag.Sign3:
						ActualItemObject.Sign3 = e.NewValue == CheckState.Checked;
						DataChanged();
						break;
					case ProductFlag.Tip:
						ActualItemObject.Tip = e.NewValue == CheckState.Checked;
						DataChanged();
						break;
					// The two shipping flags are linked: clearing FreeShipping also clears the
					// for-order flag in the list, and setting FreeShippingForOrder also sets
					// FreeShipping. As a result, the for-order flag can be set only together with
					// free shipping.
					case ProductFlag.FreeShipping:
						ActualItemObject.FreeShipping = e.NewValue == CheckState.Checked;
						if (!ActualItemObject.FreeShipping)
							SetFlagInList(ProductFlag.FreeShippingForOrder, false);
						DataChanged();
						break;
					case ProductFlag.FreeShippingForOrder:
						ActualItemObject.FreeShippingForOrder = e.NewValue == CheckState.Checked;
						if (ActualItemObject.FreeShippingForOrder)
							SetFlagInList(ProductFlag.FreeShipping, true);
						DataChanged();
						break;
					case ProductFlag.Forbidden:
						ActualItemObject.Forbidden = e.NewValue == CheckState.Checked;
						DataChanged();
						break;
					case ProductFlag.XmlForbidden:
						ActualItemObject.XMLForbidden = e.NewValue == CheckState.Checked;
						DataChanged();
						break;
				}
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
		}

		/// <summary>
		/// When focus leaves the name field, the trimmed name is written to the attribute record of
		/// the selected language. If that language has no record, one is created for the active
		/// language and read back again.
		/// </summary>
		private void leProductName_Leave(object sender, EventArgs e)
		{
			try
			{
				leProductName.Text = leProductName.Text.Trim();
				ProductBaseLangAttrs pbla = (ProductBaseLangAttrs)tbLangAttrs.GetLanguageAttribute(ActualItemObject.ProductBase.ProductBaseLangAttrs,
					tbLangAttrs.GetSelectedLanguageID());
				if (pbla == null && ActualItemObject != null)
				{
					ActualItemObject.AddNewProductAttrs(InstanceInfo.Infrastructure.ActiveLanguage);
					tbLangAttrs.RefreshLanguages(ActualItemObject.ProductBase.ProductBaseLangAttrs);
					pbla = (ProductBaseLangAttrs)tbLangAttrs.GetLanguageAttribute(ActualItemObject.ProductBase.ProductBaseLangAttrs, tbLangAttrs.GetSelectedLanguageID());
				}
				if (pbla != null)
				{
					// DataChanged is raised only when the name really differs, and the item's own
					// Name is updated only when it is already non-null.
					if (pbla.Name != leProductName.Text)
					{
						pbla.Name = leProductName.Text;
						if (ActualItemObject.Name != null)
							ActualItemObject.Name = leProductName.Text;
						DataChanged();
					}
				}
				else
				{
					if (ActualItemObject.Name != null)
					{
						ActualItemObject.Name = leProductName.Text;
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
		/// The value is compared before it is assigned, so merely tabbing through the field does
		/// not mark the item as changed.
		/// </summary>
		private void leCatalogueNumber_Leave(object sender, EventArgs e)
		{
			try
			{
				leCatalogueNumber.Text = leCatalogueNumber.Text.Trim();
				if (ActualItemObject.CatalogueNumber != leCatalogueNumber.Text)
				{
					ActualItemObject.CatalogueNumber = leCatalogueNumber.Text;
					DataChanged();
				}
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
		}

		/// <summary>
		/// Opens the VAT rate codebook for selection. A rate is applied, and its description shown,
		/// only when exactly one item comes back; any other count leaves the item unchanged.
		/// </summary>
		private void btnSelectVATRate_Click(object sender, EventArgs e)
		{
			try
			{
				List<BaseBusinessObject> ProductVATRates = CodebookHelper.ShowCodebookForSelection(false, new VATRatesCodebook(), infrastructure);

				if (ProductVATRates.Count == 1)
				{
					ActualItemObject.VATRate = (VATRate)ProductVATRates[0];
					leVATRate.Text = ActualItemObject.VATRate.Description;
					DataChanged();
				}
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
		}

		/// <summary>
		/// Follows the same pattern as the VAT selection: a single returned manufacturer is stored
		/// and its name shown.
		/// </summary>
		private void btnSelectManufacturer_Click(object sender, EventArgs e)
		{
			try
			{
				List<BaseBusinessObject> codebookItems = CodebookHelper.ShowCodebookForSelection(false, new ManufacturersCodebook(), infrastructure);

				if (codebookItems.Count == 1)
				{
					ActualItemObject.Manufacturer = (Manufacturer)codebookItems[0];
					leManufacturer.Text = ActualItemObject.Manufacturer.Name;

					DataChanged();
				}
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
		}

		/// <summary>
		/// Follows the same pattern for suppliers: a single returned supplier is stored and its
		/// name shown.
		/// </summary>
		private void btnSelectSupplier_Click(object sender, EventArgs e)
		{
			try
			{
				List<BaseBusinessObject> codebookItems = CodebookHelper.ShowCodebookForSelection(false, new SuppliersCodebook(), infrastructure);

				if (codebookItems.Count == 1)
				{
					ActualItemObject.Supplier = (Supplier)codebookItems[0];
					leSupplier.Text = ActualItemObject.Supplier.Name;

					DataChanged();
				}
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
		}

		/// <summary>
		/// Brings the tree check marks in line with the item's Inlevels: all marks are cleared,
		/// then each level's node is checked and scrolled into view. Levels with no node in the
		/// tree are skipped.
		/// </summary>
		private void ShowProductCategories()
		{
			// This flag stops categoryTreeView_AfterCheck from treating these check marks as user
			// edits, which would otherwise add the levels again and mark the item as dirty.
			disableCategoryCheckEvent = true;
			categoryTreeView.BeginUpdate();
			try
			{
				categoryTreeView.ClearCheckBoxes();

				TreeNode node = null;

				for (int i = 0; i < ActualItemObject.Inlevels.Count; i++)
				{
					node = categoryTreeView.GetLevelNode(ActualItemObject.Inlevels[i].Level.IDLevel);
					if (node != null)
					{
						node.Checked = true;
						node.EnsureVisible();
					}
				}
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
			finally
			{
				// EndUpdate sits in finally so tree drawing resumes even after an error. The flag
				// is reset afterwards; because the catch swallows the exception, that reset still
				// runs.
				categoryTreeView.EndUpdate();
			}
			disableCategoryCheckEvent = false;
		}

		/// <summary>
		/// Checking a node adds its Level to the item. Unchecking searches Inlevels for the entry
		/// with the same IDLevel and removes it by index. Nodes with no Level change nothing, but
		/// DataChanged is still called.
		/// </summary>
		private void categoryTreeView_AfterCheck(object sender, TreeViewEventArgs e)
		{
			if (disableCategoryCheckEvent) // process events only when control is active
				return;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				if (e.Node.Checked)
				{
					Level level = categoryTreeView.GetLevel(e.Node);
					if (level != null)
						ActualItemObject.AddNewLevel(level);
				}
				else
				{
					Level level = categoryTreeView.GetLevel(e.Node);
					if (level != null)
					{
						int idx = -1;
						for (int x = 0; x < ActualItemObject.Inlevels.Count; x++)
						{
							if (ActualItemObject.Inlevels[x].Level.IDLevel == level.IDLevel)
							{
								idx = x;
								break;
							}
						}
						ActualItemObject.Inlevels.Remove(idx);
					}
				}
				DataChanged();
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
			finally
			{
				// The wait cursor is restored in finally, so it is reset even when the update
				// fails.
				Cursor.Current = Cursors.Default;
			}

		}

		/// <summary>
		/// Saves the category tree's node states when the master form closes.
		/// </summary>
		public void MasterFormClosing()
		{
			categoryTreeView.DoSaveNodeStates();
		}

		private void lbKeyWords_UpdateKeywordButtons(object sender, EventArgs e)
		{
			try
			{
				UpdateKeywordButtons();
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
		}

		/// <summary>
		/// Adding a keyword requires a selected language, while updating or deleting one requires a
		/// non-empty keyword list with an item selected.
		/// </summary>
		private void UpdateKeywordButtons()
		{
			btnAddKeyWord.Enabled = tbLangAttrs.GetSelectedLanguageID() != -1;
			btnUpdateKeyWord.Enabled = lbKeyWords.Items.Count > 0 && !(lbKeyWords.SelectedIndex < 0);
			btnDeleteKeyWord.Enabled = lbKeyWords.Items.Count > 0 && !(lbKeyWords.SelectedIndex < 0);
		}
	}
}
