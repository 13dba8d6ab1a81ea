using System.Drawing;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
    /// <summary>
    /// Silny gradientni panel (hlavicka obrazovky) v barvach schematu, s tucnym bilym textem.
    /// </summary>
    public class AVThickPanel : AVGradientPanel
    {
        /// <summary>
        /// Gradient and text colour come from the same theme entries that ThemeForm reapplies to an
        /// AVThickPanel, so a themed form keeps these values.
        /// </summary>
        public AVThickPanel()
        {
            ColorElementData data = ThemeColorManager.GetColorElementData(ColorElement.ThickGradientPanel);
            ColorGradientStart = data.FirstColor;
            ColorGradientEnd = data.SecondColor;
            GradientAngle = data.GradientAngle;
            GetColorsFromThemeManager();
            ForeColor = ThemeColorManager.GetColorElementData(ColorElement.ThickGradientPanelFont).FirstColor;
            Font = new Font("Arial", 12F, FontStyle.Bold);
            HorizontalStringAlignment = StringAlignment.Near;
            Size = new Size(200, 30);
        }
    }
}
