/*
 * Declares two user32 functions for managed code: one registers a named window message, the other
 * brings a window to the front.
 */
using System;
using System.Runtime.InteropServices;

namespace Quaretix.ValleTra.DataExchange
{
    /// <summary>
    /// Importované funkce Win32 API.
    /// </summary>
    public class Win32API
    {
        /// <summary>
        /// Every process that passes the same string gets the same id, so separate programs can
        /// agree on a message; zero means failure.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int RegisterWindowMessage(string msgString);


        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
    }
}
