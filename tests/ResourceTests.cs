/*
 * Checks the files shipped with the program. StringsData and LanguageManager read the text and
 * language resources found under the program folder, and the copied NLog.config is loaded into a
 * private LogFactory. The constructor runs before every test, so the base-path change is made
 * before any resource path is built from it.
 */
using CyleDor.Logger;
using CyleDor.Manager;
using CyleDor.Resource;
using NLog;
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using Xunit;

namespace CyleDor.Tests
{
    /// <summary>
    /// The shipped text and language files, and the log target that NLog.config names.
    /// </summary>
    public class ResourceTests
    {
        /// <summary>
        /// The code appends "_chkres\..." to the program folder, which on Windows ends with a
        /// separator; the Mono test host's does not, so the separator is added here.
        /// </summary>
        public ResourceTests()
        {
            // The setup object is fetched by reflection and changed in place. The EndsWith check
            // keeps a later test instance from adding a second slash.
            var setup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(AppDomain.CurrentDomain);
            if (!setup.ApplicationBase.EndsWith("/"))
                setup.ApplicationBase += "/";
        }

        [Fact]
        public void StringsData_ReadsEachSectionOfTheShippedEnglishFile()
        {
            var strings = new StringsData();

            Assert.Equal("Next", strings.BTN_Next);
            Assert.Equal("The setting has not been changed." + Environment.NewLine
                + "Click Back to change it, or Finish to end the installation.", strings.Q_NotChanged);
            Assert.Equal("Allow location access", strings.LocalCheckLabel);
            Assert.Equal("Turn off Windows protected print mode", strings.WppCheckLabel);
            Assert.StartsWith("The settings are ready.", strings.EndingBody);
        }

        [Fact]
        public void LanguageManager_FallsBackToEnglish_ForACultureWithoutSection()
        {
            // The culture belongs to the thread, and the thread may run other tests, so finally
            // restores it even when an assertion fails.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                var language = new LanguageManager();
                // The invariant culture's two-letter code is "iv". With no section for it, the
                // test expects Language to keep that code, while the extension and the
                // right-to-left flag come from English.
                Assert.Equal("IV", language.Language);
                Assert.Equal("en", language.GetLangExt());
                Assert.False(language.GetRTL());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ShippedLogTarget_WritesFromDebugUp_OnlyWhileItsFileExists()
        {
            // A separate LogFactory keeps the global LogManager configuration untouched.
            LogFactory factory = new LogFactory().Setup()
                .LoadConfigurationFromFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NLog.config")).LogFactory;
            string file = Path.Combine(Path.GetTempPath(), "24H2Checker.Tests.log");
            // File.Delete does not throw when the file is absent, so the test starts from no file
            // whatever an earlier run left.
            File.Delete(file);
            factory.Configuration.FindTargetByName<ConditionalFileTarget>("logfile").FileName = file;
            NLog.Logger logger = factory.GetLogger("test");

            logger.Info("not written");
            Assert.False(File.Exists(file));

            // Once the empty file exists, the conditional target writes to it.
            File.WriteAllText(file, "");
            logger.Trace("below Debug");
            logger.Debug("written");
            Assert.EndsWith("DEBUG written\n", File.ReadAllText(file));
            File.Delete(file);
        }
    }
}
