/*
 * Code-behind of the WPPCheck page view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace CyleDor.Views
{
    public partial class WPPCheck : UserControl
    {
        public WPPCheck()
        {
            InitializeComponent();
        }
    }
}
