/*
 * Decides whether the location access and WPP steps are needed, and whether the app may launch at
 * all, from the OS version, debug settings, startup arguments, model type and Windows registry
 * values. The constructor creates the model, software-info and debug managers, then scans the
 * startup arguments for EAI mode and its skip flags. The check methods keep no results of their
 * own, so each call asks the managers and the registry again. In IsLocationChangeNecessary and
 * IsWppChangeNecessary a debug value decides first, then the mode and model, and only then the
 * registry.
 */
using CyleDor.Event;
using CyleDor.Resource;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using System;
using System.IO;

namespace CyleDor.Manager
{
    public class StartupEnvironment
    {
        private ModelManager _modelManager;
        private SoftwareInfoManagar _softwareInfoManager;
        /// <summary>
        /// Consulted first by the OS, location, WPP and no-update checks; a debug value there
        /// overrides everything after it in those methods.
        /// </summary>
        private DebugManager _debugManager;

        private ILogger _logger;

        /// <summary>
        /// The same path is read from HKLM here and from HKCU through _appToAccessLocation; with
        /// NonPackaged under HKCU, these are the three values compared with "Allow".
        /// </summary>
        private static string _locationService = $@"SOFTWARE\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\location";
        private static string _appToAccessLocation = $@"SOFTWARE\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\location";
        private static string _desktopAppToAccessLocation = $@"SOFTWARE\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\location\NonPackaged";
        private static string _wpp = $@"SOFTWARE\Policies\Microsoft\Windows NT\Printers\WPP";

        private static string _locsValue = $"Value";
        private static string _locsAllow = $"Allow";

        /// <summary>
        /// DWORD under the WPP policy key; IsWPPSettingOFF treats the value 1 as on and anything
        /// else, including absence, as off.
        /// </summary>
        private static string _wppValue = $"WindowsProtectedPrintMode";

        /// <summary>
        /// Compared with each startup argument in CheckEAIMode. Because "/std1" and "/std2" both
        /// contain "/std", either one also switches EAI mode on besides setting its own skip flag.
        /// </summary>
        private static string _EAIMode = "/std";
        private static string _locCheckNotRequiredForEAI = "/std1";
        private static string _wppCheckNotRequiredForEAI = "/std2";

        private static string _fileExtension = ".exe";

        private string _priusPath;

        private bool _isEai;

        private bool _isLocCheckSkipForEAI;

        private bool _isWppCheckSkipForEAI;

        public string PriusPath
        {
            get => _priusPath;
            private set => _priusPath = value;
        }

        public bool IsEAIMode
        {
            get => _isEai;
            set => _isEai = value;
        }

        public bool IsLocCheckSkipForEAI
        {
            get => _isLocCheckSkipForEAI;
            set => _isLocCheckSkipForEAI = value;
        }

        public bool IsWppCheckSkipForEAI
        {
            get => _isWppCheckSkipForEAI;
            set => _isWppCheckSkipForEAI = value;
        }

        /// <summary>
        /// CheckEAIMode runs inside the constructor, so the EAI flags are set before any caller can
        /// reach IsLocationChangeNecessary or IsWppChangeNecessary.
        /// </summary>
        public StartupEnvironment(ILogger logger, StartupArgs startupArgs)
        {
            _logger = logger;

            Initialize();

            CheckEAIMode(startupArgs);
        }

        private void Initialize()
        {
            _modelManager = new ModelManager();
            _softwareInfoManager = new SoftwareInfoManagar();
            _debugManager = new DebugManager();
        }

        /// <summary>
        /// True only when the OS check passes and location or WPP needs a change. The ||
        /// short-circuits, so a true location result skips the WPP check and its log lines.
        /// </summary>
        public bool CanLaunchApp()
        {
            if (IsLaterThanTargetOS())
            {
                if (IsLocationChangeNecessary() || IsWppChangeNecessary())
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsLaterThanTargetOS()
        {
            if (_debugManager.GetDebugOSCheckSkip())
            {
                _logger.LogInformation($"Skipping OS check has been specified in the debug file.");
                return true;
            }


            // The threshold is 10.0.26100. app.manifest declares Windows 10 and 11 as supported
            // OSes, so Environment.OSVersion reports the real version rather than 6.2.
            Version Ver = new Version(10, 0, 26100);
            OperatingSystem OSInfo = Environment.OSVersion;

            _logger.LogInformation($"OS Version: {OSInfo.Version}");

            // Versions compare Major, Minor, Build, then Revision, and the threshold's Revision is
            // undefined (-1), so 10.0.26100.1742 passes while 10.0.22631.4460 fails on Build.
            return OSInfo.Version >= Ver;
        }

        /// <summary>
        /// A null ExeName, as when softwareInfo.ini could not be read, makes Path.Combine throw.
        /// The catch only logs, PriusPath keeps its earlier value (null on a first call), and
        /// File.Exists(null) returns false.
        /// </summary>
        public bool IsExistNextExecutableFile()
        {
            try
            {
                PriusPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, _softwareInfoManager.ExeName);
                _logger.LogInformation($"PriusPath: {this.PriusPath}");
            }
            catch
            {
                _logger.LogInformation($"Path.Combine Error");
            }

            return File.Exists(PriusPath);
        }

        //If a model does not have NW function, no need to check location access.
        public bool IsLocationChangeNecessary()
        {
            // Only true forces the check and only false skips it; any other value falls through to
            // the mode, model and registry checks below.
            var boolCheckLocal = _debugManager.GetDebugCheckLocal();

            if (boolCheckLocal == true)
            {
                _logger.LogInformation($"Executing location check has been specified in the debug file.");
                return true;
            }
            else if (boolCheckLocal == false)
            {
                _logger.LogInformation($"Skipping location check has been specified in the debug file.");
                return false;
            }

            // Outside EAI mode only the model can skip the check; in EAI mode the model is not
            // asked and only the /std1 flag can skip it.
            if (!IsEAIMode)
            {
                if (!_modelManager.IsNwModel())
                {
                    _logger.LogInformation($"This model does not have network connectivity.");
                    return false;
                }
            }
            else
            {
                if (IsLocCheckSkipForEAI)
                {
                    _logger.LogInformation($"Skipping location check in EAI mode has been specified by a parameter.");
                    return false;
                }
            }


            return IsLocationAccessSettingON();
        }

        public bool IsLocationAccessSettingON()
        {
            // Returns false only when all three values equal "Allow" exactly, and true otherwise,
            // so true means a change is needed. A missing key or value reads as null and counts as
            // not allowed. The && stops at the first value that fails, which skips the later reads
            // and their logs.
            if (GetHKLMRegistryValue(_locationService, _locsValue) == _locsAllow &&
                GetHKCURegistryValue(_appToAccessLocation, _locsValue) == _locsAllow &&
                GetHKCURegistryValue(_desktopAppToAccessLocation, _locsValue) == _locsAllow)
            {
                _logger.LogInformation($"Location access setting is ON.");
                return false;
            }
            else
            {
                _logger.LogInformation($"Location access setting is OFF.");
                return true;
            }
        }

        //If a model is scanner, no need to check WPP.
        public bool IsWppChangeNecessary()
        {
            var boolCheckWPP = _debugManager.GetDebugCheckWPP();

            if (boolCheckWPP == true)
            {
                _logger.LogInformation($"Executing WPP check has been specified in the debug file.");
                return true;
            }
            else if (boolCheckWPP == false)
            {
                _logger.LogInformation($"Skipping WPP check has been specified in the debug file.");
                return false;
            }

            // Outside EAI mode a scanner model skips the check; in EAI mode only the /std2 flag
            // can skip it.
            if (!IsEAIMode)
            {
                if (_modelManager.IsScannerModel())
                {
                    _logger.LogInformation($"Since it’s a scanner, WPP check is not required.");
                    return false;
                }
            }
            else
            {
                if (IsWppCheckSkipForEAI)
                {
                    _logger.LogInformation($"Skipping WPP check in EAI mode has been specified by a parameter.");
                    return false;
                }
            }

            return IsWPPSettingOFF();
        }

        /// <summary>
        /// Returns true when the policy value is 1, meaning a change is needed, and false when it
        /// is 0, any other number, or missing.
        /// </summary>
        public bool IsWPPSettingOFF()
        {
            if (GetRegistryHKLMBoolValue(_wpp, _wppValue) == false)
            {
                _logger.LogInformation($"WPP setting OFF.");
                return false;
            }
            else
            {
                _logger.LogInformation($"WPP setting ON.");
                return true;
            }
        }

        /// <summary>
        /// Both no-update methods pass the debug flag through unchanged; no registry or model value
        /// is involved.
        /// </summary>
        public bool IsShowNoUpdateLocal()
        {
            if (_debugManager.GetDebugNoUpdateLocal())
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool IsShowNoUpdateWPP()
        {
            if (_debugManager.GetDebugNoUpdateWPP())
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// On 64-bit Windows the 64-bit registry view is opened explicitly, so a 32-bit process is
        /// not redirected to WOW6432Node. Returns null for a missing subkey or value, otherwise the
        /// value's text.
        /// </summary>
        private string GetHKLMRegistryValue(string keyName, string valueName)
        {
            if (Environment.Is64BitOperatingSystem)
            {
                using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                using (RegistryKey subKey = localKey.OpenSubKey(keyName))
                {
                    if (subKey != null)
                    {
                        object dataValue = subKey.GetValue(valueName);
                        if (dataValue != null)
                        {
                            _logger.LogDebug($"HKLMKeyName: {keyName}, Value: {dataValue.ToString()}");
                            return dataValue.ToString();
                        }
                    }
                }
            }
            else
            {
                return GetHKLMRegistryValue32(keyName, valueName);
            }

            return null;
        }

        private string GetHKLMRegistryValue32(string keyName, string valueName)
        {
            using (RegistryKey subKey = Registry.LocalMachine.OpenSubKey(keyName))
            {
                if (subKey != null)
                {
                    object dataValue = subKey.GetValue(valueName);
                    if (dataValue != null)
                    {
                        _logger.LogDebug($"HKLMKeyName: {keyName}, Value: {dataValue.ToString()}");
                        return dataValue.ToString();
                    }
                }
            }

            return null;
        }

        private string GetHKCURegistryValue(string keyName, string valueName)
        {
            using (RegistryKey subKey = Registry.CurrentUser.OpenSubKey(keyName))
            {
                if (subKey != null)
                {
                    object dataValue = subKey.GetValue(valueName);
                    if (dataValue != null)
                    {
                        _logger.LogDebug($"HKCUKeyName: {keyName}, Value: {dataValue.ToString()}");
                        return dataValue.ToString();
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Opens HKLM in the process's default view, unlike GetHKLMRegistryValue's forced 64-bit
        /// view. Returns true only for a stored 1; a missing subkey or value gives false.
        /// </summary>
        private bool GetRegistryHKLMBoolValue(string keyName, string valueName)
        {
            using (RegistryKey subKey = Registry.LocalMachine.OpenSubKey(keyName))
            {
                if (subKey != null)
                {
                    object dataValue = subKey.GetValue(valueName);
                    if (dataValue != null)
                    {
                        _logger.LogDebug($"HKLMKeyName: {keyName}, Value: {dataValue}");
                        return (int)dataValue == 1;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Arguments containing ".exe" are passed over, and the loop stops at the first remaining
        /// one containing "/std". So "/std2" sets IsEAIMode and IsWppCheckSkipForEAI, and "/std"
        /// sets only IsEAIMode. Given "/std1" and "/std2" as two arguments, only the location skip
        /// is set. Matching is ordinal and case-sensitive.
        /// </summary>
        private void CheckEAIMode(StartupArgs startupArgs)
        {
            string[] args = startupArgs.AppStartupArgs();

            foreach (var arg in args)
            {
                _logger.LogInformation($"StartupParameter: {arg}");

                if (arg.Contains(_fileExtension))
                    continue;

                if (arg.Contains(_EAIMode))
                {
                    IsEAIMode = true;

                    if (arg.Equals(_locCheckNotRequiredForEAI))
                    {
                        IsLocCheckSkipForEAI = true;
                    }

                    if (arg.Equals(_wppCheckNotRequiredForEAI))
                    {
                        IsWppCheckSkipForEAI = true;
                    }

                    _logger.LogInformation($"IsEAIMode: {IsEAIMode}");

                    break;
                }

            }
        }
    }
}
