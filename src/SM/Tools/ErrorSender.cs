/*
 * Shows the error-sender form and, when it raises OnSendInfo, reads the trace log and passes it
 * with the version name and the user's comment to the time-tracking service, then tells the user
 * in a message box whether sending worked.
 */
using System;
using System.IO;
using NLog;
using SM.Common;
using SM.Impl.UI.Forms.Core;

namespace SM.Tools
{
    public static class ErrorSender
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Asks for a comment, then sends it with the trace log and the version to the service.
        /// </summary>
        public static void SendTraceLog(IEnvironment environment)
        {
            var form = SMApplication.Container.GetInstance<IErrorSenderFormService>();
            form.OnSendInfo += (sender, e) =>
            {
                try
                {
                    string traceLog;
                    // FileShare.ReadWrite lets the log be read while it is still open for writing
                    // elsewhere; OpenOrCreate turns a missing log into an empty file and an empty
                    // string instead of an exception.
                    using (var reader = new StreamReader(new FileStream(UserFolder.TraceLog, FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite)))
                        traceLog = reader.ReadToEnd();
                    SMApplication.Container.GetInstance<ITimeTrackingService>().SendErrorReport(environment.VersionName, e.Comment, traceLog);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Error report not sent");
                    form.ShowMessage("The error report could not be sent: " + ex.Message, "Error report", MessageBoxType.Error);
                    // Returning here stops the success message from also being shown after the
                    // error message.
                    return;
                }
                form.ShowMessage("The error report has been sent. Thank you.", "Error report", MessageBoxType.Information);
            };
            form.Show();
        }
    }
}
