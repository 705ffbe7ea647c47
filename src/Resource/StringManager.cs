/*
 * Picks one language file at construction and reads one of its sections per call into the small
 * Section classes here, which IniFileRead fills. No result is kept: each GetValueFrom call asks
 * IniFileRead again.
 */
using IniFileReadWrite;

namespace CyleDor.Resource
{
    /// <summary>
    /// StringsData copies this section value by value, renaming the Progress values and
    /// SYSMENU_VerInfo.
    /// </summary>
    internal class SectionBase
    {
        public string TITLE;
        public string BTN_Open;
        public string BTN_Cancel;
        public string BTN_Next;
        public string BTN_Back;
        public string BTN_Finish;
        public string Progress1;
        public string Progress2;
        public string Progress3;
        public string Progress4;
        public string EXP_BTN_Next;
        public string DLG_Cancel;
        public string SYSMENU_VerInfo;
    }

    internal class SectionClickNext
    {
        public string Q_NotChanged;
        public string Q_NotRunExe;
    }

    internal class SectionLocalCheck
    {
        public string Label;
        public string Body;
    }

    internal class SectionWPPCheck
    {
        public string Label;
        public string Body;
    }

    internal class SectionEnding
    {
        public string Body;
    }


    internal class StringManager
    {
        private const string _languageDir = @"_chkres\_string\Language";

        /// <summary>
        /// Prefix of every language file name; the language extension follows it.
        /// </summary>
        public const string StringFile = "string.";

        /// <summary>
        /// Section names, each passed with LangFile to IniFileRead by the matching GetValueFrom
        /// method.
        /// </summary>
        public const string SectionBase = "Base";
        public const string SectionClickNext = "ClickNext";
        public const string SectionLocalCheck = "LocalCheck";
        public const string SectionWPPCheck = "WPPCheck";
        public const string SectionEnding = "Ending";

        /// <summary>
        /// Built from the application base directory, so it does not depend on the working
        /// directory.
        /// </summary>
        private readonly string LanguageDir = System.AppDomain.CurrentDomain.BaseDirectory + _languageDir;
        private string _langFile;

        public string LangFile
        {
            get => _langFile;
            private set => _langFile = value;
        }

        public StringManager()
        {
            GetFilePath();
        }

        /// <summary>
        /// The debug language wins over LanguageManager's, and the extension is used as given, so
        /// "en" names "string.en". Only that first file is checked for existence; if it is missing,
        /// the default language's file is used without a check.
        /// </summary>
        private void GetFilePath()
        {
            var lang = new LanguageManager();
            var debug = new DebugManager();

            string languageFile = System.IO.Path.Combine(LanguageDir, $"{StringFile}{debug.GetDebugLang() ?? lang.GetLangExt()}");
            LangFile = System.IO.File.Exists(languageFile) ? languageFile : System.IO.Path.Combine(LanguageDir, $"{StringFile}{lang.GetDefaultLangExt()}");
        }

        public SectionBase GetValueFromBase()
        {
            return IniFileRead.GetValue<SectionBase>(StringManager.SectionBase, LangFile);
        }

        public SectionClickNext GetValueFromClickNext()
        {
            return IniFileRead.GetValue<SectionClickNext>(StringManager.SectionClickNext, LangFile);
        }

        public SectionLocalCheck GetValueFromLocalCheck()
        {
            return IniFileRead.GetValue<SectionLocalCheck>(StringManager.SectionLocalCheck, LangFile);
        }

        public SectionWPPCheck GetValueFromWPPCheck()
        {
            return IniFileRead.GetValue<SectionWPPCheck>(StringManager.SectionWPPCheck, LangFile);
        }

        public SectionEnding GetValueFromEnding()
        {
            return IniFileRead.GetValue<SectionEnding>(StringManager.SectionEnding, LangFile);
        }
    }
}
