using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
	/// <summary>
	/// Summary description for MKToolTip.
	/// </summary>
	public class MKToolTip : System.Windows.Forms.ToolTip
	{
		private System.ComponentModel.IContainer components = null;
		private Image _Image=null;
		private bool popup=false;
		private bool ImageDraw=false;
		 
		public MKToolTip()
		{
			InitializeComponent();
			// OwnerDraw is required for the Draw handler to be called.
			OwnerDraw=true;
							
		}  
         
		public Image Image
		{
			get {
				return _Image;
			}
			set {
				// Resetting both flags makes the next popup resize to the new image and draw it
				// once.
				if(_Image!=value){
					_Image=value;
					ImageDraw=false;
					popup=false;
				}
			}
		}

		private void MKToolTip_Popup(Object sender, System.Windows.Forms.PopupEventArgs e)
		{
		   
			if(_Image!=null){
				if(!popup){
				
					// The tip is sized to the image only on the first popup after an image is set;
					// later popups keep the default size.
					e.ToolTipSize = new System.Drawing.Size(this._Image.Width, this._Image.Height);
					ImageDraw=false;
					popup= true;
				}
			}
		}

		private void MKToolTip_Draw(Object sender, System.Windows.Forms.DrawToolTipEventArgs e)
		{
			if(_Image!=null){
				// The image is painted only once per image; later Draw calls for the same image
				// draw nothing.
				if(!ImageDraw){
					e.DrawBackground();
			
					e.Graphics.DrawImage(Image, e.Bounds);
					ImageDraw=true;
					e.DrawBorder();
				}
				
		
			}	
			else{
				e.DrawBackground();
				e.DrawText();
				e.DrawBorder();
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}


		private void InitializeComponent()
		{
			this.Popup+=new System.Windows.Forms.PopupEventHandler(this.MKToolTip_Popup);
			this.Draw += new  System.Windows.Forms.DrawToolTipEventHandler(this.MKToolTip_Draw);
		}



	} // class
} // namespace
