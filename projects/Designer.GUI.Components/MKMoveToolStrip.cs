using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using Quaretix.ValleTra.BusinessLayer;
using System.Reflection;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
	/// <summary>
	/// Summary description for MKToolStrip.
	/// </summary>
	public class MKMoveToolStrip : ToolStripButton
	{

		#region Public enums
		public enum EnumDirection {
			UP,
			DOWN
		}
		#endregion
		#region private properties

		private Image _UpImage = Quaretix.ValleTra.Designer.GUI.Components.Properties.Resources.UpImage;
		private Image _DownImage = Quaretix.ValleTra.Designer.GUI.Components.Properties.Resources.DownImage;
		private string _DownText;
		private string _UpText;
		private DataGrid _DataGrid;
		private EnumDirection _Direction = EnumDirection.UP;
		private ListBox _ListBox;
		private System.ComponentModel.IContainer components = null;
		#endregion

		#region public events
		/// <summary>
		/// This is a public delegate field, not an event, so outside code can also invoke it or
		/// replace its handlers.
		/// </summary>
		public EventHandler SortChanged;
		#endregion

		#region class Constructors && dispose()
		public MKMoveToolStrip() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Creates an instance of the MKMoveToolStrip class and adds it to a specified container.
		/// </summary>
		/// <param name="container">The IContainer to which to add this MKMoveToolStrip.</param>
		public MKMoveToolStrip(System.ComponentModel.IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);

			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
		#region public accessors

		//set && get pro nastavení obrázku pro UP ikonu
		public Image UpImage {
			// Unlike the other setters this one does not call UpdateGui, so a new up image shows
			// only after some other property changes.
			get {return _UpImage;}
			set {
				_UpImage = value;
			}
		}

		//set && get pro nastavení obrázku pro DOWN ikonu
		public Image DownImage {
			get {return _DownImage;}
			set { 
				_DownImage = value;
				UpdateGui();
			}
		}

		//set && get pro nastavení textu v případě DOWN směru a pohybu
		public string DownText {
			get {return _DownText;}
			set {
				_DownText = value;
				UpdateGui();
			}
		}


		//set && get pro nastavení textu v případě UP směru a pohybu
		public string UpText {
			get {return _UpText;}
			set {
				_UpText = value;
				UpdateGui();
			}
		}

		//private metoda pro překopírování nastevní prvků GUI v závislosti na akční směr
		private void UpdateGui() {
			if (_Direction == EnumDirection.UP) {
				Image = _UpImage;
				Text = _UpText;
			} else {
				Image = _DownImage;
				Text = _DownText;
			}
		}
  
		//set && get pro specifikaci DataGridu nad kterým prováděný pohyb
		public DataGrid DataGrid {
			get {return _DataGrid;}
			set {
				_DataGrid = value;
				UpdateGui();
			}
		}

		//set && get pro specifikaci akčního směru 
		public EnumDirection Direction {
			get {return _Direction;}
			set {
				_Direction = value;
				UpdateGui();
			}
		}

		//set && get pro specifikaci ListBoxu nad kterým prováděný pohyb
		public ListBox ListBox {
			get { return _ListBox;}
			set { 
				_ListBox = value;
				// Removing the handler before adding it keeps a second assignment of the same list
				// from handling each selection twice. A null value throws here.
				_ListBox.SelectedIndexChanged -= _ListBox_SelectedIndexChanged;
				_ListBox.SelectedIndexChanged += _ListBox_SelectedIndexChanged;
			}
		}

		//metoda ověřuje jestli je tlačítko enablované (využito pro automatickou reakci na eventy)
		private bool VerifyMoveEnabled() {
			// The move is allowed only for a selected business object that names an ordering
			// property, and never past the first or last item.
			bool result = (_ListBox != null) &&
				(_ListBox.SelectedIndex > -1) &&
				(_ListBox.SelectedItem is BaseBusinessObject) &&
				(!String.IsNullOrEmpty((_ListBox.SelectedItem as BaseBusinessObject).GetOrderingProperty()));

			if (result) {
				if (_Direction == EnumDirection.DOWN) {
					result = _ListBox.SelectedIndex < _ListBox.Items.Count -1;
				} else {
					result = _ListBox.SelectedIndex > 0;
				}
			}
			return result;
		}

		//eventhandler pro pchytání změny selectovaného itemu v ListBoxu
		public void _ListBox_SelectedIndexChanged(object Sender, EventArgs args) {
			Enabled = VerifyMoveEnabled();
		}
		#endregion

		//overridovaný event click
		protected override void OnClick(EventArgs e) {
			base.OnClick(e);
			// The checks run again on click because the list may have changed since the last
			// selection event.
			if (VerifyMoveEnabled()) {
				string prop = (_ListBox.SelectedItem as BaseBusinessObject).GetOrderingProperty();
				PropertyInfo pinfo = null;

				try  {
					pinfo =
						_ListBox.SelectedItem.GetType().GetProperty(prop, BindingFlags.Instance | BindingFlags.IgnoreCase | BindingFlags.Public);
				} catch (Exception) { 
				}

				int index = _ListBox.SelectedIndex;
				object obj = _ListBox.SelectedItem;
				// After the removal, index+1 and index-1 are the item's new place one step down or
				// up; the enable check keeps both in range.
				_ListBox.Items.Remove(obj);

				if ( _Direction == EnumDirection.DOWN) {
					_ListBox.Items.Insert(index+1, obj);
				} else _ListBox.Items.Insert( index-1,obj);

				if (pinfo != null) {
					for(int i=0; i<_ListBox.Items.Count;i++) {
						// Every item is renumbered in steps of 100 by its position: 0, 100, 200
						// and so on. This assumes every item has the same property.
						pinfo.SetValue(_ListBox.Items[i],i*100,null);
					}
				}

				// Selecting the item again fires SelectedIndexChanged, which refreshes the Enabled
				// state for its new position.
				_ListBox.SelectedItem = obj;
				if (SortChanged != null) SortChanged(this, EventArgs.Empty);
			}
		}

	}
}
