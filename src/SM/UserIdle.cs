/*
 * Measures how long the default X display has gone without input by passing GDK's X display and
 * root window to XScreenSaverQueryInfo and turning the returned idle count, in milliseconds, into
 * a TimeSpan.
 */
using System;
using System.Runtime.InteropServices;

namespace SM
{
    /// <summary>
    /// How long the X display has had no keyboard or mouse input, from the XScreenSaver extension.
    /// </summary>
    public static class UserIdle
    {
        /// <summary>
        /// Field order and types must match the native struct, because it is filled in place
        /// through the ref parameter; the unsigned long fields are pointer-sized, hence UIntPtr.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct XScreenSaverInfo
        {
            public IntPtr window;
            public int state;
            public int kind;
            public UIntPtr til_or_since;
            public UIntPtr idle;
            public UIntPtr event_mask;
        }

        [DllImport("libXss.so.1")]
        private static extern int XScreenSaverQueryInfo(IntPtr display, IntPtr drawable, ref XScreenSaverInfo info);

        [DllImport("libgdk-x11-2.0.so.0")]
        private static extern IntPtr gdk_x11_get_default_xdisplay();

        [DllImport("libgdk-x11-2.0.so.0")]
        private static extern IntPtr gdk_x11_get_default_root_xwindow();

        public static TimeSpan GetIdleTime()
        {
            var info = new XScreenSaverInfo();
            // A zero status is read as no idle time, so an auto-pause check based on it does not
            // fire that minute.
            if (XScreenSaverQueryInfo(gdk_x11_get_default_xdisplay(), gdk_x11_get_default_root_xwindow(), ref info) == 0)
                return TimeSpan.Zero;
            return TimeSpan.FromMilliseconds(info.idle.ToUInt64());
        }
    }
}
