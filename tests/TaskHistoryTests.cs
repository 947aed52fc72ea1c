/*
 * Checks TaskHistory directly, without a window: Start and Stop calls with explicit times build a
 * history in a fresh folder, and GetTodayInfo for one employment is asked at a chosen moment. The
 * cases cover merging equal note and project per day, the MaxStatDays cut-off, the employment
 * filter and a running task's duration, which a second TaskHistory over the same folder must also
 * see.
 */
using System;
using System.Linq;
using SM;
using Xunit;

/// <summary>
/// The rules the task list rests on: grouping by day and task, the day limit, the running task.
/// </summary>
public class TaskHistoryTests
{
    /// <summary>
    /// Website is Employment's only project, so tasks carrying it resolve to a named project, while
    /// null stays without one.
    /// </summary>
    static readonly Guid Website = Guid.NewGuid();
    static readonly EmploymentInfo Employment = new EmploymentInfo
    {
        EmploymentID = 5,
        Projects = new[] { new ProjectInfo { ProjectID = Website, Name = "Website", Color = "#3a87ad" } }
    };

    [Fact]
    public void TasksAreGroupedByDayNoteAndProjectOldestFirstWithTodaysTotal()
    {
        var history = Run.History(Run.NewFolder());
        var today = DateTime.Today;
        history.Start(5, "Specs", Website, today.AddDays(-2).AddHours(9));
        history.Start(5, "Specs", null, today.AddDays(-2).AddHours(10));
        history.Start(5, "Specs", Website, today.AddDays(-2).AddHours(11));
        // Each Start ends the task before it. On day -2 this gives Specs without a project 10–11
        // (1 h), and Specs on Website 9–10 plus 11–12 (2 h), merged into one row.
        history.Stop(today.AddDays(-2).AddHours(12));
        history.Start(5, "Specs", Website, today.AddHours(8));
        // Employment 6 is not Employment's ID, so today only Specs 8–9 and Mail 10–10:30 count:
        // 1.5 h.
        history.Start(6, "Elsewhere", null, today.AddHours(9));
        history.Start(5, "Mail", null, today.AddHours(10));
        history.Stop(today.AddHours(10).AddMinutes(30));

        var info = history.GetTodayInfo(Employment, today.AddHours(12));

        Assert.Equal(new[] { "Specs", "Specs", "Specs", "Mail" }, info.Tasks.Select(t => t.Note));
        Assert.Equal(new[] { today.AddDays(-2), today.AddDays(-2), today, today }, info.Tasks.Select(t => t.LastActivityDate));
        Assert.Equal(null, info.Tasks[0].Project);
        Assert.Equal(TimeSpan.FromHours(2), info.Tasks[1].Duration);
        Assert.Equal("Website", info.Tasks[1].Project.Name);
        Assert.Equal(TimeSpan.FromHours(1.5), info.Duration);
        Assert.DoesNotContain(info.Tasks, t => t.Active);
    }

    [Fact]
    public void OnlyTheLastMaxStatDaysCount()
    {
        var history = Run.History(Run.NewFolder());
        var today = DateTime.Today;
        // "Too old" runs from 23:00 until the next Start at midnight, so it lies wholly on the day
        // MaxStatDays back and must drop out. Today holds no time, so Duration is zero.
        history.Start(5, "Too old", null, today.AddDays(-TodayStats.MaxStatDays).AddHours(23));
        history.Start(5, "Oldest shown", null, today.AddDays(1 - TodayStats.MaxStatDays));
        history.Stop(today.AddDays(1 - TodayStats.MaxStatDays).AddHours(1));

        var info = history.GetTodayInfo(Employment, today.AddHours(12));

        Assert.Equal("Oldest shown", info.Tasks.Single().Note);
        Assert.Equal(TimeSpan.Zero, info.Duration);
    }

    [Fact]
    public void TheRunningTaskCountsUpToNowAndIsKeptUntilStopped()
    {
        var folder = Run.NewFolder();
        var history = Run.History(folder);
        var start = DateTime.Today.AddHours(9);
        history.Start(5, "Running", Website, start);

        // A new TaskHistory on the same folder sees the running task, which counts up to the query
        // time: 9:00 to 9:45.
        var running = Run.History(folder).GetTodayInfo(Employment, start.AddMinutes(45));

        Assert.True(running.Tasks.Single().Active);
        Assert.Equal(TimeSpan.FromMinutes(45), running.Tasks.Single().Duration);
        Assert.Equal(TimeSpan.FromMinutes(45), running.Duration);
        history.Stop(start.AddMinutes(50));
        // After Stop at 9:50 the length stays 50 minutes, even when asked at 12:00.
        var stopped = Run.History(folder).GetTodayInfo(Employment, start.AddHours(3)).Tasks.Single();
        Assert.False(stopped.Active);
        Assert.Equal(TimeSpan.FromMinutes(50), stopped.Duration);
    }
}
