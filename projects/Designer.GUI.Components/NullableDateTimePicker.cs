using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
	/// <summary>
	/// Название файла: NullableDateTimePicker.cs
	/// Описание: представляет собой DateTimePicker с возможностью хранить пустое значение
	/// </summary>
	[ComVisible(false)]
	public class NullableDateTimePicker : DateTimePicker
	{
		#region Constructors
		/// <summary>
		/// The order matters: the base format must be Custom first, because both the null text and
		/// the date patterns are shown only through base.CustomFormat.
		/// </summary>
		public NullableDateTimePicker()
		{
			//Make sure the control implements custom format
			base.Format=DateTimePickerFormat.Custom;

			//Setup the default value of the control
			this.NullValue = " ";

			//Make sure we have default format assigned.
			this.Format = DateTimePickerFormat.Long;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Contains the value of the control with respect of null states.
		/// </summary>
		[Browsable(false)]
		[Bindable(true)]
		public new DateTime Value
		{
			// DateTime.MinValue is the null marker in both directions, so a real MinValue date
			// cannot be stored and is read back as empty.
			get
			{
				if(_isNull)									//control is null so return DateTime.MinValue
					return DateTime.MinValue;
				else
					return base.Value;
			}
			set
			{
				if(value==DateTime.MinValue)				//null value was supplied so display the control as empty
					this.SetToNullValue();
				else
				{											//valid datetime was supplied so make sure the control is not null first
					// The control must leave the null state before base.Value is set, so that the
					// real format string replaces the quoted null text.
					this.SetToDateTimeValue();
					base.Value=value;
				}
			}
		}

		/// <summary>
		/// Type of value being displayed in the control
		/// </summary>
		[Browsable(true)]
		[DefaultValue(DateTimePickerFormat.Long)]
		[TypeConverter(typeof(System.Enum))]
		public new DateTimePickerFormat Format
		{
			get{return _format;}
			// While the control is null the new format is only stored; it is applied when a date
			// is next assigned or typed.
			set
			{
				_format=value;

				//Call set format if the value is not null otherwise do not call setformat
				//until the control value changes to datetime value.
				if(!_isNull)SetFormat();
				 
				this.OnFormatChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// This only stores the pattern; it takes effect through SetFormat when Format is Custom
		/// and the control is not null.
		/// </summary>
		public new string CustomFormat
		{
			get { return _customFormat; }
			set { _customFormat=value; }
		}

		[Description("The string used to display null values in the control")]
		[DefaultValue(" ")]
		[Category("Behavior")]
		[Browsable(true)]
		public string NullValue
		{
			get { return _nullValue; }
			set { _nullValue=value; }
		}

		private string FormatAsString
		{
			get { return _formatAsString; }
			set
			{
				_formatAsString=value;
				base.CustomFormat=value;
			}
		}
		#endregion

		#region Implementation
		/// <summary>
		/// A format value outside the four cases leaves the displayed pattern unchanged.
		/// </summary>
		private void SetFormat()
		{
			//Get the culture info from the thread
			System.Globalization.CultureInfo myCulture=System.Threading.Thread.CurrentThread.CurrentCulture;

			//Get the datetime formatting info
			System.Globalization.DateTimeFormatInfo dtFormat=myCulture.DateTimeFormat;

			//Setup the formatting code based on the format required
			switch(_format)
			{
				case DateTimePickerFormat.Long:
					FormatAsString=dtFormat.LongDatePattern;
					break;
				case DateTimePickerFormat.Short:
					FormatAsString=dtFormat.ShortDatePattern;
					break;
				case DateTimePickerFormat.Time:
					FormatAsString=dtFormat.ShortTimePattern;
					break;
				// If CustomFormat was never set this passes null to the base control.
				case DateTimePickerFormat.Custom:
					FormatAsString=this.CustomFormat;
					break;
			}
		}

		private void SetToNullValue()
		{
			_isNull=true;
			// The text is wrapped in single quotes so the base control shows it literally and does
			// not read its letters as date format codes.
			if(_nullValue==null || _nullValue==string.Empty)
				base.CustomFormat=" ";
			else
				base.CustomFormat="'"+_nullValue+"'";
		}

		/// <summary>
		/// Raises ValueChanged only on the change from null to a date; it does nothing if the
		/// control already holds a date.
		/// </summary>
		private void SetToDateTimeValue()
		{
			//if control is currently null then set the format 
			//to desired datetime format as it may have custom string
			//assigned in the null value
			if(_isNull)
			{
				this.SetFormat();
				_isNull=false;
				base.OnValueChanged(new EventArgs());
			}
		}
		#endregion

		#region Overridden method implementations
		/// <summary>
		/// While null, the base still holds an old date under the null text, so the first edit
		/// notification must switch back to the date format before the base handles it.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			//isNull and the message is coming from WM_NOTIFY, then make sure the user
			//has not modified the value of the control. start listening when the first
			//key stroke was received.
			if(_isNull && m.Msg==WM_NOTIFY)
			{
				//convert the lparam into NHMDR structure
				NMHDR n=(NMHDR)m.GetLParam(typeof(NMHDR));

				//Check for the notifications sent when the value is being modified
				if(n.Code==-746 || n.Code==-722)
				{
					SetToDateTimeValue();			//call the method to make sure the date picker was modified.
				}

			}
			
			//Allow the system to process the wndproc messages as well
			base.WndProc (ref m);
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			//if delete key is hit then set the value to datetimepickers null value
			if(e.KeyCode==Keys.Delete)
			{
				// Delete clears the value, and ValueChanged is raised by hand because setting the
				// null state alone does not raise it.
				this.Value=DateTime.MinValue;
				this.OnValueChanged(EventArgs.Empty);
			}
			base.OnKeyUp (e);
		}

		protected override void OnValueChanged(EventArgs eventargs)
		{
			base.OnValueChanged (eventargs);
		}
		#endregion

		#region Private Variables and Structures
		private const int			WM_NOTIFY=0x004E;

		private bool				_isNull;
		private string				_nullValue;
		private DateTimePickerFormat	_format=DateTimePickerFormat.Long;
		private string				_customFormat;
		private string				_formatAsString;

		/// <summary>
		/// The field order and types must match the native notification header, because the lParam
		/// is read straight into this layout.
		/// </summary>
		private struct NMHDR
		{
			public IntPtr  HwndFrom;
			public IntPtr IdFrom;
			public int Code;
		}
		#endregion
	}
}
