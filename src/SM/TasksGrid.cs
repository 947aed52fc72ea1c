/*
 * Holds the task rows for the today view and draws them grouped by date. GridTask is a row model
 * whose setters raise PropertyChanged: Date and Color raise it on every set, and the others only
 * when the value changes. TasksGrid draws from an ObservableCollection of GridTask that is
 * assigned from outside. Update hands DoUpdate to the UI thread, which clears the box and then
 * adds one header per distinct Date, each followed by a row widget for every task with that date.
 * Clicking a row raises RowClicked with that task's note and project id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;
using NLog;


namespace SM
{
	public class GridTaskStartInfo
	{
		public string Note { get; set; }
		public Guid? ProjectID { get; set; }
	}

	public class GridTask : INotifyPropertyChanged
	{
		string _note;
		string _projectName;
		Guid? _projectID;
		bool _active;
		TimeSpan _duration;
		GridTaskStartInfo _startInfo;
		DateTime? _date;
		string color;

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string propertyName)
		{
			var handler = PropertyChanged;
			// The delegate is copied into a local first, so a handler removed between the null
			// check and the call cannot lead to invoking null.
			if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
		}

		public DateTime? Date
		{
			get { return _date; }
			set
			{
				_date = value;
				OnPropertyChanged("Date");
			}
		}

		public GridTaskStartInfo StartInfo
		{
			get { return _startInfo; }
			set
			{
				// This compares by reference, so a new object holding the same values still raises
				// the event.
				if (value == _startInfo) return;
				_startInfo = value;
				OnPropertyChanged("StartInfo");
			}
		}

		public string Color
		{
			get { return color;  }
			set
			{
				color = value;
				OnPropertyChanged ("Color");
			}
		}

		public string Note
		{
			get { return _note; }
			set
			{
				if (value == _note) return;
				_note = value;
				OnPropertyChanged("Note");
			}
		}

		public string ProjectName
		{
			get { return _projectName; }
			set
			{
				if (value == _projectName) return;
				_projectName = value;
				OnPropertyChanged("ProjectName");
			}
		}

		public Guid? ProjectID
		{
			get { return _projectID; }
			set
			{
				if (value == _projectID) return;
				_projectID = value;
				OnPropertyChanged("ProjectID");
			}
		}

		public bool Active
		{
			get { return _active; }
			set
			{
				if (value.Equals(_active)) return;
				_active = value;
				OnPropertyChanged("Active");
			}
		}

		public TimeSpan Duration
		{
			get { return _duration; }
			set
			{
				if (value.Equals(_duration)) return;
				_duration = value;
				OnPropertyChanged("Duration");
			}
		}
	}

	[System.ComponentModel.ToolboxItem(true)]
	public partial class TasksGrid : Gtk.Bin
	{
		/// <summary>
		/// InitItems fills this with MaxItems hidden rows whose clicks are forwarded the same way
		/// DoUpdate wires its rows.
		/// </summary>
		readonly List<TasksGridItem> _items = new List<TasksGridItem>();
		ObservableCollection<GridTask> _itemsSource;
		const int MaxItems = 10;
		static readonly NLog.Logger Log = NLog.LogManager.GetCurrentClassLogger();

		public TasksGrid()
		{
			this.Build();
		}

		public event EventHandler<TaskEventArgs> RowClicked;
		private void OnRowClicked(TaskEventArgs e)
		{
			var handler = RowClicked;
			if (handler != null)
				handler(this, e);
		}

		void InitItems()
		{
			for (int i = 0; i < MaxItems; i++)
			{
				var item = new TasksGridItem();
				item.Visible = false;
				
				vbox3.Add(item);
				
				this._items.Add(item);
				item.RowClicked += (sender, e) =>
				{
					var itm = ((TasksGridItem)sender);
					var task = itm.GridTask;
					Log.Info("Note_OnClick: {0}, {1}", task.Note, task.ProjectID);

					OnRowClicked (new TaskEventArgs (task.Note, task.ProjectID));
				};
			}
		}

		public ObservableCollection<GridTask> ItemsSource
		{
			get { return _itemsSource; }
			set {
				_itemsSource = value;
			}
		}

		private void DoUpdate()
		{
			var list = vbox3.Children;
			foreach (var widget in list)
				vbox3.Remove(widget);

			Log.Debug("Update. {0} items.", ItemsSource.Count);
			// GroupBy keeps groups in the order each date first appears and keeps rows in source
			// order, so dates A, A, B give header A, two rows, header B, one row.
			foreach (var grp in ItemsSource.GroupBy(c => c.Date))
			{
				var gridGroupHeader = new TasksGridGroupHeader();
				gridGroupHeader.Date = grp.Key;
				// Durations are summed in seconds: for example 1800 s and 2700 s give a header of
				// 1:15:00.
				gridGroupHeader.Duration = TimeSpan.FromSeconds(grp.Sum(c => c.Duration.TotalSeconds));

				vbox3.Add(gridGroupHeader);
				vbox3.SetChildPacking(gridGroupHeader, false, false, 0, Gtk.PackType.Start);
				gridGroupHeader.Show();

				foreach (var c in grp)
				{
					var item = new TasksGridItem();
					item.GridTask = c;
					item.RowClicked += (sender, e) =>
					{
						var itm = ((TasksGridItem)sender);
						var task = itm.GridTask;
						Log.Info("Note_OnClick: {0}, {1}", task.Note, task.ProjectID);
			
						OnRowClicked (new TaskEventArgs (task.Note, task.ProjectID));
					};

					vbox3.Add(item);
					vbox3.SetChildPacking(item, false, false, 0, Gtk.PackType.Start);
					item.Show();
				}
			}
		}

		public void Update()
		{
			// With no source assigned there is nothing to draw.
			if (ItemsSource == null)
				return;

			UIThreadTool.InvokeOnUIThread(this.DoUpdate);
		}
	}
}
