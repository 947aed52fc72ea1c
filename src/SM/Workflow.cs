/*
 * Drives the main window: Attach wires the sign-in and tracking controls' events to private
 * handlers, sign-in fetches the account and picks an employment, and start, stop, switch and
 * sign-out record intervals in the task history. Each state change made through SetState refreshes
 * the tracking control with today's figures and updates the window's state. A GLib timeout, whose
 * id is kept in _timer, runs every minute while tracking to auto-pause on idle input or refresh
 * the display, and removes itself once tracking has ended.
 */
using System;
using System.Linq;
using NLog;
using SM.Impl.UI.Forms.Core;

namespace SM
{
    /// <summary>
    /// The workflow behind the screens: signs in and out through the service, tracks the current
    /// employment's tasks in the history and keeps the main window and its controls in step.
    /// </summary>
    public class Workflow : IWorkflow
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        private readonly ITimeTrackingService _service;
        private readonly ITaskHistory _history;
        private readonly IVarsRepository _settings;
        private IMainWindow _window;
        private TrackingControlState _state;
        private string _note;
        private Guid? _projectID;
        /// <summary>
        /// Id of the minute timeout source; zero means none is running, and StartTracking checks
        /// this so it never adds a second one.
        /// </summary>
        private uint _timer;

        public Workflow(ITimeTrackingService service, ITaskHistory history, IVarsRepository settings)
        {
            _service = service;
            _history = history;
            _settings = settings;
        }

        public AccountInfo CurrentAccount { get; private set; }

        public EmploymentInfo CurrentEmployment { get; private set; }

        public void Attach(IMainWindow window)
        {
            // _window has to be set before any control event fires, since every handler reaches
            // the window through it.
            _window = window;
            window.SignInControl.SigningIn += (sender, e) => SignIn(e.Email, e.Password);
            var tracking = window.TrackingControl;
            tracking.GoClicked += (sender, e) => StartTracking(tracking.Note, tracking.ProjectID);
            tracking.StopClicked += (sender, e) => StopTracking(TrackingControlState.Inactive);
            tracking.EmploymentChanging += (sender, e) => SwitchEmployment(e.EmploymentID);
            tracking.SignOutClicked += (sender, e) => SignOut();
            ShowSignIn();
        }

        private void ShowSignIn()
        {
            _window.SetVisibleControl(_window.SignInControl);
            _window.SetState(WorkflowState.LoggedOut);
        }

        private void SignIn(string email, string password)
        {
            try
            {
                CurrentAccount = _service.SignIn(email, password);
            }
            catch (Exception ex)
            {
                Log.Info("Sign in refused: {0}", ex.Message);
                _window.SignInControl.ShowError(ex.Message);
                return;
            }
            // Takes the employment marked preferred, else the first one not removed; First throws
            // when every employment is removed or there are none, and that throw is outside the
            // try.
            CurrentEmployment = CurrentAccount.Employments.FirstOrDefault(e => e.IsPreferred)
                ?? CurrentAccount.Employments.First(e => !e.Removed);
            // Clears the previous session's note and project so the tracking control starts blank.
            _note = null;
            _projectID = null;
            SetState(TrackingControlState.Inactive);
            _window.SetVisibleControl(_window.TrackingControl);
            _window.TrackingControl.SetFocus();
            // With AutoStartTracking saved as true, tracking starts at once with whatever note and
            // project the control now holds.
            if (_settings.GetValue<bool>("AutoStartTracking"))
                StartTracking(_window.TrackingControl.Note, _window.TrackingControl.ProjectID);
        }

        private void SignOut()
        {
            _history.Stop(DateTime.Now);
            // Sets the field directly instead of calling SetState, so nothing is refreshed; the
            // minute timer then sees a non-tracking state on its next tick and removes itself.
            _state = TrackingControlState.Inactive;
            ShowSignIn();
        }

        private void StartTracking(string note, Guid? projectID)
        {
            _note = note;
            _projectID = projectID;
            _history.Start(CurrentEmployment.EmploymentID, note, projectID, DateTime.Now);
            // Pressing Go again while the timer is live keeps the existing timeout instead of
            // adding another.
            if (_timer == 0)
                _timer = GLib.Timeout.Add(60000, OnMinute);
            SetState(TrackingControlState.Tracking);
        }

        private void StopTracking(TrackingControlState state)
        {
            _history.Stop(DateTime.Now);
            SetState(state);
        }

        private void SwitchEmployment(int employmentID)
        {
            _history.Stop(DateTime.Now);
            // First throws if the id is not among the current account's employments.
            CurrentEmployment = CurrentAccount.Employments.First(e => e.EmploymentID == employmentID);
            _projectID = null;
            SetState(TrackingControlState.Inactive);
        }

        /// <summary>
        /// Once a minute while tracking: auto-pause after the employment's AutoPauseMinutes without
        /// input, else a fresh list and total.
        /// </summary>
        private bool OnMinute()
        {
            var autoPause = CurrentEmployment.AutoPauseMinutes;
            // Pauses only when AutoPauseMinutes is positive: with 5 set, 6 idle minutes give
            // Paused, while 4 idle minutes only refresh the display.
            if (_state == TrackingControlState.Tracking && autoPause > 0 && UserIdle.GetIdleTime() >= TimeSpan.FromMinutes(autoPause))
                StopTracking(TrackingControlState.Paused);
            else if (_state == TrackingControlState.Tracking)
                Refresh();
            // Zeroing _timer makes the callback return false, which removes the GLib source, so
            // the next StartTracking adds a fresh one.
            if (_state != TrackingControlState.Tracking)
                _timer = 0;
            return _timer != 0;
        }

        private void SetState(TrackingControlState state)
        {
            _state = state;
            Refresh();
            // Inactive, like any state other than Tracking or Paused, shows as
            // WorkflowState.Stopped.
            _window.SetState(state == TrackingControlState.Tracking ? WorkflowState.Tracking
                : state == TrackingControlState.Paused ? WorkflowState.Paused : WorkflowState.Stopped);
            // The note keeps the keys: Enter there is Go, and Escape reaches the tracking screen's Stop.
            _window.TrackingControl.SetFocus();
        }

        private void Refresh()
        {
            // Today's totals are recomputed from the history at the current time on every refresh.
            var todayInfo = _history.GetTodayInfo(CurrentEmployment, DateTime.Now);
            _window.TrackingControl.Setup(_state, CurrentAccount, CurrentEmployment, _note, _projectID, todayInfo);
        }
    }
}
