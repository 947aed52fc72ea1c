using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Gtk;
using SM;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program as its Main does, each time in a new per-user folder, and reaches into its
/// widgets. A stand-in xdg-open on PATH records the URLs the program opens.
/// </summary>
static class Run
{
    public static readonly string Urls = Path.Combine(NewFolder(), "urls.txt");

    static Run()
    {
        var bin = NewFolder();
        File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" >> '" + Urls + "'\n");
        Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
        Environment.SetEnvironmentVariable("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"));
    }

    public static string NewFolder()
    {
        return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "sm-tests", Guid.NewGuid().ToString("N"))).FullName;
    }

    /// <summary>
    /// The program's start in the given per-user folder (a new one by default); earlier windows are hidden.
    /// </summary>
    public static MainWindow Start(string folder = null)
    {
        foreach (var old in Window.ListToplevels().Where(w => w.Visible))
            old.Hide();
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder ?? NewFolder());
        var window = (MainWindow)SMApplication.Start();
        Pump();
        return window;
    }

    /// <summary>
    /// The tracked-task history of the given per-user folder, as the program reads it.
    /// </summary>
    public static TaskHistory History(string folder)
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
        return new TaskHistory();
    }

    public static MainWindow SignIn(string email, string password, string folder = null)
    {
        var window = Start(folder);
        SignIn(window, email, password);
        return window;
    }

    public static void SignIn(MainWindow window, string email, string password)
    {
        var signIn = (SignInControl)window.SignInControl;
        signIn.Email = email;
        signIn.Password = password;
        Get<Button>(signIn, "button1").Click();
        Pump();
    }

    public static T Get<T>(object owner, string field)
    {
        var info = owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
        return (T)info.GetValue(owner);
    }

    public static T Tracking<T>(MainWindow window, string field)
    {
        return Get<T>(window.TrackingControl, field);
    }

    /// <summary>
    /// The items of the menu that the action pops up; the menu is closed again, so that its
    /// keyboard grab ends.
    /// </summary>
    public static MenuItem[] PopupItems(System.Action popup)
    {
        popup();
        Pump();
        var menu = Window.ListToplevels().Where(w => w.Visible).Select(w => w.Child).OfType<Menu>().Last();
        menu.Popdown();
        return menu.Children.OfType<MenuItem>().ToArray();
    }

    public static string Text(MenuItem item)
    {
        return ((Label)item.Child).Text;
    }

    public static void Pump()
    {
        while (Application.EventsPending())
            Application.RunIteration();
    }

    /// <summary>
    /// Pumps events until the condition holds or the seconds have passed.
    /// </summary>
    public static void PumpFor(double seconds, Func<bool> until)
    {
        var end = DateTime.Now.AddSeconds(seconds);
        while (DateTime.Now < end && !until())
        {
            Pump();
            System.Threading.Thread.Sleep(20);
        }
    }

    /// <summary>
    /// Moves the pointer to the point and runs the xdotool action there, then pumps events.
    /// </summary>
    public static void Press(int x, int y, string action)
    {
        Process.Start("xdotool", string.Format("mousemove {0} {1} {2}", x, y, action)).WaitForExit();
        for (var i = 0; i < 20; i++)
        {
            System.Threading.Thread.Sleep(25);
            Pump();
        }
    }

    /// <summary>
    /// Runs the action, answers the modal message dialog it opens with OK and returns the dialog's
    /// text; null when the dialog has no OK button.
    /// </summary>
    public static string AnswerDialog(System.Action open)
    {
        string text = null;
        var tries = 0;
        GLib.Timeout.Add(50, () =>
        {
            var dialog = Window.ListToplevels().OfType<MessageDialog>().FirstOrDefault(d => d.Visible);
            if (dialog == null)
                return ++tries < 100;
            text = dialog.ActionArea.Children.Any(b => dialog.GetResponseForWidget(b) == (int)ResponseType.Ok) ? dialog.Text : null;
            dialog.Respond(ResponseType.Ok);
            return false;
        });
        open();
        Pump();
        return text;
    }

    /// <summary>
    /// Runs the program's Main in the given per-user folder; the action gets its window once the
    /// event loop runs. False when the program had not quit after the given seconds.
    /// </summary>
    public static bool RunMain(string folder, Action<MainWindow> action, int seconds)
    {
        foreach (var old in Window.ListToplevels().Where(w => w.Visible))
            old.Hide();
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
        var quitByProgram = true;
        GLib.Timeout.Add(10, () => { action(Window.ListToplevels().OfType<MainWindow>().Single(w => w.Visible)); return false; });
        var limit = GLib.Timeout.Add((uint)seconds * 1000, () => { quitByProgram = false; Application.Quit(); return false; });
        SMApplication.Main(new string[0]);
        if (quitByProgram)
            GLib.Source.Remove(limit);
        return quitByProgram;
    }

    public static string[] OpenedUrls()
    {
        return File.Exists(Urls) ? File.ReadAllLines(Urls) : new string[0];
    }
}
