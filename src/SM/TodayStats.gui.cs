/*
 * Builds the widget tree of the today panel: a left column with a TODAY heading, a large time
 * label and a view online button, a vertical separator, and a right column with weekday and date
 * labels, a scrolled area holding a TasksGrid, and a paused box with two labels. Build shows every
 * child through ShowAll and only then hides the time label's container and the paused box, so both
 * start hidden until other code shows them.
 */
namespace SM
{
	public partial class TodayStats
	{
		private global::Gtk.HBox hbox3;
		private global::Gtk.VBox vbox7;
		private global::Gtk.Fixed fixed6;
		private global::Gtk.Label label16;
		private global::Gtk.Fixed fixed2;
		private global::Gtk.Label tTimeToday;
		private global::Gtk.Fixed fixed1;
		private global::Gtk.Button bViewOnline;
		private global::Gtk.VSeparator vseparator2;
		private global::Gtk.VBox vbox2;
		private global::Gtk.VBox paneToday;
		private global::Gtk.Label tWeekday;
		private global::Gtk.Label tDate;
		private global::Gtk.ScrolledWindow scroller;
		private global::Gtk.EventBox eventbox1;
		private global::SM.TasksGrid TasksGrid;
		private global::Gtk.EventBox evePaused;
		private global::Gtk.VBox vbox1;
		private global::Gtk.Label lblPaused;
		private global::Gtk.Label lblaAfterTime;

		protected virtual void Build ()
		{
			global::Stetic.Gui.Initialize (this);
			global::Stetic.BinContainer.Attach (this);
			this.Name = "BRITEVEX.TodayStats";

			this.hbox3 = new global::Gtk.HBox ();
			this.hbox3.Name = "hbox3";
			this.hbox3.Spacing = 6;
			this.hbox3.BorderWidth = 9;

			this.vbox7 = new global::Gtk.VBox ();
			this.vbox7.Name = "vbox7";
			this.vbox7.Spacing = 6;

			this.fixed6 = new global::Gtk.Fixed ();
			this.fixed6.Name = "fixed6";
			// With HasWindow false each Fixed draws inside its parent's window rather than its
			// own, so the parent's background shows through.
			this.fixed6.HasWindow = false;

			this.label16 = new global::Gtk.Label ();
			// Insensitive, the heading draws greyed.
			this.label16.Sensitive = false;
			this.label16.Name = "label16";
			this.label16.LabelProp = global::Mono.Unix.Catalog.GetString ("TODAY");
			this.fixed6.Add (this.label16);
			this.vbox7.Add (this.fixed6);
			global::Gtk.Box.BoxChild w2 = ((global::Gtk.Box.BoxChild)(this.vbox7 [this.fixed6]));
			w2.Position = 0;
			// Expand and Fill off keep each left-column row at its natural height, stacked from
			// the top.
			w2.Expand = false;
			w2.Fill = false;

			this.fixed2 = new global::Gtk.Fixed ();
			// fixed2 asks for 145 by 70 pixels whatever the label text.
			this.fixed2.WidthRequest = 145;
			this.fixed2.HeightRequest = 70;
			this.fixed2.Name = "fixed2";
			this.fixed2.HasWindow = false;

			this.tTimeToday = new global::Gtk.Label ();
			this.tTimeToday.Name = "tTimeToday";
			this.tTimeToday.LabelProp = global::Mono.Unix.Catalog.GetString ("<span size=\"42800\">23:59</span>");
			// UseMarkup makes the span in the text take effect.
			this.tTimeToday.UseMarkup = true;
			this.fixed2.Add (this.tTimeToday);
			global::Gtk.Fixed.FixedChild w3 = ((global::Gtk.Fixed.FixedChild)(this.fixed2 [this.tTimeToday]));
			// The time label sits 2 pixels in from the Fixed's top left corner.
			w3.X = 2;
			w3.Y = 2;
			this.vbox7.Add (this.fixed2);
			global::Gtk.Box.BoxChild w4 = ((global::Gtk.Box.BoxChild)(this.vbox7 [this.fixed2]));
			w4.Position = 1;
			w4.Expand = false;
			w4.Fill = false;

			this.fixed1 = new global::Gtk.Fixed ();
			this.fixed1.Name = "fixed1";
			this.fixed1.HasWindow = false;

			this.bViewOnline = new global::Gtk.Button ();
			this.bViewOnline.CanFocus = true;
			this.bViewOnline.Name = "bViewOnline";
			// Without relief the button is drawn with no frame.
			this.bViewOnline.Relief = global::Gtk.ReliefStyle.None;
			this.bViewOnline.Label = global::Mono.Unix.Catalog.GetString ("view online");
			this.fixed1.Add (this.bViewOnline);
			global::Gtk.Fixed.FixedChild w5 = ((global::Gtk.Fixed.FixedChild)(this.fixed1 [this.bViewOnline]));
			// The button is offset 30 pixels to the right within its row.
			w5.X = 30;
			this.vbox7.Add (this.fixed1);
			global::Gtk.Box.BoxChild w6 = ((global::Gtk.Box.BoxChild)(this.vbox7 [this.fixed1]));
			w6.Position = 2;
			w6.Expand = false;
			w6.Fill = false;
			this.hbox3.Add (this.vbox7);
			global::Gtk.Box.BoxChild w7 = ((global::Gtk.Box.BoxChild)(this.hbox3 [this.vbox7]));
			w7.Position = 0;
			// The left column keeps its natural width; the right column, packed with the default
			// Expand and Fill, takes the spare width.
			w7.Expand = false;

			this.vseparator2 = new global::Gtk.VSeparator ();
			this.vseparator2.Name = "vseparator2";
			this.hbox3.Add (this.vseparator2);
			global::Gtk.Box.BoxChild w8 = ((global::Gtk.Box.BoxChild)(this.hbox3 [this.vseparator2]));
			w8.Position = 1;
			w8.Expand = false;
			w8.Fill = false;

			this.vbox2 = new global::Gtk.VBox ();
			this.vbox2.Name = "vbox2";
			this.vbox2.Spacing = 6;

			this.paneToday = new global::Gtk.VBox ();
			this.paneToday.Name = "paneToday";
			this.paneToday.Spacing = 6;

			this.tWeekday = new global::Gtk.Label ();
			this.tWeekday.Name = "tWeekday";
			this.tWeekday.LabelProp = global::Mono.Unix.Catalog.GetString ("Sunday");
			this.tWeekday.UseMarkup = true;
			this.paneToday.Add (this.tWeekday);
			global::Gtk.Box.BoxChild w9 = ((global::Gtk.Box.BoxChild)(this.paneToday [this.tWeekday]));
			w9.Position = 0;
			w9.Expand = false;
			w9.Fill = false;

			this.tDate = new global::Gtk.Label ();
			this.tDate.Name = "tDate";
			this.tDate.LabelProp = global::Mono.Unix.Catalog.GetString ("July 15, 2014");
			this.tDate.UseMarkup = true;
			this.paneToday.Add (this.tDate);
			global::Gtk.Box.BoxChild w10 = ((global::Gtk.Box.BoxChild)(this.paneToday [this.tDate]));
			w10.Position = 1;
			w10.Expand = false;
			w10.Fill = false;
			this.vbox2.Add (this.paneToday);
			global::Gtk.Box.BoxChild w11 = ((global::Gtk.Box.BoxChild)(this.vbox2 [this.paneToday]));
			w11.Position = 0;
			w11.Expand = false;
			w11.Fill = false;

			this.scroller = new global::Gtk.ScrolledWindow ();
			this.scroller.CanFocus = true;
			this.scroller.Name = "scroller";
			// The grid never scrolls sideways, so its width must fit the column.
			this.scroller.HscrollbarPolicy = global::Gtk.PolicyType.Never;
			// A Viewport lets the scrolled window scroll the event box and TasksGrid placed inside
			// it; its shadow is turned off.
			global::Gtk.Viewport w12 = new global::Gtk.Viewport ();
			w12.ShadowType = global::Gtk.ShadowType.None;

			this.eventbox1 = new global::Gtk.EventBox ();
			this.eventbox1.Name = "eventbox1";
			// With AboveChild false the event box's window lies under the grid, so the grid
			// receives pointer events before the box does.
			this.eventbox1.AboveChild = false;

			this.TasksGrid = new global::SM.TasksGrid ();
			this.TasksGrid.Events = global::Gdk.EventMask.ButtonPressMask;
			this.TasksGrid.Name = "TasksGrid";
			this.eventbox1.Add (this.TasksGrid);
			w12.Add (this.eventbox1);
			this.scroller.Add (w12);
			this.vbox2.Add (this.scroller);
			global::Gtk.Box.BoxChild w15 = ((global::Gtk.Box.BoxChild)(this.vbox2 [this.scroller]));
			// The scroller keeps the default Expand and Fill, sharing the height left by the date
			// rows with the paused box below.
			w15.Position = 1;

			this.evePaused = new global::Gtk.EventBox ();
			// Insensitive, the paused box and its labels draw greyed and ignore input.
			this.evePaused.Sensitive = false;
			this.evePaused.Name = "evePaused";

			this.vbox1 = new global::Gtk.VBox ();
			this.vbox1.Name = "vbox1";
			this.vbox1.Spacing = 6;

			this.lblPaused = new global::Gtk.Label ();
			this.lblPaused.Name = "lblPaused";
			this.lblPaused.LabelProp = global::Mono.Unix.Catalog.GetString ("<span size=\"22800\">Paused</span>");
			this.lblPaused.UseMarkup = true;
			this.vbox1.Add (this.lblPaused);
			global::Gtk.Box.BoxChild w16 = ((global::Gtk.Box.BoxChild)(this.vbox1 [this.lblPaused]));
			w16.Position = 0;
			w16.Expand = false;
			w16.Fill = false;

			this.lblaAfterTime = new global::Gtk.Label ();
			this.lblaAfterTime.Name = "lblaAfterTime";
			this.lblaAfterTime.LabelProp = global::Mono.Unix.Catalog.GetString ("Paused");
			this.vbox1.Add (this.lblaAfterTime);
			global::Gtk.Box.BoxChild w17 = ((global::Gtk.Box.BoxChild)(this.vbox1 [this.lblaAfterTime]));
			w17.Position = 1;
			w17.Expand = false;
			w17.Fill = false;
			this.evePaused.Add (this.vbox1);
			this.vbox2.Add (this.evePaused);
			global::Gtk.Box.BoxChild w19 = ((global::Gtk.Box.BoxChild)(this.vbox2 [this.evePaused]));
			w19.Position = 2;
			this.hbox3.Add (this.vbox2);
			global::Gtk.Box.BoxChild w20 = ((global::Gtk.Box.BoxChild)(this.hbox3 [this.vbox2]));
			w20.Position = 2;
			this.Add (this.hbox3);
			// ShowAll shows every descendant, fixed2 and evePaused included, so the hides below
			// must follow it.
			if ((this.Child != null)) {
				this.Child.ShowAll ();
			}
			// The time row and the paused box start hidden; because ShowAll already reached their
			// children, a later Show on either reveals its contents too.
			this.fixed2.Hide ();
			this.evePaused.Hide ();
			// Show on the Bin alone; its child tree was shown above.
			this.Show ();
		}
	}
}
