using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
    // AVTab is built from AVTab.cs.
#if false
    /// <summary>
    /// Objekt reprezentujici jeden offline tab
    /// </summary>
    public class AVTab
    {
        #region privatni promenne
        private string text;
        /// <summary>
        /// The path and width are only stored here; whoever draws the tab computes and assigns
        /// them.
        /// </summary>
        private GraphicsPath graphicsPath;
        private int tabWidth;
        private int imageIndex;
        #endregion

        #region konstruktor

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="text">Textový popisek tabu.</param>
        /// <param name="imageIndex">Index obrázku pro offline tab.</param>
        public AVTab(string text, int imageIndex)
        {
            this.text = text;
            // The image index cannot change after construction because ImageIndex has no setter.
            this.imageIndex = imageIndex;
        }
        #endregion

        #region vlastnosti

        /// <summary>
        /// Popisek tabu.
        /// </summary>
        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }
        /// <summary>
        /// Grafická cesta tabu.
        /// </summary>
        public GraphicsPath TabGraphicsPath
        {
            get
            {
                return graphicsPath;
            }
            set
            {
                graphicsPath = value;
            }
        }
        /// <summary>
        /// Šířka tabu.
        /// </summary>
        public int TabWidth
        {
            get
            {
                return tabWidth;
            }
            set
            {
                tabWidth = value;
            }
        }
        /// <summary>
        /// Index obrázku pro tab.
        /// </summary>
        public int ImageIndex
        {
            get
            {
                return imageIndex;
            }
        }
        #endregion 
 
   
    }
#endif
   #region OnTabChangingEventArgs

    /// <summary>
    /// Implementace System.EventArgs. Pri zmene tabu se nastavuje prislusny index.
    /// </summary>
    public class OnTabChangingEventArgs : EventArgs
    {
        private int newTabIndex;
        private bool canChangeTab;
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="newTabIndex">Nově nastavený  tab.</param>
        public OnTabChangingEventArgs(int newTabIndex)
        {
            this.newTabIndex = newTabIndex;
            // A change is allowed unless an event handler sets CanChangeTab to false to veto it.
            this.canChangeTab = true;

        }
        /// <summary>
        /// Index offline panelu.
        /// </summary>
        public int NewTabIndex
        {
            get
            {
                return this.newTabIndex;
            }
        }
        /// <summary>
        /// Příznak zda je změna tabu povolena. 
        /// </summary>
        public bool CanChangeTab
        {
            get
            {
                return canChangeTab;
            }
            set
            {
                canChangeTab = value;
            }
        }
    }
    #endregion
}
