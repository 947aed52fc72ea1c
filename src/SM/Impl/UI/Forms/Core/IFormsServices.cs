/*
 * Contracts through which the program reaches the UI toolkit: creating the main window, running
 * and leaving the event loop, power-mode changes, the error-report form with its send event and
 * message boxes, and popup notices, alerts, the idle notice and an OK/Cancel dialog.
 */
using System;
using Microsoft.Win32;

namespace SM.Impl.UI.Forms.Core
{
    public interface IFormsServices
    {
        IMainWindow CreateMainWindow();
        event EventHandler<PowerModeChangedEventArgs> PowerModeChanged;
        void RunEventLoop();
        void ExitEventLoop();
    }

    public interface IErrorSenderFormService
    {
        event EventHandler<CommentEventArgs> OnSendInfo;
        void Show();
        void Close();
        void ShowMessage(string message, string caption, MessageBoxType type);
    }

    public interface IPopupMessageService
    {
        void ShowMessage(string message, string note, ProjectInfo project, PopupMessageKind kind, int? seconds, Action action);
        void ShowAlert(string message);
        void ShowIdleNotification(DateTime idleFrom, DateTime idleTo, Action action);
        bool ShowDialog(string message);
    }
}
