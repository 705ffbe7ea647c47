/*
 * Code-behind of the confirmation dialog view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace CyleDor.Views
{
    public partial class CheckDialog : UserControl
    {
        public CheckDialog()
        {
            InitializeComponent();
        }
    }
}
