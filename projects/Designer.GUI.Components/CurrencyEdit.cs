using System;
using System.Threading;
using System.Windows.Forms;
using System.Globalization;
using System.Drawing;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
	/// <summary>
	/// Summary description for CurrencyEdit.
	/// </summary>
	public class CurrencyEdit : TextBox 
	{
		private string currencyFormat = "{0} Kč";
		private string nullString = "(nezadáno)";
		private string numberFormat = "#,##0.00";
		private string truncateNumberFormat = "#,##0.";
		private bool ignoreDecimalSeparator = false;
		/// <summary>
		/// int.MinValue is the null marker for the whole control; IsNull, NormalizeString and
		/// CurrentValue all compare against it, so a real value equal to -2147483648 reads as
		/// empty.
		/// </summary>
		private double value = int.MinValue;
		private bool _MinusValueEnabled = false;

		// renderer delegate
		// --------------------------
		public delegate void OnRender(object sender, out string value); 
		private OnRender renderHandler;
		public event OnRender Render
		{
			add
			{
				// Lock-free add: retry until no other thread has swapped the delegate between the
				// read and the compare-exchange, so no subscriber is lost.
				OnRender old;
				do
				{
					old = renderHandler;
					OnRender update = (OnRender) Delegate.Combine(old, value);
					if (Object.ReferenceEquals(Interlocked.CompareExchange<OnRender>(ref renderHandler, update, old), old))
						break;
				}
				while (true);
			}
			remove
			{
				OnRender old;
				do
				{
					old = renderHandler;
					OnRender update = (OnRender) Delegate.Remove(old, value);
					if (Object.ReferenceEquals(Interlocked.CompareExchange<OnRender>(ref renderHandler, update, old), old))
						break;
				}
				while (true);
			}
		}
		// --------------------------

		// event for value change
		// --------------------------
		private EventHandler valueChangedHandler;
		public event EventHandler OnValueChanged
		{
			add
			{
				EventHandler old;
				do
				{
					old = valueChangedHandler;
					EventHandler update = (EventHandler) Delegate.Combine(old, value);
					if (Object.ReferenceEquals(Interlocked.CompareExchange<EventHandler>(ref valueChangedHandler, update, old), old))
						break;
				}
				while (true);
			}
			remove
			{
				EventHandler old;
				do
				{
					old = valueChangedHandler;
					EventHandler update = (EventHandler) Delegate.Remove(old, value);
					if (Object.ReferenceEquals(Interlocked.CompareExchange<EventHandler>(ref valueChangedHandler, update, old), old))
						break;
				}
				while (true);
			}
		}
		// --------------------------

		/// <summary>
		/// Default constructor - sets textual representation of value and inicialize renderer.
		/// </summary>
		public CurrencyEdit()
		{
			this.TextAlign = HorizontalAlignment.Right;
			this.MaxLength = 20;
			RenderValue(); // make textual representation
		}

		/// <summary>
		/// Allows only "Integer" numbers.
		/// </summary>
		public bool IgnoreDecimalSeparator
		{
			set
			{
				ignoreDecimalSeparator = value;
				if (this.Focused) NormalizeValueForEdit();
				else RenderValue();
			}
			get
			{
				return (ignoreDecimalSeparator);
			}
		}

		/// <summary>
		/// Creates textual representation of value.
		/// </summary>
		private void RenderValue()
		{
			if (!this.IsDisposed)
			{
				string val = string.Empty;

				if (IsNull()) 
				{
					val = nullString;
                    // zarovnaci mezery
					int textWidth = 0;
					int spaceWidth = 0;
					Graphics g = Graphics.FromHwnd(this.Handle);
					try
					{
						textWidth = (int) g.MeasureString(val, this.Font).Width;
						spaceWidth = (int) g.MeasureString(" ", this.Font).Width;
					}
					finally
					{
						if (g != null) g.Dispose();
					}
					// Pads the placeholder on the right so it sits roughly centred in a
					// right-aligned box, e.g. width 100, text 60, space 4 gives 1+(40/4/2)=6
					// spaces; a font whose space measures under one pixel makes spaceWidth zero
					// and throws.
					int space = 1+((this.ClientSize.Width-textWidth)/spaceWidth/2);
					val = val.PadRight(val.Length+space, ' ');
					this.ForeColor = SystemColors.GrayText;
				}

				else 
				{
					// A subscribed Render handler replaces the built-in formatting entirely; it
					// must assign the out value.
					if (renderHandler != null) // user customer renderer
						renderHandler(this, out val);
					else
					{
						if (CultureInfo.CurrentUICulture.NumberFormat.CurrencyDecimalSeparator == ".")
						{
							// Whole numbers drop the decimals, e.g. 1500 with a comma separator
							// renders through "#,##0." rather than "#,##0.00".
							if (value - Math.Truncate(value) == 0f) // integer number - change to decimal format
								val = string.Format(currencyFormat, value.ToString());
							else val = string.Format(currencyFormat, value.ToString("F"));
						}
						else
						{
							if (value - Math.Truncate(value) == 0f) // integer number - change to decimal format
								val = string.Format(currencyFormat, value.ToString(truncateNumberFormat));
							else val = string.Format(currencyFormat, value.ToString(numberFormat));
						}
					}

					this.ForeColor = SystemColors.ControlText;
				}

				// Trimmed comparison avoids reassigning Text, which would raise TextChanged and
				// move the caret for padding-only differences.
				if (this.Text.Trim() != val.Trim()) this.Text = val;
			}
		}

		/// <summary>
		/// Create string representation for editing value.
		/// </summary>
		private void NormalizeValueForEdit() 
		{
			// Editing text is the raw number without grouping or currency suffix, so it parses
			// back with double.TryParse.
			if (value != int.MinValue) this.Text = value.ToString();
			else this.Text = string.Empty;
			this.ForeColor = SystemColors.ControlText;
		}

		/// <summary>
		/// Converts string value to double.
		/// </summary>
		public void NormalizeString()
		{
			double val = 0;
			double prevVal = value;

			// Removing the separator turns "12,50" into "1250"; this runs before parsing so the
			// value is an integer.
			if (ignoreDecimalSeparator) this.Text = this.Text.Replace(CultureInfo.CurrentUICulture.NumberFormat.CurrencyDecimalSeparator, string.Empty);
			if (this.Text.Trim() == string.Empty) value = int.MinValue; // null
			else	// let's parse value
			{
				if (double.TryParse(this.Text, out val)) value = val;

				else
				{
					// Second try swaps dots for commas for cultures whose separator is a comma; if
					// both parses fail the previous value is kept.
					this.Text = this.Text.Replace(".", ",");
					if (double.TryParse(this.Text, out val)) value = val;
				}
			}
			// Raised only when the parsed value differs, so leaving without editing fires nothing.
			if (valueChangedHandler != null && value != prevVal) valueChangedHandler(this, new EventArgs()); // change event
		}

		/// <summary>
		/// Gets value from textual representation
		/// </summary>
		public double CurrentValue 
		{
			get 
			{
				double val = 0;
				string txt;
				// Unfocused text is the formatted display, so the stored value is returned instead
				// of parsing it.
				if (!this.Focused) return value;
				txt = this.Text;
				if (ignoreDecimalSeparator) txt = this.Text.Replace(CultureInfo.CurrentUICulture.NumberFormat.CurrencyDecimalSeparator, string.Empty);
				if (txt.Trim() == string.Empty) return int.MinValue; // null
				if (double.TryParse(txt, out val)) return val;
				return int.MinValue; // null
			}
		}

		/// <summary>
		/// On enter prepare value for editing.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnEnter (EventArgs e)
		{
			// Must run before SelectAll so the selection covers the editable text, not the
			// formatted one.
			NormalizeValueForEdit();
			base.OnEnter (e);
			this.SelectAll();
		}

		/// <summary>
		/// On leave parse value and set new textual representation.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLeave (EventArgs e)
		{
			// Parse first, then render, so the display reflects the value just typed.
			NormalizeString();
			RenderValue();
			base.OnLeave (e);
		}

		/// <summary>
		/// On text change.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnTextChanged (EventArgs e)
		{
			base.OnTextChanged (e);
		}

		public bool MinusValueEnabled 
		{
			get 
			{
				return _MinusValueEnabled;
			}
			set 
			{
				_MinusValueEnabled = value;
			}
		}
		/// <summary>
		/// Allows only digits or "." or "," if enabled.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnKeyPress(KeyPressEventArgs e) 
		{
			if (e.KeyChar == '.' || e.KeyChar == ','){
				// A second separator, or any separator when decimals are ignored, is swallowed;
				// the first one returns without calling the base.
				if (this.Text.IndexOf(e.KeyChar)>-1 || ignoreDecimalSeparator){
					e.Handled= true;
				}
				return;
			}else{
				// Backspace is always let through so text can be deleted.
				if (e.KeyChar == 8){
					base.OnKeyPress (e);
					return;
				}else{
					// With minus enabled the sign is accepted anywhere and any number of times;
					// only parsing rejects a misplaced one.
					if ((_MinusValueEnabled == true)&&("-0123456789".IndexOf(e.KeyChar)>-1)) {
						base.OnKeyPress (e);
						return;
					}
					if ("0123456789".IndexOf(e.KeyChar) == -1){
						e.Handled= true;
						return;
					}
				}
			}
			base.OnKeyPress (e);
		}

		/// <summary>
		/// Read write property (double).
		/// </summary>
		public double Value 
		{
			get 
			{
				return value;
			}
			set 
			{
				if (this.value != value) 
				{
					this.value = value;
					// While focused the box shows editable text, so rendering the formatted form
					// would break editing.
					if (!this.Focused) RenderValue(); else NormalizeValueForEdit();
					if (valueChangedHandler != null) valueChangedHandler(this, new EventArgs()); // change event
				} 
			}
		}

		/// <summary>
		/// Sets new currency format.
		/// </summary>
		public string CurrencyFormat 
		{
			set 
			{
				if (currencyFormat != value) 
				{
					currencyFormat = value;
					if (!this.Focused) RenderValue();
				} 
			}
			get 
			{
				return currencyFormat;
			}
		}

		/// <summary>
		/// Returns if value is null.
		/// </summary>
		public bool IsNull()
		{
			return value == int.MinValue;
		}

		/// <summary>
		/// Sets new null-value textual representation.
		/// </summary>
		public string NullString 
		{
			set 
			{
				if (nullString != value) 
				{
					nullString = value;
					if (!this.Focused) RenderValue();
				} 
			}
			get 
			{
				return nullString;
			}
		}

		/// <summary>
		/// Recreate textual representation.
		/// </summary>
		public void UpdateValue()
		{
			RenderValue();
		}

		/// <summary>
		/// After size change recreate textual representation.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnSizeChanged (EventArgs e)
		{
			base.OnSizeChanged (e);
			// The placeholder padding depends on the client width, so it is recomputed on resize.
			RenderValue();
		}

		/// <summary>
		/// Defines numeric format.
		/// </summary>
		public string NumberFormat 
		{
			set 
			{
				if (numberFormat != value) 
				{
					numberFormat = value;
					if (!this.Focused) RenderValue();
				} 
			}
			get 
			{
				return numberFormat;
			}
		}

		/// <summary>
		/// Defines truncated numeric format.
		/// </summary>
		public string TruncateNumberFormat 
		{
			set 
			{
				if (truncateNumberFormat != value) 
				{
					truncateNumberFormat = value;
					if (!this.Focused) RenderValue();
				} 
			}
			get 
			{
				return truncateNumberFormat;
			}
		}
	}
}
