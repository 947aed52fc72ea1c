/*
 * Shows today's tracked time, the weekday and date, a paused notice and a grid of today's tasks.
 * SetTodayInfo stores the tasks in reverse order and redraws the view. The time label goes through
 * Blink.SetText so its blinking colon keeps working, and the panes switch on whether any tasks
 * exist. SyncGridTasksToTasks then brings the shared ObservableCollection in line with the task
 * array and asks TasksGrid to redraw. SetTrackingState switches between the task list and the
 * paused panel, and it turns on blinking of the time only while tracking is active.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

using NLog;
using Pango;
using Gdk;

using SM.Impl.UI.Forms.Core;

namespace SM
{
	[System.ComponentModel.ToolboxItem(true)]
	public partial class TodayStats : Gtk.Bin
	{
		static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

		private TodayTask[] _tasks = new TodayTask[0];
		private TodayInfo _todayInfo;
		readonly ObservableCollection<GridTask> _gridTasks = new ObservableCollection<GridTask>();

		public const int MaxStatDays = 10;

		public event EventHandler ViewOnline;

		public TodayStats()
		{
			this.Build();
			this.eventbox1.ModifyBg(Gtk.StateType.Normal, new Gdk.Color(255, 255, 255));
			this.evePaused.ModifyBg(Gtk.StateType.Insensitive, new Gdk.Color(255, 246, 194));
			this.tTimeToday.ModifyFont(FontDescription.FromString("Courier Bold 48"));
			
			this.bViewOnline.Child.ModifyFg (Gtk.StateType.Normal, new Gdk.Color (0, 0, 255));
			this.bViewOnline.Clicked += (sender, e) =>
			{
				if (ViewOnline != null)
					ViewOnline(sender, e);
			};

			// The grid reads this same collection, so the sync below only needs to change it and
			// then call Update.
			this.TasksGrid.ItemsSource = _gridTasks;
			this.TasksGrid.RowClicked += (sender, e) => OnRowClicked (e);

			this.InitToday();
		}

		void InitToday()
		{
			var now = DateTime.Now;
			// The weekday and date are taken once, when the widget is built.
			this.tWeekday.LabelProp = string.Format("<span color=\"#D6D5D5\" size=\"20000\">{0:dddd}</span>", now);
			this.tDate.LabelProp = string.Format("<span color=\"#B5B5B5\" size=\"15000\">{0:MMMMM dd, yyyy}</span>", now);
		}

		public void SetTodayInfo(TodayInfo todayInfo)
		{
			Logger.Debug("SetTodayInfo");
			this._todayInfo = todayInfo;
			// The tasks are reversed, so [a, b, c] are listed as c, b, a.
			this._tasks = todayInfo.Tasks.Reverse().ToArray();

			this.UpdateTodayInfo();
		}
		
		public void SetTrackingState(TrackingControlState state, int pauseMinutes)
		{
			Logger.Trace<TrackingControlState>("SetTrackingState {0}", state);
			switch (state)
			{
				case TrackingControlState.Active:
					{
						this.evePaused.Visible = false;
						this.evePaused.NoShowAll = true;

						this.scroller.Visible = true;
						this.scroller.NoShowAll = false;
						break;
					}
				case TrackingControlState.Inactive:
					{
						this.evePaused.Visible = false;
						this.evePaused.NoShowAll = true;

						this.scroller.Visible = true;
						this.scroller.NoShowAll = false;
						break;
					}
				case TrackingControlState.Paused:
					{
						this.evePaused.Visible = true;
						this.evePaused.NoShowAll = false;

						this.scroller.Visible = false;
						this.scroller.NoShowAll = true;

						this.lblaAfterTime.LabelProp = string.Format ("after {0} of inactivity", pauseMinutes);
						break;
					}
			}

			// Only the active state keeps the time label enabled and blinking. Turning blinking
			// off makes the next tick restore the colon.
			this.tTimeToday.Sensitive = (state == TrackingControlState.Active);
			BlinkTime(state == TrackingControlState.Active);
		}

		protected override void OnShown ()
		{
			base.OnShown ();
			// Marks the paused panel to be skipped by a later ShowAll, and UpdateTodayInfo also
			// reads this flag as meaning "not paused".
			this.evePaused.NoShowAll = true;
		}

		private void BlinkTime(bool active)
		{
			Blink.SetBlink(tTimeToday, active);
		}

		private void UpdateTodayInfo()
		{
			Logger.Trace<int, int>("UpdateTodayInfo with {0} tasks {1} active", _todayInfo.Tasks.Length, _todayInfo.Tasks.Count(t => t.Active));
			var ts = _todayInfo.Duration;
			// Hours are not capped at 24 and minutes are padded to two digits: 1 h 5 min gives
			// "1:05" and 26 h 30 min gives "26:30".
			var hours = ((int)ts.TotalHours).ToString(System.Globalization.CultureInfo.InvariantCulture);
			var minutes = ts.Minutes.ToString("00");
			Blink.SetText(this.tTimeToday, string.Format("<span size=\"42800\">{0}:{1}</span>", hours, minutes));

			// This runs only when not paused, because while paused the paused panel takes the
			// place of the task list.
			if (this.evePaused.NoShowAll)
			{
				var hasTasks = _tasks.Length > 0;

				this.scroller.Visible = hasTasks;
				this.scroller.NoShowAll = !hasTasks;

				this.paneToday.Visible = !hasTasks;
				this.paneToday.NoShowAll = hasTasks;
			}

			this.SyncGridTasksToTasks();
		}

		void SyncGridTasksToTasks()
		{
			Logger.Trace("SyncGridTasksToTasks");
			UIThreadTool.EnsureUIThread();
			bool dataChanged = false;
			for (int i = 0; i < _tasks.Length; ++i)
			{
				var task = _tasks[i];
				var gridTask = _gridTasks.Count > i ? _gridTasks[i] : null;
				// The row at slot i is reused when it already has the same note, project and date.
				// Otherwise the task is searched for elsewhere in the list.
				if (gridTask == null || gridTask.Note != task.Note || gridTask.ProjectID != task.Project?.ProjectID || gridTask.Date != task.LastActivityDate)
				{
					try
					{
						// First throws when no row matches, and the catch below turns that into
						// inserting a new row.
						var oldTask = _gridTasks.First(t => t.Note == task.Note
							&& t.ProjectID == task.Project?.ProjectID
							&& t.Date == task.LastActivityDate);

						// Moves the matching row to slot i, clamped to Count, and then refreshes
						// the fields that change over time.
						_gridTasks.Move (_gridTasks.IndexOf (oldTask), _gridTasks.Count < i ? _gridTasks.Count : i);
						oldTask.Active = task.Active;
						oldTask.Duration = task.Duration;
						oldTask.Date = task.LastActivityDate;
					}
					catch
					{
						var newTask = new GridTask
						{
							Active = task.Active,
							Note = task.Note,
							ProjectID = task.Project?.ProjectID,
							ProjectName = task.Project?.Name,
							Color = task.Project?.Color,
							Duration = task.Duration,
							Date = task.LastActivityDate,
							StartInfo = new GridTaskStartInfo
							{
								Note = task.Note,
								ProjectID = task.Project?.ProjectID
							}
						};
						// The same clamping as in the Move above keeps the insert index within the
						// list.
						_gridTasks.Insert(_gridTasks.Count < i ? _gridTasks.Count : i, newTask);
					}
					dataChanged = true;
				}
				else
				{
					gridTask.Active = task.Active;
					gridTask.Duration = task.Duration;
					gridTask.Date = task.LastActivityDate;
					// Both branches set dataChanged, so any non-empty task list leads to a redraw.
					dataChanged = true;
				}
			}

			// Surplus rows are dropped from the end until the collection is as long as _tasks.
			while (_tasks.Length < _gridTasks.Count)
			{
				_gridTasks.RemoveAt(_gridTasks.Count - 1);
				dataChanged = true;
			}

			if (dataChanged)
				this.TasksGrid.Update ();
		}

		public event EventHandler<TaskEventArgs> RowClicked;
		private void OnRowClicked(TaskEventArgs e)
		{
			var handler = RowClicked;
			if (handler != null)
				handler(this, e);
		}
	}
}
