/*
 * Loads font and text style settings from style.ini once, in the constructor, and exposes them as
 * WPF types. The font comes from a language-specific DEFAULT section with per-name fallback to the
 * plain DEFAULT section, then from the first name installed on the machine, else the system
 * message font. The size and weight pairs come from five theme sections, with the ini's bold flag
 * turned into a FontWeight.
 */
using CyleDor.Resource;
using System.Windows.Media;
using System.Windows;
using System.Drawing.Text;
using System;


namespace CyleDor.Manager
{
    public class StyleData
    {
        private FontFamily _font;
        private FontFamily _font2;

        private int _titleSize;
        private FontWeight _titleBold;

        private int _labelSize;
        private FontWeight _labelBold;

        private int _bodySize;
        private FontWeight _bodyBold;

        private int _progressSize;
        private FontWeight _progressBold;

        private int _buttonSize;
        private FontWeight _buttonBold;

        private StyleManager _styleManager;

        public FontFamily Font
        {
            get => _font;
            private set => _font = value;
        }

        public FontFamily Font2
        {
            get => _font2;
            private set => _font2 = value;
        }

        public int TitleSize
        {
            get => _titleSize;
            private set => _titleSize = value;
        }

        public FontWeight TitleBold
        {
            get => _titleBold;
            private set => _titleBold = value;
        }

        public int LabelSize
        {
            get => _labelSize;
            private set => _labelSize = value;
        }

        public FontWeight LabelBold
        {
            get => _labelBold;
            private set => _labelBold = value;
        }

        public int BodySize
        {
            get => _bodySize;
            private set => _bodySize = value;
        }

        public FontWeight BodyBold
        {
            get => _bodyBold;
            private set => _bodyBold = value;
        }

        public int ProgressSize
        {
            get => _progressSize;
            private set => _progressSize = value;
        }

        public FontWeight ProgressBold
        {
            get => _progressBold;
            private set => _progressBold = value;
        }

        public int ButtonSize
        {
            get => _buttonSize;
            private set => _buttonSize = value;
        }

        public FontWeight ButtonBold
        {
            get => _buttonBold;
            private set => _buttonBold = value;
        }

        /// <summary>
        /// The font section runs first, but the theme sections don't depend on it; each reads its
        /// own section of style.ini.
        /// </summary>
        public StyleData()
        {
            _styleManager = new StyleManager();

            SetDefaultSection();
            SetTitleSection();
            SetLabelSection();
            SetBodySection();
            SetProgressSection(); 
            SetButtonSection();
        }

        private void SetDefaultSection()
        {
            var lang = new LanguageManager();
            var debug = new DebugManager();
            // The debug language wins over LanguageManager's. The extension is upper-cased and
            // appended to "DEFAULT.", so "en" gives the section "DEFAULT.EN".
            var langSection = $"{StyleManager.SectionDefaultLang}{debug.GetDebugLang()?.ToUpper() ?? lang.GetLangExt().ToUpper()}";

            SectionDefault langStyle = _styleManager.GetValueFromDefault(langSection);
            SectionDefault defaultStyle = _styleManager.GetValueFromDefault(StyleManager.SectionDefault);

            // Each name falls back on its own: a language section that sets only Font2 still takes
            // Font from DEFAULT.
            string tempFontName = langStyle.Font ?? defaultStyle.Font;
            string tempFontName2 = langStyle.Font2 ?? defaultStyle.Font2;

            SetFont(tempFontName, tempFontName2);
        }

        /// <summary>
        /// Tries font, then font2, then the system message font; the result always goes into Font.
        /// A null name never matches, so it falls through to the next choice.
        /// </summary>
        private void SetFont(string font, string font2)
        {
            if (IsFontAvailable(font))
            {
                Font = new FontFamily(font);
            }
            else if (IsFontAvailable(font2))
            {
                Font = new FontFamily(font2);
            }
            else
            {
                Font = SystemFonts.MessageFontFamily;
            }
        }

        /// <summary>
        /// Builds a fresh InstalledFontCollection on every call and compares family names
        /// case-insensitively; SetFont may call it twice.
        /// </summary>
        private static bool IsFontAvailable(string fontName)
        {
            using (InstalledFontCollection fontsCollection = new InstalledFontCollection())
            {
                foreach (System.Drawing.FontFamily family in fontsCollection.Families)
                {
                    if (family.Name.Equals(fontName, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Each theme method reads its section twice, once for Size and once for Bold. A true Bold
        /// maps to FontWeights.Bold and false to FontWeights.Regular.
        /// </summary>
        private void SetTitleSection()
        {
            TitleSize = _styleManager.GetValueFromTheme(StyleManager.SectionTitle).Size;
            TitleBold = _styleManager.GetValueFromTheme(StyleManager.SectionTitle).Bold ? FontWeights.Bold : FontWeights.Regular;
        }

        private void SetLabelSection()
        {
            LabelSize = _styleManager.GetValueFromTheme(StyleManager.SectionLabel).Size;
            LabelBold = _styleManager.GetValueFromTheme(StyleManager.SectionLabel).Bold ? FontWeights.Bold : FontWeights.Regular;
        }

        private void SetBodySection()
        {
            BodySize = _styleManager.GetValueFromTheme(StyleManager.SectionBody).Size;
            BodyBold = _styleManager.GetValueFromTheme(StyleManager.SectionBody).Bold ? FontWeights.Bold : FontWeights.Regular;
        }

        private void SetProgressSection()
        {
            ProgressSize = _styleManager.GetValueFromTheme(StyleManager.SectionProgress).Size;
            ProgressBold = _styleManager.GetValueFromTheme(StyleManager.SectionProgress).Bold ? FontWeights.Bold : FontWeights.Regular;
        }

        private void SetButtonSection()
        {
            ButtonSize = _styleManager.GetValueFromTheme(StyleManager.SectionButton).Size;
            ButtonBold = _styleManager.GetValueFromTheme(StyleManager.SectionButton).Bold ? FontWeights.Bold : FontWeights.Regular;
        }
    }
}
