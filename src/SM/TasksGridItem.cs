/*
 * One clickable task row: a borderless button hosting a TaskButton, with an arrow marker on the
 * left for the active row. Assigning GridTask stores the source and calls Update. Update copies
 * duration, date, note, project name and color into the TaskButton, then applies the Active flag.
 * Clicks on the button are re-raised as RowClicked, with the item as sender.
 */
using System;
using Gtk;

namespace SM
{
    [System.ComponentModel.ToolboxItem(true)]
    public partial class TasksGridItem : Bin
    {
        public GridTask _source;
        private const int MaxLength = 20;
        private bool _active = false;
        private static readonly NLog.Logger Log = NLog.LogManager.GetCurrentClassLogger();

        public TasksGridItem()
        {
            this.Build();
            // Light grey shows under the pointer; the button has no relief otherwise.
            btnProjectAndNote.ModifyBg(Gtk.StateType.Prelight, new Gdk.Color(233, 233, 233));
            
            // UpdateTitle and the Active setter cast Child back to TaskButton, so the child must
            // remain a TaskButton.
            btnProjectAndNote.Child = new TaskButton();
            btnProjectAndNote.Clicked += (object sender, EventArgs e) => {
                OnRowClicked();
            };
        }
        
        public GridTask GridTask
        {
            get { return _source; }
            set { _source = value; this.Update(); }
        }

        /// <summary>
        /// Strings longer than len become their first 20 characters plus "...". For example, a
        /// 25-character note becomes 23 characters. Shorter or equal strings pass unchanged.
        /// </summary>
        private String Trim(String s, int len)
        {
            if (s.Length > len)
            {
                s = s.Substring(0, MaxLength) + "...";
            }

            return s;
        }

        private void UpdateTitle()
        {
            var line = (this.btnProjectAndNote.Child as TaskButton);
            line.Time = _source.Duration;
            line.Date = _source.Date;

            // A null note has length 0 after the null check, so it skips trimming and is passed on
            // as is.
            line.Note = (_source.Note ?? "").Length > MaxLength ? Trim(_source.Note, MaxLength) : _source.Note;

            // A null project name becomes empty, which makes TaskButton hide the project tag.
            String projectName = (_source.ProjectName ?? "");
            if (projectName.Length > MaxLength)
            {
                projectName = Trim(_source.ProjectName, MaxLength);
            }
            
			line.ProjectName = projectName;
            line.ProjectColor = _source.Color;
            line.Show();
        }

        public void Update()
        {
            // Until a GridTask is assigned, Update leaves the row's placeholder content.
            if (_source == null) return;

            UpdateTitle();
            
            // Runs after the title update, so the arrow and time blinking match the source's
            // Active flag.
            Active = _source.Active;
        }

        public event EventHandler<TasksGridItemEventArgs> RowClicked;

        private void OnRowClicked()
        {
            // Copying the handler to a local first means a subscriber removed between the check
            // and the call cannot cause a null invocation.
            EventHandler<TasksGridItemEventArgs> h = this.RowClicked;
            if (h != null)
            {
                h(this, new TasksGridItemEventArgs());
            }
        }

        /// <summary>
        /// The setter shows or hides the arrow and forwards the flag to the TaskButton, so the time
        /// label blinks only on the active row.
        /// </summary>
        public bool Active
        {
            set
            {
                this._active = value;
				if (value) {
					arrow.Show();
				} else {
					arrow.Hide();
				}
                (this.btnProjectAndNote.Child as TaskButton).Active = value;
            }
            get
            {
                return this._active;
            }
        }

        /// <summary>
        /// Hides the arrow explicitly as well as the whole row.
        /// </summary>
        public void HideMe()
        {
			this.arrow.Visible = false;
            this.Visible = false;
        }

		/// <summary>
		/// Carries no data; handlers identify the clicked row through the sender.
		/// </summary>
		public class TasksGridItemEventArgs : EventArgs
        {
            public TasksGridItemEventArgs()
            {
            }
        }
    }
}
