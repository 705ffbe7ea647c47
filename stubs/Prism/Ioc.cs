// Stand-in for Prism (Prism.Ioc): the registry and provider that the application and the other
// stand-in parts use, written from this project's callers because no registry here serves Prism.
using System;

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        void RegisterInstance<T>(T instance);

        void RegisterSingleton<T>();

        /// <summary>Registers the view for navigation under its type name.</summary>
        void RegisterForNavigation<TView>();

        /// <summary>Registers the view as a dialog under its type name, with its view model.</summary>
        void RegisterDialog<TView, TViewModel>();
    }

    public interface IContainerProvider
    {
        T Resolve<T>(string name = null);

        object Resolve(Type type);
    }
}
