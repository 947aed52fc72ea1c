/*
 * Wraps an ErrorReportWindow behind IErrorSenderFormService and relays the window's OnSendInfo
 * through this service's own event. Show must come before ShowMessage or Close, since only Show
 * assigns the form. ShowMessage waits for the modal dialog to be dismissed and then closes the
 * form.
 */
using System;
using Gtk;
using SM.Impl.UI.Forms.Core;

namespace SM {

public class ErrorReportFormService : IErrorSenderFormService
{
    public event EventHandler<CommentEventArgs> OnSendInfo;

    private ErrorReportWindow form;

    public void Close()
    {
        form.Destroy();
    }

    public void Show()
    {
        form = new ErrorReportWindow();
        form.OnSendInfo += FormOnSendInfo;
        form.ShowAll();
    }

    public void ShowMessage(string message, string caption, MessageBoxType type)
    {
        form.Enable();
        var md = new MessageDialog(form, DialogFlags.Modal, 
            type == MessageBoxType.Information ? MessageType.Info : MessageType.Error,
            ButtonsType.Ok, message);
        md.Run();
        md.Destroy();
        Close();
    }

    private void FormOnSendInfo(object sender, CommentEventArgs e)
    {
        if (OnSendInfo != null)
            OnSendInfo(sender, e);
    }
}

} // namespace SM
