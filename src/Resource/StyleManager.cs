/*
 * Reads style.ini from _chkres\_string under the application base directory. The DEFAULT and
 * DEFAULT.<language> sections give font names; the other sections give a size and a bold flag.
 */
using IniFileReadWrite;

namespace CyleDor.Resource
{
    internal class SectionDefault
    {
        public string Font;
        public string Font2;
    }

    internal class SectionTheme
    {
        public int Size;
        public bool Bold;
    }


    internal class StyleManager
    {
        private const string _stringDir = @"_chkres\_string";
        private const string _styleIni = @"style.ini";

        public const string SectionDefault = "DEFAULT";
        /// <summary>
        /// StyleData appends the upper-cased language extension to this prefix.
        /// </summary>
        public const string SectionDefaultLang = "DEFAULT.";
        public const string SectionTitle = "TITLE";
        public const string SectionLabel = "LABEL";
        public const string SectionBody = "BODY";
        public const string SectionProgress = "PROGRESS";
        public const string SectionButton = "BTN";

        /// <summary>
        /// Static, so the path is fixed once for the process, and every call hands this same path
        /// to IniFileRead.
        /// </summary>
        private static string iniPath = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory + _stringDir, _styleIni);
 
        public SectionDefault GetValueFromDefault(string section)
        {
            return IniFileRead.GetValue<SectionDefault>(section, iniPath);
        }

        public SectionTheme GetValueFromTheme(string section)
        {
            return IniFileRead.GetValue<SectionTheme>(section, iniPath);
        }
    }
}
