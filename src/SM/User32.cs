/*
 * Holds P/Invoke declarations for getting the desktop window, window device contexts and window
 * bounds. A DC obtained through GetDC or GetWindowDC goes back through ReleaseDC with the same
 * window handle.
 */
using System;
using System.Runtime.InteropServices;

namespace SM
{
    public static class User32
    {
        [DllImport("user32.dll")]
        public static extern IntPtr GetDesktopWindow();
        [DllImport("user32.dll")]
        public static extern IntPtr GetWindowDC(IntPtr hWnd);
        [DllImport("user32.dll")]
        public static extern IntPtr GetWindowRect(IntPtr hWnd, ref RECT rect);
        [DllImport("user32.dll")]
        public static extern IntPtr ReleaseDC(IntPtr hWnd, IntPtr hDC);
        [DllImport("User32.dll")]
        public static extern IntPtr GetDC(IntPtr hwnd);
    }

    /// <summary>
    /// The fields follow the Win32 RECT order in screen pixels. Width is right minus left.
    /// </summary>
    public struct RECT
    {
        public int left;            
        public int top;              
        public int right;            
        public int bottom;              
    }

}
