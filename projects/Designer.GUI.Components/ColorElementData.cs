using System.Drawing;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
    /// <summary>
    /// Barvy jednoho prvku barevneho schematu: prvni a druha barva prechodu a jeho uhel.
    /// </summary>
    public class ColorElementData
    {
        private Color firstColor;
        private Color secondColor;
        private float gradientAngle;

        /// <summary>
        /// Read-only after construction. The theme shares one instance between several ColorElement
        /// keys, so a change through one key could never leak into another.
        /// </summary>
        public ColorElementData(Color firstColor, Color secondColor, float gradientAngle)
        {
            this.firstColor = firstColor;
            this.secondColor = secondColor;
            this.gradientAngle = gradientAngle;
        }

        public Color FirstColor
        {
            get { return firstColor; }
        }

        public Color SecondColor
        {
            get { return secondColor; }
        }

        public float GradientAngle
        {
            get { return gradientAngle; }
        }
    }
}
