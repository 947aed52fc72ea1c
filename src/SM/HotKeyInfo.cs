using System;

namespace SM
{
    public enum HotkeyAction
    {
        StartStop,
        ShowHide
    }

    /// <summary>
    /// A global hotkey: Key is a Gdk keysym, KeyModifier a Gdk modifier mask.
    /// </summary>
    public class HotKeyInfo
    {
        public int HotKeyAction { get; set; }
        public int Key { get; set; }
        public int KeyModifier { get; set; }
        public bool IsEnabled { get; set; }
    }

    public interface IHotkeyRegister
    {
        bool Register(HotKeyInfo hotKey);
        void Unregister(HotKeyInfo hotKey);
        void RegisterAll(HotKeyInfo[] hotkeys);
        void UnregisterAll();
        Action<HotkeyAction> Action { get; set; }
    }

    public interface IHotkeyManager
    {
    }
}
