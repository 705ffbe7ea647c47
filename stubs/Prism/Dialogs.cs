// Stand-in for Prism (Prism.Services.Dialogs): shows a registered view modally in its own window,
// written from this project's callers because no registry here serves Prism.
using Prism.Ioc;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Prism.Services.Dialogs
{
    public enum ButtonResult
    {
        None,
        OK,
        Cancel,
        No
    }

    public interface IDialogParameters
    {
        T GetValue<T>(string key);
    }

    public class DialogParameters : Dictionary<string, object>, IDialogParameters
    {
        /// <summary>
        /// In this stub a missing key throws KeyNotFoundException, where Prism's GetValue returns
        /// the type's default.
        /// </summary>
        public T GetValue<T>(string key) => (T)this[key];
    }

    public interface IDialogResult
    {
        ButtonResult Result { get; }
    }

    public class DialogResult : IDialogResult
    {
        public DialogResult(ButtonResult result)
        {
            Result = result;
        }

        public ButtonResult Result { get; }
    }

    /// <summary>
    /// Unlike Prism's IDialogAware, this has no CanCloseDialog, so the view model cannot stop the
    /// window closing.
    /// </summary>
    public interface IDialogAware
    {
        string Title { get; }

        event Action<IDialogResult> RequestClose;

        void OnDialogOpened(IDialogParameters parameters);

        void OnDialogClosed();
    }

    public interface IDialogService
    {
        void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback);
    }

    public class DialogService : IDialogService
    {
        private readonly IContainerProvider _container;

        public DialogService(IContainerProvider container)
        {
            _container = container;
        }

        /// <summary>
        /// Closing the window by its frame gives ButtonResult.None; the view model's RequestClose
        /// gives its own result.
        /// </summary>
        public void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback)
        {
            var view = (FrameworkElement)_container.Resolve<object>(name);
            var viewModel = (IDialogAware)view.DataContext;
            var window = new Window
            {
                Content = view,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };

            Window mainWindow = Application.Current.MainWindow;
            if (mainWindow != null && mainWindow != window && mainWindow.IsVisible)
            {
                window.Owner = mainWindow;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }

            IDialogResult result = new DialogResult(ButtonResult.None);
            Action<IDialogResult> requestClose = r =>
            {
                result = r;
                window.Close();
            };
            viewModel.RequestClose += requestClose;
            window.Closed += (s, e) =>
            {
                viewModel.RequestClose -= requestClose;
                viewModel.OnDialogClosed();
                callback?.Invoke(result);
            };

            viewModel.OnDialogOpened(parameters);
            window.Title = viewModel.Title;
            window.ShowDialog();
        }
    }
}
