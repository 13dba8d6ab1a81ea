using System.Windows.Forms;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
	/// <summary>
	/// ComboBox mrizky vlastnosti: ploche kresleni, aby se barva BackColor (zvyrazneni fokusu)
	/// projevila i u seznamu bez editace.
	/// </summary>
	public class AVComboBox : ComboBox
	{
		public AVComboBox()
		{
			FlatStyle = FlatStyle.Flat;
		}
	}
}
