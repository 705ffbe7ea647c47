// Stand-in for Prism (Prism.Mvvm): BindableBase and the view-model locator, written from this
// project's callers because no registry here serves Prism.
using Prism.Unity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Prism.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }

            storage = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }

    /// <summary>
    /// AutoWireViewModel gives a view CyleDor.Views.X the view model CyleDor.ViewModels.XViewModel,
    /// or the one registered for it, resolved through the container.
    /// </summary>
    public static class ViewModelLocator
    {
        private static readonly Dictionary<Type, Type> _registered = new Dictionary<Type, Type>();

        public static readonly DependencyProperty AutoWireViewModelProperty = DependencyProperty.RegisterAttached(
            "AutoWireViewModel", typeof(bool), typeof(ViewModelLocator), new PropertyMetadata(false, OnAutoWireViewModelChanged));

        public static bool GetAutoWireViewModel(DependencyObject obj) => (bool)obj.GetValue(AutoWireViewModelProperty);

        public static void SetAutoWireViewModel(DependencyObject obj, bool value) => obj.SetValue(AutoWireViewModelProperty, value);

        internal static void Register(Type viewType, Type viewModelType) => _registered[viewType] = viewModelType;

        private static void OnAutoWireViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(bool)e.NewValue)
            {
                return;
            }

            Type viewType = d.GetType();
            if (!_registered.TryGetValue(viewType, out Type viewModelType))
            {
                // In this stub the suffix is always "ViewModel" and a type that is not found
                // throws, where Prism leaves the DataContext unset.
                viewModelType = viewType.Assembly.GetType(viewType.FullName.Replace(".Views.", ".ViewModels.") + "ViewModel", true);
            }
            ((FrameworkElement)d).DataContext = PrismApplication.CurrentContainer.Resolve(viewModelType);
        }
    }
}
