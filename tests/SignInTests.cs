/*
 * Drives the program's window through start, sign-in, sign-out, the sign-up and password links,
 * the tray icon and Quit. The tests assert on the window title, on which control is the window's
 * child, and on named widgets reached through Run.Get and Run.Tracking. Tests that need the main
 * loop and a real exit go through Run.RunMain with a callback and then check the flag it returns.
 * The link test waits for the URLs the program recorded as opened, using WaitForUrls, which also
 * deletes the file named by Run.Urls.
 */
using System;
using System.IO;
using System.Linq;
using Gtk;
using SM;
using Xunit;

/// <summary>
/// The start, sign in and out, the sign-in links, the tray icon and Quit.
/// </summary>
public class SignInTests
{
    [Fact]
    public void StartShowsTheSignInFormWithTheTrayIcon()
    {
        var window = Run.Start();

        Assert.Equal("Log In - " + SMApplication.ProductTitle, window.Title);
        // The child control tells which screen is up. The title also changes with it: "Log In - "
        // before sign-in, and "Stopped - " once tracking shows.
        Assert.Same(window.SignInControl, window.Child);
        Assert.True(((Widget)window.SignInControl).Visible);
        Assert.True(Run.Get<StatusIcon>(window, "_trayIcon").Visible);
    }

    [Fact]
    public void GoodSignInOpensTheTrackingScreen()
    {
        var window = Run.SignIn("anna@example.com", "anna-pass");

        Assert.Same(window.TrackingControl, window.Child);
        Assert.Equal("Stopped - " + SMApplication.ProductTitle, window.Title);
        Assert.Equal("Anna Berg", Run.Tracking<Label>(window, "tAccountName").Text);
    }

    [Theory]
    [InlineData("anna@example.com", "wrong", "Wrong email or password.")]
    [InlineData("nobody@example.com", "anna-pass", "Wrong email or password.")]
    [InlineData("", "", "Please enter your email and password.")]
    public void RefusedSignInShowsTheErrorAndStays(string email, string password, string message)
    {
        var window = Run.Start();

        // AnswerDialog runs the sign-in and returns the text of the dialog it raised. After a
        // refusal the sign-in form must still be the window's child.
        var shown = Run.AnswerDialog(() => Run.SignIn(window, email, password));

        Assert.Equal(message, shown);
        Assert.Same(window.SignInControl, window.Child);
    }

    [Fact]
    public void SignUpAndForgotPasswordOpenTheWebsite()
    {
        var window = Run.Start();
        var signIn = (SignInControl)window.SignInControl;
        // The space and the @ check escaping: the recover link must carry this email as
        // a%20b%40example.com.
        signIn.Email = "a b@example.com";

        Run.Get<Button>(signIn, "btnSignUp").Click();
        Run.Get<Button>(signIn, "bPwdRestore").Click();

        // Both clicks must have produced a URL before the asserts run. Their order is not checked,
        // hence Contains.
        var urls = WaitForUrls(2);
        Assert.Contains(Custom.WebsiteUrl + "/signup", urls);
        Assert.Contains(Custom.WebsiteUrl + "/auth/recover?email=a%20b%40example.com", urls);
    }

    [Fact]
    public void SignOutReturnsToTheSignInForm()
    {
        var window = Run.SignIn("anna@example.com", "anna-pass");

        Run.Tracking<Gtk.Action>(window, "SignOutAction").Activate();

        Assert.Same(window.SignInControl, window.Child);
        Assert.Equal("Log In - " + SMApplication.ProductTitle, window.Title);
    }

    [Fact]
    public void QuitFromTheMenuEndsTheProgramKeepingTheRunningTasksTime()
    {
        var folder = Run.NewFolder();
        var quit = Run.RunMain(folder, window =>
        {
            Run.SignIn(window, "anna@example.com", "anna-pass");
            Run.Tracking<NoteAndButtons>(window, "NoteAndButtons").RunWithNoteAndProject("Quitting", null);
            Run.Tracking<Gtk.Action>(window, "QuitAction").Activate();
        }, 20);

        Assert.True(quit);
        // The query time is an hour ahead, so a task still running would report about an hour. A
        // duration under a minute with Active false shows Quit stopped the task when the program
        // ended.
        var task = new TaskHistory().GetTodayInfo(new EmploymentInfo { EmploymentID = 11 }, DateTime.Now.AddHours(1)).Tasks.Single();
        Assert.Equal("Quitting", task.Note);
        Assert.False(task.Active);
        Assert.True(task.Duration < TimeSpan.FromMinutes(1));
    }

    [Fact]
    public void TrayIconShowsAndHidesTheWindowAndItsMenuQuits()
    {
        var quit = Run.RunMain(Run.NewFolder(), window =>
        {
            var tray = Run.Get<StatusIcon>(window, "_trayIcon");
            // The first activate hides the visible window and the second shows it again.
            GLib.Signal.Emit(tray, "activate");
            Assert.False(window.Visible);
            GLib.Signal.Emit(tray, "activate");
            Assert.True(window.Visible);

            // The popup-menu signal takes a mouse button and an activation time. Here 3 and 0
            // stand for a right click with no timestamp.
            var menu = Run.PopupItems(() => GLib.Signal.Emit(tray, "popup-menu", 3u, 0u));
            menu.OfType<ImageMenuItem>().Single(i => Run.Text(i) == "Quit").Activate();
        }, 20);

        Assert.True(quit);
    }

    internal static string[] WaitForUrls(int count)
    {
        // Polls at most 100 times with 50 ms sleeps, about five seconds. It returns whatever was
        // recorded, even when fewer than count URLs arrived.
        for (var i = 0; i < 100 && Run.OpenedUrls().Length < count; i++)
            System.Threading.Thread.Sleep(50);
        var urls = Run.OpenedUrls();
        // The file is deleted after reading so that a later wait does not see these URLs.
        File.Delete(Run.Urls);
        return urls;
    }
}
