/*
 * A bold label that paints its own text and draws a horizontal line under it: a solid part
 * followed by a gradient of GradientLength pixels fading from the start color to the end color at
 * the right edge. Each public property invalidates the control only when its value actually
 * changes, which leads to a repaint through OnPaint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
    public class UnderlineLabel : Label
    {
        /// <summary>
        /// A value of -1 means computed at paint time: left from the measured text width, top from
        /// vertical centering.
        /// </summary>
        int lineStartLeft = -1;
        int lineStartTop = -1;
        int gradientHeight = 2;
        int gradientLength = 50;
        System.Drawing.Color gradientStartColor = System.Drawing.Color.Blue;
        System.Drawing.Color gradientEndColor = System.Drawing.Color.White;
        public UnderlineLabel():base()
        {
            this.Font = new System.Drawing.Font("Tahoma", this.Font.Size, System.Drawing.FontStyle.Bold);
            this.Width = 200;
            this.Height = 15;
            // The constructor puts the line on the bottom row of the 15-pixel-high label, starting
            // at the left edge.
            this.lineStartTop = 14;   
            this.lineStartLeft = 0;
            this.gradientHeight = 1;
            this.gradientLength = 80;
        }
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            // AutoSize is switched off during painting so the label keeps its set size, which the
            // line positions depend on.
            if (this.AutoSize)
            {
                this.AutoSize = false;
            }

            int currentLineStartLeft = lineStartLeft;
            int currentLineStartTop = lineStartTop;

            if(lineStartLeft == -1)
            {
                // With LineStartLeft -1 the line starts right after the text.
                currentLineStartLeft = (int)e.Graphics.MeasureString(this.Text, this.Font).Width;
            }
            if(lineStartTop == -1)
            {
                // For example, height 15 and gradientHeight 1 give a top of (15-1)/2 = 7.
                currentLineStartTop = (this.ClientSize.Height - this.gradientHeight) / 2;
            }

         // Single line of text, aligned to the left.
            StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Near;
 
         // No wrapping, trimmed with an ellipsis.
         stringFormat.FormatFlags = StringFormatFlags.NoWrap;
         stringFormat.Trimming = StringTrimming.EllipsisCharacter;

         //  Vertical alignment
         stringFormat.LineAlignment = StringAlignment.Center;
 
         // Draw the text onto the control.
         e.Graphics.DrawString(this.Text,this.Font, new System.Drawing.SolidBrush(this.ForeColor), this.ClientRectangle , stringFormat);
        
          // The fade runs from width - gradientLength - 10 to the right edge; for width 200 and
          // length 80 that is x 110 to 200.
          var brush = new System.Drawing.Drawing2D.LinearGradientBrush(
                    new System.Drawing.Point(this.ClientSize.Width-gradientLength - 10, 0),
                    new System.Drawing.Point(this.ClientSize.Width, 0),
                    gradientStartColor,
                    gradientEndColor);
            // Solid part, width - gradientLength + 1 pixels wide; with left 0, width 200 and
            // length 80 it covers x 0 to 120, overlapping the gradient rectangle that starts at
            // 119.
            e.Graphics.FillRectangle(new System.Drawing.SolidBrush(gradientStartColor), new System.Drawing.Rectangle(currentLineStartLeft, currentLineStartTop, this.ClientSize.Width - gradientLength+1, gradientHeight));
            // Gradient part, gradientLength wide from width - gradientLength - 1; because the
            // brush starts 10 pixels further left, this rectangle begins slightly into the fade
            // rather than at the pure start color.
            e.Graphics.FillRectangle(brush, new System.Drawing.Rectangle(this.ClientSize.Width-gradientLength-1, currentLineStartTop, gradientLength, gradientHeight));

        }
        public int LineStartLeft
        {
            get
            {
                return lineStartLeft;
            }
            set
            {
                if(lineStartLeft != value)
                {
                    lineStartLeft = value;
                    this.Invalidate();
                }
            }
        }
        public int LineStartTop
        {
            get
            {
                return lineStartTop;
            }
            set
            {
                if(lineStartTop != value)
                {
                    lineStartTop = value;
                    this.Invalidate();
                }
            }
        }
        public int GradientLength
        {
            get
            {
                return gradientLength;
            }
            set
            {
                if(gradientLength != value)
                {
                    gradientLength = value;
                    this.Invalidate();
                }
            }
        }
        public System.Drawing.Color GradientStartColor
        {
            get
            {
                return gradientStartColor;
            }
            set
            {
                if(gradientStartColor != value)
                {
                    gradientStartColor = value;
                    this.Invalidate();
                }
            }
        }
        public System.Drawing.Color GradientEndColor
        {
            get
            {
                return gradientEndColor;
            }
            set
            {
                if(gradientEndColor != value)
                {
                    gradientEndColor = value;
                    this.Invalidate();
                }
            }
        }
        public int GradientHeight
        {
            get
            {
                return this.gradientHeight;
            }
            set
            {
                if (gradientHeight != value)
                {
                    gradientHeight = value;
                    Invalidate();
                }
            }
        }
    }
}
