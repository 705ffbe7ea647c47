/*
 * Code-behind of the final page view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace CyleDor.Views
{
    public partial class Ending : UserControl
    {
        public Ending()
        {
            InitializeComponent();
        }
    }
}
