/*
 * Lets the user edit a product's assemblies: the component groups attached to the current item and
 * the per-component settings inside the group selected in lbAssemblies. Most handlers find the
 * selected group through assemblyIndexes, find the component matching the lbProducts row by
 * product primary key, write the control's value into it and call DataChanged. ShowProductInfo
 * fills the controls from the selected component while disableAssemblyEvents is set, so those
 * handlers do not write the loaded values back. SetDefaultProduct keeps at most one default
 * component per group. CheckAssembliesForProductTypeAssembly and CheckAssemblies check group and
 * component counts per product type and show a warning dialog when one fails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Codebooks;

namespace Quaretix.ValleTra.Designer.Modules
{
    public partial class ProductsCodebookEdit : IMasterEditControl
    {
        #region "lbAssemblies_CheckedChanged"
        /// <summary>
        /// Maps the lbAssemblies row through assemblyIndexes to the group in
        /// ActualItemObject.ComponentGroupForProducts and stores the flag on that group. Unlike the
        /// component handlers below, it does not consult disableAssemblyEvents, so every firing
        /// writes and marks the data changed. An exception, for example when no assembly row is
        /// selected, is logged rather than thrown.
        /// </summary>
        private void cbCanChooseDifferentAmountThanDefault_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                Quaretix.ValleTra.BusinessLayer.ComponentGroupForProduct compGroupForProd =
                    ActualItemObject.ComponentGroupForProducts[assemblyIndexes[lbAssemblies.SelectedIndex]];
                compGroupForProd.CanChooseDifferentAmountThanDefault = cbCanChooseDifferentAmountThanDefault.Checked;
                DataChanged();
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
        }

        /// <summary>
        /// Same lookup and write as the handler above, for the flag on whether more parts can be
        /// chosen in the selected group. It also ignores disableAssemblyEvents.
        /// </summary>
        private void cbCanChooseMoreParts_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                Quaretix.ValleTra.BusinessLayer.ComponentGroupForProduct compGroupForProd =
                    ActualItemObject.ComponentGroupForProducts[assemblyIndexes[lbAssemblies.SelectedIndex]];
                compGroupForProd.CanChooseMoreParts = cbCanChooseMoreParts.Checked;
                DataChanged();
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
        }
        #endregion

        #region "lbProducts_..."
        #region "leAmount_OnValueChanged"
        private void leAmount_OnValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Skipped while ShowProductInfo loads values into the editors, so loading a
                // component does not write the same amount back or raise DataChanged.
                if (!disableAssemblyEvents)
                {
                    // A zero or negative amount is replaced by 1, as the group's default amount is.
                    if (leAmount.Value <= 0) leAmount.Value = 1;

                    // Writing leAmount.Value above can raise this event again; the inner call
                    // finds a positive value and stores it, and the outer call then stores the
                    // same value.
                    Quaretix.ValleTra.BusinessLayer.ComponentOfProduct component = GetComponentOfProduct(lbProducts.SelectedIndex);
                    // A null component means no row is selected or the row's product has no
                    // matching entry in the group; the corrected value then stays only in the
                    // editor.
                    if (component != null)
                    {
                        component.Amount = leAmount.Value;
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

        #region "GetComponentOfProduct"
        /// <summary>
        /// Turns a position in lbProducts into the component record stored for that product. The
        /// position indexes ComponentGroup.ComponentInComponentGroups, so the list rows must follow
        /// that collection's order; the product key found there is then searched in
        /// ComponentForProductCompGroups. For example, index 2 reads the third entry, say product
        /// key 57, and the entry whose Product.PrimaryKey is 57 supplies its ComponentOfProduct.
        /// Returns null for a negative index or when no entry matches; an out-of-range assembly or
        /// product index throws instead.
        /// </summary>
        private Quaretix.ValleTra.BusinessLayer.ComponentOfProduct GetComponentOfProduct(int index)
        {
            Quaretix.ValleTra.BusinessLayer.ComponentOfProduct resultComponent = null;
            if (index >= 0)
            {
                Quaretix.ValleTra.BusinessLayer.ComponentGroupForProduct groupForProduct = ActualItemObject.ComponentGroupForProducts[assemblyIndexes[lbAssemblies.SelectedIndex]];
                int componentPrimaryKey = groupForProduct.ComponentGroup.ComponentInComponentGroups[index].Product.PrimaryKey;
                // Linear scan; the first entry with the matching key wins, so a duplicate key
                // later in the list is never returned.
                for (int i = 0; i < groupForProduct.ComponentForProductCompGroups.Count; i++)
                {
                    if (groupForProduct.ComponentForProductCompGroups[i].Product.PrimaryKey == componentPrimaryKey)
                    {
                        resultComponent = groupForProduct.ComponentForProductCompGroups[i].ComponentOfProduct;
                        break;
                    }
                }
            }
            return resultComponent;
        }
        #endregion

        #region "GetComponentForProductCompGroup"
        /// <summary>
        /// Same lookup as GetComponentOfProduct, but returns the linking entry itself, which holds
        /// IsDefault, instead of its ComponentOfProduct. Returns null for a negative index or when
        /// no entry has the row's product key.
        /// </summary>
        private Quaretix.ValleTra.BusinessLayer.ComponentForProductCompGroup GetComponentForProductCompGroup(int index)
        {
            Quaretix.ValleTra.BusinessLayer.ComponentForProductCompGroup resultDefault = null;
            if (index >= 0)
            {
                Quaretix.ValleTra.BusinessLayer.ComponentGroupForProduct groupForProduct = ActualItemObject.ComponentGroupForProducts[assemblyIndexes[lbAssemblies.SelectedIndex]];
                int componentPrimaryKey = groupForProduct.ComponentGroup.ComponentInComponentGroups[index].Product.PrimaryKey;
                for (int i = 0; i < groupForProduct.ComponentForProductCompGroups.Count; i++)
                {
                    if (groupForProduct.ComponentForProductCompGroups[i].Product.PrimaryKey == componentPrimaryKey)
                    {
                        resultDefault = groupForProduct.ComponentForProductCompGroups[i];
                        break;
                    }
                }
            }
            return resultDefault;
        }
        #endregion

        #region "cbPriceRounding_SelectedIndexChanged"
        /// <summary>
        /// Stores the combo box position as the rounding value, so the item order in
        /// cbPriceRounding must match the stored numbers; ShowProductInfo relies on the same
        /// mapping when it sets SelectedIndex back. With no item selected, SelectedIndex is -1 and
        /// that value is stored.
        /// </summary>
        private void cbPriceRounding_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (!disableAssemblyEvents)
                {
                    Quaretix.ValleTra.BusinessLayer.ComponentOfProduct currentProductInfo = GetComponentOfProduct(lbProducts.SelectedIndex);
                    if (currentProductInfo != null)
                    {
                        currentProductInfo.PriceRounding = (short)cbPriceRounding.SelectedIndex;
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

        #region "cbDiscountApplyWay_SelectedIndexChanged"
        /// <summary>
        /// Same pattern as the rounding handler, using an early return instead of a nested block:
        /// the combo position is stored as the discount apply way, so item order and stored values
        /// must agree.
        /// </summary>
        private void cbDiscountApplyWay_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (disableAssemblyEvents)
                    return;
                Quaretix.ValleTra.BusinessLayer.ComponentOfProduct currentProductInfo = GetComponentOfProduct(lbProducts.SelectedIndex);
                if (currentProductInfo != null)
                {
                    currentProductInfo.ComponentDiscountApplyWay = (short)cbDiscountApplyWay.SelectedIndex;
                    DataChanged();
                }
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
        }
        #endregion

        #region "cbIncludeInWeightCalculator_CheckedChanged"
        /// <summary>
        /// Stores whether the selected component takes part in the weight calculation; nothing is
        /// written while values are being loaded or when no component matches the row.
        /// </summary>
        private void cbIncludeInWeightCalculator_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (!disableAssemblyEvents)
                {
                    Quaretix.ValleTra.BusinessLayer.ComponentOfProduct currentProductInfo = GetComponentOfProduct(lbProducts.SelectedIndex);
                    if (currentProductInfo != null)
                    {
                        currentProductInfo.IncludeInWeightCalculation = cbIncludeInWeightCalculator.Checked;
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

        #region "cbUseGivenPrice_CheckedChanged"
        /// <summary>
        /// Keeps the component's price fields and the two price editors in step with the check box.
        /// </summary>
        private void cbUseGivenPrice_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (!disableAssemblyEvents)
                {
                    Quaretix.ValleTra.BusinessLayer.ComponentOfProduct pci = GetComponentOfProduct(lbProducts.SelectedIndex);
                    if (pci != null)
                    {
                        // Turning the option on copies whatever the price editors currently show
                        // into the component, so the shown values become the given price.
                        if (cbUseGivenPrice.Checked)
                        {
                            pci.Price = lePrice.Value;
                            pci.PriceWithVAT = lePriceVAT.Value;
                            pci.UseGivenPrice = true;
                            lePrice.Enabled = lePriceVAT.Enabled = true;
                        }
                        else
                        {
                            // This literal equals int.MinValue, the value CheckAssemblies compares
                            // against when UseGivenPrice is set; both prices receive it while the
                            // option is off.
                            pci.Price = -2.147483648e+009;
                            pci.PriceWithVAT = -2.147483648e+009;
                            pci.UseGivenPrice = false;
                            lePrice.Enabled = lePriceVAT.Enabled = false;
                        }
                        DataChanged();
                    }
                    else
                    {
                        // With no component behind the row, only the editors' enabled state
                        // follows the check box and nothing is stored.
                        lePrice.Enabled = lePriceVAT.Enabled = cbUseGivenPrice.Checked;
                    }
                }
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
        }
        #endregion

        #region "lbProducts_SelectedIndexChanged"
        private void lbProducts_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowProductInfo();
        }
        #endregion

        #region "ShowProductInfo"
        /// <summary>
        /// Fills the component editors from the selected lbProducts row and enables them, or
        /// disables and blanks them when the row has no component. disableAssemblyEvents is raised
        /// first so the change handlers above ignore the values set here.
        /// </summary>
        private void ShowProductInfo()
        {
            disableAssemblyEvents = true;
            try
            {
                Quaretix.ValleTra.BusinessLayer.ComponentOfProduct currentProductInfo = GetComponentOfProduct(lbProducts.SelectedIndex);
                if (currentProductInfo == null)
                {
                    // Disabling every editor prevents edits that would have no component to
                    // receive them.
                    leAmount.Enabled = false;
                    cbUseGivenPrice.Enabled = false;
                    lblPriceRounding.Enabled = false;
                    cbPriceRounding.Enabled = false;
                    lblDiscountApplyWay.Enabled = false;
                    cbDiscountApplyWay.Enabled = false;
                    cbIncludeInWeightCalculator.Enabled = false;
                    lePriceVAT.Enabled = false;
                    lePrice.Enabled = false;
                    // The editors are loaded with the same int.MinValue literal that
                    // cbUseGivenPrice_CheckedChanged writes into the prices.
                    leAmount.Value = -2.147483648e+009;
                    lePrice.Value = -2.147483648e+009;
                    lePriceVAT.Value = -2.147483648e+009;

                    btnSetDefaultAssProduct.Enabled = false;
                }
                else
                {
                    leAmount.Value = currentProductInfo.Amount;
                    // The check box is set before the enabled state of the price editors is
                    // derived from it further down.
                    cbUseGivenPrice.Checked = currentProductInfo.UseGivenPrice;
                    lePrice.Value = currentProductInfo.Price;
                    lePriceVAT.Value = currentProductInfo.PriceWithVAT;
                    cbIncludeInWeightCalculator.Checked = currentProductInfo.IncludeInWeightCalculation;
                    // PriceRounding and ComponentDiscountApplyWay are used directly as combo
                    // positions, the reverse of the mapping in their handlers.
                    cbPriceRounding.SelectedIndex = currentProductInfo.PriceRounding;
                    cbDiscountApplyWay.SelectedIndex = currentProductInfo.ComponentDiscountApplyWay;

                    lePrice.Enabled = lePriceVAT.Enabled = cbUseGivenPrice.Checked;
                    leAmount.Enabled = true;
                    cbUseGivenPrice.Enabled = true;
                    lblPriceRounding.Enabled = true;
                    cbPriceRounding.Enabled = true;
                    lblDiscountApplyWay.Enabled = true;
                    cbDiscountApplyWay.Enabled = true;
                    cbIncludeInWeightCalculator.Enabled = true;

                    // The set-default button is offered only when the row has a linking entry that
                    // is not already the default; after SetDefaultProduct this makes it disabled
                    // for the new default.
                    Quaretix.ValleTra.BusinessLayer.ComponentForProductCompGroup currentDefault = GetComponentForProductCompGroup(lbProducts.SelectedIndex);
                    if (currentDefault == null)
                        btnSetDefaultAssProduct.Enabled = false;
                    else
                        btnSetDefaultAssProduct.Enabled = !currentDefault.IsDefault;
                }
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
            finally
            {
                // Cleared in finally so an exception during loading does not leave the component
                // handlers switched off.
                disableAssemblyEvents = false;
            }
        }
        #endregion

        #region "lbProducts_CustomDrawItem"
        /// <summary>
        /// Owner-draws each lbProducts item as two columns split on a tab character: the first part
        /// in the normal font at the item's left edge, the second in bold further right.
        /// </summary>
        private void lbProducts_CustomDrawItem(object sender, DrawItemEventArgs e)
        {
            try
            {
                // An item without a tab leaves parts with one element, so parts[1] below throws
                // and the exception is logged, leaving the row with only its first column.
                string itemValue = lbProducts.Items[e.Index].ToString();
                string[] parts = itemValue.Split('\t');

                using (SolidBrush b = new SolidBrush(e.ForeColor))
                {
                    e.Graphics.DrawString(parts[0], lbProducts.Font, b, e.Bounds);
                    using (StringFormat stringFormat = new StringFormat())
                    {
                        using (System.Drawing.Font boldFont = new System.Drawing.Font(lbProducts.Font, FontStyle.Bold))
                        {
                            Rectangle r = e.Bounds;
                            // lbProducts.Tag, when set, holds an int added to TAB_OWNFILES to move
                            // the bold column further right.
                            if (lbProducts.Tag != null)
                                r.X += TAB_OWNFILES + (int)lbProducts.Tag;
                            else
                                r.X += TAB_OWNFILES;
                            // Width is reduced by the absolute X, which already includes Bounds.X.
                            // For example, with Bounds.X 0, width 300 and a total offset of 120,
                            // the bold text gets 180 pixels.
                            r.Width -= r.X;
                            // Text that does not fit is cut with an ellipsis on a single line
                            // instead of wrapping into the next row.
                            stringFormat.Trimming = StringTrimming.EllipsisCharacter;
                            stringFormat.FormatFlags = StringFormatFlags.NoWrap;
                            e.Graphics.DrawString(parts[1], boldFont, b, r, stringFormat);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
        }
        #endregion

        #region "btnSetDefaultAssProduct_Click"
        private void btnSetDefaultAssProduct_Click(object sender, EventArgs e)
        {
            SetDefaultProduct(lbProducts.SelectedIndex);
        }

        /// <summary>
        /// Makes the component at this lbProducts position the only default of the selected group.
        /// Every existing default flag is cleared first, so at most one entry remains flagged
        /// afterwards.
        /// </summary>
        private void SetDefaultProduct(int index)
        {
            try
            {
                Quaretix.ValleTra.BusinessLayer.ComponentGroupForProduct groupForProduct = ActualItemObject.ComponentGroupForProducts[assemblyIndexes[lbAssemblies.SelectedIndex]];
                //Firstly discard last Default product
                for (int i = 0; i < groupForProduct.ComponentForProductCompGroups.Count; i++)
                {
                    // All entries are checked, so stray duplicate defaults are also cleared.
                    if (groupForProduct.ComponentForProductCompGroups[i].IsDefault == true)
                        groupForProduct.ComponentForProductCompGroups[i].IsDefault = false;
                }

                //Secondly set new Default product
                Quaretix.ValleTra.BusinessLayer.ComponentForProductCompGroup cfpcg = GetComponentForProductCompGroup(index);
                // Null means the row's product has no linking entry; the defaults cleared above
                // then remain cleared and nothing else changes.
                if (cfpcg != null)
                {
                    cfpcg.IsDefault = true;
                    DataChanged();
                    // The list highlights the row found by reading the flag back through
                    // GetDefaultComponentGroupIndex, which maps the new default to its list
                    // position.
                    lbProducts.HighlightedItem = GetDefaultComponentGroupIndex();

                    // Reloads the editors so the set-default button turns off for the row that is
                    // now the default.
                    ShowProductInfo();
                }
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
        }
        #endregion
        #endregion

        #region "CheckAssembliesForProductTypeAssembly"
        /// <summary>
        /// Checks whether the current assemblies still fit productType, showing a warning and
        /// returning false at the first group that does not. Universal allows at most one component
        /// per group; Standard and Service allow no component group at all. Any other type, or an
        /// item with no groups, returns true. The wait cursor is restored in finally even if a
        /// check throws.
        /// </summary>
        private bool CheckAssembliesForProductTypeAssembly(Quaretix.ValleTra.BusinessLayer.EnumProductType productType)
        {
            bool result = true;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                for (int i = 0; i < ActualItemObject.ComponentGroupForProducts.Count; i++)
                {
                    Quaretix.ValleTra.BusinessLayer.ComponentGroupForProduct groupForProduct = ActualItemObject.ComponentGroupForProducts[i];
                    // For Universal, a group with two or more components fails; message 921 is
                    // formatted with the group's language name, or its TextID when no language
                    // attributes are selected.
                    if (productType == BusinessLayer.EnumProductType.Universal)
                    {
                        //Product type is Universal, each component group can have just one component, so if more exist error message will be showed
                        if (groupForProduct.ComponentForProductCompGroups.Count > 1)
                        {
                            Quaretix.ValleTra.Designer.GUI.Dialogs.StandardHTMLDialog.Show(
                                InstanceInfo.Infrastructure.LanguageManager.GetString(922),
                                string.Format(infrastructure.LanguageManager.GetString(921), groupForProduct.ComponentGroup.SelectedLangAttrs != null ? groupForProduct.ComponentGroup.SelectedLangAttrs.Name : groupForProduct.ComponentGroup.ISObject.TextID),
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            result = false;
                            break;
                        }
                    }
                    else if (productType == BusinessLayer.EnumProductType.Standard || productType == BusinessLayer.EnumProductType.Service)
                    {
                        //Product type can't have assembly, so if any componentGroup exists error message will be showed
                        if (ActualItemObject.ComponentGroupForProducts.Count > 0)
                        {
                            Quaretix.ValleTra.Designer.GUI.Dialogs.StandardHTMLDialog.Show(
                                InstanceInfo.Infrastructure.LanguageManager.GetString(922),
                                infrastructure.LanguageManager.GetString(924),
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            result = false;
                            break;
                        }
                        else if (groupForProduct.ComponentForProductCompGroups.Count > 0)
                        {
                            Quaretix.ValleTra.Designer.GUI.Dialogs.StandardHTMLDialog.Show(
                                InstanceInfo.Infrastructure.LanguageManager.GetString(922),
                                string.Format(infrastructure.LanguageManager.GetString(923), groupForProduct.ComponentGroup.SelectedLangAttrs != null ? groupForProduct.ComponentGroup.SelectedLangAttrs.Name : groupForProduct.ComponentGroup.ISObject.TextID),
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            result = false;
                            break;
                        }

                    }
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return result;
        }

        /// <summary>
        /// Checks the current item's assemblies before they are accepted and returns false after
        /// showing a warning. Standard and Service return true at once. Combination needs at least
        /// one component in every group. Universal needs exactly one component per group, a default
        /// among them, and a price when a component uses a given price.
        /// </summary>
        private bool CheckAssemblies()
        {
            bool result = true;
            try
            {
                if (ActualItemObject.Type == (int)BusinessLayer.EnumProductType.Standard || ActualItemObject.Type == (int)BusinessLayer.EnumProductType.Service)
                    return true;
            }
            catch (Exception ex)
            {
                // If reading the type throws, the error is logged and the checks below still run.
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                //Check ComponentGroups
                for (int i = 0; i < ActualItemObject.ComponentGroupForProducts.Count; i++)
                {
                    Quaretix.ValleTra.BusinessLayer.ComponentGroupForProduct groupForProduct = ActualItemObject.ComponentGroupForProducts[i];
                    // For Combination, an empty group fails with message 925 naming the group.
                    if (ActualItemObject.Type == (int)BusinessLayer.EnumProductType.Combination)
                    {
                        if (groupForProduct.ComponentForProductCompGroups.Count == 0)
                        {
                            Quaretix.ValleTra.Designer.GUI.Dialogs.StandardHTMLDialog.Show(
                                InstanceInfo.Infrastructure.LanguageManager.GetString(926),
                                string.Format(infrastructure.LanguageManager.GetString(925), groupForProduct.ComponentGroup.SelectedLangAttrs != null ? groupForProduct.ComponentGroup.SelectedLangAttrs.Name : groupForProduct.ComponentGroup.ISObject.TextID), 
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            result = false;
                            break;

                        }
                    }
                    else if (ActualItemObject.Type == (int)BusinessLayer.EnumProductType.Universal)
                    {
                        if (groupForProduct.ComponentForProductCompGroups.Count == 0)
                        {
                            Quaretix.ValleTra.Designer.GUI.Dialogs.StandardHTMLDialog.Show(
                                InstanceInfo.Infrastructure.LanguageManager.GetString(926),
                                string.Format(infrastructure.LanguageManager.GetString(925), groupForProduct.ComponentGroup.SelectedLangAttrs != null ? groupForProduct.ComponentGroup.SelectedLangAttrs.Name : groupForProduct.ComponentGroup.ISObject.TextID),
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            result = false;
                            break;
                        }
                        else if (groupForProduct.ComponentForProductCompGroups.Count > 1)
                        {
                            Quaretix.ValleTra.Designer.GUI.Dialogs.StandardHTMLDialog.Show(
                                InstanceInfo.Infrastructure.LanguageManager.GetString(926),
                                string.Format(infrastructure.LanguageManager.GetString(927), groupForProduct.ComponentGroup.SelectedLangAttrs != null ? groupForProduct.ComponentGroup.SelectedLangAttrs.Name : groupForProduct.ComponentGroup.ISObject.TextID), 
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            result = false;
                            break;
                        }
                    }
                    // Starts false only for Universal; every other type sets it true below, so the
                    // missing-default warning applies only to Universal groups.
                    bool oneDefault = false;
                    if (ActualItemObject.Type == (int)BusinessLayer.EnumProductType.Universal)
                    {
                        for (int j = 0; j < groupForProduct.ComponentForProductCompGroups.Count; j++)
                        {
                            if (groupForProduct.ComponentForProductCompGroups[j].IsDefault == true)
                                oneDefault = true;
                            // Only components that use a given price are checked for a price.
                            if (groupForProduct.ComponentForProductCompGroups[j].ComponentOfProduct != null && groupForProduct.ComponentForProductCompGroups[j].ComponentOfProduct.UseGivenPrice == true)
                            {
                                // Fails when both prices equal int.MinValue, the value written by
                                // cbUseGivenPrice_CheckedChanged when the option is switched off;
                                // message 928 names the group and the component's product.
                                if (groupForProduct.ComponentForProductCompGroups[j].ComponentOfProduct.Price == int.MinValue && groupForProduct.ComponentForProductCompGroups[j].ComponentOfProduct.PriceWithVAT == int.MinValue)
                                {
                                    Quaretix.ValleTra.Designer.GUI.Dialogs.StandardHTMLDialog.Show(
                                        InstanceInfo.Infrastructure.LanguageManager.GetString(926),
                                        string.Format(infrastructure.LanguageManager.GetString(928), groupForProduct.ComponentGroup.SelectedLangAttrs != null ? groupForProduct.ComponentGroup.SelectedLangAttrs.Name : groupForProduct.ComponentGroup.ISObject.TextID, groupForProduct.ComponentForProductCompGroups[j].ComponentOfProduct.Product.ProductBase.SelectedProductLangAttrs != null ? groupForProduct.ComponentForProductCompGroups[j].ComponentOfProduct.Product.ProductBase.SelectedProductLangAttrs.Name : groupForProduct.ComponentForProductCompGroups[j].ComponentOfProduct.Product.ISObject.TextID), 
                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    result = false;
                                    // This break leaves only the inner loop over components; the
                                    // default check below still runs for the same group.
                                    break;
                                }

                            }
                        }
                    }
                    else oneDefault = true;// if product type is Cobination dont check hasDefault
                    // A Universal group with no entry flagged IsDefault fails with message 929.
                    if (!oneDefault)
                    {
                        Quaretix.ValleTra.Designer.GUI.Dialogs.StandardHTMLDialog.Show(
                            InstanceInfo.Infrastructure.LanguageManager.GetString(926),
                            string.Format(infrastructure.LanguageManager.GetString(929), groupForProduct.ComponentGroup.SelectedLangAttrs != null ? groupForProduct.ComponentGroup.SelectedLangAttrs.Name : groupForProduct.ComponentGroup.ISObject.TextID),
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        result = false;
                        break;
                    }

                }
            }
            catch (Exception ex)
            {
                // An exception while checking is logged and the result gathered so far is
                // returned.
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Returns the lbProducts position of the selected group's default component, or -1 when no
        /// entry is flagged or its product is not in ComponentGroup.ComponentInComponentGroups. The
        /// default entry's product key is searched in that collection, whose order the list rows
        /// follow. For example, a default with product key 57 that is the fourth entry there yields
        /// 3.
        /// </summary>
        private int GetDefaultComponentGroupIndex()
        {
            int result = -1;
            Quaretix.ValleTra.BusinessLayer.ComponentGroupForProduct groupForProduct = ActualItemObject.ComponentGroupForProducts[assemblyIndexes[lbAssemblies.SelectedIndex]];
            for (int i = 0; i < groupForProduct.ComponentForProductCompGroups.Count; i++)
            {
                if (groupForProduct.ComponentForProductCompGroups[i].IsDefault == true)
                {
                    int primaryKeyProduct = groupForProduct.ComponentForProductCompGroups[i].Product.PrimaryKey;
                    for (int j = 0; j < groupForProduct.ComponentGroup.ComponentInComponentGroups.Count; j++)
                    {
                        // Returns on the first match, so with several defaults the first flagged
                        // entry in ComponentForProductCompGroups decides.
                        if (groupForProduct.ComponentGroup.ComponentInComponentGroups[j].Product.PrimaryKey == primaryKeyProduct)
                            return j;
                    }
                }

            }
            return result;
        }

        /// <summary>
        /// Removes the selected assembly's group from the item, marks the data changed and rebuilds
        /// the assembly list with ShowProductAssemblies. With no row selected the lookup throws and
        /// the error is logged before anything is removed.
        /// </summary>
        private void btnDeleteAssembly_Click(object sender, EventArgs e)
        {
            try
            {
                ActualItemObject.ComponentGroupForProducts.Remove(assemblyIndexes[lbAssemblies.SelectedIndex]);
                DataChanged();
                ShowProductAssemblies();
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
        }


        /// <summary>
        /// Refreshes the controls and their data when the user switches tabs. disableEvents, a
        /// different flag from disableAssemblyEvents, is held true during UpdateGUI and
        /// UpdateGUIData and cleared in finally together with the wait cursor.
        /// </summary>
        private void tcMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            this.disableEvents = true;
            try
            {
                // Focus is moved onto the new tab only when some control in this editor is active.
                if (this.ActiveControl != null)
                    this.tcMain.SelectedTab.Focus();
                UpdateGUI();
                UpdateGUIData();
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
            finally
            {
                this.disableEvents = false;
                Cursor.Current = Cursors.Default;
            }
        }
    }
}
