using System;
using SM.Impl.UI.Forms.Core;

namespace SM
{
    public interface IEnvironment
    {
        string VersionName { get; }
    }

    /// <summary>
    /// Named user settings; a name never set reads as default(T).
    /// </summary>
    public interface IVarsRepository
    {
        T GetValue<T>(string name);
        void SetValue<T>(string name, T value);
    }

    /// <summary>
    /// The tracked intervals of every employment; at most one runs at a time.
    /// </summary>
    public interface ITaskHistory
    {
        void Start(int employmentID, string note, Guid? projectID, DateTime time);
        void Stop(DateTime time);
        TodayInfo GetTodayInfo(EmploymentInfo employment, DateTime now);
    }

    public interface IWorkflow
    {
        AccountInfo CurrentAccount { get; }
        EmploymentInfo CurrentEmployment { get; }

        /// <summary>
        /// Joins the window's controls to the workflow and shows the sign-in form.
        /// </summary>
        void Attach(IMainWindow window);
    }

    /// <summary>
    /// The calls the program makes to the time-tracking web service.
    /// </summary>
    public interface ITimeTrackingService
    {
        /// <summary>
        /// Returns the account, or throws an exception whose message says why it was refused.
        /// </summary>
        AccountInfo SignIn(string email, string password);

        void SendErrorReport(string versionName, string comment, string traceLog);
    }
}
