/*
 * Holds the startup argument array and hands that same array reference back on request.
 */
using Prism.Events;

namespace CyleDor.Event
{
    public class StartupArgs
    {
        private readonly string[] _startupArgs;

        public StartupArgs(string[] startupArgs)
        {
            _startupArgs = startupArgs;
        }

        public string[] AppStartupArgs()
        {
            return _startupArgs;
        }
    }
}
