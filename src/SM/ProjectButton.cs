/*
 * Draws a compact colored tag with the project name in bold, 7-point, near-white upper-case text.
 * The background color comes from a color string and falls back to mid grey.
 */
using System;
using Gtk;
using Gdk;

namespace SM
{
    [System.ComponentModel.ToolboxItem(true)]
    public partial class ProjectButton : Bin
    {
        public String ProjectName {
			get { return lblProjectName.LabelProp; }
			// The getter returns the upper-cased text, not what was assigned, and a null value
			// throws on ToUpper.
			set { lblProjectName.LabelProp = value.ToUpper(); }
		}
		
		public String ProjectColor {
			set {
				Gdk.Color color = new Gdk.Color(0x88, 0x88, 0x88);
				// On a failed parse the color is reset to the grey fallback, so any value Parse
				// left in color is discarded.
				if (!Gdk.Color.Parse (value, ref color)) {
					color = new Gdk.Color(0x88, 0x88, 0x88);
				}
				// The same color is set for the normal, active and hover states, so the tag does
				// not change on hover or press.
				background.ModifyBg(Gtk.StateType.Normal, color);
				background.ModifyBg(Gtk.StateType.Active, color);
				background.ModifyBg(Gtk.StateType.Prelight, color);
			}
		}

        public ProjectButton()
        {
            Build();
            Pango.FontDescription des = Pango.FontDescription.FromString("Bold 7");
            this.lblProjectName.ModifyFont(des);
            this.lblProjectName.ModifyFg(Gtk.StateType.Normal, new Color(250, 250, 250));
            this.lblProjectName.ModifyFg(Gtk.StateType.Prelight, new Color(250, 250, 250));
            this.lblProjectName.ModifyFg(Gtk.StateType.Active, new Color(250, 250, 250));
        }
    }
}
