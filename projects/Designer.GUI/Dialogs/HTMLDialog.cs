/*
 * Shows a modal message-box-style dialog: text laid out by an AVHTMLLabel above a centred row of
 * buttons, returning the DialogResult of the button chosen. StandardHTMLDialog's overloads each
 * build a throwaway HTMLDialog, copy an optional icon, image list, MessageBoxIcon and localized
 * captions onto it, and call its Show. Show sizes a DropShadowForm from the screen width and the
 * label's content height, adds buttons for the MessageBoxButtons value, hooks Paint, Shown and
 * KeyDown, then runs ShowDialog. For a dialog built with a timeout, the Shown handler starts a
 * one-second countdown in one button's caption that closes the dialog with that button's result.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.Designer.Languages;

namespace Quaretix.ValleTra.Designer.GUI.Dialogs
{
    /// <summary>
    /// Static entry points shaped like MessageBox.Show. Every overload creates an HTMLDialog with
    /// the parameterless constructor inside a using block, sets only the options it takes, and
    /// returns Show's result. So no dialog instance outlives one call, and no dialog created here
    /// has a countdown.
    /// </summary>
    public static class StandardHTMLDialog
    {
        /// <summary>
        /// Plain form: default button captions, no title-bar icon (ShowIcon stays false), no
        /// MessageBoxIcon and no image list for the label.
        /// </summary>
        public static DialogResult Show(string caption, string text, MessageBoxButtons buttons)
        {
            using (HTMLDialog htmlDialog = new HTMLDialog())
            {
                return htmlDialog.Show(caption, text, buttons);
            }
        }
        /// <summary>
        /// The image list is only handed to the label in Show; what the label does with it is up to
        /// AVHTMLLabel.
        /// </summary>
        public static DialogResult Show(string caption, string text, MessageBoxButtons buttons, ImageList imageList)
        {
            using (HTMLDialog htmlDialog = new HTMLDialog())
            {
                htmlDialog.ImageList = imageList;
                return htmlDialog.Show(caption, text, buttons);
            }
        }
        /// <summary>
        /// Icon sets only the form's title-bar icon and turns ShowIcon on. The icon drawn inside
        /// the dialog comes from MessageBoxIcon or an OnIconDraw handler, never from this value.
        /// </summary>
        public static DialogResult Show(string caption, string text, MessageBoxButtons buttons, Icon icon, ImageList imageList)
        {
            using (HTMLDialog htmlDialog = new HTMLDialog())
            {
                htmlDialog.ImageList = imageList;
                htmlDialog.Icon = icon;
                return htmlDialog.Show(caption, text, buttons);
            }
        }
        public static DialogResult Show(string caption, string text, MessageBoxButtons buttons, Icon icon)
        {
            using (HTMLDialog htmlDialog = new HTMLDialog())
            {
                htmlDialog.Icon = icon;
                return htmlDialog.Show(caption, text, buttons);
            }
        }
        /// <summary>
        /// A MessageBoxIcon other than None draws the matching system icon near the top-left corner
        /// and also indents the label text to make room for it.
        /// </summary>
        public static DialogResult Show(string caption, string text, MessageBoxButtons buttons, MessageBoxIcon messageBoxIcon)
        {
            using (HTMLDialog htmlDialog = new HTMLDialog())
            {
                htmlDialog.MessageBoxIcon = messageBoxIcon;
                return htmlDialog.Show(caption, text, buttons);
            }
        }

        public static DialogResult Show(string caption, string text, MessageBoxButtons buttons, ImageList imageList,
            MessageBoxIcon messageBoxIcon)
        {
            using (HTMLDialog htmlDialog = new HTMLDialog())
            {
                htmlDialog.ImageList = imageList;
                htmlDialog.MessageBoxIcon = messageBoxIcon;
                return htmlDialog.Show(caption, text, buttons);
            }
        }

        public static DialogResult Show(string caption, string text, MessageBoxButtons buttons, Icon icon,
            ImageList imageList, MessageBoxIcon messageBoxIcon)
        {
            using (HTMLDialog htmlDialog = new HTMLDialog())
            {
                htmlDialog.ImageList = imageList;
                htmlDialog.MessageBoxIcon = messageBoxIcon;
                htmlDialog.Icon = icon;
                return htmlDialog.Show(caption, text, buttons);
            }
        }

        public static DialogResult Show(string caption, string text, MessageBoxButtons buttons, Icon icon,
            MessageBoxIcon messageBoxIcon)
        {
            using (HTMLDialog htmlDialog = new HTMLDialog())
            {
                htmlDialog.Icon = icon;
                htmlDialog.MessageBoxIcon = messageBoxIcon;
                return htmlDialog.Show(caption, text, buttons);
            }
        }

        /// <summary>
        /// The language overloads read seven strings and pass them in UpdateLanguageTexts'
        /// parameter order. So GetString(10) becomes the OK caption, and so on through
        /// GetString(16), which becomes the Ignore caption.
        /// </summary>
        public static DialogResult Show(string caption, string text, MessageBoxButtons buttons, LanguageManager languageManager)
        {
            using (HTMLDialog htmlDialog = new HTMLDialog())
            {
                // With a null LanguageManager the captions simply keep their field defaults
                // instead of the call failing.
                if (languageManager != null)
                    htmlDialog.UpdateLanguageTexts(languageManager.GetString(10),
                        languageManager.GetString(11),
                        languageManager.GetString(12),
                        languageManager.GetString(13),
                        languageManager.GetString(14),
                        languageManager.GetString(15),
                        languageManager.GetString(16));
                return htmlDialog.Show(caption, text, buttons);
            }
        }

        public static DialogResult Show(string caption, string text, MessageBoxButtons buttons, ImageList imageList,
            LanguageManager languageManager)
        {
            using (HTMLDialog htmlDialog = new HTMLDialog())
            {
                if (languageManager != null)
                    htmlDialog.UpdateLanguageTexts(languageManager.GetString(10),
                        languageManager.GetString(11),
                        languageManager.GetString(12),
                        languageManager.GetString(13),
                        languageManager.GetString(14),
                        languageManager.GetString(15),
                        languageManager.GetString(16));
                htmlDialog.ImageList = imageList;
                return htmlDialog.Show(caption, text, buttons);
            }
        }

        public static DialogResult Show(string caption, string text, MessageBoxButtons buttons, Icon icon,
            ImageList imageList, LanguageManager languageManager)
        {
            using (HTMLDialog htmlDialog = new HTMLDialog())
            {
                if (languageManager != null)
                    htmlDialog.UpdateLanguageTexts(languageManager.GetString(10),
                        languageManager.GetString(11),
                        languageManager.GetString(12),
                        languageManager.GetString(13),
                        languageManager.GetString(14),
                        languageManager.GetString(15),
                        languageManager.GetString(16));
                htmlDialog.ImageList = imageList;
                htmlDialog.Icon = icon;
                return htmlDialog.Show(caption, text, buttons);
            }
        }

        public static DialogResult Show(string caption, string text, MessageBoxButtons buttons, Icon icon,
            LanguageManager languageManager)
        {
            using (HTMLDialog htmlDialog = new HTMLDialog())
            {
                if (languageManager != null)
                    htmlDialog.UpdateLanguageTexts(languageManager.GetString(10),
                        languageManager.GetString(11),
                        languageManager.GetString(12),
                        languageManager.GetString(13),
                        languageManager.GetString(14),
                        languageManager.GetString(15),
                        languageManager.GetString(16));
                htmlDialog.Icon = icon;
                return htmlDialog.Show(caption, text, buttons);
            }
        }

        public static DialogResult Show(string caption, string text, MessageBoxButtons buttons, MessageBoxIcon messageBoxIcon,
            LanguageManager languageManager)
        {
            using (HTMLDialog htmlDialog = new HTMLDialog())
            {
                if (languageManager != null)
                    htmlDialog.UpdateLanguageTexts(languageManager.GetString(10),
                        languageManager.GetString(11),
                        languageManager.GetString(12),
                        languageManager.GetString(13),
                        languageManager.GetString(14),
                        languageManager.GetString(15),
                        languageManager.GetString(16));
                htmlDialog.MessageBoxIcon = messageBoxIcon;
                return htmlDialog.Show(caption, text, buttons);
            }
        }

        public static DialogResult Show(string caption, string text, MessageBoxButtons buttons, ImageList imageList,
            MessageBoxIcon messageBoxIcon, LanguageManager languageManager)
        {
            using (HTMLDialog htmlDialog = new HTMLDialog())
            {
                if (languageManager != null)
                    htmlDialog.UpdateLanguageTexts(languageManager.GetString(10),
                        languageManager.GetString(11),
                        languageManager.GetString(12),
                        languageManager.GetString(13),
                        languageManager.GetString(14),
                        languageManager.GetString(15),
                        languageManager.GetString(16));
                htmlDialog.ImageList = imageList;
                htmlDialog.MessageBoxIcon = messageBoxIcon;
                return htmlDialog.Show(caption, text, buttons);
            }
        }

        /// <summary>
        /// The order of these setters does not matter: each one only stores a field that Show reads
        /// later while building the form.
        /// </summary>
        public static DialogResult Show(string caption, string text, MessageBoxButtons buttons, Icon icon, ImageList imageList,
            MessageBoxIcon messageBoxIcon, LanguageManager languageManager)
        {
            using (HTMLDialog htmlDialog = new HTMLDialog())
            {
                if (languageManager != null)
                    htmlDialog.UpdateLanguageTexts(languageManager.GetString(10),
                        languageManager.GetString(11),
                        languageManager.GetString(12),
                        languageManager.GetString(13),
                        languageManager.GetString(14),
                        languageManager.GetString(15),
                        languageManager.GetString(16));
                htmlDialog.ImageList = imageList;
                htmlDialog.MessageBoxIcon = messageBoxIcon;
                htmlDialog.Icon = icon;
                return htmlDialog.Show(caption, text, buttons);
            }
        }

        public static DialogResult Show(string caption, string text, MessageBoxButtons buttons, Icon icon,
            MessageBoxIcon messageBoxIcon,
            LanguageManager languageManager)
        {
            using (HTMLDialog htmlDialog = new HTMLDialog())
            {
                if (languageManager != null)
                    htmlDialog.UpdateLanguageTexts(languageManager.GetString(10),
                        languageManager.GetString(11),
                        languageManager.GetString(12),
                        languageManager.GetString(13),
                        languageManager.GetString(14),
                        languageManager.GetString(15),
                        languageManager.GetString(16));
                htmlDialog.Icon = icon;
                htmlDialog.MessageBoxIcon = messageBoxIcon;
                return htmlDialog.Show(caption, text, buttons);
            }
        }
    }

    /// <summary>
    /// Holds the settings for one dialog and builds the actual form in Show, which reads these
    /// fields while laying it out, so they must be set before Show is called. The instance keeps
    /// the current form in dialogForm so the countdown callback can close it.
    /// </summary>
    public class HTMLDialog : IDisposable
    {
        #region Events and Delegates

        /// <summary>
        /// Signature for OnIconDraw. The sender passed is the HTMLDialog itself, not the form being
        /// painted.
        /// </summary>
        public delegate void IconDraw(object sender, OnIconDrawArguments e);

        /// <summary>
        /// Lets subscribers choose the icon drawn inside the dialog. A handler receives the icon
        /// picked from MessageBoxIcon (null for None) and may replace it or set it to null. Merely
        /// subscribing also makes Show indent the label text.
        /// </summary>
        public event IconDraw OnIconDraw;

        #endregion

        #region Private fields

        private Icon icon;
        private ImageList imageList;

        /// <summary>
        /// Default captions. The character after the first &amp; is the access key that
        /// dialogForm_KeyDown matches, so a caption without an &amp; gets no keyboard shortcut.
        /// </summary>
        private string buttonTextOK = "&OK";
        private string buttonTextYes = "&Ano";
        private string buttonTextNo = "&Ne";
        private string buttonTextCancel = "&Storno";
        private string buttonTextAbort = "&Zrušit";
        private string buttonTextRetry = "&Opakovat";
        private string buttonTextIgnore = "&Ignorovat";

        /// <summary>
        /// Layout in pixels. buttonXOffset is both the spacing between buttons and the form's left
        /// and right padding. buttonYOffset is the top and bottom padding and the gap under the
        /// button row. buttonPadding is the extra width on each side of measured text in
        /// AdjustButtonSize and has no property.
        /// </summary>
        private int buttonWidth = 90;
        private int buttonHeight = 21;
        private int buttonXOffset = 7;
        private int buttonYOffset = 15;
        private int buttonPadding = 6;
        /// <summary>
        /// Lower bound for form.Height, so that a short text still gets a dialog at least this
        /// tall.
        /// </summary>
        private int dialogMinimalHeight = 120;

        /// <summary>
        /// Countdown state, which stays null or zero unless the timeout constructor ran.
        /// timerCounter is the number of seconds left. timeOutButton and its original caption are
        /// found in dialogForm_Shown by matching timeOutButtonDialogResult.
        /// </summary>
        private Timer timer;
        private int timerCounter;
        private Button timeOutButton;
        /// <summary>
        /// Caption during the countdown: the original text, two spaces, then the seconds in
        /// brackets, e.g. "&amp;OK  [5]".
        /// </summary>
        private string timeOutButtonTextMask = "{0}  [{1}]";
        /// <summary>
        /// Set at the start of Show. timer_Tick uses it to close the form, and the timer only
        /// starts from the Shown handler, after this assignment.
        /// </summary>
        private Form dialogForm;
        private string timeOutButtonOriginalText;
        private DialogResult timeOutButtonDialogResult;
        private MessageBoxIcon messageBoxIcon = MessageBoxIcon.None;
        /// <summary>
        /// Top-left corner, in client coordinates, where dialogForm_Paint draws the icon. The label
        /// indent computed in Show does not follow this value.
        /// </summary>
        private Point messageBoxIconPosition = new Point(10, 15);
        /// <summary>
        /// Read only by the YesNoCancel layout; every other button set ignores these flags.
        /// </summary>
        private bool _ButtonYesEnabled = true;
        private bool _ButtonNoEnabled = true;
        #endregion

        #region Constructor

        public HTMLDialog()
        {

        }


        #region Using Timer
        /// <summary>
        /// Creates a dialog that closes itself after timeOut seconds with the result of the button
        /// whose DialogResult equals timeOutButton. The Windows Forms timer ticks on the UI thread
        /// every 1000 ms but is not started here. dialogForm_Shown enables it only if a matching
        /// button exists.
        /// </summary>
        public HTMLDialog(int timeOut, DialogResult timeOutButton)
        {
            timer = new Timer();
            timer.Interval = 1000;
            timerCounter = timeOut;
            timeOutButtonDialogResult = timeOutButton;
            timer.Tick += new EventHandler(timer_Tick);
        }

        /// <summary>
        /// Shared by the timer and by dialogForm_Shown; a null sender marks the initial call, which
        /// only writes the caption without counting down. Worked through for timeOut 3: Shown shows
        /// [3], then ticks show [2], [1] and [0]. The fourth tick takes the counter to -1 and sets
        /// the form's DialogResult. That ends ShowDialog, so the dialog stays up about four
        /// seconds.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            if (sender != null)
                timerCounter--;
            // The button's own DialogResult is used, which equals timeOutButtonDialogResult
            // because that is how dialogForm_Shown found the button.
            if (timerCounter < 0)
                dialogForm.DialogResult = timeOutButton.DialogResult;
            else
                timeOutButton.Text = string.Format(timeOutButtonTextMask, timeOutButtonOriginalText, timerCounter);
        }
        
        #endregion

      
        #endregion

        #region Public properties

        public Point MessageBoxIconPosition
        {
            get { return messageBoxIconPosition; }
            set { messageBoxIconPosition = value; }
        }

        /// <summary>
        /// Read in Show to decide the label indent, and in every Paint to choose the system icon.
        /// </summary>
        public MessageBoxIcon MessageBoxIcon
        {
            get { return messageBoxIcon; }
            set { messageBoxIcon = value; }
        }

        public ImageList ImageList
        {
            get
            {
                return imageList;
            }
            set
            {
                imageList = value;
            }
        }

        public Icon Icon
        {
            get
            {
                return icon;
            }
            set
            {
                icon = value;
            }
        }



        public string ButtonTextOK
        {
            get
            {
                return buttonTextOK;
            }
            set
            {
                buttonTextOK = value;
            }
        }

        public string ButtonTextYes
        {
            get
            {
                return buttonTextYes;
            }
            set
            {
                buttonTextYes = value;
            }
        }

        public string ButtonTextNo
        {
            get
            {
                return buttonTextNo;
            }
            set
            {
                buttonTextNo = value;
            }
        }

        public string ButtonTextCancel
        {
            get
            {
                return buttonTextCancel;
            }
            set
            {
                buttonTextCancel = value;
            }
        }

        public string ButtonTextAbort
        {
            get
            {
                return buttonTextAbort;
            }
            set
            {
                buttonTextAbort = value;
            }
        }

        public string ButtonTextRetry
        {
            get
            {
                return buttonTextRetry;
            }
            set
            {
                buttonTextRetry = value;
            }
        }

        public string ButtonTextIgnore
        {
            get
            {
                return buttonTextIgnore;
            }
            set
            {
                buttonTextIgnore = value;
            }
        }

        public int ButtonWidth
        {
            get
            {
                return buttonWidth;
            }
            set
            {
                buttonWidth = value;
            }
        }

        public int ButtonHeight
        {
            get
            {
                return buttonHeight;
            }
            set
            {
                buttonHeight = value;
            }
        }

        public int ButtonXOffset
        {
            get
            {
                return buttonXOffset;
            }
            set
            {
                buttonXOffset = value;
            }
        }

        public int ButtonYOffset
        {
            get
            {
                return buttonYOffset;
            }
            set
            {
                buttonYOffset = value;
            }
        }

        public int DialogMinimalHeight
        {
            get
            {
                return dialogMinimalHeight;
            }
            set
            {
                dialogMinimalHeight = value;
            }
        }

        public bool ButtonYesEnabled
        {
            get { return _ButtonYesEnabled; }
            set { _ButtonYesEnabled = value; }
        }

        public bool ButtonNoEnabled
        {
            get { return _ButtonNoEnabled; }
            set { _ButtonNoEnabled = value; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Overwrites all seven captions at once, including those the chosen button set will not
        /// show. The ButtonText properties change a single caption instead.
        /// </summary>
        public void UpdateLanguageTexts(string buttonTextOK, string buttonTextYes, string buttonTextNo, string buttonTextCancel, string buttonTextAbort,
            string buttonTextRetry, string buttonTextIgnore)
        {
            this.buttonTextOK = buttonTextOK;
            this.buttonTextYes = buttonTextYes;
            this.buttonTextNo = buttonTextNo;
            this.buttonTextCancel = buttonTextCancel;
            this.buttonTextAbort = buttonTextAbort;
            this.buttonTextRetry = buttonTextRetry;
            this.buttonTextIgnore = buttonTextIgnore;
        }

        /// <summary>
        /// Widens a button so its caption fits: the measured text width plus buttonPadding on each
        /// side. It only grows the button and never shrinks it below the width already set. Example
        /// with the defaults: a caption measuring 100 px needs 100 + 12 = 112, so a 90 px button
        /// becomes 112. One measuring 60 needs only 72, so the button stays at 90.
        /// </summary>
        private void AdjustButtonSize(Button btn)
        {
            Graphics g;
            int width;
            g = btn.CreateGraphics();
            width = (int)g.MeasureString(btn.Text, btn.Font).Width + 2 * buttonPadding;
            if (btn.Width < width)
                btn.Width = width;
        }

        /// <summary>
        /// Builds, shows and disposes one form per call and blocks until the user or the timer
        /// closes it. The layout is computed once from the client size right after the form height
        /// is set; nothing is repositioned later. The label's content height drives the form
        /// height, and every button sits at the same Top along the bottom edge.
        /// </summary>
        public DialogResult Show(string caption, string text, MessageBoxButtons buttons)
        {
            using (DropShadowForm form = new DropShadowForm())
            {
                try
                {
                    // Stored for timer_Tick, which has no other reference to the form.
                    dialogForm = form;

                    form.TopMost = true;
                    form.Text = caption;

                    using (AVHTMLLabel label = new AVHTMLLabel())
                    {
                        // The font is replaced before the label is sized, keeping the inherited
                        // point size.
                        form.Font = new Font("Tahoma", form.Font.Size);
                        label.Text = text;
                        label.Parent = form;
                        label.Dock = DockStyle.Top;
                        label.BackColor = Color.Transparent;
                        label.ImageList = imageList;
                        // The text is indented only when an icon may be drawn; with the defaults
                        // the indent is 7 * 2 + 32 = 46 px. An OnIconDraw subscriber counts even
                        // if it ends up drawing nothing.
                        if ((messageBoxIcon == MessageBoxIcon.None) && (OnIconDraw == null))
                            label.LeftIndent = 0;
                        else
                            label.LeftIndent = buttonXOffset * 2 + 32;

                        if (icon != null)
                            form.Icon = icon;
                        // KeyPreview lets dialogForm_KeyDown see keys before the focused button
                        // does, which the Escape and access-key handling depend on.
                        form.KeyPreview = true;
                        // The button set travels in Tag so that dialogForm_Shown can choose which
                        // button gets focus.
                        form.Tag = buttons;
                        form.ShowIcon = icon != null;
                        form.ShowInTaskbar = false;
                        form.FormBorderStyle = FormBorderStyle.FixedSingle;
                        form.MinimizeBox = false;
                        form.MaximizeBox = false;
                        form.Padding = new Padding(buttonXOffset, buttonYOffset, buttonXOffset, buttonYOffset);
                        form.StartPosition = FormStartPosition.CenterScreen;
                        // The width is a fixed share of the primary screen's working area, e.g.
                        // 1920 / 2.5 = 768 px, whatever the length of the text; only the height
                        // adapts.
                        form.Width = (int)(Screen.PrimaryScreen.WorkingArea.Width / 2.5);
                        label.Height = label.ContentHeight();
                        // The height covers the label, the button row and the vertical padding,
                        // plus twice the frame height (form.Height minus the client height), and
                        // never goes below dialogMinimalHeight. Example: a 60 px label, a 21 px
                        // button, 2 * 15 padding and a 30 px frame give 60 + 21 + 30 + 60 = 171,
                        // which is above the default minimum of 120.
                        form.Height = Math.Max(label.Height + buttonHeight + 2 * buttonYOffset + 2 * (form.Height - form.ClientSize.Height), dialogMinimalHeight);

                        // Each handler recovers the form from its sender rather than from
                        // dialogForm.
                        form.Paint += new PaintEventHandler(dialogForm_Paint);
                        form.Shown += new EventHandler(dialogForm_Shown);
                        form.KeyDown += new KeyEventHandler(dialogForm_KeyDown);

                        Graphics gr = form.CreateGraphics();

                        switch (buttons)
                        {
                            // MessageBoxButtons.OK and any value not listed below get a single
                            // centred OK button.
                            default:
                                {
                                    Button okButton = new Button();
                                    okButton.Parent = form;
                                    okButton.DialogResult = DialogResult.OK;
                                    okButton.Text = buttonTextOK;
                                    okButton.Width = buttonWidth;
                                    okButton.Height = buttonHeight;
                                    // Every button's Top sits buttonYOffset above the bottom of
                                    // the client area. With a client height of 140 and the
                                    // defaults, that is 140 - 21 - 15 = 104.
                                    okButton.Top = form.ClientSize.Height - buttonHeight - buttonYOffset;
                                    okButton.Left = (form.ClientSize.Width - buttonWidth) / 2;
                                    okButton.Name = "okButton";
                                    break;
                                }
                            // Retry is centred, with Abort and Ignore placed one button width plus
                            // buttonXOffset to either side. For a client width of 752: Retry at
                            // (752 - 90) / 2 = 331, Abort at 331 - 90 - 7 = 234, and Ignore at 331
                            // + 90 + 7 = 428.
                            case MessageBoxButtons.AbortRetryIgnore:
                                {
                                    Button retryButton = new Button();
                                    retryButton.Parent = form;
                                    retryButton.DialogResult = DialogResult.Retry;
                                    retryButton.Text = buttonTextRetry;
                                    retryButton.Width = buttonWidth;
                                    retryButton.Height = buttonHeight;
                                    retryButton.Top = form.ClientSize.Height - buttonHeight - buttonYOffset;
                                    retryButton.Left = (form.ClientSize.Width - buttonWidth) / 2;
                                    retryButton.Name = "retryButton";

                                    Button abortButton = new Button();
                                    abortButton.Parent = form;
                                    abortButton.DialogResult = DialogResult.Abort;
                                    abortButton.Text = buttonTextAbort;
                                    abortButton.Width = buttonWidth;
                                    abortButton.Height = buttonHeight;
                                    abortButton.Top = form.ClientSize.Height - buttonHeight - buttonYOffset;
                                    abortButton.Left = retryButton.Left - abortButton.Width - buttonXOffset;
                                    abortButton.Name = "abortButton";

                                    Button ignoreButton = new Button();
                                    ignoreButton.Parent = form;
                                    ignoreButton.DialogResult = DialogResult.Ignore;
                                    ignoreButton.Text = buttonTextIgnore;
                                    ignoreButton.Width = buttonWidth;
                                    ignoreButton.Height = buttonHeight;
                                    ignoreButton.Top = form.ClientSize.Height - buttonHeight - buttonYOffset;
                                    ignoreButton.Left = retryButton.Left + ignoreButton.Width + buttonXOffset;
                                    ignoreButton.Name = "ignoreButton";

                                    break;
                                }
                            // Two-button sets split around the client centre using integer
                            // division. For a width of 752, the left button starts at 376 - 3 - 90
                            // = 283 and the right one at 379, leaving a 6 px gap because 7 / 2 is
                            // 3.
                            case MessageBoxButtons.OKCancel:
                                {
                                    Button okButton = new Button();
                                    okButton.Parent = form;
                                    okButton.DialogResult = DialogResult.OK;
                                    okButton.Text = buttonTextOK;
                                    okButton.Width = buttonWidth;
                                    okButton.Height = buttonHeight;
                                    okButton.Top = form.ClientSize.Height - buttonHeight - buttonYOffset;
                                    okButton.Left = form.ClientSize.Width / 2 - buttonXOffset / 2 - buttonWidth;
                                    okButton.Name = "okButton";

                                    Button cancelButton = new Button();
                                    cancelButton.Parent = form;
                                    cancelButton.DialogResult = DialogResult.Cancel;
                                    cancelButton.Text = buttonTextCancel;
                                    cancelButton.Width = buttonWidth;
                                    cancelButton.Height = buttonHeight;
                                    cancelButton.Top = form.ClientSize.Height - buttonHeight - buttonYOffset;
                                    cancelButton.Left = form.ClientSize.Width / 2 + buttonXOffset / 2;
                                    cancelButton.Name = "cancelButton";

                                    break;
                                }
                            case MessageBoxButtons.RetryCancel:
                                {
                                    Button retryButton = new Button();
                                    retryButton.Parent = form;
                                    retryButton.DialogResult = DialogResult.Retry;
                                    retryButton.Text = buttonTextRetry;
                                    retryButton.Width = buttonWidth;
                                    retryButton.Height = buttonHeight;
                                    retryButton.Top = form.ClientSize.Height - buttonHeight - buttonYOffset;
                                    retryButton.Left = form.ClientSize.Width / 2 - buttonXOffset / 2 - buttonWidth;
                                    retryButton.Name = "retryButton";

                                    Button cancelButton = new Button();
                                    cancelButton.Parent = form;
                                    cancelButton.DialogResult = DialogResult.Cancel;
                                    cancelButton.Text = buttonTextCancel;
                                    cancelButton.Width = buttonWidth;
                                    cancelButton.Height = buttonHeight;
                                    cancelButton.Top = form.ClientSize.Height - buttonHeight - buttonYOffset;
                                    cancelButton.Left = form.ClientSize.Width / 2 + buttonXOffset / 2;
                                    cancelButton.Name = "cancelButton";
                                    break;
                                }
                            // Same two-button layout as OKCancel; unlike YesNoCancel, the Yes and
                            // No enabled flags are not applied here.
                            case MessageBoxButtons.YesNo:
                                {
                                    Button yesButton = new Button();
                                    yesButton.Parent = form;
                                    yesButton.DialogResult = DialogResult.Yes;
                                    yesButton.Text = buttonTextYes;
                                    yesButton.Width = buttonWidth;
                                    yesButton.Height = buttonHeight;
                                    yesButton.Top = form.ClientSize.Height - buttonHeight - buttonYOffset;
                                    yesButton.Left = form.ClientSize.Width / 2 - buttonXOffset / 2 - buttonWidth;
                                    yesButton.Name = "yesButton";

                                    Button noButton = new Button();
                                    noButton.Parent = form;
                                    noButton.DialogResult = DialogResult.No;
                                    noButton.Text = buttonTextNo;
                                    noButton.Width = buttonWidth;
                                    noButton.Height = buttonHeight;
                                    noButton.Top = form.ClientSize.Height - buttonHeight - buttonYOffset;
                                    noButton.Left = form.ClientSize.Width / 2 + buttonXOffset / 2;
                                    noButton.Name = "noButton";

                                    break;
                                }

                            // The only set whose buttons are widened to fit their captions. No is
                            // placed where a buttonWidth-wide button would be centred. Yes sits to
                            // its left by its own width plus buttonXOffset. Cancel follows No's
                            // actual right edge, so a widened No or Cancel extends the row to the
                            // right.
                            case MessageBoxButtons.YesNoCancel:
                                {
                                    Button yesButton = new Button();
                                    yesButton.Parent = form;
                                    yesButton.DialogResult = DialogResult.Yes;
                                    yesButton.Text = buttonTextYes;
                                    yesButton.Width = buttonWidth;
                                    yesButton.Height = buttonHeight;
                                    // Widening happens before Left is computed, so the position
                                    // below can use the adjusted width.
                                    AdjustButtonSize(yesButton);
                                    yesButton.Top = form.ClientSize.Height - buttonHeight - buttonYOffset;
                                    yesButton.Left = (form.ClientSize.Width - buttonWidth) / 2 - yesButton.Width - buttonXOffset;
                                    yesButton.Name = "yesButton";
                                    // A disabled Yes ignores clicks, and dialogForm_KeyDown also
                                    // skips it for access keys; Escape still cancels.
                                    yesButton.Enabled = _ButtonYesEnabled;

                                    Button noButton = new Button();
                                    noButton.Parent = form;
                                    noButton.DialogResult = DialogResult.No;
                                    noButton.Text = buttonTextNo;
                                    noButton.Width = buttonWidth;
                                    noButton.Height = buttonHeight;
                                    AdjustButtonSize(noButton);
                                    noButton.Top = form.ClientSize.Height - buttonHeight - buttonYOffset;
                                    noButton.Left = (form.ClientSize.Width - buttonWidth) / 2;
                                    noButton.Name = "noButton";
                                    noButton.Enabled = _ButtonNoEnabled;

                                    Button cancelButton = new Button();
                                    cancelButton.Parent = form;
                                    cancelButton.DialogResult = DialogResult.Cancel;
                                    cancelButton.Text = buttonTextCancel;
                                    cancelButton.Width = buttonWidth;
                                    cancelButton.Height = buttonHeight;
                                    AdjustButtonSize(cancelButton);
                                    cancelButton.Top = form.ClientSize.Height - buttonHeight - buttonYOffset;
                                    cancelButton.Left = noButton.Left + noButton.Width + buttonXOffset;
                                    cancelButton.Name = "cancelButton";

                                    break;
                                }
                        }
                        // Blocks until a button, Escape, an access key, the timer or the title-bar
                        // close button ends the dialog. Closing from the title bar yields Cancel.
                        return form.ShowDialog();
                    }
                }
                finally
                {
                    // Runs whether ShowDialog returns or throws, so the countdown timer is
                    // released along with the form. The timer is created once per instance, in the
                    // constructor, not once per Show call.
                    if (timer != null)
                        timer.Dispose();
                }
            }

        }
        #endregion

        #region Private methods

        /// <summary>
        /// Escape always closes with Cancel, even for button sets that have no Cancel button. Any
        /// other key is matched against each enabled button's access key. The first button in the
        /// form's control order that matches closes the dialog with its result.
        /// </summary>
        private void dialogForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                ((Form)sender).DialogResult = DialogResult.Cancel;
            else
            {
                foreach (Control ctrl in ((Form)sender).Controls)
                {
                    // A disabled button takes no shortcut, as it takes no click.
                    if (ctrl is Button && ctrl.Enabled)
                    {
                        // Only the first & in a caption counts.
                        if (((Button)ctrl).Text.IndexOf("&") > -1)
                        {
                            var indexOf = ((Button)ctrl).Text.IndexOf("&");
                            // Both cases of the letter after the & are compared with KeyValue, the
                            // key code. For a letter key that code is the upper-case character, so
                            // "&Ano" matches when A is pressed with or without Shift.
                            var keyValueCurrentCase = ((Button)ctrl).Text[indexOf + 1].ToString().ToUpper()[0];
                            var keyValueDifferentCase = ((Button)ctrl).Text[indexOf + 1].ToString().ToLower()[0];
                            if (e.KeyValue == keyValueCurrentCase || e.KeyValue == keyValueDifferentCase)
                            {
                                ((Form)sender).DialogResult = ((Button)ctrl).DialogResult;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs once, when the form first appears. It focuses the button Show named for the set
        /// (Abort, Cancel, No or OK). For a timed dialog it then finds the countdown button and
        /// starts the timer.
        /// </summary>
        private void dialogForm_Shown(object sender, EventArgs e)
        {

            Control[] controls = null;
            // Casting Tag back relies on Show having stored the MessageBoxButtons value there.
            switch ((MessageBoxButtons)((Form)sender).Tag)
            {
                default:
                    controls = ((Form)sender).Controls.Find("okButton", true);
                    break;
                case MessageBoxButtons.AbortRetryIgnore:
                    controls = ((Form)sender).Controls.Find("abortButton", true);
                    break;
                case MessageBoxButtons.OKCancel:
                    controls = ((Form)sender).Controls.Find("cancelButton", true);
                    break;
                case MessageBoxButtons.RetryCancel:
                    controls = ((Form)sender).Controls.Find("cancelButton", true);
                    break;
                case MessageBoxButtons.YesNo:
                    controls = ((Form)sender).Controls.Find("noButton", true);
                    break;
                case MessageBoxButtons.YesNoCancel:
                    controls = ((Form)sender).Controls.Find("cancelButton", true);
                    break;
            }


            // Find searches by the Name Show gave each button. An empty result just leaves focus
            // where it is.
            if (controls != null && controls.Length > 0)
                ((Button)controls[0]).Focus();

            if (timer != null)
            {
                // Scans every button for the timeout result. If none matches, timeOutButton stays
                // null and the timer is never enabled, so the dialog waits for the user.
                foreach (Control ctrl in ((Form)sender).Controls)
                {
                    if (ctrl is Button)
                    {
                        if (((Button)ctrl).DialogResult == timeOutButtonDialogResult)
                        {
                            timeOutButtonOriginalText = ((Button)ctrl).Text;
                            timeOutButton = (Button)ctrl;

                            // Called with a null sender so that the first caption shows the full
                            // count without decrementing it.
                            timer_Tick(null, null);
                        }
                    }
                }

                // Enabling starts the one-second ticks only after the caption has its first value.
                timer.Enabled = timeOutButton != null;
            }
        }

        /// <summary>
        /// Repaints the whole client area each time: a gradient background first, then the icon
        /// chosen from MessageBoxIcon, which OnIconDraw subscribers may replace.
        /// </summary>
        private void dialogForm_Paint(object sender, PaintEventArgs e)
        {
            // An angle of 90 degrees runs the gradient from top to bottom, from ControlLightLight
            // to ControlLight.
            e.Graphics.FillRectangle(new System.Drawing.Drawing2D.LinearGradientBrush(((Form)sender).ClientRectangle,
                 SystemColors.ControlLightLight, SystemColors.ControlLight, 90f), ((Form)sender).ClientRectangle);
            Icon icon = null;
            if (messageBoxIcon != MessageBoxIcon.None)
            {
                // Error, Stop, Warning and Information share values with Hand, Exclamation and
                // Asterisk in the MessageBoxIcon enum. So these four cases cover every named kind
                // except None.
                switch (messageBoxIcon)
                {
                    case MessageBoxIcon.Hand:
                        icon = Icon.FromHandle(SystemIcons.Error.Handle);
                        break;
                    case MessageBoxIcon.Asterisk:
                        icon = Icon.FromHandle(SystemIcons.Information.Handle);
                        break;
                    case MessageBoxIcon.Question:
                        icon = Icon.FromHandle(SystemIcons.Question.Handle);
                        break;
                    case MessageBoxIcon.Exclamation:
                        icon = Icon.FromHandle(SystemIcons.Warning.Handle);
                        break;
                }
            }
            // The handler runs on every paint, not once. The Icon it leaves in the arguments wins,
            // whether it supplies one when MessageBoxIcon is None or sets null to hide the system
            // icon.
            if (OnIconDraw != null)
            {
                OnIconDrawArguments onIconDrawArguments = new OnIconDrawArguments(icon);
                OnIconDraw.Invoke(this, onIconDrawArguments);
                icon = onIconDrawArguments.Icon;
            }

            // Drawn at the icon's own size at messageBoxIconPosition, after the background so that
            // it stays visible.
            if (icon != null)
                e.Graphics.DrawIcon(icon, messageBoxIconPosition.X, messageBoxIconPosition.Y);
        }


        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases only the countdown timer; the form and its controls are disposed by the using
        /// blocks in Show.
        /// </summary>
        public void Dispose()
        {
            if (timer != null)
                timer.Dispose();
        }

        #endregion
    }

    /// <summary>
    /// Carries the icon between dialogForm_Paint and the OnIconDraw handlers. It is created with
    /// the icon chosen so far and read back after the handlers run.
    /// </summary>
    public class OnIconDrawArguments : EventArgs
    {
        private Icon icon;

        public OnIconDrawArguments(Icon icon)
        {
            this.icon = icon;
        }

        /// <summary>
        /// Writable so a handler can swap or clear the icon. With several subscribers, each one
        /// sees the value left by the one before it.
        /// </summary>
        public Icon Icon
        {
            get
            {
                return icon;
            }
            set
            {
                icon = value;
            }
        }
    }
}
