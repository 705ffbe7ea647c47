/*
 * Code-behind of the location page view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace CyleDor.Views
{
    public partial class LocationCheck : UserControl
    {
        public LocationCheck()
        {
            InitializeComponent();
        }
    }
}
