using Prism.Events;

namespace CyleDor.Event
{
    /// <summary>
    /// Published by the pages to turn the main window's Next button on or off.
    /// </summary>
    public class UpdateMainWindowEvent : PubSubEvent<bool>
    {
    }
}
