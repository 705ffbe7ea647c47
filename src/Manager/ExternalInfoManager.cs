/*
 * Keeps one lazily created shared object that holds string data, style data and a text flow
 * direction. The private constructor fills all three, choosing right-to-left when the language
 * manager reports RTL.
 */
using System.Windows;

namespace CyleDor.Manager
{
    public class ExternalInfoManager
    {
        /// <summary>
        /// Created on the first read of Instance and then returned by every later read.
        /// </summary>
        private static ExternalInfoManager instance;

        private System.Windows.FlowDirection _flowDirection;

        public static ExternalInfoManager Instance 
        { 
            get
            {
                if (instance == null)
                {
                    instance = new ExternalInfoManager();
                }
                return instance;
            } 
        }

        public StringsData StringData { get; private set; }

        public StyleData StyleData { get; private set; }

        public FlowDirection FlowDirection
        {
            get
            {
                return _flowDirection;
            }
            set
            {
                _flowDirection = value;
            }
        }

        /// <summary>
        /// Private, so Instance is the only way to get an object.
        /// </summary>
        private ExternalInfoManager()
        {
            Initialize();
        }

        private void Initialize()
        {
            StringData = new StringsData();
            StyleData = new StyleData();

            Resource.LanguageManager languageManager = new Resource.LanguageManager();
            // This sets only the starting direction; the public setter can replace it later.
            FlowDirection = languageManager.GetRTL() ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
        }
    }
}
