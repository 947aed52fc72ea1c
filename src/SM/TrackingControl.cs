/*
 * A Gtk Bin widget that shows the signed-in account, its employments, a note-and-project entry
 * with start/stop buttons and today's statistics, and passes user actions to the host as events.
 * Build creates every child widget and a menubar from a UI description, and the constructor then
 * wires buttons, menu actions and keys to local handlers or public events. The host pushes its
 * state through Setup, which compares it with cached fields, refreshes only the parts that
 * changed, then rebuilds the employments submenu and fixes visibility. The Shown handler reads
 * _currentAccount, so Setup has to run before the widget is first shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Gtk;
using NLog;
using SM.Impl.UI.Forms.Core;
using SM.Tools;

namespace SM
{
	[System.ComponentModel.ToolboxItem(true)]
	public class TrackingControl : Bin, ITrackingControl
	{
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Dependencies passed to the constructor; _environment supplies the version name for the
		/// menu and is handed to the error report sender.
		/// </summary>
		private readonly IEnvironment _environment;
		private readonly ITaskHistory _taskHistory;
		private readonly IVarsRepository _settings;
		private readonly IWorkflow _workflow;

		private ListStore employmentsStore = new ListStore(typeof(string), typeof(int));
		private string _websiteUrl;
		/// <summary>
		/// Cleared whenever the account changes, so the next SetupMenu rewrites the version label
		/// for the new account's update channel.
		/// </summary>
		private bool _menuInitialized = false;
		/// <summary>
		/// True until the first Setup call, which makes every change flag in that call true so all
		/// parts get filled once.
		/// </summary>
		private bool _initialSetup = true;

		/// <summary>
		/// Last values applied by Setup; later calls compare against them to skip unchanged parts.
		/// </summary>
		private TrackingControlState _currentState;
		private AccountInfo _currentAccount;
		private Guid? _currentProjectID;
		private string _currentNote;
		private TodayInfo _currentTodayInfo;
		private EmploymentInfo _currentEmployment;

		private UIManager UIManager;
		private Gtk.Action PreferencesAction;
		private Gtk.Action QuitAction;
		private Gtk.Action Action;
		private Gtk.Action SignOutAction;
		private Gtk.Action EmploymentsAction;
		private Gtk.Action SettingsAction;
		private Gtk.Action SettingsAction1;
		private Gtk.Action GoToWebsiteAction;
		private Gtk.Action VersionAction;
		private Gtk.Action VersionAction1;
		private Gtk.Action SendErrorReportAction;
		private VBox rootVbox;
		private HBox hbox5;
		private Label tAccountName;
		private Label tManagerName;
		private Button btnEmployment;
		private HBox hbox7;
		private Button bSettings;
		private Button MenuButton;
		private MenuBar mMenu;
		private NoteAndButtons NoteAndButtons;
		private TodayStats TodayStats;

		public TrackingControl(IEnvironment environment, ITaskHistory taskHistory, IVarsRepository settings)
		{
			// Build has to run first, because every handler below attaches to widgets or actions
			// it creates.
			Build();
			StyleButtons();
			// SetEmployment later casts this child back to EmploymentSelect to show the current
			// employment.
			this.btnEmployment.Child = new EmploymentSelect();
			// Children[1] is the Employments menu, the second top-level menu in the UI description
			// in Build, popped up directly because the menubar itself stays hidden.
			this.btnEmployment.Clicked += (o, a) => { ((Menu)((MenuItem)mMenu.Children[1]).Submenu).Popup();  };
			this.bSettings.Clicked += (o, a) => { ShowSettings(); };
			this.GoToWebsiteAction.Activated += (o, a) => { GoToWebsite(); };

			this._environment = environment;
			this._taskHistory = taskHistory;
			this._settings = settings;

			// Clears keyboard focus in the parent window before relaying the click; the cast
			// requires the direct parent to be a Window.
			this.NoteAndButtons.GoClicked += (sender, args) => {
				((Window)this.Parent).Focus = null;
				if (this.GoClicked != null)
					this.GoClicked(sender, args);
			};

			this.SettingsAction1.Activated += (sender, e) => { ShowSettings(); };
			this.SendErrorReportAction.Activated += (sender, e) => { ErrorSender.SendTraceLog(environment); };

			// Children[0] is the first top-level menu, holding version, website, settings, error
			// report, sign out and quit.
			this.MenuButton.Clicked += (sender, args) => { ((Menu)((MenuItem)mMenu.Children[0]).Submenu).Popup(); };
			this.NoteAndButtons.StopClicked += (sender, args) => {
				((Window)this.Parent).Focus = null;
				if (this.StopClicked != null)
					this.StopClicked(sender, args);
			};
			this.QuitAction.Activated += (sender, e) => { Application.Quit(); };
			this.KeyPressEvent += OnKeyPress;

			this.SignOutAction.Activated += (sender, e) => { SignOutClicked?.Invoke(sender, e); };

			// Clicking a row in today's stats starts tracking again with that row's note and
			// project.
			this.TodayStats.RowClicked += (sender, args) => { NoteAndButtons.RunWithNoteAndProject(args.Note, args.ProjectID); };
			this.TodayStats.ViewOnline += (sender, e) => { GoToWebsite(); };

			// Build calls ShowAll on every child, so visibility of the manager label, employment
			// button and menubar is reapplied each time the control is shown.
			this.Shown += (sender, e) => { SetupControls(); };
		}

		private void GoToWebsite()
		{
			// The auth key is derived from the stored account ID and password and sent as a query
			// parameter; the page opens through xdg-open, so that command must exist on the
			// system.
			var key = AccountAuthUtil.GetAccountAuthKey(_currentAccount.AccountID, _currentAccount.Password);
			System.Diagnostics.Process.Start("xdg-open", Custom.WebsiteUrl + "/myhome?auth=" + key);
		}

		/// <summary>
		/// ConnectBefore makes this handler run before the default key handling of the widget.
		/// Return raises GoClicked and Escape raises StopClicked; the event is not marked handled,
		/// so the key still reaches other handlers.
		/// </summary>
		[GLib.ConnectBefore]
		private void OnKeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.Event.Key == Gdk.Key.Return && this.GoClicked != null)
			{
				this.GoClicked(this, new EventArgs());
			}
			if (e.Event.Key == Gdk.Key.Escape && this.StopClicked != null)
			{
				this.StopClicked(sender, new EventArgs());
			}
		}

		#region UI Callbacks

		private void ShowSettings()
		{
			// Opens the settings window as modal over the window that holds this control.
			var settings = new Settings () { ParentWindow = RootWindow, Modal = true };
			settings.ShowAll();
		}

		#endregion

		#region UI Methods

		private void StyleButtons()
		{
			var fd1 = Pango.FontDescription.FromString("Segoe UI Light 20");
			tAccountName.ModifyFont(fd1);
			tAccountName.ModifyFg(StateType.Normal, new Gdk.Color(93, 93, 93));
			tManagerName.ModifyFg(StateType.Normal, new Gdk.Color(170, 170, 170));
			btnEmployment.ModifyBg(StateType.Prelight, new Gdk.Color(233, 233, 233));
		}

		private void SetupControls()
		{
			// Counts employments that are not removed, or are preferred even if removed. Example:
			// three employments with one removed and not preferred give 2, so the manager label
			// hides and the employment button shows; a count of 1 does the reverse.
			var employmentsCount = _currentAccount.Employments.Count(c => !c.Removed || c.IsPreferred);
			tManagerName.Visible = employmentsCount < 2;
			btnEmployment.Visible = employmentsCount > 1;
			if (btnEmployment.Visible)
				btnEmployment.Child.Show();
			// The menubar is kept hidden; its menus are only reached through MenuButton and
			// btnEmployment.
			mMenu.Visible = false;
		}

		public void SetFocus()
		{
			NoteAndButtons.Note.GrabFocus();
		}

		#endregion

		#region Events

		public event EventHandler<EmploymentEventArgs> EmploymentChanging;
		public event EventHandler GoClicked;
		public event EventHandler StopClicked;
		public event EventHandler SignOutClicked;
		public event EventHandler QuitClicked;

		#endregion

		#region Setup

		/// <summary>
		/// Entry point for the host. A new employment or project also counts as a note change, so
		/// the project list and buttons refresh with it. Example: with the same account, employment
		/// and project and only a new note, just SetNoteAndButtons runs, plus the stats if
		/// todayInfo is a different object.
		/// </summary>
		public void Setup(TrackingControlState state, AccountInfo account, EmploymentInfo employment, string note, Guid? projectID, TodayInfo todayInfo)
		{
			Logger.Info("ITrackingControl.Setup");

			// object.Equals handles nulls and uses the type's own Equals, so an equal but distinct
			// AccountInfo is not treated as a change.
			var accountChanged = _initialSetup || !Equals(account, _currentAccount);
			var employmentChanged = _initialSetup || !Equals(employment, _currentEmployment);
			var projectChanged = _initialSetup || projectID != _currentProjectID;
			var noteChanged = _initialSetup || note != _currentNote || employmentChanged || projectChanged;
			var stateChanged = _initialSetup || state != _currentState;

			_initialSetup = false;

			if (accountChanged)
			{
				_currentAccount = account;
				_menuInitialized = false;
				SetAccount();
			}
			if (employmentChanged)
				_currentEmployment = employment;
			if (noteChanged || projectChanged || stateChanged)
			{
				_currentNote = note;
				_currentProjectID = projectID;
				_currentState = state;
				SetNoteAndButtons();
			}

			// Compared by reference, so a new instance with the same content still refreshes the
			// stats, while a mutated instance passed again does not.
			if (!ReferenceEquals(_currentTodayInfo, todayInfo))
			{
				_currentTodayInfo = todayInfo;
				TodayStats.SetTodayInfo(_currentTodayInfo);
			}
			if (stateChanged)
				TodayStats.SetTrackingState(_currentState, employment.AutoPauseMinutes);

			// Runs on every Setup, not only when the account changes, so the check marks in the
			// employments submenu follow the _currentEmployment set above.
			SetupMenu(); // It should go after any changes in _currentAccount for proper UpdateChannel menu item setup
			if (employmentChanged)
				SetEmployment();

			SetupControls();
		}

		/// <summary>
		/// Reads the live entry text, which can differ from the note last passed to Setup.
		/// </summary>
		public string Note
		{
			get { return NoteAndButtons.Note.Text; }
		}

		public Guid? ProjectID
		{
			get { return NoteAndButtons.SelectedProjectID; }
		}

		private void SetAccount()
		{
			Logger.Trace("SetAccount {0}", _currentAccount);
			this.tAccountName.Text = _currentAccount.Name;
		}

		private void SetupMenu()
		{
			if (!_menuInitialized)
			{
				// A non-stable channel appends its first letter. Example: version "1.2" on channel
				// "beta" shows "Version 1.2b"; on "stable" it shows "Version 1.2".
				this.VersionAction1.Label = string.Format("Version {0}{1}", _environment.VersionName, _currentAccount.UpdateChannel == "stable" ? "" : _currentAccount.UpdateChannel[0].ToString());
			}

			EmploymentInfo[] employments = _currentAccount.Employments;

			Logger.Trace("SetEmploymentsMenu {0}", employments.Length);
			var m = (MenuItem)mMenu.Children[1];
			var menu = (Menu) m.Submenu;
			// Removes all existing items before rebuilding, so repeated calls do not pile up
			// duplicates.
			foreach (var w in menu.Children)
				menu.Remove(w);
			foreach (EmploymentInfo e in employments)
			{
				// Removed employments stay listed only while they are the current one, so the
				// active entry never disappears from the menu.
				var active = _currentEmployment.EmploymentID == e.EmploymentID;
				if (!e.Removed || active)
				{
					var ei = new CheckMenuItem(e.Name);
					ei.Active = active;
					var employmentID = e.EmploymentID;
					// Each item raises EmploymentChanging with its own employment ID; the host
					// decides whether to switch and calls Setup again.
					ei.Activated += (sender, evt) => OnEmploymentChanging(new EmploymentEventArgs(employmentID));
					// Inserting at index 0 reverses the order, so employments [A, B, C] appear as
					// C, B, A.
					menu.Insert(ei, 0);
				}
			}

			m.ShowAll();

			_menuInitialized = true;
		}

		/// <summary>
		/// Applies the current employment to the visibility rule used by SetupControls, the manager
		/// label, the employment selector and the available projects.
		/// </summary>
		private void SetEmployment()
		{
			Logger.Trace("SetEmployment {0}", _currentEmployment.EmploymentID);

			var employmentsCount = _currentAccount.Employments.Count(c => !c.Removed || c.IsPreferred);
			tManagerName.Visible = employmentsCount < 2;
			btnEmployment.Visible = employmentsCount > 1;

			tManagerName.Text = _currentEmployment.Name;
			(this.btnEmployment.Child as EmploymentSelect).Employment = _currentEmployment;
			this.NoteAndButtons.SetAvailableProjects(_currentEmployment.Projects);
		}

		/// <summary>
		/// Tracking and Pausing show the tracking buttons; Inactive and Paused show the idle ones.
		/// Any other state leaves NoteAndButtons as it was.
		/// </summary>
		public void SetNoteAndButtons()
		{
			NoteAndButtons.SetAvailableProjects(_currentEmployment.Projects);
			switch (_currentState)
			{
				case TrackingControlState.Tracking:
					NoteAndButtons.SetState(true, _currentNote, _currentProjectID); // isTracking
					break;
				case TrackingControlState.Inactive:
				case TrackingControlState.Paused:
					NoteAndButtons.SetState(false, _currentNote, _currentProjectID); // isTracking
					break;
				case TrackingControlState.Pausing:
					NoteAndButtons.SetState(true, _currentNote, _currentProjectID); // isTracking
					break;
			}
		}

		#endregion

		#region gtk callbacks

		protected void OnBMenuClicked(object sender, System.EventArgs e)
		{
		}

		#endregion

		#region Raising events

		private void OnEmploymentChanging(EmploymentEventArgs e)
		{
			if (EmploymentChanging != null)
				EmploymentChanging(this, e);
		}

		#endregion

		#region Layout

		/// <summary>
		/// Creates the actions, the widget tree and the menubar, then attaches the UI manager to
		/// the container and starts hidden until the host shows the control.
		/// </summary>
		protected virtual void Build()
		{
			Stetic.Gui.Initialize(this);
			var binContainer = Stetic.BinContainer.Attach(this);

			this.UIManager = new UIManager();
			var actions = new ActionGroup("Default");
			this.PreferencesAction = AddAction(actions, "PreferencesAction", "Preferences");
			this.QuitAction = AddAction(actions, "QuitAction", "Quit");
			this.Action = AddAction(actions, "Action", "-");
			this.SignOutAction = AddAction(actions, "SignOutAction", "Sign Out");
			this.EmploymentsAction = AddAction(actions, "EmploymentsAction", "Employments");
			this.SettingsAction = AddAction(actions, "SettingsAction", "Settings");
			this.SettingsAction1 = AddAction(actions, "SettingsAction1", "Settings");
			this.GoToWebsiteAction = AddAction(actions, "GoToWebsiteAction", "Go to website");
			this.VersionAction = AddAction(actions, "VersionAction", "Version");
			this.VersionAction1 = AddAction(actions, "VersionAction1", "Version");
			this.VersionAction1.Sensitive = false;
			this.SendErrorReportAction = AddAction(actions, "SendErrorReportAction", "Send error report");
			this.UIManager.InsertActionGroup(actions, 0);
			this.Name = "BRITEVEX.TrackingControl";

			this.rootVbox = new VBox();
			this.rootVbox.Name = "rootVbox";
			// Negative spacing pulls the rows of the vertical box closer together.
			this.rootVbox.Spacing = -10;

			this.hbox5 = new HBox();
			this.hbox5.Name = "hbox5";
			this.hbox5.Spacing = 6;
			this.hbox5.BorderWidth = 5;

			this.tAccountName = new Label();
			this.tAccountName.Name = "tAccountName";
			this.tAccountName.Xalign = 0f;
			this.tAccountName.LabelProp = Mono.Unix.Catalog.GetString("label2");
			PackFixed(this.hbox5, this.tAccountName, 0, 0);

			this.tManagerName = new Label();
			this.tManagerName.Name = "tManagerName";
			this.tManagerName.Xalign = 1f;
			this.tManagerName.LabelProp = Mono.Unix.Catalog.GetString("label5");
			PackFixed(this.hbox5, this.tManagerName, 1, 0);

			this.btnEmployment = new Button();
			this.btnEmployment.HeightRequest = 10;
			this.btnEmployment.CanFocus = true;
			this.btnEmployment.Name = "btnEmployment";
			this.btnEmployment.FocusOnClick = false;
			this.btnEmployment.Relief = ReliefStyle.None;
			this.btnEmployment.Yalign = 0f;
			PackFixed(this.hbox5, this.btnEmployment, 2, 5);

			this.hbox7 = new HBox();
			this.hbox7.Name = "hbox7";
			this.hbox7.Spacing = -2;

			this.bSettings = new Button();
			this.bSettings.CanFocus = true;
			this.bSettings.Name = "bSettings";
			this.bSettings.UseUnderline = true;
			this.bSettings.Relief = ReliefStyle.None;
			var settingsImage = new Image();
			settingsImage.Pixbuf = Gdk.Pixbuf.LoadFromResource("BRITEVEX.Properties.settings.png");
			this.bSettings.Image = settingsImage;
			PackFixed(this.hbox7, this.bSettings, 0, 0);

			this.MenuButton = new Button();
			this.MenuButton.WidthRequest = 36;
			this.MenuButton.HeightRequest = 36;
			this.MenuButton.CanFocus = true;
			this.MenuButton.Name = "MenuButton";
			this.MenuButton.UseUnderline = true;
			this.MenuButton.FocusOnClick = false;
			this.MenuButton.Relief = ReliefStyle.None;
			var menuImage = new Image();
			menuImage.Pixbuf = Gdk.Pixbuf.LoadFromResource("BRITEVEX.Properties.dots-vertical.png");
			this.MenuButton.Image = menuImage;
			PackFixed(this.hbox7, this.MenuButton, 1, 0);

			// Packed at the end of the header row so the settings and menu buttons sit at the
			// right edge.
			var hbox7Child = PackFixed(this.hbox5, this.hbox7, 3, 5);
			hbox7Child.PackType = PackType.End;

			// The order of the two top-level menus here sets the indexes 0 and 1 that the
			// constructor and SetupMenu use to find them.
			this.UIManager.AddUiFromString("<ui><menubar name='mMenu'><menu name='PreferencesAction' action='PreferencesAction'><menuitem name='VersionAction1' action='VersionAction1'/><menuitem name='GoToWebsiteAction' action='GoToWebsiteAction'/><separator/><menuitem name='SettingsAction1' action='SettingsAction1'/><menuitem name='SendErrorReportAction' action='SendErrorReportAction'/><separator/><menuitem name='SignOutAction' action='SignOutAction'/><menuitem name='QuitAction' action='QuitAction'/></menu><menu name='EmploymentsAction' action='EmploymentsAction'/></menubar></ui>");
			this.mMenu = (MenuBar)this.UIManager.GetWidget("/mMenu");
			this.mMenu.Name = "mMenu";
			var menuChild = PackFixed(this.hbox5, this.mMenu, 4, 0);
			menuChild.PackType = PackType.End;

			PackFixed(this.rootVbox, this.hbox5, 0, 0);

			this.NoteAndButtons = new NoteAndButtons();
			this.NoteAndButtons.Events = Gdk.EventMask.ButtonPressMask;
			this.NoteAndButtons.Name = "NoteAndButtons";
			PackFixed(this.rootVbox, this.NoteAndButtons, 1, 10);

			this.TodayStats = new TodayStats();
			this.TodayStats.Events = Gdk.EventMask.ButtonPressMask;
			this.TodayStats.Name = "TodayStats";
			this.rootVbox.Add(this.TodayStats);
			((Box.BoxChild)this.rootVbox[this.TodayStats]).Position = 2;

			this.Add(this.rootVbox);
			if (this.Child != null)
				this.Child.ShowAll();
			binContainer.SetUiManager(this.UIManager);
			this.Hide();
		}

		/// <summary>
		/// Creates an action with a translated label and short label, with no stock icon, and adds
		/// it to the group without an accelerator.
		/// </summary>
		private static Gtk.Action AddAction(ActionGroup group, string name, string label)
		{
			var action = new Gtk.Action(name, Mono.Unix.Catalog.GetString(label), null, null);
			action.ShortLabel = Mono.Unix.Catalog.GetString(label);
			group.Add(action, null);
			return action;
		}

		/// <summary>
		/// Adds the widget at the given position with expand and fill turned off; a padding of 0
		/// keeps the box's default padding.
		/// </summary>
		private static Box.BoxChild PackFixed(Box box, Widget widget, int position, uint padding)
		{
			box.Add(widget);
			var child = (Box.BoxChild)box[widget];
			child.Position = position;
			child.Expand = false;
			child.Fill = false;
			if (padding > 0)
				child.Padding = padding;
			return child;
		}

		#endregion
	}
}
