/*
 * Signs in through the window and checks the tracking screen: account labels, the employment
 * button, today's total, the task grid's rows, and the project and employment popups. Rows and day
 * headers are read from the children of the grid's inner box, so the assertions follow what is
 * laid out rather than the stored history. Some tests seed a folder through TaskHistory and then
 * sign in on it. Others start, stop or resume tasks through buttons, keys and clicks at screen
 * coordinates, and the last one runs the main loop so that auto-pause can trigger.
 */
using System;
using System.Linq;
using Gtk;
using SM;
using SM.Impl.UI.Forms.Core;
using Xunit;

/// <summary>
/// The tracking screen: what it shows, start and stop, resume, employments and auto-pause.
/// </summary>
public class TrackingTests
{
    /// <summary>
    /// The restart and resume checks compare ProjectID against these values.
    /// </summary>
    static readonly Guid Website = new Guid("6f1c2a4e-0b1d-4c55-9a61-2f0e8d3b7a01");
    static readonly Guid MobileApp = new Guid("8d2e3b5f-1c2e-4d66-8b72-3a1f9e4c8b01");

    static TasksGridItem[] Rows(MainWindow window)
    {
        var grid = Run.Get<TasksGrid>(Run.Tracking<TodayStats>(window, "TodayStats"), "TasksGrid");
        // Only TasksGridItem children are taken; the day headers in the same box are counted by
        // DayHeaders.
        return Run.Get<VBox>(grid, "vbox3").Children.OfType<TasksGridItem>().ToArray();
    }

    static int DayHeaders(MainWindow window)
    {
        var grid = Run.Get<TasksGrid>(Run.Tracking<TodayStats>(window, "TodayStats"), "TasksGrid");
        return Run.Get<VBox>(grid, "vbox3").Children.OfType<TasksGridGroupHeader>().Count();
    }

    static string Title(string state)
    {
        return state + " - " + SMApplication.ProductTitle;
    }

    [Fact]
    public void TrackingScreenShowsAccountEmploymentProjectsTodayAndRecentDays()
    {
        var folder = Run.NewFolder();
        var history = Run.History(folder);
        var today = DateTime.Today;
        history.Start(21, "Yesterday's work", MobileApp, today.AddDays(-1).AddHours(10));
        // "Too old" lies MaxStatDays back and falls outside the list. That leaves two rows under
        // two day headers.
        history.Start(21, "Too old", null, today.AddDays(-TodayStats.MaxStatDays).AddHours(10));
        // Employment 22's task runs 0:01 to 0:05 and must not appear among Ben's rows. Today's
        // work runs 0:05 to 1:40, 95 minutes, so the total reads 1:35.
        history.Start(22, "Other employment", null, today.AddMinutes(1));
        history.Start(21, "Today's work", null, today.AddMinutes(5));
        history.Stop(today.AddMinutes(100));

        var window = Run.SignIn("ben@example.com", "ben-pass", folder);

        Assert.Equal("Ben Ortiz", Run.Tracking<Label>(window, "tAccountName").Text);
        Assert.False(Run.Tracking<Label>(window, "tManagerName").Visible);
        var employment = Run.Tracking<Button>(window, "btnEmployment");
        Assert.True(employment.Visible);
        Assert.Equal("Acme Ltd", ((EmploymentSelect)employment.Child).Employment.Name);
        var timeToday = Run.Get<Label>(Run.Tracking<TodayStats>(window, "TodayStats"), "tTimeToday");
        Assert.Contains(">1:35<", timeToday.LabelProp);
        Assert.Equal(new[] { "Today's work", "Yesterday's work" }, Rows(window).Select(r => r.GridTask.Note));
        Assert.Equal(2, DayHeaders(window));
        var projects = Run.PopupItems(() => Run.Get<Button>(Run.Tracking<NoteAndButtons>(window, "NoteAndButtons"), "bProject").Click());
        // The popup lists "No project" first, then the employment's projects.
        Assert.Equal(new[] { "No project", "Mobile app", "Support" }, projects.Select(Run.Text));

        // Anna has no employment choice, so the label reads "Tracking for myself" and the
        // employment button is hidden.
        var single = Run.SignIn("anna@example.com", "anna-pass");
        Assert.True(Run.Tracking<Label>(single, "tManagerName").Visible);
        Assert.Equal("Tracking for myself", Run.Tracking<Label>(single, "tManagerName").Text);
        Assert.False(Run.Tracking<Button>(single, "btnEmployment").Visible);
    }

    [Fact]
    public void GoAndStopTrackTheNoteAndProjectAndTheTimeIsKeptAcrossRestarts()
    {
        var folder = Run.NewFolder();
        var window = Run.SignIn("anna@example.com", "anna-pass", folder);
        var buttons = Run.Tracking<NoteAndButtons>(window, "NoteAndButtons");
        var paused = Run.Get<EventBox>(Run.Tracking<TodayStats>(window, "TodayStats"), "evePaused");

        buttons.Note.Text = "Specs";
        // The project is picked from the popup before Go, so the new row records Website.
        Run.PopupItems(() => Run.Get<Button>(buttons, "bProject").Click()).Single(i => Run.Text(i) == "Website").Activate();
        Run.Get<Button>(buttons, "bGo").Click();

        Assert.Equal(Title("Tracking"), window.Title);
        Assert.True(Run.Get<Button>(buttons, "bStop").Visible);
        Assert.False(Run.Get<Button>(buttons, "bGo").Visible);
        var row = Rows(window).Single();
        Assert.Equal("Specs", row.GridTask.Note);
        Assert.Equal("Website", row.GridTask.ProjectName);
        Assert.True(row.GridTask.Active);

        Run.Get<Button>(buttons, "bStop").Click();

        Assert.Equal(Title("Stopped"), window.Title);
        Assert.True(Run.Get<Button>(buttons, "bGo").Visible);
        Assert.False(paused.Visible);
        Assert.False(Rows(window).Single().GridTask.Active);

        // Signing in again on the same folder must bring the stopped task back with its note, its
        // project and a nonzero duration.
        var restarted = Run.SignIn("anna@example.com", "anna-pass", folder);
        var kept = Rows(restarted).Single().GridTask;
        Assert.Equal("Specs", kept.Note);
        Assert.Equal(Website, kept.ProjectID);
        Assert.True(kept.Duration > TimeSpan.Zero);
    }

    [Fact]
    public void EnterInTheNoteStartsTrackingAndEscapeStopsIt()
    {
        var window = Run.SignIn("anna@example.com", "anna-pass");
        int x, y;
        // Press takes screen coordinates, so the window origin is fetched and 20 pixels are added
        // to land inside the window.
        window.GdkWindow.GetOrigin(out x, out y);
        Run.Tracking<NoteAndButtons>(window, "NoteAndButtons").Note.Text = "Typed";
        Run.Press(x + 20, y + 20, "key Return");
        Assert.Equal(Title("Tracking"), window.Title);
        Assert.Equal("Typed", Rows(window).Single(r => r.GridTask.Active).GridTask.Note);

        Run.Press(x + 20, y + 20, "key Escape");
        Assert.Equal(Title("Stopped"), window.Title);
    }

    [Fact]
    public void ClickingAListedTaskResumesIt()
    {
        var folder = Run.NewFolder();
        var history = Run.History(folder);
        history.Start(11, "First", Website, DateTime.Today.AddDays(-1).AddHours(10));
        history.Stop(DateTime.Today.AddDays(-1).AddHours(11));
        var window = Run.SignIn("anna@example.com", "anna-pass", folder);

        var row = Run.Get<Button>(Rows(window).Single(), "btnProjectAndNote");
        int x = -1, y = -1;
        // Pumps events until the row button has a screen origin and a non-negative allocation. x
        // and y start at -1, so the check fails until GetOrigin fills them.
        Run.PumpFor(5, () =>
        {
            row.GdkWindow.GetOrigin(out x, out y);
            return x >= 0 && y >= 0 && row.Allocation.X >= 0 && row.Allocation.Y >= 0;
        });
        // The click point is the window origin plus the button's allocation offset plus 10 pixels,
        // which lands inside the button.
        Run.Press(x + row.Allocation.X + 10, y + row.Allocation.Y + 10, "click 1");

        Assert.Equal(Title("Tracking"), window.Title);
        Assert.Equal("First", window.TrackingControl.Note);
        Assert.Equal(Website, window.TrackingControl.ProjectID);
        Assert.Equal("First", Rows(window).Single(r => r.GridTask.Active).GridTask.Note);
    }

    [Fact]
    public void SwitchingEmploymentStopsTrackingAndShowsItsNameProjectsAndList()
    {
        var window = Run.SignIn("ben@example.com", "ben-pass");
        // A task is running before the switch, and the switch must stop it.
        Run.Tracking<NoteAndButtons>(window, "NoteAndButtons").RunWithNoteAndProject("Acme task", MobileApp);

        var employments = Run.PopupItems(() => Run.Tracking<Button>(window, "btnEmployment").Click());
        Assert.Equal(new[] { "Tracking for myself", "Globex", "Acme Ltd" }, employments.Select(Run.Text));
        employments.Single(i => Run.Text(i) == "Globex").Activate();
        // Pump lets the effects of choosing Globex reach the widgets before the asserts read them.
        Run.Pump();

        Assert.Equal(Title("Stopped"), window.Title);
        Assert.Equal("Globex", ((EmploymentSelect)Run.Tracking<Button>(window, "btnEmployment").Child).Employment.Name);
        Assert.Empty(Rows(window));
        var projects = Run.PopupItems(() => Run.Get<Button>(Run.Tracking<NoteAndButtons>(window, "NoteAndButtons"), "bProject").Click());
        Assert.Equal(new[] { "No project", "Research" }, projects.Select(Run.Text));
        // Mobile app is one of Acme Ltd's projects, so the project choice is cleared for Globex.
        Assert.Null(window.TrackingControl.ProjectID);
    }

    [Fact]
    public void AMinuteWithoutInputPausesTrackingForAnEmploymentThatAutoPausesAfterOne()
    {
        MainWindow window = null;
        // The window is captured inside the callback so that the paused state can be checked after
        // RunMain returns.
        Run.RunMain(Run.NewFolder(), main =>
        {
            window = main;
            Run.SignIn(main, "anna@example.com", "anna-pass");
            Run.Tracking<NoteAndButtons>(main, "NoteAndButtons").RunWithNoteAndProject("Idle", null);
        }, 65);

        var stats = Run.Tracking<TodayStats>(window, "TodayStats");
        Assert.Equal(Title("Paused"), window.Title);
        Assert.True(Run.Get<EventBox>(stats, "evePaused").Visible);
        Assert.Equal("after 1 of inactivity", Run.Get<Label>(stats, "lblaAfterTime").Text);
        Assert.True(Run.Get<Button>(Run.Tracking<NoteAndButtons>(window, "NoteAndButtons"), "bGo").Visible);
        // The paused task's row is no longer active, and Go is offered again.
        Assert.False(Rows(window).Single().GridTask.Active);
    }
}
