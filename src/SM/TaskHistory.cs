/*
 * Keeps all tracked intervals in one list, loaded from tasks.xml in the per-user folder on
 * construction and written back whole after every change. Start closes the running interval at the
 * new start time before adding its own, and Stop fills the running End. GetTodayInfo only reads
 * the list, grouping intervals into tasks per day, note and project.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using SM.Common;

namespace SM
{
    public class TrackedInterval
    {
        public int EmploymentID { get; set; }
        public string Note { get; set; }
        public Guid? ProjectID { get; set; }
        public DateTime Start { get; set; }
        public DateTime? End { get; set; }
    }

    /// <summary>
    /// Keeps the tracked intervals of every employment in a file of the per-user folder; the
    /// running one has no End.
    /// </summary>
    public class TaskHistory : ITaskHistory
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(List<TrackedInterval>));
        private readonly string _path = UserFolder.GetPath("tasks.xml");
        private readonly List<TrackedInterval> _intervals = new List<TrackedInterval>();

        public TaskHistory()
        {
            // Without the file the list stays empty; otherwise the stored list replaces it.
            if (File.Exists(_path))
                using (var stream = File.OpenRead(_path))
                    _intervals = (List<TrackedInterval>)Serializer.Deserialize(stream);
        }

        public void Start(int employmentID, string note, Guid? projectID, DateTime time)
        {
            Stop(time);
            _intervals.Add(new TrackedInterval { EmploymentID = employmentID, Note = note, ProjectID = projectID, Start = time });
            Save();
        }

        public void Stop(DateTime time)
        {
            // Only the first interval without an End is closed; with none, nothing is written.
            var running = _intervals.FirstOrDefault(i => i.End == null);
            if (running == null)
                return;
            running.End = time;
            Save();
        }

        /// <summary>
        /// One task per day, note and project over the last TodayStats.MaxStatDays days, oldest
        /// first; an interval counts on the day it started.
        /// </summary>
        public TodayInfo GetTodayInfo(EmploymentInfo employment, DateTime now)
        {
            // With a MaxStatDays of 3, from is midnight two days before today, so today and the
            // two days before count.
            var from = now.Date.AddDays(1 - TodayStats.MaxStatDays);
            var tasks = _intervals
                .Where(i => i.EmploymentID == employment.EmploymentID && i.Start >= from)
                .GroupBy(i => new { i.Start.Date, i.Note, i.ProjectID })
                .OrderBy(g => g.Key.Date).ThenBy(g => g.Max(i => i.End ?? now))
                .Select(g => new TodayTask
                {
                    Note = g.Key.Note,
                    Project = (employment.Projects ?? new ProjectInfo[0]).FirstOrDefault(p => p.ProjectID == g.Key.ProjectID),
                    LastActivityDate = g.Key.Date,
                    Active = g.Any(i => i.End == null),
                    Duration = TimeSpan.FromTicks(g.Sum(i => ((i.End ?? now) - i.Start).Ticks))
                })
                .ToArray();
            // Today's total takes only groups dated today, so an interval begun before midnight
            // counts wholly on its start day.
            var today = tasks.Where(t => t.LastActivityDate == now.Date).Sum(t => t.Duration.Ticks);
            return new TodayInfo { Tasks = tasks, Duration = TimeSpan.FromTicks(today) };
        }

        private void Save()
        {
            // File.Create truncates, so the file holds exactly the current list.
            using (var stream = File.Create(_path))
                Serializer.Serialize(stream, _intervals);
        }
    }
}
