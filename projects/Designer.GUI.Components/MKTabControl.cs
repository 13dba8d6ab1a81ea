/*
 * Tab control that, outside design mode, fills its background by having its parent paint both
 * background and content into the tab control's area, so the parent shows through; in the designer
 * it paints normally.
 */
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
	/// <summary>
	/// Summary description for MKTabControl
	/// </summary>
	public partial class MKTabControl : TabControl
	{
		
		public MKTabControl()
		{
			InitializeComponent();
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {

            if (this.DesignMode)
            {
                base.OnPaintBackground(pevent);
            } 
            else
            {
                this.InvokePaintBackground(this.Parent, pevent);
                this.InvokePaint(this.Parent, pevent);
            }
        }
	}
}
