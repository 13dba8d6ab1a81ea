using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Quaretix.ValleTra.DataExchange.cz.valletra.www;

namespace Quaretix.ValleTra.DataExchange
{
    /// <summary>
    /// Shows an exchange protocol (the XML of the run, indented) and saves it to a file of the user's
    /// choice or sends it to the protocol service (the shop's own when its web address is known).
    /// </summary>
    public class ProtocolControl : UserControl
    {
        private TextBox tbProtocol = new TextBox();
        private string fileName;

        public ProtocolControl()
        {
            tbProtocol.Multiline = true;
            tbProtocol.ReadOnly = true;
            tbProtocol.ScrollBars = ScrollBars.Both;
            tbProtocol.WordWrap = false;
            tbProtocol.Dock = DockStyle.Fill;
            Controls.Add(tbProtocol);
        }

        public string FileName
        {
            get { return fileName; }
        }

        public void ViewDocument(string FileName)
        {
            fileName = FileName;
            XmlDocument document = new XmlDocument();
            document.Load(FileName);
            using (StringWriter text = new StringWriter())
            {
                XmlTextWriter writer = new XmlTextWriter(text);
                writer.Formatting = Formatting.Indented;
                document.WriteTo(writer);
                writer.Flush();
                tbProtocol.Text = text.ToString().Replace("\n", Environment.NewLine);
            }
        }

        public void SaveProtocol()
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.FileName = Path.GetFileName(fileName);
                dialog.Filter = "XML|*.xml";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    File.Copy(fileName, dialog.FileName, true);
            }
        }

        /// <summary>
        /// True when the service took the protocol; a failure is shown.
        /// </summary>
        public bool SendProtocol()
        {
            try
            {
                SendProtocolService service = new SendProtocolService();
                if (!string.IsNullOrEmpty(ExchangeClientControl.InstanceInfo.WWWAddress))
                    service.Url = ExchangeClientControl.InstanceInfo.WWWAddress + "/ProtocolSender/SendProtocol.asmx";
                return service.SendProtocol(Path.GetFileName(fileName), File.ReadAllText(fileName));
            }
            catch (Exception e)
            {
                MessageBox.Show(this, e.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
    }
}
