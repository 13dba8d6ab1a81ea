using System.Windows.Forms;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
    /// <summary>
    /// The thumbnail tool in a dialog: OK takes the thumbnail made.
    /// </summary>
    public class ThumbForm : Form
    {
        private MKThumbnailTool tool = new MKThumbnailTool();

        public ThumbForm()
        {
            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.Dock = DockStyle.Bottom;
            tool.Dock = DockStyle.Fill;
            // Docking is applied from the last control in Controls to the first. The button
            // therefore takes the bottom strip, and the filled tool gets the rest.
            Controls.Add(tool);
            Controls.Add(ok);
            AcceptButton = ok;
            ClientSize = new System.Drawing.Size(tool.Width, tool.Height + ok.Height);
            StartPosition = FormStartPosition.CenterParent;
        }

        public MKThumbnailTool Tool
        {
            get { return tool; }
        }
    }
}
