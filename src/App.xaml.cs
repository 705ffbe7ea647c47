/*
 * Builds the container and the main window. RegisterTypes puts the command-line arguments, an NLog
 * logger, the ExternalInfoManager instance and a shared StartupEnvironment into the container, and
 * registers the pages, the status bar and the check dialog by type. CreateShell resolves
 * MainWindow and keeps it, so OnExit can read the exit code from the window's view model.
 */
using CyleDor.Event;
using CyleDor.Manager;
using CyleDor.ViewModels;
using CyleDor.Views;
using Microsoft.Extensions.Logging;
using NLog.Extensions.Logging;
using Prism.Ioc;
using Prism.Unity;
using System;
using System.Windows;

namespace CyleDor
{
    public partial class App : PrismApplication
    {
        /// <summary>
        /// Null until CreateShell runs; OnExit reads its DataContext.
        /// </summary>
        private MainWindow _shell;

        protected override Window CreateShell()
        {
            _shell = Container.Resolve<MainWindow>();
            return _shell;
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // The array keeps the program path; CheckEAIMode passes over it.
            containerRegistry.RegisterInstance(new StartupArgs(Environment.GetCommandLineArgs()));
            // A single instance is registered, so every class asking for ILogger shares this
            // logger named CyleDor.
            containerRegistry.RegisterInstance<ILogger>(new NLogLoggerFactory().CreateLogger("CyleDor"));
            containerRegistry.RegisterInstance(ExternalInfoManager.Instance);
            // MainWindowViewModel and the start decision share one.
            containerRegistry.RegisterSingleton<StartupEnvironment>();

            // Each view is registered under its type name, which is the string that navigation and
            // the dialog service resolve.
            containerRegistry.RegisterForNavigation<LocationCheck>();
            containerRegistry.RegisterForNavigation<WPPCheck>();
            containerRegistry.RegisterForNavigation<Ending>();
            containerRegistry.RegisterForNavigation<StatusBar>();
            containerRegistry.RegisterDialog<CheckDialog, CheckDialogViewModel>();
        }

        /// <summary>
        /// Shutdown always reports 0; the process ends with the code that MainWindowViewModel set.
        /// </summary>
        protected override void OnExit(ExitEventArgs e)
        {
            // This cast needs the shell's DataContext to be a MainWindowViewModel at exit, or it
            // throws InvalidCastException.
            e.ApplicationExitCode = ((MainWindowViewModel)_shell.DataContext).ExitCode;
            base.OnExit(e);
        }
    }
}
