/*
 * Sets only the final page's body text. Label, button text and ShowSetting stay null.
 */
using CyleDor.Manager;
using Microsoft.Extensions.Logging;
using Prism.Events;

namespace CyleDor.ViewModels
{
    /// <summary>
    /// Last page: the settings are done, and Next starts the installer.
    /// </summary>
    public class EndingViewModel : BaseViewModel
    {
        public EndingViewModel(IEventAggregator eventAggregator, ExternalInfoManager externalInfoManager, ILogger logger)
           : base(eventAggregator, externalInfoManager, logger)
        {
            try
            {
                this.Body = externalInfoManager.StringData.EndingBody;
            }
            catch
            {
                // Any failure reading StringData is logged and leaves Body null.
                logger.LogInformation("Failed to set the properties of EndingView.");
            }
        }
    }
}
