namespace SM.Impl.UI.Forms.Core
{
    /// <summary>
    /// The main window: hosts one control at a time and names the workflow state in its title.
    /// </summary>
    public interface IMainWindow
    {
        void Show(bool andActivate);
        void SetBusy(bool busy);
        void ShowHide();
        void SetState(WorkflowState state);
        void SetVisibleControl(IMainWindowControl control);
        ISignInControl SignInControl { get; }
        ITrackingControl TrackingControl { get; }
    }

    /// <summary>
    /// A control the main window can show; every one is a Gtk widget.
    /// </summary>
    public interface IMainWindowControl
    {
    }
}
