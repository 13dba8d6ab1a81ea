// Stand-in for the old designer program valletra.exe (own code, a host program that cannot be had here),
// as part 019's ValleTra3Designer starts it:  valletra.exe ExportForValleTra4=1 [ShopKey=<key>]
// When its export ends, the old program announces the result with one of two registered window messages
// (RegisterWindowMessage, here the user32 stand-in), "..._Finished" or "..._Error"; the environment
// variable VALLETRA_EXPORT_ERROR=1 makes the export fail. Mono's Windows Forms (X11 driver) takes a
// message posted to one of its windows as an X ClientMessage of the atom "_SWF_PostMessageAtom" (format
// 32, data: window handle, message, wParam, lParam), so the program sends one such event to each
// top-level window of the program that started it (the parent process; the owner of a window is asked
// from the X server's X-Resource extension, libXRes). It then stays a second, as a program closing its
// windows does, so the starter takes the message before it sees the exit.
// Exit code 0 after the finished message, 1 after the error message, 2 for other arguments.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace ValleTraStandIn
{
    static class Program
    {
        const string FinishedName = "Quaretix_Valletra_Designer_Export_For_ValleTra4_Finished";
        const string ErrorName = "Quaretix_Valletra_Designer_Export_For_ValleTra4_Error";

        [DllImport("user32.dll")] static extern int RegisterWindowMessage(string name);
        [DllImport("libc")] static extern int getppid();
        [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")] static extern int XCloseDisplay(IntPtr display);
        [DllImport("libX11.so.6")] static extern IntPtr XDefaultRootWindow(IntPtr display);
        [DllImport("libX11.so.6")] static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);
        [DllImport("libX11.so.6")] static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
        [DllImport("libX11.so.6")] static extern int XSendEvent(IntPtr display, IntPtr window, bool propagate, IntPtr mask, long[] xevent);
        [DllImport("libX11.so.6")] static extern int XSync(IntPtr display, bool discard);
        [DllImport("libX11.so.6")] static extern int XFree(IntPtr data);
        [DllImport("libXRes.so.1")] static extern int XResQueryClientIds(IntPtr display, long count, long[] specs, out long idCount, out IntPtr ids);
        [DllImport("libXRes.so.1")] static extern int XResGetClientPid(IntPtr id);
        [DllImport("libXRes.so.1")] static extern void XResClientIdsDestroy(long count, IntPtr ids);

        static int Main(string[] args)
        {
            bool export = false;
            string shopKey = null;
            foreach (string arg in args)
                if (arg == "ExportForValleTra4=1") export = true;
                else if (arg.StartsWith("ShopKey=")) shopKey = arg.Substring(8);
                else { Console.Error.WriteLine("valletra stand-in: unknown argument " + arg); return 2; }
            if (!export)
            {
                Console.Error.WriteLine("valletra stand-in: only the export for ValleTra4 (ExportForValleTra4=1) runs here");
                return 2;
            }
            bool failed = Environment.GetEnvironmentVariable("VALLETRA_EXPORT_ERROR") == "1";
            int message = RegisterWindowMessage(failed ? ErrorName : FinishedName);
            int posted = PostToWindowsOf(getppid(), message);
            Console.WriteLine("export of shop '{0}' {1}: message 0x{2:X} posted to {3} window(s)",
                shopKey ?? "", failed ? "failed" : "finished", message, posted);
            Thread.Sleep(1000);
            return failed ? 1 : 0;
        }

        /// Sends the posted message to every window of the process whose parent is not its own: its
        /// top-level windows (below a window manager's frames too).
        static int PostToWindowsOf(int pid, int message)
        {
            IntPtr display = XOpenDisplay(IntPtr.Zero);
            if (display == IntPtr.Zero) return 0;
            IntPtr postAtom = XInternAtom(display, "_SWF_PostMessageAtom", false);
            int posted = Post(display, XDefaultRootWindow(display), pid, postAtom, message);
            XSync(display, false);
            XCloseDisplay(display);
            return posted;
        }

        static int Post(IntPtr display, IntPtr window, int pid, IntPtr postAtom, int message)
        {
            IntPtr root, parent, children;
            int count, posted = 0;
            if (XQueryTree(display, window, out root, out parent, out children, out count) == 0) return 0;
            for (int i = 0; i < count; i++)
            {
                IntPtr child = Marshal.ReadIntPtr(children, i * IntPtr.Size);
                if (OwnerPid(display, child) != pid)
                    posted += Post(display, child, pid, postAtom, message);
                else
                {
                    // XClientMessageEvent on LP64: type, serial, send_event, display, window,
                    // message_type, format, data.l[5]; XEvent is 24 longs.
                    long[] xevent = new long[24];
                    xevent[0] = 33; // ClientMessage
                    xevent[4] = child.ToInt64();
                    xevent[5] = postAtom.ToInt64();
                    xevent[6] = 32;
                    xevent[7] = child.ToInt64(); // the window handle (hwnd)
                    xevent[8] = message;
                    if (XSendEvent(display, child, false, IntPtr.Zero, xevent) != 0) posted++;
                }
            }
            if (children != IntPtr.Zero) XFree(children);
            return posted;
        }

        /// The process that owns a window's X client (XRES_CLIENT_ID_PID_MASK), -1 when unknown.
        static int OwnerPid(IntPtr display, IntPtr window)
        {
            long idCount;
            IntPtr ids;
            // XResClientIdSpec: the XID (a window names its client) and the mask.
            if (XResQueryClientIds(display, 1, new long[] { window.ToInt64(), 2 }, out idCount, out ids) != 0) return -1;
            int pid = -1;
            for (int i = 0; i < idCount && pid < 0; i++)
                pid = XResGetClientPid(ids + i * 32); // XResClientIdValue: spec (16), length, value
            XResClientIdsDestroy(idCount, ids);
            return pid;
        }
    }
}
