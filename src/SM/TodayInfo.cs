using System;

namespace SM
{
    /// <summary>
    /// The tracked tasks of the last days, oldest first, and today's total.
    /// </summary>
    public class TodayInfo
    {
        public TodayTask[] Tasks { get; set; }
        public TimeSpan Duration { get; set; }
    }

    /// <summary>
    /// One note and project on one day: LastActivityDate is that day's date.
    /// </summary>
    public class TodayTask
    {
        public string Note { get; set; }
        public ProjectInfo Project { get; set; }
        public DateTime LastActivityDate { get; set; }
        public bool Active { get; set; }
        public TimeSpan Duration { get; set; }
    }

    public class TaskEventArgs : EventArgs
    {
        public TaskEventArgs(string note, Guid? projectID)
        {
            Note = note;
            ProjectID = projectID;
        }

        public string Note { get; private set; }
        public Guid? ProjectID { get; private set; }
    }
}
