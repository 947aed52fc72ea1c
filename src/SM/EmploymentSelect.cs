/*
 * Shows the current employment's name next to a drop-down arrow. Setting Employment stores it and
 * recolors the label: orange when IsMySelf is true, grey otherwise.
 */
using Gtk;
using Gdk;

namespace SM
{
    [System.ComponentModel.ToolboxItem(true)]
    public partial class EmploymentSelect : Bin
    {
        private EmploymentInfo employment;
        public EmploymentInfo Employment
        {
            get { return this.employment; }
            set {
                this.employment = value;
                // Name and IsMySelf are read straight from value, so the setter expects a non-null
                // employment.
                this.lblText.Text = value.Name;
                this.lblText.ModifyFg(StateType.Normal, value.IsMySelf ? new Gdk.Color(234, 117, 82) : new Gdk.Color(170, 170, 170));
            }
        }

        public EmploymentSelect()
        {
            Build();
            lblText.Show();
            image535.Show();
        }
    }
}
