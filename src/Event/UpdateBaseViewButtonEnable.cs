using Prism.Events;

namespace CyleDor.Event
{
    /// <summary>
    /// Published by the main window to turn the current page's button on or off, for example after
    /// the "not changed" dialog returns Back.
    /// </summary>
    public class UpdateBaseViewButtonEnable : PubSubEvent<bool>
    {
    }
}
