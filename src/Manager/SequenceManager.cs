/*
 * Builds the ordered list of steps once, at construction: LocationCheck, WPPCheck and Ending, with
 * a check dropped when StartupEnvironment says its change isn't needed. The flag properties
 * forward to StartupEnvironment on every read, so they can disagree with SequenceData, which is
 * never rebuilt.
 */
using System.Collections.Specialized;

namespace CyleDor.Manager
{
    public class SequenceManager
    {
        private static string _locationCheck = "LocationCheck";
        private static string _wppCheck = "WPPCheck";

        /// <summary>
        /// Template copied on each construction; the numbers travel with their keys and are not
        /// renumbered after a removal.
        /// </summary>
        private readonly OrderedDictionary _SequenceBase = new OrderedDictionary()
        {
            {_locationCheck, 1 },
            {_wppCheck, 2 },
            { "Ending", 3 }
        };

        private readonly StartupEnvironment _env;

        public bool IsShowNoUpdateLocal => _env.IsShowNoUpdateLocal();
        public bool IsShowNoUpdateWPP => _env.IsShowNoUpdateWPP();

        public bool IsLocationChangeNecessary => _env.IsLocationChangeNecessary();
        public bool IsWppChangeNecessary => _env.IsWppChangeNecessary();
        public bool IsLocationSettingChanged => _env.IsLocationAccessSettingON();
        public bool IsWppSettingChanged => _env.IsWPPSettingOFF();

        private OrderedDictionary _sequenceData;
        public OrderedDictionary SequenceData 
        {
            get => _sequenceData;
            private set => _sequenceData = value;
        }

        public SequenceManager(StartupEnvironment env)
        {
            _env = env;

            CreateSequenceData();
        }

        private void CreateSequenceData()
        {
            OrderedDictionary sequenceData = new OrderedDictionary();

            foreach (System.Collections.DictionaryEntry entry in _SequenceBase)
            {
                sequenceData.Add(entry.Key, entry.Value);
            }

            // Example: location not needed and WPP needed leaves {WPPCheck: 2, Ending: 3}. Ending
            // is never removed, so the sequence always has at least one step.
            if (!_env.IsLocationChangeNecessary())
            {
                sequenceData.Remove(_locationCheck);
            }

            if (!_env.IsWppChangeNecessary())
            {
                sequenceData.Remove(_wppCheck);
            }

            SequenceData = sequenceData;
        }
    }
}
