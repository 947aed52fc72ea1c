/*
 * Hosts the application's main top-level window, which shows one control at a time: either the
 * sign-in form or the tracking view. The constructor builds the window, paints its background
 * white, creates both controls and adds a tray icon. Activating the tray icon toggles the window's
 * visibility, and its popup menu offers Quit. Callers pick the shown control with
 * SetVisibleControl and report progress with SetState, which rewrites the title. Closing the
 * window ends the GTK event loop.
 */
using System;
using SM;
using Gtk;
using SM.Impl.UI.Forms.Core;
using NLog;
using System.Reflection;

/// <summary>
/// A main window. 
/// </summary>

public class MainWindow : Gtk.Window, SM.Impl.UI.Forms.Core.IMainWindow
{
    static readonly Logger Log = LogManager.GetCurrentClassLogger();

	/// <summary>
	/// Both controls are created once in the constructor and exposed through the properties at the
	/// end. Neither is added to the window here, so nothing shows until SetVisibleControl is given
	/// one.
	/// </summary>
	private SignInControl _signInControl;
	private TrackingControl _trackingControl;
    private Gtk.StatusIcon _trayIcon;
	
	//
	// A wrapper function for stetic generated model
	//
    protected virtual void Build()
    {
		// Call stetic main window generator
		Stetic.Gui.Initialize (this);

		// SetState replaces this title once a workflow state is reported.
		Name = "MainWindow";
		Title = Mono.Unix.Catalog.GetString("MainWindow");
		WindowPosition = Gtk.WindowPosition.CenterOnParent;
		if ((Child != null)) {
			Child.ShowAll ();
		}
		DefaultWidth = 391;
		DefaultHeight = 219;
		Show ();
		
		DeleteEvent += new Gtk.DeleteEventHandler (OnDeleteEvent);

    }
	
	//
	// Constructor that expects environment, task history and settings objects
	//
    public MainWindow(IEnvironment _environment, ITaskHistory _taskHistory, IVarsRepository _settings): base (Gtk.WindowType.Toplevel)
    {
        // Build must run first because it initializes Stetic and shows the window before the
        // background and tray icon are set up.
        Build();

        var bgColor = new Gdk.Color(255, 255, 255);
		ModifyBg(StateType.Normal, bgColor);

		_signInControl = new SignInControl();
		_trackingControl = new TrackingControl(_environment, _taskHistory, _settings);

        // create tray icon, load image from resource
        var assembly = Assembly.GetExecutingAssembly();
        var resource = "SM.Properties.icon_16x16.png";
        using (var stream = assembly.GetManifestResourceStream(resource))
        {
            // The Pixbuf is built inside the using block so the resource stream is still open
            // while the image is read.
            _trayIcon = new Gtk.StatusIcon(new Gdk.Pixbuf(stream));
            _trayIcon.Visible = true;
            _trayIcon.Tooltip = SMApplication.ProductTitle;

            _trayIcon.Activate += (a, c) =>
            {
                // Toggling Visible hides or shows the window without destroying it, so the hosted
                // control keeps what was typed into it.
                Visible = !Visible;
            };
            _trayIcon.PopupMenu += OnTrayIconPopup;
        }
    }

    /// <summary>
    /// The handler keeps no state. It builds a new one-item menu on every popup request, and
    /// choosing Quit stops the loop that RunEventLoop started.
    /// </summary>
    private static void OnTrayIconPopup(object o, EventArgs args)
    {
        // called on tray icon right click
        var menu = new Menu();

        var exit = new ImageMenuItem("Quit");
        var image = new Gtk.Image(Gtk.Stock.Quit, IconSize.Menu);
        exit.Image = image;

        menu.Add(exit);
        exit.Activated += (a, c) =>
        {
            Gtk.Application.Quit();
        };

        menu.ShowAll();
        menu.Popup();
    }

    protected void OnDeleteEvent(object sender, DeleteEventArgs a)
    {
        Gtk.Application.Quit();
        // Marking the event handled stops GTK from destroying the window itself. Shutdown happens
        // through Quit instead.
        a.RetVal = true;
    }

    public void Show(bool andActivate)
    {
        this.Show();
    }

    public void SetBusy(bool busy)
    {
        this.Show();
    }

    public void ShowHide()
    {
    }

    public void SetState(WorkflowState state)
    {
        switch(state)
        {
        case WorkflowState.LoggedOut:
            Title = "Log In - " + SMApplication.ProductTitle;
            break;
        case WorkflowState.Paused:
            Title = "Paused - " + SMApplication.ProductTitle;
            break;
        case WorkflowState.Tracking:
            Title = "Tracking - " + SMApplication.ProductTitle;
            break;
        case WorkflowState.Stopped:
            Title = "Stopped - " + SMApplication.ProductTitle;
            break;
        }
    }


    public void SetVisibleControl(IMainWindowControl control)
    {
        Log.Info("SetVisibleControl {0}", control);
        // The control must be a Gtk widget, as SignInControl is; otherwise this cast throws.
        var w = (Widget)control;

        // window can host only single widget at time

        // remove existing first
        if (Children.Length > 0)
        {
            Remove(Children[0]);
        }

        // insert new
        Add(w);
        // Show is required because SignInControl hides itself at the end of its Build.
        w.Show();
        w.Sensitive = true;
        Sensitive = true;
    }

    public ISignInControl SignInControl { get { return _signInControl; } }

    public ITrackingControl TrackingControl { get { return _trackingControl; } }
}
