/*
 * Edits a product's discount and margin rules, its per-language title, friendly name and page
 * description, and its property groups and price-list grid. Each Show* method copies state from
 * ActualItemObject into the controls. It sets disableEvents while doing so, so the change handlers
 * it triggers return early instead of writing back. When the user changes a control, the handlers
 * write to the cached business objects (actionDiscount, discountToRecommendedPrice,
 * marginToBuyingPrice, minimalMarginToBuyingPrice), call DataChanged, and usually re-run the
 * matching Show* method so clamped values reappear. New rule objects are always created with Add*,
 * then PrepareForUpdate, and only then get their values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.Codebooks;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.Designer.GUI.Dialogs;
using Quaretix.ValleTra.Misc.Exceptions;

namespace Quaretix.ValleTra.Designer.Modules
{
    public partial class ProductsCodebookEdit : UserControl, IMasterEditControl
    {
        #region Methods

        /// <summary>
        /// Saves the current disableEvents and forces it on, so that setting checkboxes, pickers
        /// and editors here does not run their handlers. The finally block turns it back off only
        /// if it was off on entry, so a handler that calls this while already muted stays muted.
        /// </summary>
        private void ShowProductActionDiscount ()
        {
            bool originalEventsValue = disableEvents;
            disableEvents = true;
            try
            {
                // The cached field is what the value and date handlers write through, so it must
                // hold the product's current discount before those handlers run with events
                // enabled.
                actionDiscount = ActualItemObject.ActionDiscount;

                if (actionDiscount == null)
                {
                    cbUseActionDiscount.Checked = false;
                    // The pickers are set to Now before their earliest date, so the later assignment
                    // is a real change of value.
                    dtpActionDiscountValidSince.Value = DateTime.Now;
                    dtpActionDiscountValidThru.Value = DateTime.Now;
                    dtpActionDiscountValidSince.Value = DateTimePicker.MinimumDateTime;
                    dtpActionDiscountValidThru.Value = DateTimePicker.MinimumDateTime;
                    // Chained assignment: the final price, discount percent and discount amount
                    // editors all become 0.
                    ceDiscountValue.Value = ceActionDiscount.Value = ceFinallyValue.Value = 0;
                }
                else
                {
                    cbUseActionDiscount.Checked = true;
                    ceActionDiscount.Value = actionDiscount.Value;

                    // nejdříve se musí vypočítat cena výchozí pro tuto akci
                    double priceForDisplaying = 0; // default value of end-price
                    // int.MinValue marks an unset price. The net end price wins; otherwise net is
                    // taken from the gross price. Example: gross 242 at VAT 21 gives 242 / 121 *
                    // 100 = 200. If neither price is set, the base stays 0, so both derived values
                    // below show 0.
                    if ((ActualItemObject.EndPriceValue != int.MinValue) || (ActualItemObject.EndPriceValueWithVat != int.MinValue))
                    {
                        if (ActualItemObject.EndPriceValue != int.MinValue)
                            priceForDisplaying = ActualItemObject.EndPriceValue;
                        else
                            priceForDisplaying = ActualItemObject.EndPriceValueWithVat / (100 + ActualItemObject.VatRateValue) * 100;
                    }
                    // hodnota pro zobrazení je vlastně hodnota této ceny
                    // snížená o procentní slevu, kterou uživatel zadá
                    ceFinallyValue.Value = priceForDisplaying * (1 - actionDiscount.Value / 100);

                    // The amount saved is the base minus the final price; in the example, 200 -
                    // 170 = 30.
                    ceDiscountValue.Value = priceForDisplaying - ceFinallyValue.Value;

                    dtpActionDiscountValidSince.Value = actionDiscount.ValidSince;
                    dtpActionDiscountValidThru.Value = actionDiscount.ValidThru;

                    // The end picker's MinDate follows the start date, so the user cannot pick an
                    // end before the start. A start equal to DateTime.MinValue falls back to the
                    // picker's own lowest date.
                    if (dtpActionDiscountValidSince.Value == DateTime.MinValue)
                        dtpActionDiscountValidThru.MinDate = DateTimePicker.MinimumDateTime;
                    else
                    {
                        dtpActionDiscountValidThru.MinDate = dtpActionDiscountValidSince.Value;
                    }

                    ShowDiscountPrice();
                }

                // Runs for both branches: the value and season boxes can be used only while the
                // discount is switched on.
                gbDiscountValue.Enabled = gbActionSeason.Enabled = cbUseActionDiscount.Checked;
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so a failure partway leaves the controls
                // partly filled.
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
            finally
            {
                if (!originalEventsValue)
                    disableEvents = false;
            }
        }

        /// <summary>
        /// The label visibility and the zeroing of the percent editor run before the disableEvents
        /// check, so they also happen while ShowProductActionDiscount loads the panel. Everything
        /// after the check runs only for user clicks.
        /// </summary>
        private void cbUseActionDiscount_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (cbUseActionDiscount.Checked)
                {
                    lblShowDiscountPrice.Visible = true;
                    ShowDiscountPrice();
                }
                else
                {
                    lblShowDiscountPrice.Visible = false;
                    ceActionDiscount.Value = 0;
                }

                if (disableEvents)
                    return;

                gbDiscountValue.Enabled = gbActionSeason.Enabled = cbUseActionDiscount.Checked;

                // Unchecking detaches the product's discount only if one exists. Checking creates
                // one only when none exists, seeding it from the current pickers and the percent
                // editor after PrepareForUpdate.
                if (!cbUseActionDiscount.Checked)
                {
                    if (ActualItemObject.ActionDiscount != null)
                        ActualItemObject.RemoveActionDiscount();
                }
                else
                {
                    if (ActualItemObject.ActionDiscount == null)
                    {
                        actionDiscount = ActualItemObject.AddActionDiscount();
                        actionDiscount.PrepareForUpdate();
                        actionDiscount.ValidSince = dtpActionDiscountValidSince.Value;
                        actionDiscount.ValidThru = dtpActionDiscountValidThru.Value;
                        actionDiscount.Value = ceActionDiscount.Value;
                    }
                }
                // Only the unchecking path calls DataChanged here; the checking path moves focus
                // to the discount amount editor instead.
                if (cbUseActionDiscount.Checked)
                    ceDiscountValue.Focus();
                else
                    DataChanged();
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
        }

        /// <summary>
        /// Caps the percent at 100 with no lower bound. Example: 150 is stored and shown as 100.
        /// The write-back to the editor happens with events disabled, so it does not re-enter this
        /// handler.
        /// </summary>
        private void ceActionDiscount_OnValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (!disableEvents)
                {
                    actionDiscount.Value = Math.Min(ceActionDiscount.Value, 100);
                    disableEvents = true;
                    ceActionDiscount.Value = actionDiscount.Value;

                    // Same base-price choice as in ShowProductActionDiscount: net end price, else
                    // gross converted to net, else 0.
                    double priceForDisplaying = 0; // default value of end-price											
                    if ((ActualItemObject.EndPriceValue != int.MinValue) || (ActualItemObject.EndPriceValueWithVat != int.MinValue))
                    {
                        if (ActualItemObject.EndPriceValue != int.MinValue)
                            priceForDisplaying = ActualItemObject.EndPriceValue;
                        else
                            priceForDisplaying = ActualItemObject.EndPriceValueWithVat / (100 + ActualItemObject.VatRateValue) * 100;
                    }

                    ceFinallyValue.Value = priceForDisplaying * (1 - actionDiscount.Value / 100);
                    ceDiscountValue.Value = priceForDisplaying - ceFinallyValue.Value;

                    ShowDiscountPrice();

                    // Events are re-enabled before DataChanged, so any handlers that DataChanged
                    // triggers run normally.
                    disableEvents = false;
                    DataChanged();
                }
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
                // The guard ensures disableEvents was off on entry, so turning it off here
                // restores that state after a failure instead of leaving the form muted.
                disableEvents = false;
            }
        }

        /// <summary>
        /// Stores the new start and pushes the end up to it if the end is earlier. Example: start
        /// 10th with end 5th makes the end the 10th. The panel is then reloaded, which updates both
        /// pickers and the end picker's MinDate.
        /// </summary>
        private void dtpActionDiscountValidSince_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (!disableEvents)
                {
                    actionDiscount.ValidSince = dtpActionDiscountValidSince.Value;
                    if (actionDiscount.ValidThru < actionDiscount.ValidSince)
                        actionDiscount.ValidThru = actionDiscount.ValidSince;
                    ShowProductActionDiscount();
                    DataChanged();
                }
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
        }

        /// <summary>
        /// An end earlier than the start is clamped back to the start. The reload then puts the
        /// corrected date back into the picker.
        /// </summary>
        private void dtpActionDiscountValidThru_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (!disableEvents)
                {
                    actionDiscount.ValidThru = dtpActionDiscountValidThru.Value;
                    if (actionDiscount.ValidThru < actionDiscount.ValidSince)
                        actionDiscount.ValidThru = actionDiscount.ValidSince;
                    ShowProductActionDiscount();
                    DataChanged();
                }
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
        }

        /// <summary>
        /// The recommended-price discount is offered only when the price module uses recommended
        /// prices, the product has a recommended price list and it has no end price list. Otherwise
        /// the warning panel is shown instead.
        /// </summary>
        private void ShowDiscountToRecommendedPrice()
        {
            bool originalEventsValue = disableEvents;
            disableEvents = true;

            try
            {
                if (infrastructure.BusinessCore.PriceModule.UsingRecommendedPrice && ActualItemObject.RecommendedPriceList != null && ActualItemObject.EndPriceList == null)
                {
                    cbDiscountToRecommendedPrice.Visible = ceDiscountToRecommendedPrice.Visible = true;
                    pnlDiscountToRecommendedPriceWarning.Visible = false;

                    discountToRecommendedPrice = ActualItemObject.DiscountToRecommendedPrice;
                    if (discountToRecommendedPrice == null)
                    {
                        cbDiscountToRecommendedPrice.Checked = false;
                    }
                    else
                    {
                        cbDiscountToRecommendedPrice.Checked = true;
                        ceDiscountToRecommendedPrice.Value = discountToRecommendedPrice.Value;
                    }
                    ceDiscountToRecommendedPrice.Enabled = cbDiscountToRecommendedPrice.Checked;
                }
                else
                {
                    cbDiscountToRecommendedPrice.Visible = ceDiscountToRecommendedPrice.Visible = false;
                    pnlDiscountToRecommendedPriceWarning.Visible = true;
                    // Unchecking here runs with events disabled, so the checkbox handler returns
                    // early and the product's discount object is not removed by this refresh.
                    cbDiscountToRecommendedPrice.Checked = false;
                    ceDiscountToRecommendedPrice.Enabled = cbDiscountToRecommendedPrice.Checked;
                }
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
            finally
            {
                if (!originalEventsValue)
                    disableEvents = false;
            }
        }

        /// <summary>
        /// Checking attaches a new discount starting at 0. Unchecking zeroes the editor and
        /// detaches the discount from the product. The refresh afterwards re-reads the cached field
        /// and the visibility conditions.
        /// </summary>
        private void cbDiscountToRecommendedPrice_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (disableEvents) return;

                ceDiscountToRecommendedPrice.Enabled = cbDiscountToRecommendedPrice.Checked;

                if (cbDiscountToRecommendedPrice.Checked)
                {
                    discountToRecommendedPrice = ActualItemObject.AddDiscountToRecommendedPrice();
                    discountToRecommendedPrice.PrepareForUpdate();
                    discountToRecommendedPrice.Value = 0;
                }
                else
                {
                    ceDiscountToRecommendedPrice.Value = 0;
                    ActualItemObject.RemoveDiscountToRecommendedPrice();
                }

                ShowDiscountToRecommendedPrice();

                DataChanged();
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
        }

        private void ceDiscountToRecommendedPrice_OnValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (disableEvents) return;

                // Clamps to the range 0..100. Example: -5 becomes 0 and 130 becomes 100. The
                // editor is not written directly; the refresh below reloads it from the object, so
                // 130 is shown as 100.
                discountToRecommendedPrice.Value = Math.Max(0, Math.Min(ceDiscountToRecommendedPrice.Value, 100));
                DataChanged();
                ShowDiscountToRecommendedPrice();
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
        }

        /// <summary>
        /// Fills the warning panel with a left-to-right gradient, angle 0, from a fixed colour to
        /// transparent. The sender is cast to Panel, so this handler fits only panels. The using
        /// block disposes the brush.
        /// </summary>
        private void pnlDiscountToRecommendedPriceWarning_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                using (LinearGradientBrush brush = new LinearGradientBrush(((Panel)sender).ClientRectangle, Color.FromArgb(255, 220, 220), Color.Transparent, 0f))
                    e.Graphics.FillRectangle(brush, ((Panel)sender).ClientRectangle);
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
        }

        /// <summary>
        /// Depends only on the buying-price check setting. When that is off, the cached field is
        /// cleared and both controls are disabled rather than hidden, unlike the recommended-price
        /// and margin panels.
        /// </summary>
        private void ShowMinimalMarginToBuyingPrice()
        {
            bool originalEventsValue = disableEvents;
            disableEvents = true;

            try
            {
                if (infrastructure.BusinessCore.PriceModule.CheckBuyingPriceEnabled)
                {
                    minimalMarginToBuyingPrice = ActualItemObject.MinimalMarginToBuyingPrice;
                    cbMinimalMarginToBuyingPrice.Enabled = true;
                    if (minimalMarginToBuyingPrice != null)
                    {
                        cbMinimalMarginToBuyingPrice.Checked = true;
                        ceMinimalMarginToBuyingPrice.Enabled = true;
                        ceMinimalMarginToBuyingPrice.Value = minimalMarginToBuyingPrice.Value;
                    }
                    else
                    {
                        ceMinimalMarginToBuyingPrice.Enabled = false;
                        cbMinimalMarginToBuyingPrice.Checked = false;
                    }
                }
                else
                {
                    minimalMarginToBuyingPrice = null;
                    cbMinimalMarginToBuyingPrice.Enabled = ceMinimalMarginToBuyingPrice.Enabled = false;
                    cbMinimalMarginToBuyingPrice.Checked = false;
                }
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
            finally
            {
                if (!originalEventsValue)
                    disableEvents = false;
            }
        }

        /// <summary>
        /// Same pattern as the recommended-price checkbox: checking attaches a new minimum margin
        /// at 0, unchecking zeroes the editor and detaches it, and then the panel is refreshed.
        /// </summary>
        private void cbMinimalMarginToBuyingPrice_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (disableEvents) return;

                ceMinimalMarginToBuyingPrice.Enabled = cbMinimalMarginToBuyingPrice.Checked;

                if (cbMinimalMarginToBuyingPrice.Checked)
                {
                    minimalMarginToBuyingPrice = ActualItemObject.AddMinimalMarginToBuyingPrice();
                    minimalMarginToBuyingPrice.PrepareForUpdate();
                    minimalMarginToBuyingPrice.Value = 0;
                }
                else
                {
                    ceMinimalMarginToBuyingPrice.Value = 0;
                    ActualItemObject.RemoveMinimalMarginToToBuyingPrice();
                }

                ShowMinimalMarginToBuyingPrice();

                DataChanged();
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
        }

        /// <summary>
        /// Has no try block, unlike its siblings, so an exception here reaches the event's caller.
        /// Only a lower bound of 0 is applied, so values above 100 are kept, and the panel is not
        /// refreshed afterwards.
        /// </summary>
        private void ceMinimalMarginToBuyingPrice_OnValueChanged(object sender, EventArgs e)
        {
            if (disableEvents) return;

            minimalMarginToBuyingPrice.Value = Math.Max(0, ceMinimalMarginToBuyingPrice.Value);
            DataChanged();
        }

        /// <summary>
        /// The margin is offered only when buying prices are in use, the product has a buying price
        /// list and it has no end price list. In the other branch the checkbox keeps its checked
        /// state and is only hidden.
        /// </summary>
        private void ShowMarginToBuyingPrice()
        {
            bool originalEventsValue = disableEvents;
            disableEvents = true;

            try
            {
                if (infrastructure.BusinessCore.PriceModule.UsingBuyingPrice && ActualItemObject.BuyingPriceList != null && ActualItemObject.EndPriceList == null)
                {
                    marginToBuyingPrice = ActualItemObject.MarginToBuyingPrice;

                    cbMarginToBuyingPrice.Visible = ceMarginToBuyingPrice.Visible = true;
                    pnlMarginToBuyingPriceWarning.Visible = false;

                    if (marginToBuyingPrice == null)
                    {
                        ceMarginToBuyingPrice.Enabled = false;
                        cbMarginToBuyingPrice.Checked = false;
                    }
                    else
                    {
                        ceMarginToBuyingPrice.Enabled = true;
                        cbMarginToBuyingPrice.Checked = true;
                        ceMarginToBuyingPrice.Value = marginToBuyingPrice.Value;
                    }
                }
                else
                {
                    marginToBuyingPrice = null;
                    cbMarginToBuyingPrice.Visible = ceMarginToBuyingPrice.Visible = false;
                    pnlMarginToBuyingPriceWarning.Visible = true;
                }
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
            finally
            {
                if (!originalEventsValue)
                    disableEvents = false;
            }
        }

        private void cbMarginToBuyingPrice_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (disableEvents) return;

                if (cbMarginToBuyingPrice.Checked)
                {
                    marginToBuyingPrice = ActualItemObject.AddMarginToBuyingPrice();
                    marginToBuyingPrice.PrepareForUpdate();
                    marginToBuyingPrice.Value = 0;
                }
                else
                {
                    // Detaching happens only while a cached margin exists. After a refresh that
                    // hid the panel the field is null, so nothing is removed.
                    if (marginToBuyingPrice != null)
                    {
                        ceMarginToBuyingPrice.Value = 0;
                        ActualItemObject.RemoveMarginToToBuyingPrice();
                    }
                }

                ShowMarginToBuyingPrice();

                DataChanged();
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
        }

        private void ceMarginToBuyingPrice_OnValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (disableEvents) return;

                // Negative input is stored as 0. The refresh then reloads the editor from the
                // object, so -3 is shown as 0.
                marginToBuyingPrice.Value = Math.Max(0, ceMarginToBuyingPrice.Value);
                DataChanged();
                ShowMarginToBuyingPrice();
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
        }

        #endregion Methods

        /// <summary>
        /// Shared text-change handler. The change is reported only while events are enabled, but
        /// the items-in-package box is recoloured every time: it is highlighted when whole-package
        /// is checked and the box is empty.
        /// </summary>
        private void TextBoxTextChanged(object sender, EventArgs e)
        {
            if (!disableEvents)
                DataChanged();
            leItemsInPackage.BackColor = ((cbWholePackage.Checked) && (string.IsNullOrEmpty(leItemsInPackage.Text))) ? Color.LightSalmon : Color.White;
        }

        #region Editovani jazykovych atributu produktu

        /// <summary>
        /// Trims the box, then looks up the language attributes for the language selected in
        /// tbLangAttrs. The value is written, and DataChanged called, only when it differs, so
        /// leaving an unchanged box does not mark the product as edited. With no attributes for
        /// that language, nothing is stored.
        /// </summary>
        private void tbFriendlyName_Leave(object sender, EventArgs e)
        {
            try
            {
                tbFriendlyName.Text = tbFriendlyName.Text.Trim();

                ProductBaseLangAttrs langAttrs = (ProductBaseLangAttrs)tbLangAttrs.GetLanguageAttribute(ActualItemObject.ProductBase.ProductBaseLangAttrs, tbLangAttrs.GetSelectedLanguageID());

                if (langAttrs != null)
                {
                    if (langAttrs.FriendlyName != tbFriendlyName.Text)
                    {
                        langAttrs.FriendlyName = tbFriendlyName.Text;
                        if (!disableEvents)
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
        /// Same trim, lookup and compare-before-write pattern, applied to the title.
        /// </summary>
        private void tbTitle_Leave(object sender, EventArgs e)
        {
            try
            {
                tbTitle.Text = tbTitle.Text.Trim();

                ProductBaseLangAttrs langAttrs = (ProductBaseLangAttrs)tbLangAttrs.GetLanguageAttribute(ActualItemObject.ProductBase.ProductBaseLangAttrs, tbLangAttrs.GetSelectedLanguageID());

                if (langAttrs != null)
                {
                    if (langAttrs.Title != tbTitle.Text)
                    {
                        langAttrs.Title = tbTitle.Text;
                        if (!disableEvents)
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
        /// Same pattern, applied to the page description.
        /// </summary>
        private void tbPageDescription_Leave(object sender, EventArgs e)
        {
            try
            {
                tbPageDescription.Text = tbPageDescription.Text.Trim();

                ProductBaseLangAttrs langAttrs = (ProductBaseLangAttrs)tbLangAttrs.GetLanguageAttribute(ActualItemObject.ProductBase.ProductBaseLangAttrs, tbLangAttrs.GetSelectedLanguageID());

                if (langAttrs != null)
                {
                    if (langAttrs.PageDescription != tbPageDescription.Text)
                    {
                        langAttrs.PageDescription = tbPageDescription.Text;
                        if (!disableEvents)
                            DataChanged();
                    }
                }
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
        }

        #endregion



        /// <summary>
        /// Routes title edits through the shared handler, so they mark the form dirty like other
        /// text boxes.
        /// </summary>
        private void tbTitle_TextChanged(object sender, EventArgs e)
        {
            TextBoxTextChanged(sender, e);
        }

        /// <summary>
        /// Enabling the title prefills it with the product name when it is empty, then focuses it.
        /// Disabling clears the text and calls the Leave handler directly, so the empty title is
        /// stored at once even though focus never left the box.
        /// </summary>
        private void chbTitleEnabled_CheckedChanged(object sender, EventArgs e)
        {
            if (disableEvents) return;

            tbTitle.Enabled = chbTitleEnabled.Checked;
            if (chbTitleEnabled.Checked)
            {
                if (tbTitle.Text == string.Empty)
                    tbTitle.Text = leProductName.Text;
                tbTitle.Focus();
            }
            else
            {
                tbTitle.Text = string.Empty;
                tbTitle_Leave(sender, e);
            }
        }


        /// <summary>
        /// Has no disableEvents guard, unlike the title checkbox, so it also runs during loading.
        /// Focus moves only when the name is prefilled. Clearing passes through
        /// tbFriendlyName_Leave, which stores the empty name but reports a change only when events
        /// are enabled.
        /// </summary>
        private void chbFriendlyNameEnabled_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                tbFriendlyName.Enabled = chbFriendlyNameEnabled.Checked;
                if (chbFriendlyNameEnabled.Checked)
                {
                    if (tbFriendlyName.Text == string.Empty)
                    {
                        tbFriendlyName.Text = leProductName.Text;
                        tbFriendlyName.Focus();
                    }
                }
                else
                {
                    tbFriendlyName.Text = string.Empty;
                    tbFriendlyName_Leave(sender, e);
                }
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
        }

        private void label2_Click(object sender, EventArgs e)
        {

        }

        private void panel21_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// The selection dialog runs before the try block and the wait cursor. Each selected item
        /// is cast to PropertyGroup, and each of its properties is added as a selectable parameter.
        /// A property the product already has raises EPropertyRefinementExists and is skipped
        /// silently. DataChanged and the grid refresh run once per group that has properties.
        /// </summary>
        private void btnAddPropFromGroup_Click(object sender, EventArgs e)
        {
            List<BaseBusinessObject> selectedItems =
                    CodebookHelper.ShowCodebookForSelection(
                        false,
                        new PropertyGroupsCodebook(),
                        infrastructure
                        );

            Cursor.Current = Cursors.WaitCursor;

            try
            {
                foreach (PropertyGroup group in selectedItems)
                {
                    if (group.Properties.Count > 0)
                    {
                        for (int i = 0; i < group.Properties.Count; i++)
                        {
                            try
                            {
                                ProductSelectableParameter param = ActualItemObject.AddNewSelectableProperty(group.Properties[i]);
                            }
                            catch (EPropertyRefinementExists)
                            {
                            }
                        }
                        
                        if (!disableEvents)
                            DataChanged();
                        
                        ShowProductSelectableParameters();
                    }
                }
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            
        }

        /// <summary>
        /// Refreshes the parameter view before opening the group selection. Then each property of
        /// each selected group is added as a product parameter; a duplicate shows a warning naming
        /// the property's TextID instead of being skipped silently. DataChanged runs for every
        /// non-empty group, even when all of its properties were duplicates, and the grid is
        /// refreshed once after all groups.
        /// </summary>
        private void btnAddFromGroup_Click(object sender, EventArgs e)
        {
            ShowProductParameters();
            
            List<BaseBusinessObject> selectedItems =
                    CodebookHelper.ShowCodebookForSelection(
                        false,
                        new PropertyGroupsCodebook(),
                        infrastructure
                        );

            Cursor.Current = Cursors.WaitCursor;

            try
            {
                foreach (PropertyGroup group in selectedItems)
                {
                    if (group.Properties.Count > 0)
                    {
                        for (int i = 0; i < group.Properties.Count; i++)
                        {
                            try
                            {
                                ProductParameter param = ActualItemObject.AddNewProductParameter(group.Properties[i]);
                            }
                            catch (EPropertyRefinementExists)
                            {
                                Property property = group.Properties[i];
                                StandardHTMLDialog.Show(infrastructure.LanguageManager.GetString(867),
                                    string.Format(infrastructure.LanguageManager.GetString(866), property.ISObject.TextID),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning
                                );
                            }
                        }

                        if (!disableEvents)
                            DataChanged();
                    }
                }
                
                ShowProductParameters();
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }            
        }

        private void dgPriceLists_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            
        }

        // Reseni zaskrtavani ceniku kliknutim do policka "Cena bez DPH" nebo "Cena s DPH"
        private void dgPriceLists_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Header clicks have RowIndex -1 and are ignored. A click in column 1 moves the
                // current cell one column to the right in the same row.
                if ((e.ColumnIndex == 1) && (e.RowIndex > -1)) //kliknuti do policka "Cena bez DPH"
                {
                    dgPriceLists.CurrentCell = dgPriceLists[e.ColumnIndex + 1, e.RowIndex]; //Najede se do policka "Cena s DPH"
                }
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
        }

        /// <summary>
        /// Runs only for user changes. It reapplies the price-list view and saves
        /// rbAllPrice.Checked under the READALLPRICE key in the module's SQL config section, so the
        /// choice persists.
        /// </summary>
        private void chbShowPrices_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (!disableEvents)
                {
                    SetPriceListView();

                    InstanceInfo.Infrastructure.SQLConfig.WriteValue(InstanceInfo.GetSQLConfigModuleSectionName(), "READALLPRICE", rbAllPrice.Checked);
                }
            }
            catch (Exception ex)
            {
                Quaretix.ValleTra.Designer.Codebooks.ProtocolSender.Instance.LogException(ex, infrastructure);
            }
        }
    }
}
