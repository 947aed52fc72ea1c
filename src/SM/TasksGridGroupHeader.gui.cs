/*
 * Builds the group header: a VBox holding one HBox with the date label on the left and the
 * duration label on the right, both bottom-aligned. The placeholder texts are overwritten by the
 * Date and Duration setters. The constructor recolors the labels after Build, so Build must come
 * first. The control itself is left hidden after its children are shown.
 */
namespace SM {
    public partial class TasksGridGroupHeader : Gtk.Bin {
        
        private global::Gtk.VBox vbox3;
        
        private global::Gtk.HBox hbox2;
        
        private global::Gtk.Label lblDate;
        
        private global::Gtk.Label lblDuration;
        
        protected virtual void Build ()
		{
			global::Stetic.Gui.Initialize (this);
			// Widget SM.TasksGridGroupHeader
			global::Stetic.BinContainer.Attach (this);
			this.Name = "SM.TasksGridGroupHeader";
			// Container child SM.TasksGridGroupHeader.Gtk.Container+ContainerChild
			this.vbox3 = new global::Gtk.VBox ();
			this.vbox3.Name = "vbox3";
			this.vbox3.Spacing = 6;
			// Container child vbox3.Gtk.Box+BoxChild
			this.hbox2 = new global::Gtk.HBox ();
			this.hbox2.Name = "hbox2";
			this.hbox2.Spacing = 6;
			// Container child hbox2.Gtk.Box+BoxChild
			this.lblDate = new global::Gtk.Label ();
			this.lblDate.Name = "lblDate";
			this.lblDate.Xalign = 0F;
			this.lblDate.Yalign = 1F;
			this.lblDate.LabelProp = global::Mono.Unix.Catalog.GetString ("label1");
			this.hbox2.Add (this.lblDate);
			global::Gtk.Box.BoxChild w1 = ((global::Gtk.Box.BoxChild)(this.hbox2 [this.lblDate]));
			// Both labels keep the box's default expand and fill, so they split the width. Xalign
			// 0 here and 1 on the duration push the two texts to opposite edges.
			w1.Position = 0;
			// Container child hbox2.Gtk.Box+BoxChild
			this.lblDuration = new global::Gtk.Label ();
			this.lblDuration.Name = "lblDuration";
			this.lblDuration.Xalign = 1F;
			this.lblDuration.Yalign = 1F;
			this.lblDuration.LabelProp = global::Mono.Unix.Catalog.GetString ("label2");
			this.hbox2.Add (this.lblDuration);
			global::Gtk.Box.BoxChild w2 = ((global::Gtk.Box.BoxChild)(this.hbox2 [this.lblDuration]));
			w2.Position = 1;
			// The 10-pixel padding keeps the duration text off the header's right edge.
			w2.Padding = ((uint)(10));
			this.vbox3.Add (this.hbox2);
			global::Gtk.Box.BoxChild w3 = ((global::Gtk.Box.BoxChild)(this.vbox3 [this.hbox2]));
			w3.Position = 0;
			// The row does not stretch vertically when the VBox grows.
			w3.Expand = false;
			w3.Fill = false;
			this.Add (this.vbox3);
			if ((this.Child != null)) {
				this.Child.ShowAll ();
			}
			this.Hide ();
		}
    }
}
