/*
 * Static Show overloads, each of which creates an HTMLDialog with a timeout and a timeout result
 * and shows it with the given caption, text and buttons. Before showing, an overload may also set
 * an icon, an image list, a message box icon and language texts. Each returns the DialogResult
 * from Show, and each using block disposes its dialog once Show returns, so no instance is reused
 * between calls. The overloads differ only in which optional settings they apply. The eight that
 * take a LanguageManager pass its strings 10 to 16 to UpdateLanguageTexts, and skip that step when
 * it is null.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Quaretix.ValleTra.Designer.GUI.Dialogs
{
    public static class TimedHTMLDialog
    {
        /// <summary>
        /// The plainest form: no icon, image list or language texts are set. timeOut and
        /// timeOutButton go straight to the HTMLDialog constructor.
        /// </summary>
        public static DialogResult Show(string caption, string text,
            MessageBoxButtons buttons, int timeOut, DialogResult timeOutButton)
        {
            // The result of Show is returned inside the using block, so it is read before the
            // dialog is disposed.
            using (HTMLDialog dialog = new HTMLDialog(timeOut, timeOutButton))
            {
                return dialog.Show(caption, text, buttons);
            }
        }

        /// <summary>
        /// Adds an ImageList, assigned before Show so it is in place when the dialog appears.
        /// </summary>
        public static DialogResult Show(string caption, string text,
            MessageBoxButtons buttons, ImageList imageList, int timeOut,
            DialogResult timeOutButton)
        {
            using (HTMLDialog dialog = new HTMLDialog(timeOut, timeOutButton))
            {
                dialog.ImageList = imageList;
                return dialog.Show(caption, text, buttons);
            }
        }

        /// <summary>
        /// Sets both the ImageList and the form Icon before showing. This icon is a
        /// System.Drawing.Icon, not a MessageBoxIcon.
        /// </summary>
        public static DialogResult Show(string caption, string text,
            MessageBoxButtons buttons, Icon icon, ImageList imageList,
            int timeOut, DialogResult timeOutButton)
        {
            using (HTMLDialog dialog = new HTMLDialog(timeOut, timeOutButton))
            {
                dialog.ImageList = imageList;
                dialog.Icon = icon;
                return dialog.Show(caption, text, buttons);
            }
        }

        /// <summary>
        /// Sets only the form Icon.
        /// </summary>
        public static DialogResult Show(string caption, string text,
            MessageBoxButtons buttons, Icon icon, int timeOut,
            DialogResult timeOutButton)
        {
            using (HTMLDialog dialog = new HTMLDialog(timeOut, timeOutButton))
            {
                dialog.Icon = icon;
                return dialog.Show(caption, text, buttons);
            }
        }

        /// <summary>
        /// Sets only the MessageBoxIcon.
        /// </summary>
        public static DialogResult Show(string caption, string text,
            MessageBoxButtons buttons, int timeOut, DialogResult timeOutButton,
            MessageBoxIcon messageBoxIcon)
        {
            using (HTMLDialog dialog = new HTMLDialog(timeOut, timeOutButton))
            {
                dialog.MessageBoxIcon = messageBoxIcon;
                return dialog.Show(caption, text, buttons);
            }
        }

        /// <summary>
        /// Sets the MessageBoxIcon and then the ImageList.
        /// </summary>
        public static DialogResult Show(string caption, string text,
            MessageBoxButtons buttons, ImageList imageList, int timeOut,
            DialogResult timeOutButton, MessageBoxIcon messageBoxIcon)
        {
            using (HTMLDialog dialog = new HTMLDialog(timeOut, timeOutButton))
            {
                dialog.MessageBoxIcon = messageBoxIcon;
                dialog.ImageList = imageList;
                return dialog.Show(caption, text, buttons);
            }
        }

        /// <summary>
        /// Sets all three visual options: MessageBoxIcon, ImageList and Icon.
        /// </summary>
        public static DialogResult Show(string caption, string text,
            MessageBoxButtons buttons, Icon icon, ImageList imageList,
            int timeOut, DialogResult timeOutButton, MessageBoxIcon messageBoxIcon)
        {
            using (HTMLDialog dialog = new HTMLDialog(timeOut, timeOutButton))
            {
                dialog.MessageBoxIcon = messageBoxIcon;
                dialog.ImageList = imageList;
                dialog.Icon = icon;
                return dialog.Show(caption, text, buttons);
            }
        }

        /// <summary>
        /// Sets the MessageBoxIcon and the form Icon, without an image list.
        /// </summary>
        public static DialogResult Show(string caption, string text,
            MessageBoxButtons buttons, Icon icon, int timeOut,
            DialogResult timeOutButton, MessageBoxIcon messageBoxIcon)
        {
            using (HTMLDialog dialog = new HTMLDialog(timeOut, timeOutButton))
            {
                dialog.MessageBoxIcon = messageBoxIcon;
                dialog.Icon = icon;
                return dialog.Show(caption, text, buttons);
            }
        }

        /// <summary>
        /// Language variant of the plain form. Seven strings are fetched by the fixed ids 10 to 16
        /// and passed in that order, so the order must match the parameters of UpdateLanguageTexts.
        /// </summary>
        public static DialogResult Show(string caption, string text,
            MessageBoxButtons buttons, int timeOut, DialogResult timeOutButton,
            Quaretix.ValleTra.Designer.Languages.LanguageManager languageManager)
        {
            using (HTMLDialog dialog = new HTMLDialog(timeOut, timeOutButton))
            {
                // With a null languageManager the call is skipped and the dialog keeps its own
                // texts.
                if (languageManager != null)
                    dialog.UpdateLanguageTexts(
                        languageManager.GetString(10),
                        languageManager.GetString(11),
                        languageManager.GetString(12),
                        languageManager.GetString(13),
                        languageManager.GetString(14),
                        languageManager.GetString(15),
                        languageManager.GetString(16));
                return dialog.Show(caption, text, buttons);
            }
        }

        /// <summary>
        /// Language texts are applied first, then the ImageList.
        /// </summary>
        public static DialogResult Show(string caption, string text,
            MessageBoxButtons buttons, ImageList imageList, int timeOut,
            DialogResult timeOutButton, Quaretix.ValleTra.Designer.Languages.LanguageManager languageManager)
        {
            using (HTMLDialog dialog = new HTMLDialog(timeOut, timeOutButton))
            {
                if (languageManager != null)
                    dialog.UpdateLanguageTexts(
                        languageManager.GetString(10),
                        languageManager.GetString(11),
                        languageManager.GetString(12),
                        languageManager.GetString(13),
                        languageManager.GetString(14),
                        languageManager.GetString(15),
                        languageManager.GetString(16));
                dialog.ImageList = imageList;
                return dialog.Show(caption, text, buttons);
            }
        }

        /// <summary>
        /// Language texts first, then the ImageList and the form Icon.
        /// </summary>
        public static DialogResult Show(string caption, string text,
            MessageBoxButtons buttons, Icon icon, ImageList imageList,
            int timeOut, DialogResult timeOutButton,
            Quaretix.ValleTra.Designer.Languages.LanguageManager languageManager)
        {
            using (HTMLDialog dialog = new HTMLDialog(timeOut, timeOutButton))
            {
                if (languageManager != null)
                    dialog.UpdateLanguageTexts(
                        languageManager.GetString(10),
                        languageManager.GetString(11),
                        languageManager.GetString(12),
                        languageManager.GetString(13),
                        languageManager.GetString(14),
                        languageManager.GetString(15),
                        languageManager.GetString(16));
                dialog.ImageList = imageList;
                dialog.Icon = icon;
                return dialog.Show(caption, text, buttons);
            }
        }

        /// <summary>
        /// Language texts first, then only the form Icon.
        /// </summary>
        public static DialogResult Show(string caption, string text,
            MessageBoxButtons buttons, Icon icon, int timeOut,
            DialogResult timeOutButton, Quaretix.ValleTra.Designer.Languages.LanguageManager languageManager)
        {
            using (HTMLDialog dialog = new HTMLDialog(timeOut, timeOutButton))
            {
                if (languageManager != null)
                    dialog.UpdateLanguageTexts(
                        languageManager.GetString(10),
                        languageManager.GetString(11),
                        languageManager.GetString(12),
                        languageManager.GetString(13),
                        languageManager.GetString(14),
                        languageManager.GetString(15),
                        languageManager.GetString(16));
                dialog.Icon = icon;
                return dialog.Show(caption, text, buttons);
            }
        }

        /// <summary>
        /// Language texts first, then only the MessageBoxIcon.
        /// </summary>
        public static DialogResult Show(string caption, string text,
            MessageBoxButtons buttons, int timeOut, DialogResult timeOutButton,
            MessageBoxIcon messageBoxIcon, Quaretix.ValleTra.Designer.Languages.LanguageManager languageManager)
        {
            using (HTMLDialog dialog = new HTMLDialog(timeOut, timeOutButton))
            {
                if (languageManager != null)
                    dialog.UpdateLanguageTexts(
                        languageManager.GetString(10),
                        languageManager.GetString(11),
                        languageManager.GetString(12),
                        languageManager.GetString(13),
                        languageManager.GetString(14),
                        languageManager.GetString(15),
                        languageManager.GetString(16));
                dialog.MessageBoxIcon = messageBoxIcon;
                return dialog.Show(caption, text, buttons);
            }
        }

        /// <summary>
        /// Language texts first, then the MessageBoxIcon and the ImageList.
        /// </summary>
        public static DialogResult Show(string caption, string text,
            MessageBoxButtons buttons, ImageList imageList, int timeOut,
            DialogResult timeOutButton, MessageBoxIcon messageBoxIcon, Quaretix.ValleTra.Designer.Languages.LanguageManager languageManager)
        {
            using (HTMLDialog dialog = new HTMLDialog(timeOut, timeOutButton))
            {
                if (languageManager != null)
                    dialog.UpdateLanguageTexts(
                        languageManager.GetString(10),
                        languageManager.GetString(11),
                        languageManager.GetString(12),
                        languageManager.GetString(13),
                        languageManager.GetString(14),
                        languageManager.GetString(15),
                        languageManager.GetString(16));
                dialog.MessageBoxIcon = messageBoxIcon;
                dialog.ImageList = imageList;
                return dialog.Show(caption, text, buttons);
            }
        }

        /// <summary>
        /// The fullest form: language texts, MessageBoxIcon, ImageList and Icon are all set before
        /// Show.
        /// </summary>
        public static DialogResult Show(string caption, string text,
            MessageBoxButtons buttons, Icon icon, ImageList imageList,
            int timeOut, DialogResult timeOutButton, MessageBoxIcon messageBoxIcon,
            Quaretix.ValleTra.Designer.Languages.LanguageManager languageManager)
        {
            using (HTMLDialog dialog = new HTMLDialog(timeOut, timeOutButton))
            {
                if (languageManager != null)
                    dialog.UpdateLanguageTexts(
                        languageManager.GetString(10),
                        languageManager.GetString(11),
                        languageManager.GetString(12),
                        languageManager.GetString(13),
                        languageManager.GetString(14),
                        languageManager.GetString(15),
                        languageManager.GetString(16));
                dialog.MessageBoxIcon = messageBoxIcon;
                dialog.ImageList = imageList;
                dialog.Icon = icon;
                return dialog.Show(caption, text, buttons);
            }
        }

        /// <summary>
        /// Language texts first, then the MessageBoxIcon and the form Icon, without an image list.
        /// </summary>
        public static DialogResult Show(string caption, string text,
            MessageBoxButtons buttons, Icon icon, int timeOut,
            DialogResult timeOutButton, MessageBoxIcon messageBoxIcon,
            Quaretix.ValleTra.Designer.Languages.LanguageManager languageManager)
        {
            using (HTMLDialog dialog = new HTMLDialog(timeOut, timeOutButton))
            {
                if (languageManager != null)
                    dialog.UpdateLanguageTexts(
                        languageManager.GetString(10),
                        languageManager.GetString(11),
                        languageManager.GetString(12),
                        languageManager.GetString(13),
                        languageManager.GetString(14),
                        languageManager.GetString(15),
                        languageManager.GetString(16));
                dialog.MessageBoxIcon = messageBoxIcon;
                dialog.Icon = icon;
                return dialog.Show(caption, text, buttons);
            }
        }
    }
}
