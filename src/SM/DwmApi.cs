/*
 * Asks the desktop window manager whether composition is on. A failed HRESULT throws an exception.
 */
using System.Runtime.InteropServices;


namespace SM
{
    public static class DwmApi
    {
        [DllImport("dwmapi.dll", PreserveSig = false)]
        public static extern bool DwmIsCompositionEnabled();
    }
    
}
