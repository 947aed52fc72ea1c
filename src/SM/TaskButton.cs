/*
 * After Build, styles the project label bold, 7-point and near-white in the normal, hover and
 * pressed states, so it stays readable on the colored tag.
 */
using Gtk;
using Gdk;

namespace SM
{
    [System.ComponentModel.ToolboxItem(true)]
    public partial class TaskButton : Bin
    {
        public TaskButton()
        {
            this.Build();
            Pango.FontDescription des = Pango.FontDescription.FromString("Bold 7");
            this.lblProject.ModifyFont(des);
            this.lblProject.ModifyFg(Gtk.StateType.Normal, new Color(250, 250, 250));
            this.lblProject.ModifyFg(Gtk.StateType.Prelight, new Color(250, 250, 250));
            this.lblProject.ModifyFg(Gtk.StateType.Active, new Color(250, 250, 250));
        }
    }
}
