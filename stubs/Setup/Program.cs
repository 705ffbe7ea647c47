// Stand-in for the maker's printer-driver installer, which 24H2Checker starts as the ExeName of
// _chkres/softwareInfo.ini. It only shows that it was started, with its arguments, and exits 0.
using System;
using System.Windows.Forms;

namespace Setup
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            MessageBox.Show("Installer stand-in started." + Environment.NewLine + "Arguments: " + string.Join(" ", args), "Setup");
            return 0;
        }
    }
}
