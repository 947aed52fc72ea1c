/*
 * Builds the task grid's widgets: Stetic set-up, then an empty VBox as the only child, shown along
 * with the grid itself.
 */
namespace SM
{
	public partial class TasksGrid
	{
		private global::Gtk.VBox vbox3;

		protected virtual void Build ()
		{
			global::Stetic.Gui.Initialize (this);
			global::Stetic.BinContainer.Attach (this);
			this.Name = "BRITEVEX.TasksGrid";

			this.vbox3 = new global::Gtk.VBox ();
			this.vbox3.Name = "vbox3";
			this.Add (this.vbox3);
			if ((this.Child != null)) {
				this.Child.ShowAll ();
			}
			this.Show ();
		}
	}
}
