/*
 * Reads the driver version and the executable name from softwareInfo.ini in the _chkres folder
 * when constructed; StartupEnvironment uses ExeName to locate the file it checks for.
 */
using IniFileReadWrite;

namespace CyleDor.Resource
{
    internal class SoftwareInfoManagar
    {
        private const string _softwareInfoDir = "_chkres";
        private const string _softwareInfoIni = "softwareInfo.ini";
        /// <summary>
        /// Relative path, so it resolves against the current working directory, unlike the string
        /// and style ini paths, which start from the application base directory.
        /// </summary>
        private readonly string iniPath = System.IO.Path.Combine(_softwareInfoDir, _softwareInfoIni);

        private const string _sectionVersion = "Version";
        private const string _sectionSetting = "Setting";

        private string _driverVer;
        private string _exeName;

        public string DriverVer
        {
            get => _driverVer;
            private set => _driverVer = value;
        }

        public string ExeName
        {
            get => _exeName;
            private set => _exeName = value;
        }


        public SoftwareInfoManagar()
        {
            Initialize();
        }

        private void Initialize()
        {
            // A failed read is swallowed, leaving any value not yet read as null instead of
            // failing construction.
            try
            {
                DriverVer = IniFileRead.GetValue<SectionVersion>(_sectionVersion, iniPath).DriverVer;
                ExeName = IniFileRead.GetValue<SectionSetting>(_sectionSetting, iniPath).ExeName;
            }
            catch
            {

            }
        }

    }
}
