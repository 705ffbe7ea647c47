using CyleDor.Manager;
using Microsoft.Extensions.Logging;
using Prism.Events;

namespace CyleDor.ViewModels
{
    /// <summary>
    /// Page asking the user to allow location access. Its button opens the Windows location privacy
    /// page, where the values that StartupEnvironment reads are set.
    /// </summary>
    public class LocationCheckViewModel : BaseViewModel
    {
        private static string _setting_Location = "ms-settings:privacy-location"; //プライバシーとセキュリティ＞位置情報

        public LocationCheckViewModel(IEventAggregator eventAggregator, ExternalInfoManager externalInfoManager, ILogger logger)
           : base(eventAggregator, externalInfoManager, logger)
        {
            this.Initialize(externalInfoManager, logger);
            this.ShowSetting = _setting_Location;
        }

        private void Initialize(ExternalInfoManager exInfo, ILogger logger)
        {
            try
            {
                this.Label = exInfo.StringData.LocalCheckLabel;
                this.Body = exInfo.StringData.LocalCheckBody;
                this.MyButtonContent = exInfo.StringData.BTN_Open;
            }
            catch
            {
                logger.LogInformation("Failed to set the properties of LocationCheckView.");
            }
        }
    }
}
