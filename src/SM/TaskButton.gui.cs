/*
 * Builds one task line: a note on the left, a project tag in a colored EventBox, then the time on
 * the right. Property setters only write into the widgets and keep no state of their own. Build
 * must run before any setter, because the setters touch labels that Build creates.
 */
namespace SM {
    using System;
    
    
    public partial class TaskButton : Gtk.Bin {
        
        private global::Gtk.HBox hbox1;
        
        private global::Gtk.Label lblNote;
        
        private global::Gtk.EventBox ebProjectContainer;
        
        private global::Gtk.Label lblProject;
        
        private global::Gtk.Label lblTime;
        
        /// <summary>
        /// The time label's blinking is handled by Blink, the same helper Time uses to set its
        /// text.
        /// </summary>
        public bool Active {
			set {
				Blink.SetBlink(lblTime, value);
			}
		}
		
		public DateTime? Date {
			set {
				// Only dates other than today's local date are greyed. Null or today leaves the
				// colors unchanged, and nothing here restores them once greyed.
				if (value.HasValue && value.Value.Date != DateTime.Now.Date) {
					Gdk.Color color = new Gdk.Color(0xa3, 0xa3, 0xa3);
					lblNote.ModifyFg(Gtk.StateType.Normal, color);
					lblTime.ModifyFg(Gtk.StateType.Normal, color);
				}
			}
		}
		
        public string ProjectName {
			set {
				// Escaping is needed because lblProject has UseMarkup set, so a name like "R&D"
				// shows literally. ToUpper runs first, so value must be non-null.
				lblProject.LabelProp = GLib.Markup.EscapeText(value.ToUpper());
				// An empty name hides the tag. No branch here shows it again for a later non-empty
				// name.
				if (String.IsNullOrEmpty (value)) {
					ebProjectContainer.Visible = false;
				}
			}
		}
		
		public string ProjectColor {
			set {
                var color = new Gdk.Color(0x88, 0x88, 0x88);
				// Unparseable color strings fall back to mid grey.
				if (!Gdk.Color.Parse (value, ref color)) {
					color = new Gdk.Color(0x88, 0x88, 0x88);
				}
                ebProjectContainer.ModifyBg(Gtk.StateType.Normal, color);
                ebProjectContainer.ModifyBg(Gtk.StateType.Prelight, color);
                ebProjectContainer.ModifyBg(Gtk.StateType.Active, color);
			}
		}
		
        public string Note {
			set {
                lblNote.LabelProp = value;
			}
		}
		
		public TimeSpan Time {
			set {
				// TotalHours is not capped at 24. For example, 26 h 5 min gives (int)26.08 = 26
				// and Minutes 5, so the text is "26h:05m".
				Blink.SetText(lblTime, String.Format("{0:0}h:{1:00}m", (int)value.TotalHours, value.Minutes));
			}
		}
        
        protected virtual void Build ()
		{
			global::Stetic.Gui.Initialize (this);
			// Widget SM.TaskButton
			global::Stetic.BinContainer.Attach (this);
			this.Name = "SM.TaskButton";
			// Container child SM.TaskButton.Gtk.Container+ContainerChild
			this.hbox1 = new global::Gtk.HBox ();
			this.hbox1.Name = "hbox1";
			this.hbox1.Spacing = 1;
			// Container child hbox1.Gtk.Box+BoxChild
			this.lblNote = new global::Gtk.Label ();
			this.lblNote.Name = "lblNote";
			this.lblNote.Xalign = 0F;
			this.lblNote.LabelProp = "note";
			this.lblNote.SingleLineMode = true;
			this.hbox1.Add (this.lblNote);
			global::Gtk.Box.BoxChild w1 = ((global::Gtk.Box.BoxChild)(this.hbox1 [this.lblNote]));
			w1.Position = 0;
			// Container child hbox1.Gtk.Box+BoxChild
			this.ebProjectContainer = new global::Gtk.EventBox ();
			this.ebProjectContainer.Name = "ebProjectContainer";
			// With AboveChild, the EventBox's input window sits over the label, so pointer events
			// are taken by the box rather than the label.
			this.ebProjectContainer.AboveChild = true;
			// Container child ebProjectContainer.Gtk.Container+ContainerChild
			this.lblProject = new global::Gtk.Label ();
			this.lblProject.Name = "lblProject";
			this.lblProject.Xpad = 7;
			this.lblProject.Ypad = 3;
			this.lblProject.Xalign = 1F;
			this.lblProject.LabelProp = global::Mono.Unix.Catalog.GetString ("Project name");
			this.lblProject.UseMarkup = true;
			this.lblProject.SingleLineMode = true;
			this.ebProjectContainer.Add (this.lblProject);
			this.hbox1.Add (this.ebProjectContainer);
			global::Gtk.Box.BoxChild w3 = ((global::Gtk.Box.BoxChild)(this.hbox1 [this.ebProjectContainer]));
			w3.Position = 1;
			w3.Expand = false;
			w3.Fill = false;
			w3.Padding = ((uint)(10));
			// Container child hbox1.Gtk.Box+BoxChild
			this.lblTime = new global::Gtk.Label ();
			// A 50-pixel minimum width keeps the right-aligned time column steady across short and
			// long values.
			this.lblTime.WidthRequest = 50;
			this.lblTime.Name = "lblTime";
			this.lblTime.Xalign = 1F;
			this.lblTime.LabelProp = "0:00";
			this.hbox1.Add (this.lblTime);
			global::Gtk.Box.BoxChild w4 = ((global::Gtk.Box.BoxChild)(this.hbox1 [this.lblTime]));
			w4.Position = 2;
			w4.Expand = false;
			w4.Fill = false;
			w4.Padding = ((uint)(5));
			this.Add (this.hbox1);
			if ((this.Child != null)) {
				this.Child.ShowAll ();
			}
			this.Hide ();
		}
    }
}
