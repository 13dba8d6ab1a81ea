using System.Windows.Forms;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
    /// <summary>
    /// RichTextBox transparent vuci parent zidzety
    /// </summary>
    public class MKTransparentRichTextBox : RichTextBox
    {
        /// <summary>
        /// Private composite of the component
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Component constructor
        /// </summary>
        public MKTransparentRichTextBox()
        {
            this.ScrollBars = RichTextBoxScrollBars.None;
        }


        /// <summary>
        /// Allows the component be transparent against its parent
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams parms = base.CreateParams;
                parms.ExStyle |= 0x20;
                return parms;
            }
        }


        /// <summary>
        /// PaintBackground event handler. 
        /// Overrides base method so that no background is painted.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        /// <summary>
        /// Releases the resources used by the component
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }

}
