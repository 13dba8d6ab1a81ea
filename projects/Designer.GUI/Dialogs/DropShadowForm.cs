/*
 * A Form base class that asks Windows to draw a drop shadow under the window. It does this by
 * adding CS_DROPSHADOW to the window class style when the system reports NT version 5.1 or later.
 */
namespace Quaretix.ValleTra.Designer.GUI.Dialogs
{
    using System;
    using System.Windows.Forms;
    /// <summary>
    /// Adds a drop shadow to the form on Windows XP and above.
    /// </summary>
    public class DropShadowForm : System.Windows.Forms.Form
    {

        /// <summary>
        /// Window class style bit for the shadow. It takes effect when the window handle is created
        /// from CreateParams.
        /// </summary>
        private const int CS_DROPSHADOW = 0x20000;

        protected override CreateParams CreateParams
        {

            // The LinkDemand requires the immediate caller to hold unmanaged-code permission.
            [System.Security.Permissions.SecurityPermission(
											System.Security.Permissions.SecurityAction.
												LinkDemand, Flags = System.Security.Permissions.
													SecurityPermissionFlag.UnmanagedCode)]

            get
            {
                CreateParams createParams = base.CreateParams;
                if (DropShadowForm.DropShadowSupported)
                {
                    createParams.ClassStyle = createParams.ClassStyle | CS_DROPSHADOW;
                }

                return createParams;
            }
        }

        public static bool DropShadowSupported
        {
            get
            {
                return IsWindowsXPOrAbove;
            }
        }

        public static bool IsWindowsXPOrAbove
        {
            get
            {
                OperatingSystem os = Environment.OSVersion;
                // Only NT platforms at version 5.1 or above pass. For example, 6.1 compares
                // greater and returns true.
                return (os.Platform == PlatformID.Win32NT &&
                        os.Version.CompareTo(new Version(5, 1, 0, 0)) >= 0);
            }
        }
    }
}
