/*
 * Registers global key combinations on the X11 root window and reports them through the Action
 * callback. Register maps the hotkey's keysym to a keycode, grabs that key with its modifier mask,
 * and records the entry under its HotKeyAction id. A filter on the root window sees every raw X
 * event. On a key press it looks for the entry whose keycode and mask equal the event's and
 * invokes Action; every path lets GDK continue with the event. Dispose ungrabs every recorded key
 * and removes the filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace SM
{
    //Captures global easy key binding(Hotkeys) Like Key + CTRL, Key + SHIFT
    public class HotkeyRegister : IHotkeyRegister, IDisposable
    {
        /// <summary>
        /// Mirrors the Xlib key event layout in field order so Marshal.PtrToStructure can read it
        /// from the raw event pointer. UIntPtr stands for the pointer-sized unsigned C fields.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct XKeyEvent
        {
            public int type;      /* of event */
            public UIntPtr serial;   /* # of last request processed */
            public int send_event;    /* true if from SendEvent request */
            public IntPtr display;  /* Display the event was read from */
            public UIntPtr window;   /* "event" window it is reported relative to */
            public UIntPtr root;
            public UIntPtr subwindow;    /* child window */
            public UIntPtr time;     /* milliseconds */
            public Int32 x;
            public Int32 y;     /* pointer x, y coordinates in event window */
            public Int32 x_root;
            public Int32 y_root;    /* coordinates relative to root */
            public uint state;  /* key or button mask */
            public uint keycode;    /* detail */
            public int same_screen;   /* same screen flag */
        }

        /// <summary>
        /// Static and replaced by each constructor, so all instances share the dictionary made
        /// last. It holds one entry per action id.
        /// </summary>
        private static Dictionary<int, HotKeyInfo> _hotKeysIds;
        /// <summary>
        /// Xlib's KeyPress event type and GrabModeAsync value.
        /// </summary>
        private const int KeyPress = 2;
        private const int GrabModeAsync = 1;

        [DllImport("libgtk-x11-2.0")]
        static extern IntPtr gdk_x11_drawable_get_xid(IntPtr gdkWindow);

        [DllImport("libgtk-x11-2.0")]
        static extern IntPtr gdk_x11_drawable_get_xdisplay(IntPtr gdkDrawable);

        [DllImport("libgtk-x11-2.0")]
        static extern IntPtr gdk_x11_window_get_drawable_impl(IntPtr gdkWindow);

        [DllImport("libX11")]
        static extern int XKeysymToKeycode(IntPtr display, int key);

        [DllImport("libX11")]
        static extern int XGrabKey(IntPtr display, int keycode, uint modifiers, IntPtr grab_window, bool owner_events, int pointer_mode, int keyboard_mode);

        [DllImport("libX11")]
        static extern int XUngrabKey(IntPtr display, int keycode, uint modifiers, IntPtr grab_window);

        public HotkeyRegister()
        {
            _hotKeysIds = new Dictionary<int, HotKeyInfo>();

            var window = Gdk.Global.DefaultRootWindow; //Gdk Window is a X11 / OSX / WIN32 Abstraction

			GetXDisplay(window); //For X11 we need the Display

            window.AddFilter(FilterFunction); //For XLib all events captured is filtered
        }

        #region IHotkeyRegister implementation

        public bool Register(HotKeyInfo hotKey) 
		{
            var window = Gdk.Global.DefaultRootWindow;
			// XGrabKey takes a keycode, so the keysym is mapped for the display first. The
			// modifier mask is passed unchanged, and X matches it exactly.
			var result = XGrabKey (GetXDisplay(window), XKeysymToKeycode(GetXDisplay(window), hotKey.Key), (uint)hotKey.KeyModifier, GetXWindow(window), 
                                   false,GrabModeAsync, GrabModeAsync);
            
			if (result < 0)
                return false;

            // A repeated action id keeps its first entry. The entry is recorded for any
            // non-negative result, while true is returned only for a positive one.
            if (!_hotKeysIds.ContainsKey(hotKey.HotKeyAction))
			    _hotKeysIds.Add(hotKey.HotKeyAction, hotKey);

            return result > 0;
        }

		public void Unregister(HotKeyInfo hotKey) 
		{
			// Unknown ids are ignored. The ungrab uses the key and mask of the argument, not of
			// the entry stored under the same id.
			if (_hotKeysIds.ContainsKey (hotKey.HotKeyAction)) {
				var window = Gdk.Global.DefaultRootWindow;
				XUngrabKey (GetXDisplay(window), XKeysymToKeycode(GetXDisplay(window), hotKey.Key), (uint)hotKey.KeyModifier, GetXWindow(window));
				_hotKeysIds.Remove (hotKey.HotKeyAction);
			}
		}

        #endregion

        private Gdk.FilterReturn FilterFunction(IntPtr xEvent, Gdk.Event evnt)
        {
            // The pointer is read as a key event before its type is checked; only the type field
            // is trusted until it equals KeyPress.
            var xEv = (XKeyEvent)Marshal.PtrToStructure(xEvent, typeof(XKeyEvent));

            if (xEv.type == KeyPress) //KeyPressed
            {

                // Keysyms are mapped to keycodes on every press. A Ctrl plus Mod1 entry stores 4 +
                // 8 = 12 and matches only a press whose state is exactly 12 on the same keycode.
                // The first match wins.
                var hotKey = _hotKeysIds.Values.FirstOrDefault(c => XKeysymToKeycode(xEv.display, c.Key) == xEv.keycode && c.KeyModifier ==  xEv.state);

                if (hotKey != null) {
                    if (Action != null) {
						Action ((HotkeyAction)hotKey.HotKeyAction);
                    }
                }
            }

            //let event be resend
            return Gdk.FilterReturn.Continue;
        }

        #region IHotkeyRegister implementation

        public Action<HotkeyAction> Action { get; set; }

        #endregion

        public void RegisterAll(HotKeyInfo[] hotkeys)
        {
            // Return values of Register are ignored here.
            foreach (var hk in hotkeys) {
                Register(hk);
            }
        }

        public void UnregisterAll()
        {
            // ToList copies the entries because Unregister removes from the dictionary, which
            // would break a live enumeration.
            foreach (var hk in _hotKeysIds.Values.ToList()) {
                Unregister(hk);
            }
            _hotKeysIds.Clear();
        }

        #region IDisposable implementation

        private bool _disposed;

        protected virtual void Dispose(bool disposing)
        {
            // Repeat calls do nothing, and only the disposing path touches X and GDK.
            if (!_disposed) {
                if (disposing) {
                    UnregisterAll();
                    Gdk.Global.DefaultRootWindow.RemoveFilter(FilterFunction);
                }
                _disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Returns the X window id of the GDK window.
        /// </summary>
        private static IntPtr GetXWindow(Gdk.Window window)
        {
            return gdk_x11_drawable_get_xid(window.Handle);
        }

        /// <summary>
        /// Gets the Xlib Display pointer through the window's drawable implementation.
        /// </summary>
        private static IntPtr GetXDisplay(Gdk.Window window)
        {
            return gdk_x11_drawable_get_xdisplay(
                            gdk_x11_window_get_drawable_impl(window.Handle)
                       );
        }
    }
}
