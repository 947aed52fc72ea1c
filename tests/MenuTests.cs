/*
 * Drive the tracking screen's menu end to end through the Run helpers, signing in from the
 * accounts file and checking the Settings window's labels and kept choices, the version label, the
 * website links and the error-report form. Settings choices are kept only through Save and only
 * within the same per-user folder passed to Run.SignIn. The error-report tests point
 * SM_REPORTS_DIR at a folder for the report file and read the message box that the form shows
 * afterwards.
 */
using System;
using System.IO;
using System.Linq;
using Gtk;
using SM;
using SM.Tools;
using Xunit;

/// <summary>
/// The tracking screen's menu: Settings, the version, the website and the error report.
/// </summary>
public class MenuTests
{
    static SM.Settings OpenSettings(MainWindow window)
    {
        Run.Tracking<Button>(window, "bSettings").Click();
        // Single expects exactly one visible Settings window, so one left open by an earlier step
        // fails the test.
        return Window.ListToplevels().OfType<SM.Settings>().Single(w => w.Visible);
    }

    static string Label(SM.Settings settings, string name)
    {
        return Run.Get<Label>(settings, name).Text;
    }

    [Fact]
    public void SettingsShowTheTeamSettingsAndKeepTheNotificationAndAutoStartChoices()
    {
        var folder = Run.NewFolder();
        // The same folder is reused below so that the saved choices can be read back after signing
        // in again.
        var settings = OpenSettings(Run.SignIn("anna@example.com", "anna-pass", folder));
        Assert.Equal("6/hr", Label(settings, "lScreenshots"));
        Assert.Equal("Yes", Label(settings, "lActivityTracking"));
        Assert.Equal("No", Label(settings, "lAppUrlTracking"));
        Assert.Equal("Yes", Label(settings, "lOfflineTime"));
        Assert.Equal("1 min", Label(settings, "lAutoPause"));
        Assert.Equal("No limit", Label(settings, "lWeeklyLimit"));
        var notify = Run.Get<CheckButton>(settings, "chNotify");
        Assert.True(notify.Sensitive);
        Assert.False(notify.Active);
        notify.Active = true;
        Run.Get<CheckButton>(settings, "chAutoStart").Active = true;
        Run.Get<Button>(settings, "bSave").Click();

        // Signing in again in the same folder must keep the auto-start choice, which shows as the
        // tracking title without Go being pressed.
        var signedInAgain = Run.SignIn("anna@example.com", "anna-pass", folder);
        Assert.Equal("Tracking - " + SMApplication.ProductTitle, signedInAgain.Title);
        var reopened = OpenSettings(signedInAgain);
        Assert.True(Run.Get<CheckButton>(reopened, "chNotify").Active);
        Assert.True(Run.Get<CheckButton>(reopened, "chAutoStart").Active);
        Run.Get<CheckButton>(reopened, "chNotify").Active = false;
        // Cancel discards the unchecked Notify, so the next sign-in still shows it checked.
        Run.Get<Button>(reopened, "bCancel").Click();
        Assert.True(Run.Get<CheckButton>(OpenSettings(Run.SignIn("anna@example.com", "anna-pass", folder)), "chNotify").Active);

        // The second account signs in with a new folder; its team settings disable Notify and set
        // the limits checked below.
        var ben = Run.SignIn("ben@example.com", "ben-pass");
        var team = OpenSettings(ben);
        Assert.False(Run.Get<CheckButton>(team, "chNotify").Sensitive);
        Assert.Equal("12/hr", Label(team, "lScreenshots"));
        Assert.Equal("5 min", Label(team, "lAutoPause"));
        Assert.Equal("40 h", Label(team, "lWeeklyLimit"));
        Assert.Equal("No", Label(team, "lOfflineTime"));
        Run.Get<Button>(team, "bCancel").Click();

        // Switching to the "Tracking for myself" employment through the popup menu changes the
        // settings shown, here to no screenshots.
        Run.PopupItems(() => Run.Tracking<Button>(ben, "btnEmployment").Click()).Single(i => Run.Text(i) == "Tracking for myself").Activate();
        // Pumping lets the switch finish before Settings is opened.
        Run.Pump();
        var myself = OpenSettings(ben);
        Assert.Equal("Do not take", Label(myself, "lScreenshots"));
        Run.Get<Button>(myself, "bCancel").Click();
    }

    [Fact]
    public void MenuShowsTheVersionWithTheChannelAndOpensTheWebsiteSignedIn()
    {
        var window = Run.SignIn("anna@example.com", "anna-pass");
        Assert.Equal("Version 1.0.0", Run.Tracking<Gtk.Action>(window, "VersionAction1").Label);
        Assert.Equal("Version 1.0.0b", Run.Tracking<Gtk.Action>(Run.SignIn("ben@example.com", "ben-pass"), "VersionAction1").Label);

        Run.Tracking<Gtk.Action>(window, "GoToWebsiteAction").Activate();
        Run.Get<Button>(Run.Tracking<TodayStats>(window, "TodayStats"), "bViewOnline").Click();

        // The expected link carries the auth key made from account id 1001 and its password, and
        // both the menu action and the View online button must open it.
        var url = Custom.WebsiteUrl + "/myhome?auth=" + AccountAuthUtil.GetAccountAuthKey(1001, "anna-pass");
        Assert.Equal(new[] { url, url }, SignInTests.WaitForUrls(2));
        // The key is 64 lowercase hex digits, two per byte of the SHA-256 digest, and changes with
        // the account id.
        Assert.Matches("^[0-9a-f]{64}$", AccountAuthUtil.GetAccountAuthKey(1001, "anna-pass"));
        Assert.NotEqual(AccountAuthUtil.GetAccountAuthKey(1001, "anna-pass"), AccountAuthUtil.GetAccountAuthKey(1002, "anna-pass"));
    }

    static string SendReport(string reports, string comment)
    {
        // Set before sign-in so the report folder applies when the form sends, and cleared
        // afterwards so later tests fall back to the per-user reports folder.
        Environment.SetEnvironmentVariable("SM_REPORTS_DIR", reports);
        var window = Run.SignIn("anna@example.com", "anna-pass");
        Run.Tracking<Gtk.Action>(window, "SendErrorReportAction").Activate();
        var form = Window.ListToplevels().OfType<ErrorReportWindow>().Single(w => w.Visible);
        Run.Get<TextView>(form, "tvComment").Buffer.Text = comment;
        // Returns the text of the message box shown after sending, whether it reports success or
        // failure.
        var message = Run.AnswerDialog(() => Run.Get<Button>(form, "btnOk").Click());
        Environment.SetEnvironmentVariable("SM_REPORTS_DIR", null);
        Assert.False(form.Visible);
        return message;
    }

    [Fact]
    public void ErrorReportSendsTheCommentAndTraceLogAndSaysSo()
    {
        var reports = Run.NewFolder();

        var message = SendReport(reports, "It froze after lunch");

        Assert.Equal("The error report has been sent. Thank you.", message);
        var report = File.ReadAllText(Directory.GetFiles(reports).Single());
        Assert.Contains("Version: 1.0.0", report);
        Assert.Contains("It froze after lunch", report);
        // The trace log's content must reach the report; a method name expected in the log after
        // sign-in is used to check it.
        Assert.Contains("ITrackingControl.Setup", report);
    }

    [Fact]
    public void ErrorReportThatCannotBeDeliveredSaysWhy()
    {
        // A plain file where the report folder should be makes Directory.CreateDirectory throw, so
        // the form shows its failure message.
        var notAFolder = Path.Combine(Run.NewFolder(), "file");
        File.WriteAllText(notAFolder, "");

        var message = SendReport(notAFolder, "Lost");

        Assert.StartsWith("The error report could not be sent: ", message);
    }
}

