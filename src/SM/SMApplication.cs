using System;
using NLog;
using NLog.Config;
using NLog.Targets;
using SimpleInjector;
using SM.Common;
using SM.Impl.UI.Forms.Core;

namespace SM
{
    /// <summary>
    /// Starts the program: the trace log, the container with the program's classes, the main
    /// window with the sign-in form, then the event loop.
    /// </summary>
    public static class SMApplication
    {
        public static Container Container { get; private set; }

        public static string ProductTitle
        {
            get { return Custom.AppName; }
        }

        public static void Main(string[] args)
        {
            Start();
            Container.GetInstance<IFormsServices>().RunEventLoop();
            // Quit from the menu, the tray menu or the window ends the loop; a running task keeps its time.
            Container.GetInstance<ITaskHistory>().Stop(DateTime.Now);
        }

        public static IMainWindow Start()
        {
            var config = new LoggingConfiguration();
            config.AddRule(LogLevel.Trace, LogLevel.Fatal, new FileTarget("trace") { FileName = UserFolder.TraceLog });
            LogManager.Configuration = config;

            Container = new Container();
            Container.RegisterSingleton<IEnvironment, AppEnvironment>();
            Container.RegisterSingleton<IVarsRepository, VarsRepository>();
            Container.RegisterSingleton<ITaskHistory, TaskHistory>();
            Container.RegisterSingleton<ITimeTrackingService, TimeTrackingServiceStub>();
            Container.RegisterSingleton<IWorkflow, Workflow>();
            Container.RegisterSingleton<IFormsServices, GtkSharpFormsServices>();
            Container.Register<IErrorSenderFormService, ErrorReportFormService>();

            var window = Container.GetInstance<IFormsServices>().CreateMainWindow();
            Container.GetInstance<IWorkflow>().Attach(window);
            return window;
        }
    }
}
