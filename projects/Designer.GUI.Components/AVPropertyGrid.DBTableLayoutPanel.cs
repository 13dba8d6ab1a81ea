/*
 * Gives the grid's table layout double buffering, so its custom-painted cells are drawn off-screen
 * before they are shown, which reduces flicker.
 */
using System;
using System.Windows.Forms;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
    public partial class AVPropertyGrid
    {
        /// <summary>
        /// Double buffered TableLayout
        /// </summary>
        class DBTableLayoutPanel : TableLayoutPanel
        {
            public DBTableLayoutPanel()
            {
                DoubleBuffered = true;
            }
        }
    }
}
