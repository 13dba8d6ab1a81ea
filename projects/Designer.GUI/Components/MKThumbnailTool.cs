/*
 * Lets the user choose a scaled size for an image and previews the resized result. A caller sets
 * Infrastructure and then passes the source image to UpdateGuiData. That call localizes the
 * controls, picks pixel or percent units, sets the spinner limits and builds the first preview.
 * After that, the width and height handlers keep the two values in proportion while the checkbox
 * is on and regenerate the thumbnail, and the unit handler converts both values between pixels and
 * percent. The shared EventsDisabled flag stops a handler's own writes to the other spinner from
 * re-entering the handlers. Callers read the outcome through Thumbnail, ImgWidth, ImgHeight,
 * PictureSize, Proportional and IsWidthLastChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Text;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Modules;
using Quaretix.ValleTra.Designer.DesignerGlobalConstants;
using Constants = Quaretix.ValleTra.Designer.DesignerGlobalConstants.Constants;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
    public partial class MKThumbnailTool : System.Windows.Forms.UserControl
    {
        public MKThumbnailTool()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Source image from which every size, limit and ratio is computed. Only UpdateGuiData sets
        /// it, and every method that reads it expects it to be non-null.
        /// </summary>
        private Image _OriginalImage;
        /// <summary>
        /// Latest generated preview. GetThumbnail and GetOriginal replace it and also show it in
        /// pbox.
        /// </summary>
        private Image _Thumbnail;
        /// <summary>
        /// Supplies LanguageManager to UpdateGui, so it must be set before either UpdateGuiData
        /// overload runs.
        /// </summary>
        DesignerInfrastructure _Infrastructure = null;
        /// <summary>
        /// While this is true, the ValueChanged and SelectedIndexChanged handlers do nothing. Each
        /// writer sets it, changes the controls, and clears it in a finally block, so an exception
        /// cannot leave the handlers switched off.
        /// </summary>
        bool EventsDisabled = false;  //zabezpeceni cyklickeho volani eventu
        /// <summary>
        /// Mirrored into button1.Enabled through the DataChanged property. The field starts true
        /// even though the designer creates button1 disabled; the first GetThumbnail sets both to
        /// false.
        /// </summary>
        private bool _DataChanged = true;
        /// <summary>
        /// Backing field for IsWidthLastChanged. It stays false until a width edit happens.
        /// </summary>
        private bool _IsWidthLastChanged = false;

        public Modules.DesignerInfrastructure Infrastructure
        {
            get { return _Infrastructure; }
            set { _Infrastructure = value; }
        }

        public void SetErrorPicture()
        {
            // Shows the PictureBox's own ErrorImage and leaves _Thumbnail unchanged.
            pbox.Image = pbox.ErrorImage;
        }

        public Image Thumbnail
        {
            get { return _Thumbnail; }
            // Only stores the image; it does not update the preview box.
            set { _Thumbnail = value; }
        }

        /// <summary>
        /// Nahraje puvodni velikost ulozeneho obrazku
        /// </summary>
        public void ResetToOriginal()
        {
            // Writing the spinner values below would otherwise fire the proportional handlers and
            // rescale one value from the other.
            EventsDisabled = true;
            try
            {
                if (cbUnits.SelectedIndex == (int)global::Quaretix.ValleTra.Designer.DesignerGlobalConstants.Constants.EnumPictureSize.Pixels)
                {
                    // In each branch Maximum is set before Value, because NumericUpDown rejects a
                    // Value above its Maximum.
                    nudHeight.Maximum = _OriginalImage.Height;
                    nudWidth.Maximum = _OriginalImage.Width;
                    nudHeight.Value = _OriginalImage.Height;
                    nudWidth.Value = _OriginalImage.Width;
                }
                else
                {
                    // In percent mode, 100 is both the limit and the original size.
                    nudHeight.Maximum = 100;
                    nudWidth.Maximum = 100;
                    nudHeight.Value = 100;
                    nudWidth.Value = 100;
                }
                // The preview is rebuilt directly because the handlers are suppressed at this
                // point.
                GetThumbnail();
            }
            finally
            {
                EventsDisabled = false;
            }
        }

        /// <summary>
        /// Prepocita nahled obrazku podle zvolenych hodnot
        /// </summary>
        /// <param name="width">new picture width</param>
        /// <param name="height">new picture height</param>
        private Image GenerateThumbnail(int width, int height)
        {
            // Draws _OriginalImage stretched into a new 32-bit ARGB bitmap of exactly width by
            // height, using bicubic interpolation. Both sizes must be at least 1, since a Bitmap
            // cannot have a zero dimension; GetThumbnail clamps them for that reason.
            Image TmpImg = null;
            Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            try
            {
                Graphics g = Graphics.FromImage(bitmap);
                try
                {
                    g.CompositingQuality = CompositingQuality.HighQuality;
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;

                    // The whole source is scaled to fill the target, so the aspect ratio is set
                    // only by the width and height passed in.
                    g.DrawImage(_OriginalImage, 0, 0, width, height);
                    // The clone is taken before the finally blocks dispose the bitmap and its
                    // Graphics. The caller owns the returned copy.
                    TmpImg = bitmap.Clone() as Image;
                }
                finally
                {
                    g.Dispose();
                }
            }
            finally
            {
                bitmap.Dispose();
            }
            return TmpImg;
        }

        /// <summary>
        /// Nacte nahled
        /// </summary>
        private void GetThumbnail()
        {
            // Converts the spinner values into pixel sizes and regenerates the preview. The wait
            // cursor is restored in the finally block even if scaling throws.
            Cursor = Cursors.WaitCursor;
            try
            {   
                // pokud je jednotkou pixely
                if (cbUnits.SelectedIndex == (int)global::Quaretix.ValleTra.Designer.DesignerGlobalConstants.Constants.EnumPictureSize.Pixels)
                    _Thumbnail = GenerateThumbnail(Math.Max(1, (int)nudWidth.Value), Math.Max(1, (int)nudHeight.Value));
                else
                {   // pokud je jednotkou procenta
                    // A percent value is scaled from the original size. For example, 50% of a 600
                    // px high image gives (int)(50 * 0.01 * 600) = 300. Math.Max turns a 0 result
                    // into a 1 px edge.
                    int tmpHeight = Math.Max(1, (int)((int)nudHeight.Value * 0.01 * _OriginalImage.Height));
                    int tmpWidth = Math.Max(1, (int)((int)nudWidth.Value * 0.01 * _OriginalImage.Width));
                    _Thumbnail = GenerateThumbnail(tmpWidth, tmpHeight);
                }
                pbox.Image = Thumbnail;
                // Clearing DataChanged disables button1. Because the ValueChanged handlers call
                // this right after setting DataChanged, the button stays enabled mainly after a
                // KeyPress.
                DataChanged = false;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// nacte originalni obrazek ulozeny v _Thumbnail
        /// </summary>
        private void GetOriginal()
        {
            // Uses an unscaled clone of the source as the thumbnail, with the same cursor and
            // DataChanged handling as GetThumbnail.
            Cursor = Cursors.WaitCursor;
            try
            {
                _Thumbnail = (Image)_OriginalImage.Clone();
                pbox.Image = Thumbnail;
                DataChanged = false;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        public Constants.EnumPictureSize PictureSize
        {
            get 
            {
                // Any index other than Pixels reports Factor, including -1 when nothing is
                // selected.
                if (cbUnits.SelectedIndex == (int)Constants.EnumPictureSize.Pixels)
                    return  Constants.EnumPictureSize.Pixels;
                else
                    return Constants.EnumPictureSize.Factor;
            }
        }
        public System.Drawing.Image OriginalImage
        {
            get { return _OriginalImage; }
        }

        public int ImgWidth
        {
            get
            {
                // The value is in the current unit, pixels or percent, as PictureSize reports it.
                return (int)nudWidth.Value;
            }
        }

        public int ImgHeight
        {
            get
            {
                // Also in the current unit, like ImgWidth.
                return (int)nudHeight.Value;
            }
        }

        public bool Proportional
        {
            get
            {
                return chbProprotional.Checked;
            }
        }

        public void UpdateGui()
        {
            // Every text is replaced from LanguageManager, so the designer texts only show until
            // this runs.
            button1.Text = Infrastructure.LanguageManager.GetString(2555);
            btnReset.Text = Infrastructure.LanguageManager.GetString(2556);
            lWidth.Text = Infrastructure.LanguageManager.GetString(2558);
            lHeight.Text = Infrastructure.LanguageManager.GetString(2559);
            chbProprotional.Text = Infrastructure.LanguageManager.GetString(2557);
            // Clearing the items resets SelectedIndex to -1, which is why both UpdateGuiData
            // overloads reselect a unit afterwards. The items must be added in the order of the
            // EnumPictureSize values that the index is compared against.
            cbUnits.Items.Clear();
            cbUnits.Items.Add(Infrastructure.LanguageManager.GetString(2560));
            cbUnits.Items.Add(Infrastructure.LanguageManager.GetString(2561));

            ThemeColorManager.ThemeForm(this);
        }
        
        public bool IsWidthLastChanged
        {
            // Set to true by width edits and to false by height edits. Callers can pass it back as
            // IsWidth to UpdateGuiData to restore which side drives the proportion.
            get { return _IsWidthLastChanged; }
            set { _IsWidthLastChanged = value; }
        }

        /// <summary>
        /// nastavi ovladaci prvky dle dat predanych z hlavniho formularu
        /// </summary>
        /// <param name="img"></param>
        public void UpdateGuiData(Image img)
        {
            EventsDisabled = true;  // vypnout udalosti aby se vzajemne neprepocitavaly hodnoty
            try
            {
                UpdateGui();
                _OriginalImage = img;
                // UpdateGui has just cleared the items, so the index is -1 here and the first unit
                // is selected.
                if (cbUnits.SelectedIndex == -1) cbUnits.SelectedIndex = 0;
                // ResetToOriginal clears EventsDisabled in its own finally block, so any step
                // added after this call would run with the handlers live.
                ResetToOriginal();
            }
            finally
            {
                EventsDisabled = false;
            }
        }

        public void UpdateGuiData(Image img, int width, int height, bool Proportional, bool IsWidth, Constants.EnumPictureSize pictureSize)
        {
            EventsDisabled = true;  // vypnout udalosti aby se vzajemne neprepocitavaly hodnoty
            try
            {
                UpdateGui();
                _OriginalImage = img;
                // For the same reason as the other overload, the index is -1 here, so the unit
                // always comes from pictureSize.
                if (cbUnits.SelectedIndex == -1) cbUnits.SelectedIndex = (int)pictureSize;
                // The limits follow the unit now selected: the image size for pixels, 100 for
                // percent. They are set before any value is written.
                nudHeight.Maximum = PictureSize == Constants.EnumPictureSize.Pixels ? _OriginalImage.Height : 100;
                nudWidth.Maximum = PictureSize == Constants.EnumPictureSize.Pixels ? _OriginalImage.Width : 100;
                chbProprotional.Checked = Proportional;


                // The saved width and height are applied only for proportional pixel settings. In
                // other cases the spinners keep their current values, and only the limits and the
                // checkbox change.
                if (Proportional == true)
                {
                    // to same plati pro pixely. Vzhledem k tomu ze by bylo mozne do obou textboxu zadat hodnotu
                    // musi se uchovavat informace o tom ktera hodnota se zadava
                    if (PictureSize == Constants.EnumPictureSize.Pixels)
                    {
                        // When width drove the proportion, height is recomputed from it. For
                        // example, width 400 of an 800x600 image gives a ratio of 0.5 and a height
                        // of (int)(600 * 0.5) = 300.
                        if (IsWidth == true)
                        {
                            nudWidth.Value = width;
                            if (cbUnits.SelectedIndex == (int)global::Quaretix.ValleTra.Designer.DesignerGlobalConstants.Constants.EnumPictureSize.Pixels)
                            {
                                decimal RatioWIDTH = this.nudWidth.Value / _OriginalImage.Width;
                                nudHeight.Value = (int)(_OriginalImage.Height * RatioWIDTH);
                            }
                            else
                            {
                                nudHeight.Value = nudWidth.Value;
                                if (cbUnits.SelectedIndex == (int)global::Quaretix.ValleTra.Designer.DesignerGlobalConstants.Constants.EnumPictureSize.Pixels)
                                {
                                    decimal RatioWIDTH = this.nudHeight.Value / _OriginalImage.Height;
                                    nudWidth.Value = (int)(_OriginalImage.Width * RatioWIDTH);
                                }
                                else
                                {
                                    nudHeight.Value = nudWidth.Value;
                                }
                            }
                        }
                        else
                        {
                            // When height drove it, both saved values are applied as they are.
                            // Each must be within its Maximum, or NumericUpDown throws
                            // ArgumentOutOfRangeException.
                            nudHeight.Value = height;
                            nudWidth.Value = width;
                        }
                    }
                }
                GetThumbnail();
            }
            finally
            {
                EventsDisabled = false;
            }
        }

        /// <summary>
        /// Metoda se stara o konverzi mezi hodnotami jednotek, napr. px na %
        /// a zpet
        /// </summary>
        private void cbUnits_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Converts both spinner values into the newly selected unit.
            if (EventsDisabled == false)
            {
                EventsDisabled = true;
                try
                {
                    // Into pixels: each percent becomes (int)(original * percent * 0.01). For
                    // example, 50% of a 600 px height gives 300.
                    if (cbUnits.SelectedIndex == (int)global::Quaretix.ValleTra.Designer.DesignerGlobalConstants.Constants.EnumPictureSize.Pixels)
                    {
                        // The values are captured before the limits change, since lowering Maximum
                        // would clamp them.
                        decimal height = nudHeight.Value;
                        decimal width = nudWidth.Value;
                        // Zeroing first keeps Value inside both the old and the new limits while
                        // Maximum changes.
                        nudHeight.Value = 0;
                        nudWidth.Value = 0;
                        nudHeight.Maximum = _OriginalImage.Height;
                        nudWidth.Maximum = _OriginalImage.Width;
                        nudHeight.Value = (int)(_OriginalImage.Height * height * (decimal)0.01);
                        nudWidth.Value = (int)(_OriginalImage.Width * width * (decimal)0.01);
                    }
                    else
                    {
                        decimal height = nudHeight.Value;
                        decimal width = nudWidth.Value;
                        nudHeight.Value = 0;
                        nudWidth.Value = 0;
                        nudHeight.Maximum = 100;
                        nudWidth.Maximum = 100;
                        // Into percent: this is integer division, so it truncates. For example,
                        // 301 px of 600 gives 30100 / 600 = 50.
                        nudHeight.Value = (int)height * 100 / _OriginalImage.Height;
                        nudWidth.Value = (int)width * 100 / _OriginalImage.Width;
                    }
                }
                finally
                {
                    EventsDisabled = false;
                }
            }
        }

        private void nudWidth_ValueChanged(object sender, EventArgs e)
        {
            if (EventsDisabled == false)
            {
                EventsDisabled = true;
                // DataChanged is set here, but GetThumbnail clears it again below, so button1 ends
                // up disabled after a committed change.
                DataChanged = true;
                try
                {
                    // Records width as the driving side for callers that save the setting.
                    IsWidthLastChanged = true;
                    if (chbProprotional.Checked == true)
                    {
                        if (cbUnits.SelectedIndex == (int)global::Quaretix.ValleTra.Designer.DesignerGlobalConstants.Constants.EnumPictureSize.Pixels)
                        {
                            // The ratio is computed in decimal. For example, 400 / 800 = 0.5 gives
                            // a height of (int)(600 * 0.5) = 300. A ratio of at most 1 keeps the
                            // height within its Maximum.
                            decimal RatioWIDTH = nudWidth.Value / _OriginalImage.Width;
                            nudHeight.Value = (int)(_OriginalImage.Height * RatioWIDTH);
                        }
                        else
                        {
                            // In percent mode both axes share the same percentage, which preserves
                            // the aspect ratio.
                            nudHeight.Value = nudWidth.Value;
                        }
                    }
                    GetThumbnail();
                }
                finally
                {
                    EventsDisabled = false;
                }
            }
        }

        private void nudHeight_ValueChanged(object sender, EventArgs e)
        {
            if (EventsDisabled == false)
            {
                DataChanged = true;
                EventsDisabled = true;
                // Records height as the driving side.
                IsWidthLastChanged = false;
                try
                {
                    if (chbProprotional.Checked == true)
                    {
                        if (cbUnits.SelectedIndex == (int)global::Quaretix.ValleTra.Designer.DesignerGlobalConstants.Constants.EnumPictureSize.Pixels)
                        {
                            // For example, height 150 of 600 gives a ratio of 0.25 and a width of
                            // (int)(800 * 0.25) = 200.
                            decimal RatioHeight = nudHeight.Value / _OriginalImage.Height;
                            nudWidth.Value = (int)(_OriginalImage.Width * RatioHeight);
                        }
                        else
                        {
                            nudWidth.Value = nudHeight.Value;
                        }
                    }
                    GetThumbnail();
                }
                finally
                {
                    EventsDisabled = false;
                }
            }
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            // Unlike typed edits, this reset bypasses the ValueChanged handlers.
            ResetToOriginal();
        }

        internal bool DataChanged
        {
            get { return _DataChanged; }
            // Every write also toggles button1, so the button's state always matches the flag.
            set
            {
                _DataChanged = value;
                button1.Enabled = _DataChanged;
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Moving focus off a spinner makes it commit any typed text and raise ValueChanged
            // before the explicit rebuild.
            button1.Focus();
            GetThumbnail();
        }

        private void nudHeight_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Shared by both spinners through the designer. Typed digits do not change Value until
            // they are committed, so this enables button1 to let the user apply them.
            DataChanged = true;
        }

        private void lHeight_Click(object sender, EventArgs e)
        {

        }
    }
}
