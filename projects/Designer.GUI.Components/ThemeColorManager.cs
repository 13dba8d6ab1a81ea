using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
    /// <summary>
    /// Barevne schema designeru: barvy kazdeho ColorElement a obarveni formulare s jeho prvky.
    /// </summary>
    public static class ThemeColorManager
    {
        /// <summary>
        /// Filled once, on first use of the class. Lookups never add to it, so every ColorElement
        /// that anyone requests needs an entry here.
        /// </summary>
        private static readonly Dictionary<ColorElement, ColorElementData> colors = CreateColors();

        private static Dictionary<ColorElement, ColorElementData> CreateColors()
        {
            Color light = Color.FromArgb(242, 246, 252);
            Color middle = Color.FromArgb(214, 226, 244);
            Color dark = Color.FromArgb(58, 92, 150);
            Color line = Color.FromArgb(160, 160, 160);
            Color window = SystemColors.Window;

            Dictionary<ColorElement, ColorElementData> c = new Dictionary<ColorElement, ColorElementData>();
            // For single-colour entries, both colours are equal and the angle is 0, so FirstColor
            // alone is the colour.
            c[ColorElement.FormBackground] = new ColorElementData(SystemColors.Control, SystemColors.Control, 90f);
            c[ColorElement.FormGradientBackground] = new ColorElementData(light, middle, 90f);
            c[ColorElement.GridOddLineBackground] = new ColorElementData(window, window, 0f);
            c[ColorElement.GridEvenLineBackground] = new ColorElementData(light, light, 0f);
            c[ColorElement.SlimGradientPanel] = new ColorElementData(light, middle, 90f);
            c[ColorElement.SlimGradientPanelUpperLine] = new ColorElementData(window, window, 0f);
            c[ColorElement.SlimGradientPanelBottomLine] = new ColorElementData(line, line, 0f);
            c[ColorElement.ThickGradientPanel] = new ColorElementData(Color.FromArgb(96, 130, 190), dark, 90f);
            c[ColorElement.ThickGradientPanelFont] = new ColorElementData(Color.White, Color.White, 0f);
            c[ColorElement.GradientPanelAroundLine] = new ColorElementData(line, line, 0f);
            c[ColorElement.MenuGradient] = new ColorElementData(light, middle, 90f);
            c[ColorElement.DockPanelActiveHeader] = new ColorElementData(Color.FromArgb(96, 130, 190), dark, 90f);
            c[ColorElement.DockPanelInactiveHeader] = new ColorElementData(light, middle, 90f);
            c[ColorElement.DockPanelActiveHeaderButton] = new ColorElementData(Color.FromArgb(255, 231, 162), Color.FromArgb(255, 189, 105), 0f);
            c[ColorElement.DockPanelInActiveHeaderButton] = new ColorElementData(SystemColors.ControlLight, SystemColors.ControlDarkDark, 0f);
            c[ColorElement.DockPanelActiveHeaderFontColor] = new ColorElementData(Color.White, Color.White, 0f);
            c[ColorElement.DockPanelInActiveHeaderFontColor] = new ColorElementData(SystemColors.ControlText, SystemColors.ControlText, 0f);
            c[ColorElement.PanelOuterGrayLine] = new ColorElementData(line, line, 0f);
            c[ColorElement.GradientPanel] = new ColorElementData(window, middle, 90f);
            // Order-state entries run from the state's tint (FirstColor) into the window colour
            // (SecondColor), all at angle 0.
            c[ColorElement.OrderStateACCEPTED] = new ColorElementData(Color.FromArgb(255, 255, 210), window, 0f);
            c[ColorElement.OrderStateCANCELLED] = new ColorElementData(Color.FromArgb(225, 225, 225), window, 0f);
            c[ColorElement.OrderStateFINISHED] = new ColorElementData(Color.FromArgb(215, 245, 215), window, 0f);
            c[ColorElement.OrderStateISSUED] = new ColorElementData(Color.FromArgb(215, 235, 255), window, 0f);
            c[ColorElement.OrderStatePARTIALLY_EXECUTED] = new ColorElementData(Color.FromArgb(255, 235, 205), window, 0f);
            c[ColorElement.OrderStatePROCESSING] = new ColorElementData(Color.FromArgb(235, 225, 255), window, 0f);
            c[ColorElement.OrderStateSHIPPED] = new ColorElementData(Color.FromArgb(205, 245, 245), window, 0f);
            c[ColorElement.OrderStateUNEXECUTABLE] = new ColorElementData(Color.FromArgb(255, 210, 210), window, 0f);
            c[ColorElement.OrderStateREACTION] = new ColorElementData(Color.FromArgb(255, 220, 240), window, 0f);
            // Radky mrizek: liche v barve okna, sude (alternujici) v svetle barve schematu.
            c[ColorElement.Grid] = c[ColorElement.GridRow] = c[ColorElement.MainBG] = c[ColorElement.DataGridView_Row_Odd] = c[ColorElement.GridOddLineBackground];
            // The chained assignments copy the instance present at that moment. They must come
            // after the two entries they copy, and replacing those entries later does not update
            // the aliases.
            c[ColorElement.AlternativeGrid] = c[ColorElement.GridAlternatingRow] = c[ColorElement.LightBG] = c[ColorElement.DataGridView_Row_Even] = c[ColorElement.GridEvenLineBackground];
            return c;
        }

        /// <summary>
        /// Vrati barvy prvku schematu.
        /// </summary>
        public static ColorElementData GetColorElementData(ColorElement element)
        {
            // Throws KeyNotFoundException for an element that CreateColors leaves without an
            // entry.
            return colors[element];
        }

        /// <summary>
        /// Obarvi ovladaci prvek (formular, user control) a vsechny jeho vnorene prvky podle schematu.
        /// </summary>
        public static void ThemeForm(Control control)
        {
            // A null control does nothing, which also ends the recursion safely.
            if (control == null)
                return;

            // AVThickPanel and AVThinPanel derive from AVGradientPanel, so they must be tested
            // before it. Otherwise they would get the plain GradientPanel colours.
            if (control is AVThickPanel)
            {
                AVThickPanel panel = (AVThickPanel)control;
                ColorElementData data = GetColorElementData(ColorElement.ThickGradientPanel);
                panel.ColorGradientStart = data.FirstColor;
                panel.ColorGradientEnd = data.SecondColor;
                panel.GradientAngle = data.GradientAngle;
                panel.ForeColor = GetColorElementData(ColorElement.ThickGradientPanelFont).FirstColor;
                panel.GetColorsFromThemeManager();
            }
            else if (control is AVThinPanel)
            {
                AVThinPanel panel = (AVThinPanel)control;
                ColorElementData data = GetColorElementData(ColorElement.SlimGradientPanel);
                panel.ColorGradientStart = data.FirstColor;
                panel.ColorGradientEnd = data.SecondColor;
                panel.GradientAngle = data.GradientAngle;
                panel.GetColorsFromThemeManager();
                panel.FrameTopColor = GetColorElementData(ColorElement.SlimGradientPanelUpperLine).FirstColor;
                panel.FrameBottomColor = GetColorElementData(ColorElement.SlimGradientPanelBottomLine).FirstColor;
            }
            else if (control is AVGradientPanel)
            {
                AVGradientPanel panel = (AVGradientPanel)control;
                ColorElementData data = GetColorElementData(ColorElement.GradientPanel);
                panel.ColorGradientStart = data.FirstColor;
                panel.ColorGradientEnd = data.SecondColor;
                panel.GradientAngle = data.GradientAngle;
                panel.GetColorsFromThemeManager();
            }
            else if (control is AVDataGrid)
                ((AVDataGrid)control).GetColorsFromColorManager();
            else if (control is Form)
                control.BackColor = GetColorElementData(ColorElement.FormBackground).FirstColor;

            // Recurses into every child, including those of themed panels and grids, so one call
            // on a form covers its whole control tree.
            foreach (Control child in control.Controls)
                ThemeForm(child);
        }
    }
}
