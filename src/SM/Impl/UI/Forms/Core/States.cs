namespace SM.Impl.UI.Forms.Core
{
    public enum WorkflowState
    {
        LoggedOut,
        Stopped,
        Tracking,
        Paused
    }

    /// <summary>
    /// One value goes to both TodayStats (Active, Inactive, Paused) and TrackingControl (Tracking,
    /// Paused, Pausing): Tracking is Active under the tracking screen's name.
    /// </summary>
    public enum TrackingControlState
    {
        Inactive,
        Active,
        Tracking = Active,
        Paused,
        Pausing
    }

    public enum MessageBoxType
    {
        Information,
        Error
    }

    /// <summary>
    /// Each value is the notice's background colour as ARGB.
    /// </summary>
    public enum PopupMessageKind
    {
        Info = unchecked((int)0xFF2E7D32),
        Warning = unchecked((int)0xFFEF6C00),
        Error = unchecked((int)0xFFC62828)
    }
}
