/*
 * Creates the EmploymentSelect widgets: a horizontal box holding a label aligned right and bottom,
 * followed by an arrow image loaded from an embedded resource. Neither child expands. The
 * constructor calls Build before anything else, because Build creates lblText and image535.
 */
namespace SM {
    public partial class EmploymentSelect : Gtk.Bin {
        
        private global::Gtk.HBox hbox2;
        
        private global::Gtk.Label lblText;
        
        private global::Gtk.Image image535;
        
        protected virtual void Build ()
		{
			global::Stetic.Gui.Initialize (this);
			// Widget SM.EmploymentSelect
			global::Stetic.BinContainer.Attach (this);
			this.Name = "SM.EmploymentSelect";
			// Container child SM.EmploymentSelect.Gtk.Container+ContainerChild
			this.hbox2 = new global::Gtk.HBox ();
			this.hbox2.Name = "hbox2";
			this.hbox2.Spacing = 1;
			// Container child hbox2.Gtk.Box+BoxChild
			this.lblText = new global::Gtk.Label ();
			this.lblText.Name = "lblText";
			this.lblText.Xalign = 1F;
			this.lblText.Yalign = 1F;
			// Placeholder text goes through the Mono catalog for translation and is replaced when
			// Employment is set.
			this.lblText.LabelProp = global::Mono.Unix.Catalog.GetString ("Tracking for myself");
			this.hbox2.Add (this.lblText);
			global::Gtk.Box.BoxChild w1 = ((global::Gtk.Box.BoxChild)(this.hbox2 [this.lblText]));
			w1.Position = 0;
			w1.Expand = false;
			w1.Fill = false;
			// Container child hbox2.Gtk.Box+BoxChild
			this.image535 = new global::Gtk.Image ();
			this.image535.Name = "image535";
			this.image535.Pixbuf = Gdk.Pixbuf.LoadFromResource ("SM.Properties.menu-down.png");
			this.hbox2.Add (this.image535);
			global::Gtk.Box.BoxChild w2 = ((global::Gtk.Box.BoxChild)(this.hbox2 [this.image535]));
			w2.Position = 1;
			w2.Expand = false;
			w2.Fill = false;
			this.Add (this.hbox2);
			if ((this.Child != null)) {
				this.Child.ShowAll ();
			}
			// Children are already shown by ShowAll, but the control itself stays hidden until its
			// owner calls Show.
			this.Hide ();
		}
    }
}
