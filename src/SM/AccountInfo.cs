using System;

namespace SM
{
    /// <summary>
    /// A signed-in account as the time-tracking service returns it.
    /// </summary>
    public class AccountInfo
    {
        public int AccountID { get; set; }
        public string Password { get; set; }
        public string Name { get; set; }
        public string UpdateChannel { get; set; }
        public EmploymentInfo[] Employments { get; set; }
    }

    /// <summary>
    /// One employment of the account, with the team settings its manager set.
    /// </summary>
    public class EmploymentInfo
    {
        public int EmploymentID { get; set; }
        public string Name { get; set; }
        public bool Removed { get; set; }
        public bool IsPreferred { get; set; }
        public bool IsMySelf { get; set; }
        public int AutoPauseMinutes { get; set; }
        public int Interval { get; set; }
        public int WeeklyLimit { get; set; }
        public bool DisableScreenshotNotification { get; set; }
        public bool DisableScreenshots { get; set; }
        public bool DisableAppActivity { get; set; }
        public bool DisableAppTracking { get; set; }
        public bool DisableOfflineTime { get; set; }
        public ProjectInfo[] Projects { get; set; }
    }

    public class ProjectInfo
    {
        public Guid ProjectID { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// A colour that Gdk.Color.Parse reads, such as "#3a87ad".
        /// </summary>
        public string Color { get; set; }
    }
}
