/*
 * Toolbar that lets a bound TextBox be edited in an external HTML editor or filled from a file.
 * For editing, the text is written to showtext.html in the local user data folder and the native
 * EditFile1 opens that file for the current main window. If EditFile1 returns true, the body is
 * read back into the box. Loading a file picks its encoding from the byte-order mark, falling back
 * to code page 1250. The TextBox property has to be set before either button is used.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Web;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
	public partial class TextEditToolBar : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Native editor entry point. A true result is taken as the signal to read the file back.
		/// </summary>
		[DllImport("ZIHTMLEdit.dll")]
		private static extern bool EditFile1(int AppHandle, string FileName, bool Pictures, bool ShowStyles);

		[DllImport("ZIHTMLEdit.dll")]
		private static extern bool IsSupport();

		private bool ExplEnabled = true;

		public TextEditToolBar()
		{
			InitializeComponent();

			this.ExplEnabled = true;

			this.btnEdit.Enabled = ExplEnabled;

			this.openFileDialog.Filter = "textové soubory (*.txt)|*.txt|Všechny soubory (*.*)|*.*";

		}

		// textové pole, které chceme editovat
		private TextBox _TextBox;

		public TextBox TextBox
		{
			set
			{
				_TextBox = value;
			}
			get
			{
				return _TextBox;
			}

		}

		private string CreateHTMLFile()
		{
			string Name = System.IO.Path.Combine(Application.LocalUserAppDataPath, "showtext.html");
			// Writes with the system default encoding, which is also what ReadTextFromHTMLFile
			// reads with.
			StreamWriter sw = new StreamWriter(Name, false, Encoding.Default);
			try
			{
				// Only text judged to be HTML is wrapped in HTML and BODY tags. For an
				// MKHtmlTextBox, its HtmlText is written instead of Text.
				if (Quaretix.ValleTra.Misc.General.SafeHtml.IsHtml(this.TextBox.Text))
				{
					sw.WriteLine("<HTML>");
					sw.WriteLine("<HEAD></HEAD>");
					sw.WriteLine("<BODY>");
					if (this.TextBox is Quaretix.ValleTra.Designer.GUI.Components.MKHtmlTextBox)
						sw.Write((this.TextBox as Quaretix.ValleTra.Designer.GUI.Components.MKHtmlTextBox).HtmlText);
					else
						sw.Write(this.TextBox.Text);
					sw.WriteLine("</BODY>");
					sw.WriteLine("</HTML>");
				}
				else
					sw.Write(this.TextBox.Text);
			}
			finally
			{
				sw.Close();
			}
			return Name;
		}

		private void ReadTextFromHTMLFile(string Name)
		{
			StreamReader sr = new StreamReader(Name, Encoding.Default);
			string text = sr.ReadToEnd();
			if (text == null) text = string.Empty;
			sr.Close();

			// The lowercased copy is used only to find the tags; the cut is taken from the
			// original text at the same indices.
			string s = text.ToLower();

			// The result of this search is used only to pick a start; the cut begins just after the
			// first ">" after "<body", or at 0.
			int i_start = s.IndexOf("<body");
			int i_end;
			if (i_start >= 0)
				i_end = s.IndexOf(">", i_start) + 1;
			else
				i_end = 0;

			int i_end_end = s.IndexOf("</body>");
			// Last index of the body content, or the file's last character when there is no
			// closing tag. For example, with "<html><body class=x>Hi</body></html>" the start is
			// 20 and the end 21, which gives "Hi".
			if (i_end_end < 0) i_end_end = text.Length - 1; else i_end_end--;

			if (i_end_end < 0)
				this.TextBox.Text = string.Empty;
			else
			{
				if (this.TextBox is Quaretix.ValleTra.Designer.GUI.Components.MKHtmlTextBox)
				{
					text = text.Substring(i_end, i_end_end - i_end + 1).Trim();
					(this.TextBox as Quaretix.ValleTra.Designer.GUI.Components.MKHtmlTextBox).HtmlText = text;
				}
				else
					this.TextBox.Text = text.Substring(i_end, i_end_end - i_end + 1).Trim();
			}

			// Decodes entities in the box's Text after either branch, so "&amp;" becomes "&", and
			// trims the result.
			this.TextBox.Text = HttpUtility.HtmlDecode(this.TextBox.Text).Trim();
			this.TextBox.Focus();
		}

		private void btnEdit_Click(object sender, System.EventArgs e)
		{
			string Name = CreateHTMLFile();
			if (EditFile1(GetAppHandle(), Name, false, false))
			{
				ReadTextFromHTMLFile(Name);
			}
		}

		private int GetAppHandle()
		{
			Process proc = Process.GetCurrentProcess();
			// Main window handle narrowed to int for the native call.
			return proc.MainWindowHandle.ToInt32();
		}

		private void btnLoadFile_Click(object sender, System.EventArgs e)
		{
			if (this.openFileDialog.ShowDialog(this.ParentForm) == DialogResult.OK)
			{
				// Code page 1250 is used unless a byte-order mark says otherwise.
				Encoding enc = Encoding.GetEncoding(1250);

				if (!string.IsNullOrEmpty(openFileDialog.FileName))
				{
					enc = this.GetEncodingFromFile(openFileDialog.FileName);
				}

				if (this.TextBox is Quaretix.ValleTra.Designer.GUI.Components.MKHtmlTextBox)
					(this.TextBox as Quaretix.ValleTra.Designer.GUI.Components.MKHtmlTextBox).HtmlText = System.IO.File.ReadAllText(this.openFileDialog.FileName, enc);
				else
					this.TextBox.Text = System.IO.File.ReadAllText(this.openFileDialog.FileName, enc);
			}
		}

		public Encoding GetEncodingFromFile(string strFile)
		{
			Encoding enc = Encoding.GetEncoding(1250);

			try
			{
				// Any failure to open or read the file returns code page 1250. Files of 4 bytes or
				// fewer also keep it.
				using (System.IO.FileStream f = new System.IO.FileStream(strFile, FileMode.Open, FileAccess.Read))
				{
					// skip empty files
					if (f.Length > 4)
					{
						System.IO.BinaryReader r = new System.IO.BinaryReader(f);
						// Compares the first four bytes with known byte-order marks. FE FF gives
						// big-endian UTF-16 and EF BB BF gives UTF-8, while the UTF-16LE and
						// UTF-32 marks leave code page 1250 in place.
						byte[] bytes = r.ReadBytes(4);
						// find header encoding
						if (bytes[0] == 0xff && bytes[1] == 0xfe && bytes[2] == 0 && bytes[3] == 0)
						{
							//UTF32LE
							//Not supported
						}
						else if (bytes[0] == 0xff && bytes[1] == 0xfe)
						{
							//utf-16LE
						}
						else if (bytes[0] == 0xfe && bytes[1] == 0xff)
						{
							enc = Encoding.BigEndianUnicode; //utf-16BE
						}
						else if (bytes[0] == 0xef && bytes[1] == 0xbb && bytes[2] == 0xbf)
						{
							enc = Encoding.UTF8;
						}
						else if (bytes[0] == 0 && bytes[1] == 0 && bytes[2] == 0xfe && bytes[3] == 0xff)
						{
							//UTF32BE
							//Not supported
						}
					}
					f.Close();
					f.Dispose();

					return enc;
				}

			}
			catch(Exception)
			{
				return enc;
			}

		}

	}

}
