/*
 * Tracking screen contract: events for employment change, Go, Stop, sign-out and quit; Setup
 * refreshes it with state, account, employment, note, project and today's tasks; Note and
 * ProjectID read back the entry.
 */
using System;

namespace SM.Impl.UI.Forms.Core
{
    public interface ITrackingControl : IMainWindowControl
    {
        event EventHandler<EmploymentEventArgs> EmploymentChanging;
        event EventHandler GoClicked;
        event EventHandler StopClicked;
        event EventHandler SignOutClicked;
        event EventHandler QuitClicked;
        void Setup(TrackingControlState state, AccountInfo account, EmploymentInfo employment, string note, Guid? projectID, TodayInfo todayInfo);
        string Note { get; }
        Guid? ProjectID { get; }
        void SetFocus();
    }
}
