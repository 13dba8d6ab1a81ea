using System.Drawing;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
    /// <summary>
    /// Tenky gradientni panel (nadpis sekce) v barvach schematu.
    /// </summary>
    public class AVThinPanel : AVGradientPanel
    {
        /// <summary>
        /// Uses the SlimGradientPanel entry. ThemeForm also sets the top and bottom frame lines,
        /// which this constructor leaves unchanged.
        /// </summary>
        public AVThinPanel()
        {
            ColorElementData data = ThemeColorManager.GetColorElementData(ColorElement.SlimGradientPanel);
            ColorGradientStart = data.FirstColor;
            ColorGradientEnd = data.SecondColor;
            GradientAngle = data.GradientAngle;
            GetColorsFromThemeManager();
            HorizontalStringAlignment = StringAlignment.Near;
            Size = new Size(200, 19);
        }
    }
}
