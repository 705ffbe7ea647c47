// Stand-in for Prism (Prism.Regions): ContentControls named as regions and navigation between the
// views registered for it, written from this project's callers because no registry here serves
// Prism.
using Prism.Ioc;
using Prism.Unity;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Prism.Regions
{
    public interface IRegionManager
    {
        IDictionary<string, Region> Regions { get; }

        void RequestNavigate(string regionName, string source);

        void RequestNavigate(string regionName, string source, NavigationParameters navigationParameters);
    }

    public interface INavigationAware
    {
        bool IsNavigationTarget(NavigationContext navigationContext);

        void OnNavigatedFrom(NavigationContext navigationContext);

        void OnNavigatedTo(NavigationContext navigationContext);
    }

    public class NavigationContext
    {
        public NavigationContext(NavigationParameters parameters)
        {
            Parameters = parameters;
        }

        public NavigationParameters Parameters { get; }
    }

    public class NavigationParameters : Dictionary<string, object>
    {
        public T GetValue<T>(string key) => (T)this[key];
    }

    public class RegionManager : IRegionManager
    {
        /// <summary>The ContentControl that this property is set on becomes the region of that name.</summary>
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        private readonly IContainerProvider _container;

        public RegionManager(IContainerProvider container)
        {
            _container = container;
        }

        public IDictionary<string, Region> Regions { get; } = new Dictionary<string, Region>();

        public static string GetRegionName(DependencyObject obj) => (string)obj.GetValue(RegionNameProperty);

        public static void SetRegionName(DependencyObject obj, string value) => obj.SetValue(RegionNameProperty, value);

        private static void OnRegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            IRegionManager regionManager = PrismApplication.CurrentContainer.Resolve<IRegionManager>();
            regionManager.Regions[(string)e.NewValue] = new Region((ContentControl)d);
        }

        public void RequestNavigate(string regionName, string source)
        {
            RequestNavigate(regionName, source, new NavigationParameters());
        }

        public void RequestNavigate(string regionName, string source, NavigationParameters navigationParameters)
        {
            Regions[regionName].Navigate(source, new NavigationContext(navigationParameters), _container);
        }
    }

    public class Region
    {
        private readonly ContentControl _host;
        private readonly List<object> _views = new List<object>();

        public Region(ContentControl host)
        {
            _host = host;
        }

        /// <summary>The view now shown in the region, if any.</summary>
        public IEnumerable<object> ActiveViews => _host.Content == null ? new object[0] : new[] { _host.Content };

        /// <summary>
        /// Reuses a view of that name whose view model accepts the navigation, else creates the
        /// registered one, then tells the old and the new view model.
        /// </summary>
        internal void Navigate(string source, NavigationContext context, IContainerProvider container)
        {
            object view = _views.FirstOrDefault(v => v.GetType().Name == source
                && (ViewModelOf(v) as INavigationAware)?.IsNavigationTarget(context) == true);
            if (view == null)
            {
                view = container.Resolve<object>(source);
                _views.Add(view);
            }

            (ViewModelOf(_host.Content) as INavigationAware)?.OnNavigatedFrom(context);
            _host.Content = view;
            (ViewModelOf(view) as INavigationAware)?.OnNavigatedTo(context);
        }

        private static object ViewModelOf(object view) => (view as FrameworkElement)?.DataContext;
    }
}
