/*
 * Code-behind of the status bar view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace CyleDor.Views
{
    public partial class StatusBar : UserControl
    {
        public StatusBar()
        {
            InitializeComponent();
        }
    }
}
