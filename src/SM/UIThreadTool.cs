using System;
using System.Threading;

namespace SM
{
    public static class UIThreadTool
    {
        /// <summary>
        /// The thread that initialised Gtk and runs its event loop.
        /// </summary>
        public static Thread UIThread { get; set; }

        /// <summary>
        /// Runs the action now on the UI thread, else queues it to the event loop.
        /// </summary>
        public static void InvokeOnUIThread(Action action)
        {
            if (Thread.CurrentThread == UIThread)
                action();
            else
                Gtk.Application.Invoke((sender, e) => action());
        }

        public static void EnsureUIThread()
        {
            if (UIThread != null && Thread.CurrentThread != UIThread)
                throw new InvalidOperationException("Gtk is used outside the UI thread.");
        }
    }
}
