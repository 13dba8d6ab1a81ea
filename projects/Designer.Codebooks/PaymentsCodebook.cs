/*
 * Lists payment methods in a virtual grid and opens their edit forms. PrepareData loads the
 * payments for the current language, wraps them in a sorted collection and then checks the licence
 * restriction on which payment methods may be enabled. CellValueNeeded supplies each cell's text
 * by column name and records in langAttrState whether the last name needed a fallback, which
 * PaintCellBitmap then reads to grey the text. PaintCellBitmap also picks the row icon and colours
 * from the usage flag. Deletion goes ahead only when the business core check returns true.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.Codebooks.Properties;
using Quaretix.ValleTra.Designer.GUI.Dialogs;
using Quaretix.ValleTra.Designer.GUI.Components;
using System.Drawing;
using Quaretix.ValleTra.Designer.Modules;
using Quaretix.ValleTra.Modules;

namespace Quaretix.ValleTra.Designer.Codebooks
{
    public class PaymentsCodebook : BaseCodebook
    {
        /// <summary>
        /// Created through Activator in GetMasterEditFormForEdit, so the type needs a public
        /// parameterless constructor.
        /// </summary>
        Type CLIENT_USER_CONTROL_TYPE = typeof(PaymentsCodebookEdit);

        /// <summary>
        /// Callers must treat null as "nothing new to show": in Edit mode an editor already open
        /// for the record's primary key is restored from minimized, brought to the front and
        /// returned as null.
        /// </summary>
        public override MasterEditForm GetMasterEditFormForEdit(EditorModes editorMode, int index)
        {
            if (editorMode == EditorModes.Edit)
            {
                MasterEditForm currentMasterForm = GetOpenedMasterForm(DataCollection[index].PrimaryKey);

                if (currentMasterForm != null)
                {
                    if (currentMasterForm.WindowState == FormWindowState.Minimized)
                        currentMasterForm.WindowState = FormWindowState.Normal;

                    currentMasterForm.Activate();

                    return null;
                }
            }

            MasterEditForm meForm = new MasterEditForm(this.GetType().Name, Infrastructure, Infrastructure.InterModuleMethodInvoker, editorMode);
            meForm.Codebook = this;
            meForm.DataCollection = DataCollection;

            // In Add mode the index is ignored and the form gets no Index, so any value such as 0
            // works.
            if (editorMode != EditorModes.Add)
                meForm.Index = index;

            meForm.ClientUserControl = (UserControl)Activator.CreateInstance(CLIENT_USER_CONTROL_TYPE);

            return meForm;
        }

        /// <summary>
        /// Deletion is blocked when AnyPaymentMethodEnabled returns false for the key; only when it
        /// returns true does the base class make the final decision.
        /// </summary>
        public override bool CanDeleteItem(BaseBusinessObject obj)
        {
            bool canDelete = Infrastructure.BusinessCore.AnyPaymentMethodEnabled(obj.PrimaryKey);
            if (!canDelete)
            {
                // The localized text is a format string whose {0} receives the payment method's
                // Name.
                StandardHTMLDialog.Show(Infrastructure.LanguageManager.GetString(CommonLocalization.WARNING_CAPTION),
                    string.Format(Infrastructure.LanguageManager.GetString(2947), (obj as PaymentMethod).Name),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            else
                return base.CanDeleteItem(obj);
        }

        /// <summary>
        /// The base structure is set up first and then these flags override it, so the base call
        /// must stay ahead of them; any failure is only logged.
        /// </summary>
        protected override void SetSyncStructure()
        {
            try
            {
                base.SetSyncStructure();
                syncStructure.SyncType = "SETTINGS";
                syncStructure.SyncEnabled = false;
                syncStructure.DownloadAll = true;
                syncStructure.DownloadChanges = false;
                syncStructure.UploadChanges = true;
                syncStructure.UploadAll = true;
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, Infrastructure);
            }
        }

        /// <summary>
        /// PaintCellBitmap picks image indices 0 and 1, which match these two images when they are
        /// the first ones added.
        /// </summary>
        public override void PrepareGUI()
        {
            try
            {
                HeaderText = Infrastructure.LanguageManager.GetString(950);
                ImageList.Images.Add(Resources.kostka);
                ImageList.Images.Add(Resources.kostka_red);
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, Infrastructure);
            }
        }

        /// <summary>
        /// Rows are cleared before DataCollection is replaced so the virtual grid does not ask for
        /// cells of the old collection.
        /// </summary>
        public override void PrepareData()
        {
            try
            {
                this.DataGrid.Rows.Clear();

                BasicCollection colPayments = (BasicCollection)Infrastructure.BusinessCore.GetPayments(false);
                // Set on the retrieved collection before it is wrapped; the sorted collection
                // keeps this same object.
                colPayments.DynamicSql.ForCurrentLang = true;
                DataCollection = new SortedCollection(colPayments);

                // Runs after DataCollection is assigned, because the check walks the new
                // collection.
                this.CheckRestrictions();
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, Infrastructure);
            }
        }

        /// <summary>
        /// Only informs the user; no payment method is changed. The check is skipped in demo mode,
        /// when the restriction data did not load, and when the collection is empty.
        /// </summary>
        private void CheckRestrictions()
        {
            try
            {
                MSRestrictions.Instance.TryLoadData();

                if (!MSRestrictions.Instance.IsDemo)
                {
                    if (MSRestrictions.Instance.Loaded && MSRestrictions.Instance.RestrictionProxyList != null)
                    {
                        foreach (MSRestrictionProxy proxy in MSRestrictions.Instance.RestrictionProxyList)
                        {
                            // Only the first proxy with this key is used: every branch below
                            // leaves the loop or the method.
                            if (proxy.Key == "paymentmethod_select" && DataCollection != null && DataCollection.Count > 0)
                            {
                                String paymentMethodsStr = (String)proxy.Value;

                                // "ALL" in any letter case means no limit. Otherwise each enabled
                                // method's PaymentIdent must occur as a case-insensitive substring
                                // of the value: with "cash,card", ident "CARD" passes while
                                // "transfer" shows the dialog.
                                if (paymentMethodsStr.ToUpper() != "ALL")
                                {
                                    foreach (PaymentMethod payMeth in DataCollection.BasicCollection)
                                        if (payMeth.UsageEnabled && !paymentMethodsStr.ToLower().Contains(payMeth.PaymentIdent.ToLower()))
                                        {
                                            StandardHTMLDialog.Show(Infrastructure.LanguageManager.GetString(0),
                                                string.Format(Infrastructure.LanguageManager.GetString(3841), proxy.Licence),
                                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                                            // Stops at the first enabled method that fails, so at
                                            // most one dialog is shown per call.
                                            return;
                                        }

                                    return;
                                }

                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, Infrastructure);
            }
        }

        /// <summary>
        /// Empty until Infrastructure is set, so reading it early does not throw.
        /// </summary>
        public override string ModalWindowCaption
        {
            get
            {
                if (Infrastructure != null)
                    return Infrastructure.LanguageManager.GetString(951);

                return string.Empty;
            }
        }

        /// <summary>
        /// Disabled rows get the red icon and a pink background; enabled built-in rows get blue
        /// text.
        /// </summary>
        protected override void PaintCellBitmap(object sender, PaintCellBitmapEventArgs e)
        {
            try
            {
                base.PaintCellBitmap(sender, e);

                if (e.GridViewCellPaintingEventArgs.ColumnIndex == 0)
                {
                    // The icon is only set for column 0, the same column whose text
                    // CellValueNeeded pads with spaces.
                    if (((PaymentMethod)GetItemFromCollection(e.GridViewCellPaintingEventArgs.RowIndex)).UsageEnabled)
                        e.ImageIndex = 0;
                    else
                        e.ImageIndex = 1;
                }

                if (!((PaymentMethod)GetItemFromCollection(e.GridViewCellPaintingEventArgs.RowIndex)).UsageEnabled)
                    e.GridViewCellPaintingEventArgs.CellStyle.BackColor = Color.FromArgb(255, 220, 220);
                else if (((PaymentMethod)GetItemFromCollection(e.GridViewCellPaintingEventArgs.RowIndex)).ISObject.BuiltIn)
                    e.GridViewCellPaintingEventArgs.CellStyle.ForeColor = Color.Blue;

                // langAttrState is the state of the name read last: 1 after a missing translation.
                if (langAttrState != 0)
                {
                    // Applied last so it overrides the blue text of built-in rows.
                    e.GridViewCellPaintingEventArgs.CellStyle.ForeColor = Color.FromArgb(90, 90, 90);
                }
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, Infrastructure);
            }
        }

        /// <summary>
        /// Written only in CellValueNeeded for the name column and read in PaintCellBitmap, so it
        /// links the two handlers through instance state rather than through the row being painted.
        /// </summary>
        private int langAttrState = 0;    //pomocna promenna: 0-bez chyby, 1-chybejici nazev ve zvolenem jazyku

        /// <summary>
        /// Columns are matched by their definition name, not their position; a column with any
        /// other name leaves e.Value unset here.
        /// </summary>
        protected override void CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            try
            {
                this.RemoveRow(sender, e);
                PaymentMethod pm = (PaymentMethod)GetItemFromCollection(e.RowIndex);
                if (DataGrid.GridDefinition.Columns[e.ColumnIndex].Name.CompareTo("name") == 0)
                {
                    try
                    {
                        // If reading Name throws, the text ID is shown instead and the flag
                        // records the fallback for painting.
                        e.Value = pm.Name;
                        langAttrState = 0;
                    }
                    catch (Exception)
                    {
                        e.Value = pm.ISObject.TextID;
                        langAttrState = 1; //chybi preklad
                    }
                }
				else if (DataGrid.GridDefinition.Columns[e.ColumnIndex].Name.CompareTo("usageenabled") == 0)
				{
					e.Value = (pm.UsageEnabled) ? Infrastructure.LanguageManager.GetString(958) : Infrastructure.LanguageManager.GetString(959);
				}
				else if (DataGrid.GridDefinition.Columns[e.ColumnIndex].Name.CompareTo("price") == 0)
				{
					// int.MinValue marks a missing price and shows as an empty cell; otherwise the
					// currency formats it, or without a currency the plain integer is shown.
					if (pm.PaymentPrice == int.MinValue)
						e.Value = string.Empty;
					else
						if (pm.Currency != null)
							e.Value = pm.Currency.FormatPrice(pm.PaymentPrice);
						else
							e.Value = pm.PaymentPrice.ToString();
				}
				else if (DataGrid.GridDefinition.Columns[e.ColumnIndex].Name.CompareTo("pricewithvat") == 0)
				{
					if (pm.PaymentPriceWithVat == int.MinValue)
						e.Value = string.Empty;
					else
						if (pm.Currency != null)
							e.Value = pm.Currency.FormatPrice(pm.PaymentPriceWithVat);
						else
							e.Value = pm.PaymentPriceWithVat.ToString();
				}
				else if (DataGrid.GridDefinition.Columns[e.ColumnIndex].Name.CompareTo("currency") == 0)
				{
					if (pm.Currency == null)
						e.Value = string.Empty;
					else
					{
						try
						{
							// Same fallback as for the payment name, but it does not touch
							// langAttrState, so the grey colouring reflects only payment names.
							e.Value = pm.Currency.SelectedLangAttrs.Name;
						}
						catch (Exception)
						{
							e.Value = pm.Currency.ISObject.TextID;
						}
					}
				}

                // Seven leading spaces move the text right in the column where PaintCellBitmap
                // sets the icon.
                if (e.ColumnIndex == 0)
                    e.Value = "       " + e.Value;
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, Infrastructure);
            }
        }

        private void RemoveRow(object sender, DataGridViewCellValueEventArgs e)
        {
            try
            {
			}
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, Infrastructure);
            }
        }
    }
}
