/*
 * Reads settings from INI files into small objects whose public field names double as key names,
 * and exposes them through three managers: debug switches from a fixed file, UI language data
 * under the application folder, and model flags from a path relative to the working directory.
 * Every read goes through IniFileRead.GetValue. It creates the object, then, for each public
 * field, re-reads and re-parses the whole file through GetIniFileData and converts the text by the
 * field's type. The debug and language managers cache nothing, so each getter sees the file's
 * current content, while ModelManager reads once in its constructor.
 */
using IniFileReadWrite;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;


namespace CyleDor.Resource
{
    internal class DebugInfo
    {
        /// <summary>
        /// The field name is the key looked up in the Language section; it stays null when that key
        /// is missing or its value is empty.
        /// </summary>
        public string FileExt;
    }

    /// <summary>
    /// Each field name is read as a key of the Setting section; the nullable fields become null
    /// when the value is absent or not an integer, the plain bools false.
    /// </summary>
    internal class DebugSetting
    {
        public bool? Local;
        public bool? WPP;
        public bool NoUpdateLocal;
        public bool NoUpdateWPP;
        public bool OSCheckSkip;
    }

    public class DebugManager
    {
        /// <summary>
        /// The const fields used here are compile-time constants, so declaring them further down
        /// does not affect this initializer.
        /// </summary>
        private readonly string _iniPath = Path.Combine(_debugDir, _debugIni);
        private string IniPath { get { return this._iniPath; } }

        private const string _debugDir = @"C:\ProgramData\Mivolix\Instnavi";
        private const string _debugIni = "24H2Checker_debug.ini";

        private const string _sectionLanguage = "Language";
        private const string _sectionSetting = "Setting";

        public DebugManager()
        {

        }

        public string GetDebugLang()
        {
            // Returns null if the file, the section or the key is missing or the value is empty,
            // because string fields are only set for non-empty text.
            return IniFileRead.GetValue<DebugInfo>(_sectionLanguage, this.IniPath).FileExt;
        }

        public bool? GetDebugCheckLocal()
        {
            // Each getter re-reads the file, so edits take effect on the next call; for example
            // Local=1 gives true, Local=0 false, and Local=yes or no key at all gives null.
            return IniFileRead.GetValue<DebugSetting>(_sectionSetting, this._iniPath).Local;
        }

        public bool? GetDebugCheckWPP()
        {
            return IniFileRead.GetValue<DebugSetting>(_sectionSetting, this._iniPath).WPP;
        }

        public bool GetDebugNoUpdateLocal()
        {
            return IniFileRead.GetValue<DebugSetting>(_sectionSetting, this._iniPath).NoUpdateLocal;
        }

        public bool GetDebugNoUpdateWPP()
        {
            return IniFileRead.GetValue<DebugSetting>(_sectionSetting, this._iniPath).NoUpdateWPP;
        }

        public bool GetDebugOSCheckSkip()
        {
            return IniFileRead.GetValue<DebugSetting>(_sectionSetting, this._iniPath).OSCheckSkip;
        }
    }
}

namespace IniFileReadWrite
{
    internal class IniFileRead
    {
        /// <summary>
        /// iniファイルから指定されているbeanに値を格納します
        /// セクションの読み取りはできません
        /// </summary>
        public static T GetValue<T>(string section, string path)
        {
            // ベース
            T result = (T)Activator.CreateInstance(typeof(T));
            // GetFields without flags returns the public fields; every one is filled with its own
            // file read, so a type with three fields parses the file three times.
            FieldInfo[] fis = typeof(T).GetFields();

            foreach (var fi in fis)
            {
                // Non-numeric or missing text makes TryParse yield 0, so int fields fall back to
                // 0.
                if (fi.FieldType == typeof(int))
                {
                    int value;
                    int.TryParse(GetIniFileData(section, fi.Name, path), out value);
                    fi.SetValue(result, value);
                }
                else if (fi.FieldType == typeof(bool))
                {
                    // Any nonzero integer is true: "2" and "-1" give true, while "0", "abc" or a
                    // missing key give false.
                    int value;
                    int.TryParse(GetIniFileData(section, fi.Name, path), out value);
                    bool boolValue = value != 0;
                    fi.SetValue(result, boolValue);
                }
                else if (fi.FieldType == typeof(bool?))
                {
                    int value;
                    // Unlike a plain bool, a failed parse is kept apart as null, so callers can
                    // tell an unset value from 0.
                    if (int.TryParse(GetIniFileData(section, fi.Name, path), out value))
                    {
                        bool? nullableBoolValue = value != 0;
                        fi.SetValue(result, nullableBoolValue);
                    }
                    else
                    {
                        fi.SetValue(result, null);
                    }
                }
                else
                {
                    // Any other field type is handled as text; empty or missing text leaves the
                    // field at the value it got from construction.
                    string sValue = GetIniFileData(section, fi.Name, path);
                    if (!string.IsNullOrEmpty(sValue))
                        fi.SetValue(result, sValue);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns null only when the file does not exist, otherwise the value text or an empty
        /// string when the section or key is absent; the callers' TryParse and IsNullOrEmpty treat
        /// both alike.
        /// </summary>
        private static string GetIniFileData(string section, string key, string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }

            string strRet = string.Empty;
            string iniFileData = File.ReadAllText(path);

            var dictionaryList = new Dictionary<string, Dictionary<string, string>>();
            string currentSection = null;

            {
                // Lines are split on CRLF or LF and are not trimmed, so a section header or a ';'
                // comment must start in the first column.
                foreach (var line in iniFileData.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None))
                {
                    if (string.IsNullOrWhiteSpace(line) || line.StartsWith(";")) continue; // skip empty lines & comments

                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        // Trim strips only bracket characters, so "[Setting]" becomes "Setting"; a
                        // repeated header reuses the existing dictionary and merges its keys.
                        currentSection = line.Trim('[', ']');
                        if (!dictionaryList.ContainsKey(currentSection))
                            dictionaryList[currentSection] = new Dictionary<string, string>();
                        continue;
                    }

                    // Splitting into at most two parts keeps later '=' signs in the value: "A=b=c"
                    // gives key A and value "b=c"; lines with no '=' are ignored.
                    var parts = line.Split(new[] { '=' }, 2);
                    if (parts.Length == 2)
                    {
                        string valueKey = parts[0].Trim();
                        // Every double quote is removed, not only surrounding ones, and a later
                        // duplicate key overwrites an earlier one.
                        string valueData = parts[1].Trim().Replace("\"", "");
                        dictionaryList[currentSection][valueKey] = valueData;
                    }
                }

                Dictionary<string, string> sectionDictionary;
                // Both lookups use the default string comparison and are case-sensitive, so
                // section and field names must match the file exactly.
                if (dictionaryList.TryGetValue(section, out sectionDictionary) && sectionDictionary.TryGetValue(key, out string value))
                {
                    strRet = value;
                }
                // The two characters backslash and n inside a value become a real line break, so a
                // value written as a\nb reads as two lines.
                if (strRet.Contains(@"\n"))
                {
                    strRet = strRet.Replace(@"\n", System.Environment.NewLine);
                }

                return strRet;
            }
        }
    }
}

namespace CyleDor.Resource
{
    internal class LanguageInfo
    {
        public string LangExt;
        public bool RTL;
    }

    public class LanguageManager
    {
        private const string _stringDir = @"_chkres\_string";
        private const string _languageInfoIni = "LanguageInfo.ini";

        private const string _defaultLang = "EN";

        /// <summary>
        /// BaseDirectory is string-concatenated with the subfolder rather than combined, so the
        /// separator between them comes from the end of BaseDirectory.
        /// </summary>
        private readonly string iniPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory + _stringDir, _languageInfoIni);

        private string _language;
        public string Language
        {
            get { return this._language; }
            set { this._language = value; }
        }

        public LanguageManager()
        {
            this.CheckCurrentCulture();
        }

        private void CheckCurrentCulture()
        {
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
            // Four region cultures map to their own codes and all others use the upper-cased
            // two-letter language: fr-CA gives CF, fr-FR gives FR, ja-JP gives JA; the result
            // names the INI section read later.
            this.Language = EAILanguages.TryGetValue(culture.Name, out string eaiCulture) ? eaiCulture : culture.TwoLetterISOLanguageName.ToUpper();
        }

        public string GetLangExt()
        {
            // GetValue always returns an object, so the fallback fires when LangExt is null (no
            // section for this language, no LangExt key, or no file) and the EN section is used
            // instead.
            return (this.GetValue(this.Language)?.LangExt) ?? this.GetDefaultLangExt();
        }

        public string GetDefaultLangExt()
        {
            return this.GetValue(_defaultLang).LangExt;
        }

        public bool GetRTL()
        {
            // A missing section or key reads as false, so an unknown language lays out left to
            // right.
            return this.GetValue(this.Language).RTL;
        }

        private LanguageInfo GetValue(string section)
        {
            return IniFileRead.GetValue<LanguageInfo>(section, this.iniPath);
        }

        private static readonly Dictionary<string, string> EAILanguages = new Dictionary<string, string>()
        {
            { "en-US", "US" },
            { "fr-CA", "CF" },
            { "es-MX", "MX" },
            { "pt-BR", "BP" }
        };
    }

    /// <summary>
    /// As with the other section classes, the public field names are the INI keys GetValue looks
    /// up, so renaming a field changes which key is read.
    /// </summary>
    internal class SectionDicsInfo
    {
        public int FLG_Group;
    }

    internal class SectionHardwareInfo
    {
        public bool FLG_Wifi;
        public bool FLG_Ether;
    }

    internal class ModelManager
    {
        private const string _modelDir = "_model";
        private const string _modelIni = "model.ini";
        /// <summary>
        /// A relative path, resolved against the process's current directory rather than the
        /// application folder.
        /// </summary>
        private readonly string iniPath = Path.Combine(_modelDir, _modelIni);

        //Scannerシリーズ
        private const string _sectionDiscInfo = "DiscInfo";
        private const string _sectionHardwareInfo = "HardwareInfo";
        private const int _groupScanner = 4;
        private int _flgGroup = 0;
        private bool _flgWifi = false;
        private bool _flgEther = false;

        private int FlgGroup
        {
            get { return this._flgGroup; }
            set { this._flgGroup = value; }
        }
        private bool FlgWifi
        {
            get { return this._flgWifi; }
            set { this._flgWifi = value; }
        }
        private bool FlgEther
        {
            get { return this._flgEther; }
            set { this._flgEther = value; }
        }

        public ModelManager()
        {
            this.Initialize();
        }

        private void Initialize()
        {
            try
            {
                // The HardwareInfo section is parsed twice, once per flag; an exception is
                // swallowed and leaves the flags not yet assigned at 0 and false.
                this.FlgGroup = IniFileRead.GetValue<SectionDicsInfo>(_sectionDiscInfo, this.iniPath).FLG_Group;
                this.FlgWifi = IniFileRead.GetValue<SectionHardwareInfo>(_sectionHardwareInfo, this.iniPath).FLG_Wifi;
                this.FlgEther = IniFileRead.GetValue<SectionHardwareInfo>(_sectionHardwareInfo, this.iniPath).FLG_Ether;
            }
            catch { }
        }

        public bool IsScannerModel()
        {
            return this.FlgGroup == _groupScanner;
        }

        public bool IsNwModel()
        {
            // True when either network flag reads nonzero, for example FLG_Wifi=0 with FLG_Ether=1
            // gives true.
            if (!this.FlgWifi && !this.FlgEther)
            {
                return false;
            }
            return true;
        }
    }

    internal class SectionVersion
    {
        public string DriverVer;
    }

    internal class SectionSetting
    {
        public string ExeName;
    }
}
