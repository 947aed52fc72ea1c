/*
 * Presents short coloured notices in a small always-on-top window near the bottom-right corner,
 * plus blocking alert and OK/Cancel dialogs. The service keeps one notice window and reuses it,
 * building a new one only after the old one has been destroyed. When a duration is given, a
 * background task waits until the time runs out, then has the UI thread hide the window. Showing
 * a new notice requests cancellation of the previous timer.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Gtk;
using SM.Impl.UI.Forms.Core;
using System.Drawing;
using SM.Common;

namespace SM.Impl.UI.Forms.GtkSharp
{
    public class PopupMessageService : IPopupMessageService
    {
        /// <summary>
        /// Shared between ShowMessage and its timer task; the task clears task and cts after it
        /// hides the window.
        /// </summary>
        PopupWindow popup;
        Task task;
        CancellationTokenSource cts;

        public void ShowMessage(string message, string note, ProjectInfo project, PopupMessageKind kind, int? seconds, System.Action action)
        {
            if (popup == null || popup.IsDestroyed) {
                popup = new PopupWindow();
            }
            // Cancellation is only noticed at the task's next one-second check, and a cancelled
            // task returns without hiding.
            if (task != null && cts != null) {
                cts.Cancel();
            }
            popup.Show(message, note, project, kind);
            // With null seconds, no timer is started and the notice stays until it is replaced or
            // closed.
            if (seconds != null) {
                var tokenSource = new CancellationTokenSource();
                cts = tokenSource;
                task = Task.Factory.StartNew(() => {
                    
                    // Example: with seconds = 3, the loop sleeps one second at a time until the
                    // clock passes the deadline. The window therefore hides about 3 seconds after
                    // showing, give or take the one-second polling.
                    var till = DateTime.Now.AddSeconds(seconds.Value);
                    while (DateTime.Now <= till) {
                        if (tokenSource.IsCancellationRequested) {
                            return;
                        }
                        Thread.Sleep(1000);
                    }
                    // The window is hidden on the UI thread, unless a newer notice has replaced
                    // this one in the meantime.
                    UIThreadTool.InvokeOnUIThread(() => {
                        if (tokenSource.IsCancellationRequested) {
                            return;
                        }
                        if (popup != null && !popup.IsDestroyed) {
                            popup.Hide();
                        }
                        task = null;
                        cts = null;
                    });
                }, tokenSource.Token);
            }
        }

        public void ShowAlert (string message)
        {
            // Makes sure the UI thread is in use before building the dialog. Run blocks until OK
            // is pressed or the dialog is closed, and Destroy then frees it.
            UIThreadTool.EnsureUIThread ();
            var di = new Gtk.MessageDialog (
                null,
                Gtk.DialogFlags.Modal,
                Gtk.MessageType.Info,
                Gtk.ButtonsType.Ok,
                message);
            di.Run ();
            di.Destroy ();
        }

        public void ShowIdleNotification (DateTime idleFrom, DateTime idleTo, System.Action action)
        {
        }

        public bool ShowDialog (string message)
        {
            var di = new Gtk.MessageDialog (
                null,
                Gtk.DialogFlags.Modal,
                Gtk.MessageType.Info,
                Gtk.ButtonsType.OkCancel,
                message);
            var response = di.Run ();
            di.Destroy ();
            // Only OK counts as consent; Cancel or closing the dialog returns false.
            return response == (int)Gtk.ResponseType.Ok;
        }
    }

    public sealed class PopupWindow : Gtk.Window
    {
        private Label label;

        public bool IsDestroyed { get; set; }

        public PopupWindow() : 
                base(Gtk.WindowType.Toplevel)
        {
            this.Build();
        }

        private void Build()
        {
            Stetic.Gui.Initialize(this);
            // Widget PopupWindow
            this.TypeHint = Gdk.WindowTypeHint.Utility;
            this.Name = "MainWindow";
            this.Title = Mono.Unix.Catalog.GetString("MainWindow");
            this.label = new Label();
            this.State = StateType.Normal;
            this.Resizable = false;
            this.Child = label;
            this.WidthRequest = 350;
            this.HeightRequest = 50;
            this.label.ModifyFg(StateType.Normal, new Gdk.Color(255, 255, 255));
            KeepAbove = true;
        
            // This flag lets the service detect a closed window and create a new one instead of
            // reusing a destroyed widget.
            Destroyed += (s, a) => IsDestroyed = true;

        }

        public void Show (string message, string note, ProjectInfo project, PopupMessageKind kind)
        {
            // Uses the primary screen's working area, which excludes taskbars. Example: a
            // 1920×1040 working area gives Move(1920−350−20, 1040−50−40) = (1550, 950).
            var r = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
            Move (r.Right - WidthRequest - 20, r.Bottom - HeightRequest - 40);
            // The title is the note, followed by the project name in parentheses when a project
            // with a non-empty name is given.
            Title = note + " " + (string.IsNullOrEmpty (project?.Name) ? "" : "(" + project.Name + ")");
            label.Text = message;
            // The kind's numeric value is read as an ARGB colour, and alpha is dropped when it
            // becomes the background.
            var color = Color.FromArgb ((int)kind);
            this.ModifyBg (StateType.Normal, new Gdk.Color (color.R, color.G, color.B));
            Child.ShowAll ();
            ActivateFocus ();
            Show ();
        }


    }
}
