/*
 * Creates ProjectButton's widgets: an HBox holding an Alignment with 5-pixel padding on each side.
 * The Alignment holds an EventBox, and the EventBox holds the name label. The EventBox gives the
 * label a window whose background ProjectColor can paint. The constructor runs Build first, since
 * it creates lblProjectName and background. Build ends by showing the children and hiding the
 * control itself.
 */
namespace SM {
    public partial class ProjectButton : Gtk.Bin {
        
        private global::Gtk.HBox hbox1;
        
        private global::Gtk.Alignment alignment2;
        
        private global::Gtk.EventBox background;
        
        private global::Gtk.Label lblProjectName;
        
        protected virtual void Build ()
		{
			global::Stetic.Gui.Initialize (this);
			// Widget SM.ProjectButton
			global::Stetic.BinContainer.Attach (this);
			this.Name = "SM.ProjectButton";
			// Container child SM.ProjectButton.Gtk.Container+ContainerChild
			this.hbox1 = new global::Gtk.HBox ();
			this.hbox1.Name = "hbox1";
			// Container child hbox1.Gtk.Box+BoxChild
			this.alignment2 = new global::Gtk.Alignment (0.5F, 0.5F, 1F, 1F);
			this.alignment2.Name = "alignment2";
			this.alignment2.LeftPadding = ((uint)(5));
			this.alignment2.TopPadding = ((uint)(5));
			this.alignment2.RightPadding = ((uint)(5));
			this.alignment2.BottomPadding = ((uint)(5));
			// Container child alignment2.Gtk.Container+ContainerChild
			this.background = new global::Gtk.EventBox ();
			this.background.Name = "background";
			// Container child background.Gtk.Container+ContainerChild
			this.lblProjectName = new global::Gtk.Label ();
			this.lblProjectName.Name = "lblProjectName";
			this.lblProjectName.Xpad = 5;
			this.lblProjectName.Ypad = 2;
			this.lblProjectName.LabelProp = global::Mono.Unix.Catalog.GetString ("label1");
			// Long names are cut at the end with an ellipsis once they pass about 20 characters of
			// width, instead of widening the tag.
			this.lblProjectName.Ellipsize = global::Pango.EllipsizeMode.End;
			this.lblProjectName.MaxWidthChars = 20;
			this.background.Add (this.lblProjectName);
			this.alignment2.Add (this.background);
			this.hbox1.Add (this.alignment2);
			global::Gtk.Box.BoxChild w3 = ((global::Gtk.Box.BoxChild)(this.hbox1 [this.alignment2]));
			w3.Position = 0;
			w3.Expand = false;
			w3.Fill = false;
			this.Add (this.hbox1);
			if ((this.Child != null)) {
				this.Child.ShowAll ();
			}
			this.Hide ();
		}
    }
}
