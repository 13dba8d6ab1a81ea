/*
 * Handlers for the product editor's general tab that check an EAN, copy trimmed EAN, ISBN and
 * enhanced-name text into the edited product, and report edits through DataChanged. The file also
 * holds three comparers that sort integer positions into product collections by their ordering
 * values. Most handlers skip DataChanged while disableEvents is set, which keeps programmatic
 * filling of the fields from counting as a user edit. Errors in the handlers are logged through
 * ProtocolSender instead of being thrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using Quaretix.ValleTra.Designer.Codebooks;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.Designer.Modules.PropertiesSettings;


using BusinessLayer = Quaretix.ValleTra.BusinessLayer;

namespace Quaretix.ValleTra.Designer.Modules
{
	public partial class ProductsCodebookEdit : UserControl, IMasterEditControl
	{
		#region UI udalosti

		#region Zalozka Obecne (EVENTS)

		/// <summary>
		/// Colours the EAN box as the user types: white when empty, salmon for any other text, and
		/// green only for 13 characters that parse as a number and whose last digit matches the
		/// EAN-13 check digit.
		/// </summary>
		private void avleEAN_TextChanged(object sender, EventArgs e)
		{
			try
			{
                if (!string.IsNullOrEmpty(avleEAN.Text))
                {
                    avleEAN.BackColor = Color.LightSalmon;
                    if (avleEAN.Text.Length == 13)
                    {
                        long EAN_RC = 0;
                        if (long.TryParse(avleEAN.Text, out EAN_RC))
                        {
                            int sumOdd = 0;
                            int sumEven = 0;
                            int number = 0;
                            // Digits at even positions (0, 2, …, 10) go to sumOdd and those at odd
                            // positions to sumEven; the 13th digit is left out because it is the
                            // value being checked.
                            for (int ic = 0; ic < avleEAN.Text.Length - 1; ic++) // loop through string except last character
                            {
                                if (ic != avleEAN.Text.Length - 1)
                                {
                                    if (int.TryParse(avleEAN.Text[ic].ToString(), out number))
                                    {
                                        if (ic % 2 == 0)
                                            sumOdd += number;
                                        else
                                            sumEven += number;
                                    }
                                }
                            }
                            int checkdigit;
                            // Odd-position digits have weight 1 and even-position digits weight 3;
                            // the outer % 10 turns a result of 10 into 0. For 4006381333931 the
                            // sums are 20 and 23, so 20 + 69 = 89, 89 % 10 = 9, 10 - 9 = 1, which
                            // matches the final 1 and turns the box green.
                            checkdigit = (10 - ((sumOdd + sumEven * 3) % 10)) % 10;
                            if (checkdigit.ToString() == avleEAN.Text[avleEAN.Text.Length - 1].ToString())
                            {
                                avleEAN.BackColor = Color.LightGreen;
                            }
                        }
                    }
                }
                else
                    avleEAN.BackColor = Color.White;
                // Runs on every text change, including empty text, so clearing the field is also
                // reported.
                if (!disableEvents)
					DataChanged();
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
			}
		}

		/// <summary>
		/// Writes the EAN to the model only on leaving the box and only when the trimmed text
		/// differs, so a focus change alone does not mark the record dirty.
		/// </summary>
		private void avleEAN_Leave(object sender, EventArgs e)
		{
			try
			{
				avleEAN.Text = avleEAN.Text.Trim();


				if (ActualItemObject.EAN != avleEAN.Text)
				{
					ActualItemObject.EAN = avleEAN.Text;
					DataChanged();
				}
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
			}
		}

		/// <summary>
		/// Stores the trimmed ISBN text in the product's ProductNo field, only when it has changed.
		/// </summary>
		private void avleISBN_Leave(object sender, EventArgs e)
		{
			try
			{
				avleISBN.Text = avleISBN.Text.Trim();


				if (ActualItemObject.ProductNo != avleISBN.Text)
				{
					ActualItemObject.ProductNo = avleISBN.Text;
					DataChanged();
				}
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
			}
		}

		/// <summary>
		/// Writes the enhanced name into the language attributes for the language selected in
		/// tbLangAttrs; if that language has no attribute object, nothing is stored.
		/// </summary>
		private void avleShortProductName_Leave(object sender, EventArgs e)
		{
			try
			{
				avleEnhancedProductName.Text = avleEnhancedProductName.Text.Trim();

				BusinessLayer.ProductBaseLangAttrs attrs = (BusinessLayer.ProductBaseLangAttrs)tbLangAttrs.GetLanguageAttribute(ActualItemObject.ProductBase.ProductBaseLangAttrs, tbLangAttrs.GetSelectedLanguageID());

				if (attrs != null)
				{
					if (attrs.EnhancedName != avleEnhancedProductName.Text)
					{
						attrs.EnhancedName = avleEnhancedProductName.Text;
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

		private void ceDiscountValue_TextChanged(object sender, EventArgs e)
		{
			if (!disableEvents)
				DataChanged();
		}

		#endregion // Zalozka Obecne (EVENTS)

        private void ceActionDiscount_TextChanged_1(object sender, EventArgs e)
        {
            if (!disableEvents)
                DataChanged();
        }

		#endregion // UI udalosti

        private void ceFinallyValue_TextChanged(object sender, EventArgs e)
        {
            if (!disableEvents)
                DataChanged();
        }

        #region Zalozka Produkty (Classes)


        /// <summary>
        /// Sorts indexes into ActualProduct.ComponentGroupForProducts by GroupOrdering;
        /// ActualProduct must be set and both indexes valid before any comparison.
        /// </summary>
        public class ProductAssembliesComparer : IComparer<int>
        {
            public BusinessLayer.Product ActualProduct;

            #region IComparer Members

            public int Compare(int x, int y)
            {
                return ActualProduct.ComponentGroupForProducts[x].GroupOrdering.CompareTo(ActualProduct.ComponentGroupForProducts[y].GroupOrdering);
            }

            #endregion
        }


        public class ProductParameterComparer : IComparer<int>
        {
            public BusinessLayer.Product ActualProduct;

            #region IComparer Members

            /// <summary>
            /// Orders by Ordering and falls back to CollectionIndex when two parameters share an
            /// Ordering, so equal orderings still sort the same way each time.
            /// </summary>
            public int Compare(int x, int y)
            {
                int c = ActualProduct.ProductParameters[x].Ordering.CompareTo(ActualProduct.ProductParameters[y].Ordering);

                if (c == 0)
                    c = ActualProduct.ProductParameters[x].CollectionIndex.CompareTo(ActualProduct.ProductParameters[y].CollectionIndex);
                
                return c;
            }

            #endregion
        }


        public class ProductSelectableParameterComparer : IComparer<int>
        {
            public BusinessLayer.Product ActualProduct;

            #region IComparer Members

            /// <summary>
            /// Uses the same two-level rule as ProductParameterComparer, applied to
            /// SelectableProps.
            /// </summary>
            public int Compare(int x, int y)
            {
                int c = ActualProduct.SelectableProps[x].Ordering.CompareTo(ActualProduct.SelectableProps[y].Ordering);

                if (c == 0)
                    c = ActualProduct.SelectableProps[x].CollectionIndex.CompareTo(ActualProduct.SelectableProps[y].CollectionIndex);

                return c;
            }

            #endregion
        }
        #endregion // Zalozka Produkty (Classes)

	}
}
