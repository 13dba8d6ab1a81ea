using System;
using System.Drawing;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Modules;

namespace Quaretix.ValleTra.Designer.WaitForm
{
    /// <summary>
    /// A small topmost window with an info label and a progress bar, shown while the caller works
    /// on the UI thread. Each change repaints the window at once, because the caller's loop gives
    /// the message loop no chance to do so.
    /// </summary>
    public class WaitFormHelper : IDisposable
    {
        /// <summary>
        /// The bar shown in the window. A caller may put in its own bar before Show.
        /// </summary>
        public ProgressBar progressBar = new ProgressBar();

        private Form form;
        private Label infoLabel;
        private bool marquee;

        /// <param name="infrastructure">The callers' infrastructure; the window needs none of its services.</param>
        /// <param name="marquee">True: the bar runs without a value (the length is unknown).</param>
        public WaitFormHelper(DesignerInfrastructure infrastructure, bool marquee)
        {
            this.marquee = marquee;
            form = new Form();
            form.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            form.ControlBox = false;
            form.ShowInTaskbar = false;
            form.TopMost = true;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.ClientSize = new Size(360, 70);
            form.Padding = new Padding(10);

            infoLabel = new Label();
            infoLabel.Dock = DockStyle.Fill;
            infoLabel.TextAlign = ContentAlignment.MiddleLeft;
            form.Controls.Add(infoLabel);
        }

        public void SetInfoLabel(string text)
        {
            infoLabel.Text = text;
            Repaint();
        }

        public void SetProgressBarMaxValue(int maxValue)
        {
            progressBar.Maximum = maxValue;
        }

        public void SetProgressBarValue(int value)
        {
            progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, value));
            Repaint();
        }

        public void IncreaseProgressBarValue(int step)
        {
            SetProgressBarValue(progressBar.Value + step);
        }

        public void Show()
        {
            // The bar may have been replaced since the window was built.
            if (progressBar.Parent != form)
            {
                progressBar.Dock = DockStyle.Bottom;
                progressBar.Height = 18;
                form.Controls.Add(progressBar);
            }
            if (marquee)
                progressBar.Style = ProgressBarStyle.Marquee;
            form.Show();
            Repaint();
        }

        public void Hide()
        {
            form.Hide();
        }

        public void Dispose()
        {
            // Callers may dispose twice (005 MSServiceStatusPanel).
            if (form != null)
            {
                form.Dispose();
                form = null;
            }
        }

        private void Repaint()
        {
            if (form != null && form.Visible)
                form.Refresh();
        }
    }
}
