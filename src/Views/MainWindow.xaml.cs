using CyleDor.ViewModels;
using System.Windows;

namespace CyleDor.Views
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            // The first page is shown once the regions exist.
            Loaded += (sender, e) => ((MainWindowViewModel)DataContext).LoadedCommand.Execute(null);
        }
    }
}
