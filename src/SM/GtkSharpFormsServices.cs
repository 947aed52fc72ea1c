using System;
using Microsoft.Win32;
using Gtk;
using NLog;
using SM.Impl.UI.Forms.Core;

namespace SM {

public class GtkSharpFormsServices : IFormsServices
{
    static readonly Logger Log = LogManager.GetCurrentClassLogger();

    private readonly IEnvironment _environment;
    private readonly ITaskHistory _taskHistory;
    private readonly IVarsRepository _settings;

    public GtkSharpFormsServices(IEnvironment environment, ITaskHistory taskHistory, IVarsRepository settings)
    {
        _environment = environment;
        _taskHistory = taskHistory;
        _settings = settings;
        Gtk.Application.Init();
        UIThreadTool.UIThread = System.Threading.Thread.CurrentThread;
    }

    public IMainWindow CreateMainWindow()
    {
        return new MainWindow(_environment, _taskHistory, _settings);
    }

    public event EventHandler<PowerModeChangedEventArgs> PowerModeChanged;

    /// <summary>
    /// Blocking call, starts GUI event loop. To end it, call Gtk.Application.Quit() 
    /// for example on exit button click. Works across all platforms.
    /// </summary>
    public void RunEventLoop()
    {
        Gtk.Application.Run();
    }

    public void ExitEventLoop()
    {
        Gtk.Application.Quit();
    }
}

} // namespace SM

/* Small extension methods. */
namespace System {

/// <summary>
/// A static class to store extension methods.
/// </summary>
public static class Converter
{
	public static string BytesToHexString(this byte[] bytes)
	{
		var c = new System.Text.StringBuilder(bytes.Length*2);
		foreach(var b in bytes)
		{
			c.Append(b.ToString("x2").ToLower());
		}
		return c.ToString();
	} 
}

} // namespace System
