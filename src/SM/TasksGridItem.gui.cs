/*
 * Lays out a task row: a VBox with the main HBox, a horizontal separator, and a 1-pixel empty
 * label. The HBox holds a 15-pixel-wide Fixed with a right-pointing arrow placed 8 pixels down,
 * then the relief-less button that TasksGridItem fills with a TaskButton. The Fixed keeps its
 * width when the arrow is hidden, so active and inactive rows stay aligned. Build shows every
 * child, including the arrow, and hides the item itself. Visibility is then left to Active and the
 * owner.
 */
namespace SM {
    public partial class TasksGridItem : Gtk.Bin {
        
        private global::Gtk.VBox vbox5;
        
        private global::Gtk.HBox hbox2;
        
        private global::Gtk.Fixed fixed4;
        
        private global::Gtk.Arrow arrow;
        
        private global::Gtk.Button btnProjectAndNote;
        
        private global::Gtk.HSeparator hseparator4;
        
        private global::Gtk.Label label20;
        
        protected virtual void Build() {
            global::Stetic.Gui.Initialize(this);
            // Widget SM.TasksGridItem
            global::Stetic.BinContainer.Attach(this);
            this.Name = "SM.TasksGridItem";
            // Container child SM.TasksGridItem.Gtk.Container+ContainerChild
            this.vbox5 = new global::Gtk.VBox();
            this.vbox5.Name = "vbox5";
            // Container child vbox5.Gtk.Box+BoxChild
            this.hbox2 = new global::Gtk.HBox();
            this.hbox2.Name = "hbox2";
            // Negative spacing pulls the button 3 pixels toward the arrow column, tightening the
            // gap.
            this.hbox2.Spacing = -3;
            // Container child hbox2.Gtk.Box+BoxChild
            this.fixed4 = new global::Gtk.Fixed();
            this.fixed4.WidthRequest = 15;
            this.fixed4.Name = "fixed4";
            // Without its own window, the Fixed draws into the parent's window and shares its
            // background.
            this.fixed4.HasWindow = false;
            // Container child fixed4.Gtk.Fixed+FixedChild
            this.arrow = new global::Gtk.Arrow(global::Gtk.ArrowType.Right, global::Gtk.ShadowType.Out);
            this.arrow.Name = "arrow";
            this.fixed4.Add(this.arrow);
            global::Gtk.Fixed.FixedChild w2 = ((global::Gtk.Fixed.FixedChild)(this.fixed4[this.arrow]));
            // Only Y is set, so the arrow stays at X 0 and sits 8 pixels down, roughly level with
            // the row text.
            w2.Y = 8;
            this.hbox2.Add(this.fixed4);
            global::Gtk.Box.BoxChild w3 = ((global::Gtk.Box.BoxChild)(this.hbox2[this.fixed4]));
            w3.Position = 0;
            w3.Expand = false;
            w3.Fill = false;
            // Container child hbox2.Gtk.Box+BoxChild
            this.btnProjectAndNote = new global::Gtk.Button();
            this.btnProjectAndNote.CanFocus = true;
            this.btnProjectAndNote.Name = "btnProjectAndNote";
            // No relief means no border at rest. Hover coloring comes from the Prelight background
            // set in TasksGridItem.
            this.btnProjectAndNote.Relief = global::Gtk.ReliefStyle.None;
            this.btnProjectAndNote.Xalign = 0F;
            this.hbox2.Add(this.btnProjectAndNote);
            global::Gtk.Box.BoxChild w4 = ((global::Gtk.Box.BoxChild)(this.hbox2[this.btnProjectAndNote]));
            // The button keeps the default expand and fill, so it takes all width left after the
            // arrow column.
            w4.Position = 1;
            this.vbox5.Add(this.hbox2);
            global::Gtk.Box.BoxChild w5 = ((global::Gtk.Box.BoxChild)(this.vbox5[this.hbox2]));
            w5.Position = 0;
            w5.Expand = false;
            w5.Fill = false;
            // Container child vbox5.Gtk.Box+BoxChild
            this.hseparator4 = new global::Gtk.HSeparator();
            this.hseparator4.Name = "hseparator4";
            this.vbox5.Add(this.hseparator4);
            global::Gtk.Box.BoxChild w6 = ((global::Gtk.Box.BoxChild)(this.vbox5[this.hseparator4]));
            w6.Position = 1;
            w6.Expand = false;
            w6.Fill = false;
            // Container child vbox5.Gtk.Box+BoxChild
            this.label20 = new global::Gtk.Label();
            // An empty label requested 1 pixel high adds a thin spacer below the separator.
            this.label20.HeightRequest = 1;
            this.label20.Name = "label20";
            this.vbox5.Add(this.label20);
            global::Gtk.Box.BoxChild w7 = ((global::Gtk.Box.BoxChild)(this.vbox5[this.label20]));
            w7.Position = 2;
            w7.Expand = false;
            w7.Fill = false;
            this.Add(this.vbox5);
            if ((this.Child != null)) {
                this.Child.ShowAll();
            }
            this.Hide();
        }
    }
}
