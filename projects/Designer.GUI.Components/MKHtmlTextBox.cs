using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
	/// <summary>
	/// TextBox pro HTML text: HtmlText je obsah s konci radku jako &lt;br&gt;, Text je zobrazeny
	/// text s konci radku.
	/// </summary>
	public class MKHtmlTextBox : TextBox
	{
		public MKHtmlTextBox()
		{
			Multiline = true;
		}

		public string HtmlText
		{
			get { return Text.Replace(Environment.NewLine, "<br>"); }
			set { Text = Regex.Replace(value ?? string.Empty, @"<br\s*/?>", Environment.NewLine, RegexOptions.IgnoreCase); }
		}
	}
}
