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
				// Resetting both flags marks the next popup as the first one for the new image.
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
				
					// The tip is sized to the image on every popup while an image is set.
					e.ToolTipSize = new System.Drawing.Size(this._Image.Width, this._Image.Height);
					ImageDraw=false;
					popup= true;
				}
				else{
					e.ToolTipSize = new System.Drawing.Size(this._Image.Width, this._Image.Height);
				}
			}
		}

		private void MKToolTip_Draw(Object sender, System.Windows.Forms.DrawToolTipEventArgs e)
		{
			if(_Image!=null){
				// The image is painted on every Draw call.
				if(!ImageDraw){
					e.DrawBackground();
			
					e.Graphics.DrawImage(Image, e.Bounds);
					ImageDraw=true;
					e.DrawBorder();
				}
				else{
					e.DrawBackground();
					e.Graphics.DrawImage(Image, e.Bounds);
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
