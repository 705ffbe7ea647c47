// Stand-in for Prism (Prism.Unity): the application that builds the container on startup and shows
// the shell, with dependency injection handed on to the Unity container. Written from this
// project's callers because no registry here serves Prism.
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Services.Dialogs;
using System;
using System.Windows;
using System.Windows.Markup;
using Unity;

[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Mvvm")]
[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Regions")]
[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Unity")]

namespace Prism.Unity
{
    public abstract class PrismApplication : Application
    {
        private UnityContainerExtension _container;

        public IContainerProvider Container => _container;

        internal static IContainerProvider CurrentContainer => ((PrismApplication)Current).Container;

        protected abstract Window CreateShell();

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            _container = new UnityContainerExtension();
            _container.RegisterSingleton<IRegionManager, RegionManager>();
            _container.RegisterSingleton<IEventAggregator, EventAggregator>();
            _container.RegisterSingleton<IDialogService, DialogService>();
            RegisterTypes(_container);

            // In this stub a null shell throws here, where Prism skips setting up and showing it.
            MainWindow = CreateShell();
            MainWindow.Show();
        }
    }

    public class UnityContainerExtension : IContainerRegistry, IContainerProvider
    {
        private readonly IUnityContainer _container = new UnityContainer();

        public UnityContainerExtension()
        {
            _container.RegisterInstance<IContainerProvider>(this);
        }

        public void RegisterInstance<T>(T instance) => _container.RegisterInstance(instance);

        public void RegisterSingleton<T>() => _container.RegisterSingleton<T>();

        public void RegisterSingleton<TFrom, TTo>() where TTo : TFrom => _container.RegisterSingleton<TFrom, TTo>();

        public void RegisterForNavigation<TView>() => _container.RegisterType(typeof(object), typeof(TView), typeof(TView).Name);

        public void RegisterDialog<TView, TViewModel>()
        {
            RegisterForNavigation<TView>();
            ViewModelLocator.Register(typeof(TView), typeof(TViewModel));
        }

        public T Resolve<T>(string name = null) => _container.Resolve<T>(name);

        public object Resolve(Type type) => _container.Resolve(type);
    }
}
