/*
 * Shows a modal window where the user types a comment and asks to send an error report. Building
 * the widgets also shows the window, so constructing it is enough. Pressing Send locks the
 * controls, nudges the progress bar and raises OnSendInfo with the comment text. The window stays
 * locked until Enable is called. Cancel hides the window and disposes it.
 */
using Gtk;
using System;
using SM.Impl.UI.Forms.Core;
using SM.Common;

namespace SM
{
	public class ErrorReportWindow : Gtk.Window
	{
		private Gtk.VBox vbox1;
		private Gtk.Label label1;
		private Gtk.TextView tvComment;
		private Gtk.HBox hbox1;
		private Gtk.ProgressBar progressbar;
		private Gtk.Button btnOk;
		private Gtk.Button btnCancel;

		/// <summary>
		/// Raised on Send with the clicked button as sender, not the window, and the whole buffer
		/// text, which may be empty.
		/// </summary>
		public event EventHandler<CommentEventArgs> OnSendInfo;

		public ErrorReportWindow () :
				base (Gtk.WindowType.Toplevel)
		{
			this.Build ();
			this.btnOk.Clicked += this.BtnOkClicked;
			this.btnCancel.Clicked += this.BtnCancelClicked;
		}

		/// <summary>
		/// Hides first so the window disappears from screen before its resources are released.
		/// </summary>
		void BtnCancelClicked (object sender, EventArgs e)
		{
			this.HideAll ();
			Dispose ();
		}

		/// <summary>
		/// Reopens the form after a send attempt and resets the bar to empty. Nothing in this class
		/// calls it, so whoever handles OnSendInfo must call it to unlock the controls.
		/// </summary>
		public void Enable()
		{
			this.btnOk.Sensitive = true;
			this.btnCancel.Sensitive = true;
			this.tvComment.Sensitive = true;
			this.progressbar.Fraction = 0;
		}

		void BtnOkClicked (object sender, EventArgs e)
		{
			this.btnOk.Sensitive = false;
			this.btnCancel.Sensitive = false;
			this.tvComment.Sensitive = false;
			// A single pulse moves the activity block by PulseStep, which is 0.2 of the bar width.
			// It is not repeated, so the bar shows one step rather than continuous motion.
			this.progressbar.Pulse ();
			if (this.OnSendInfo != null) {
				this.OnSendInfo(sender, new CommentEventArgs
					                    (tvComment.Buffer.Text));
			}
		}

		/// <summary>
		/// Lays out a label, the text view and a row holding the progress bar and buttons. Every
		/// child except the text view gets Expand false, so extra height goes to the comment area.
		/// In the row, only the progress bar expands, which pushes the buttons to the right. The
		/// method ends with Show, so the window is visible as soon as the constructor returns.
		/// </summary>
		protected virtual void Build ()
		{
			Stetic.Gui.Initialize (this);
			this.Name = "SM.ErrorReportWindow";
			this.Title = Mono.Unix.Catalog.GetString ("Error report");
			this.Icon = Gdk.Pixbuf.LoadFromResource ("SM.Properties.img_app.ico");
			this.WindowPosition = Gtk.WindowPosition.CenterOnParent;
			this.Modal = true;
			this.BorderWidth = 13;
			this.DefaultWidth = 500;
			this.DefaultHeight = 250;

			this.vbox1 = new Gtk.VBox ();
			this.vbox1.Name = "vbox1";
			this.vbox1.Spacing = 6;

			this.label1 = new Gtk.Label ();
			this.label1.Name = "label1";
			this.label1.Xalign = 0F;
			this.label1.LabelProp = "Comment:";
			this.vbox1.Add (this.label1);
			var labelChild = (Gtk.Box.BoxChild)this.vbox1 [this.label1];
			labelChild.Position = 0;
			labelChild.Expand = false;
			labelChild.Fill = false;

			this.tvComment = new Gtk.TextView ();
			this.tvComment.CanFocus = true;
			this.tvComment.Name = "tvComment";
			this.tvComment.WrapMode = Gtk.WrapMode.WordChar;
			this.vbox1.Add (this.tvComment);
			var commentChild = (Gtk.Box.BoxChild)this.vbox1 [this.tvComment];
			commentChild.Position = 1;

			this.hbox1 = new Gtk.HBox ();
			this.hbox1.Name = "hbox1";
			this.hbox1.Spacing = 6;

			this.progressbar = new Gtk.ProgressBar ();
			this.progressbar.Name = "progressbar";
			this.progressbar.PulseStep = 0.2;
			this.progressbar.Ellipsize = Pango.EllipsizeMode.Start;
			this.hbox1.Add (this.progressbar);
			var progressChild = (Gtk.Box.BoxChild)this.hbox1 [this.progressbar];
			progressChild.Position = 0;
			progressChild.Padding = 5;

			this.btnOk = new Gtk.Button ();
			this.btnOk.CanFocus = true;
			this.btnOk.Name = "btnOk";
			this.btnOk.UseUnderline = true;
			this.btnOk.Label = "Send report";
			this.hbox1.Add (this.btnOk);
			var okChild = (Gtk.Box.BoxChild)this.hbox1 [this.btnOk];
			okChild.Position = 1;
			okChild.Expand = false;
			okChild.Fill = false;

			this.btnCancel = new Gtk.Button ();
			this.btnCancel.CanFocus = true;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseUnderline = true;
			this.btnCancel.Label = "Cancel";
			this.hbox1.Add (this.btnCancel);
			var cancelChild = (Gtk.Box.BoxChild)this.hbox1 [this.btnCancel];
			cancelChild.Position = 2;
			cancelChild.Expand = false;
			cancelChild.Fill = false;

			this.vbox1.Add (this.hbox1);
			var buttonsChild = (Gtk.Box.BoxChild)this.vbox1 [this.hbox1];
			buttonsChild.Position = 2;
			buttonsChild.Expand = false;
			buttonsChild.Fill = false;

			this.Add (this.vbox1);
			if (this.Child != null) {
				this.Child.ShowAll ();
			}
			this.Show ();
		}
	}
}
