using CyleDor.Event;
using CyleDor.Manager;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

// The tests share the registry, the working directory and the debug ini.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CyleDor.Tests
{
    /// <summary>
    /// The start decision and the page sequence, on files in a working directory of the test's own
    /// and on registry values that each test sets and removes.
    /// </summary>
    public class StartupTests : IDisposable
    {
        private const string Location = @"SOFTWARE\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\location";
        private const string NonPackaged = Location + @"\NonPackaged";
        private const string Wpp = @"SOFTWARE\Policies\Microsoft\Windows NT\Printers\WPP";
        private const string NetworkPrinter = "[DiscInfo]\nFLG_Group=1\n[HardwareInfo]\nFLG_Wifi=1\nFLG_Ether=0\n";

        private readonly string _oldDirectory = Environment.CurrentDirectory;
        private readonly List<string> _written = new List<string>();

        public StartupTests()
        {
            // Under MONO_IOMAP a folder named with backslashes is read but cannot be removed, so the
            // folders stay and each test removes the files it wrote.
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "24H2Checker.Tests")).FullName;
            WriteFile("_model/model.ini", NetworkPrinter);
        }

        public void Dispose()
        {
            _written.ForEach(File.Delete);
            Environment.CurrentDirectory = _oldDirectory;
            SetLocation(null, null, null);
            SetValue(Registry.LocalMachine, Wpp, "WindowsProtectedPrintMode", null);
        }

        /// <summary>
        /// Written beside and then moved, and the folder taken up to the last '/': under MONO_IOMAP
        /// a write or Path.GetDirectoryName would turn a folder named with backslashes into nested
        /// folders.
        /// </summary>
        private void WriteFile(string path, string text)
        {
            Directory.CreateDirectory(path.Substring(0, path.LastIndexOf('/')));
            File.Delete(path);
            File.WriteAllText("write.tmp", text);
            File.Move("write.tmp", path);
            _written.Add(path);
        }

        /// <summary>
        /// Under MONO_IOMAP, File.Exists finds the folder named with backslashes while
        /// File.ReadAllText reads from the nested folders C:/ProgramData/..., so the file goes into
        /// both.
        /// </summary>
        private void WriteDebugIni(string text)
        {
            WriteFile(@"C:\ProgramData\Mivolix\Instnavi/24H2Checker_debug.ini", text);
            WriteFile("C:/ProgramData/Mivolix/Instnavi/24H2Checker_debug.ini", text);
        }

        private static void SetValue(RegistryKey hive, string key, string name, object value)
        {
            using (RegistryKey subKey = hive.CreateSubKey(key))
            {
                if (value == null)
                    subKey.DeleteValue(name, false);
                else
                    subKey.SetValue(name, value);
            }
        }

        private static void SetLocation(string device, string apps, string desktopApps)
        {
            SetValue(Registry.LocalMachine, Location, "Value", device);
            SetValue(Registry.CurrentUser, Location, "Value", apps);
            SetValue(Registry.CurrentUser, NonPackaged, "Value", desktopApps);
        }

        private static void SetWpp(int value) => SetValue(Registry.LocalMachine, Wpp, "WindowsProtectedPrintMode", value);

        private static StartupEnvironment Start(params string[] args) => new StartupEnvironment(NullLogger.Instance, new StartupArgs(args));

        private static string[] Pages(StartupEnvironment env) =>
            new SequenceManager(env).SequenceData.Cast<DictionaryEntry>().Select(e => (string)e.Key).ToArray();

        [Fact]
        public void NextExecutable_IsFoundOnlyWhenTheProgramFolderHoldsTheExeName()
        {
            WriteFile("_chkres/softwareInfo.ini", "[Setting]\nExeName=Missing.exe\n");
            Assert.False(Start().IsExistNextExecutableFile());

            // The shipped ini names the installer stand-in that the build puts beside the program.
            WriteFile("_chkres/softwareInfo.ini", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "_chkres", "softwareInfo.ini")));
            StartupEnvironment env = Start();
            Assert.True(env.IsExistNextExecutableFile());
            Assert.Equal(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Setup.exe"), env.PriusPath);
        }

        [Fact]
        public void EaiSwitches_SkipTheirCheck_AndTheProgramPathIsPassedOver()
        {
            SetWpp(1);

            StartupEnvironment std1 = Start("/opt/app/24H2Checker.exe", "/std1");
            Assert.True(std1.IsEAIMode);
            Assert.False(std1.IsLocationChangeNecessary());
            Assert.True(std1.IsWppChangeNecessary());

            StartupEnvironment std2 = Start("/opt/app/24H2Checker.exe", "/std2");
            Assert.True(std2.IsEAIMode);
            Assert.True(std2.IsLocationChangeNecessary());
            Assert.False(std2.IsWppChangeNecessary());

            // "/std" inside the program path is no switch.
            Assert.False(Start("/std/24H2Checker.exe").IsEAIMode);
        }

        [Fact]
        public void LocationChange_IsNeededUnlessAllThreeValuesAllow_AndNeverForAModelWithoutNetwork()
        {
            SetLocation("Allow", "Allow", "Allow");
            Assert.False(Start().IsLocationChangeNecessary());

            SetLocation("Allow", "Allow", null);
            Assert.True(Start().IsLocationChangeNecessary());

            WriteFile("_model/model.ini", "[DiscInfo]\nFLG_Group=1\n[HardwareInfo]\nFLG_Wifi=0\nFLG_Ether=0\n");
            Assert.False(Start().IsLocationChangeNecessary());
        }

        [Fact]
        public void WppChange_IsNeededWhenThePolicyIsOne_AndNeverForAScanner()
        {
            SetWpp(1);
            Assert.True(Start().IsWppChangeNecessary());

            SetWpp(0);
            Assert.False(Start().IsWppChangeNecessary());

            SetWpp(1);
            WriteFile("_model/model.ini", "[DiscInfo]\nFLG_Group=4\n[HardwareInfo]\nFLG_Wifi=1\nFLG_Ether=1\n");
            Assert.False(Start().IsWppChangeNecessary());
        }

        [Fact]
        public void SequenceData_KeepsTheNeededPagesInOrder_EndingLast()
        {
            SetWpp(1);
            Assert.Equal(new[] { "LocationCheck", "WPPCheck", "Ending" }, Pages(Start()));

            SetLocation("Allow", "Allow", "Allow");
            StartupEnvironment env = Start();
            Assert.Equal(new[] { "WPPCheck", "Ending" }, Pages(env));
            Assert.Equal(2, new SequenceManager(env).SequenceData["WPPCheck"]);

            SetWpp(0);
            Assert.Equal(new[] { "Ending" }, Pages(Start()));
        }

        [Fact]
        public void DebugIni_OverridesTheOsAndTheChecks()
        {
            SetLocation("Allow", "Allow", "Allow");
            WriteDebugIni("[Setting]\nOSCheckSkip=1\n");
            Assert.True(Start().IsLaterThanTargetOS());
            Assert.False(Start().CanLaunchApp());

            WriteDebugIni("[Setting]\nLocal=1\nOSCheckSkip=1\n");
            Assert.True(Start().CanLaunchApp());
            Assert.Equal(new[] { "LocationCheck", "Ending" }, Pages(Start()));

            // Local=0 skips the page although the values say it is needed.
            SetLocation(null, null, null);
            WriteDebugIni("[Setting]\nLocal=0\n");
            Assert.False(Start().IsLocationChangeNecessary());
        }
    }
}
