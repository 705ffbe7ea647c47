/*
 * Sets up the printer check page by filling the base page's label, body and button text from
 * ExternalInfoManager and assigning the printers settings URI to ShowSetting.
 */
using CyleDor.Manager;
using Microsoft.Extensions.Logging;
using Prism.Events;
using Prism.Regions;

namespace CyleDor.ViewModels
{
    public class WPPCheckViewModel : BaseViewModel
    {
        private static string _setting_Printers = "ms-settings:printers"; //Bluetoothとデバイス＞プリンターとスキャナー

        public WPPCheckViewModel(IEventAggregator eventAggregator, ExternalInfoManager externalInfoManager, ILogger logger)
           : base(eventAggregator, externalInfoManager, logger)
        {
            this.Initialize(externalInfoManager, logger);
            this.ShowSetting = _setting_Printers;
        }

        /// <summary>
        /// An exception is logged and leaves the text properties not yet assigned unset.
        /// </summary>
        private void Initialize(ExternalInfoManager exInfo, ILogger logger)
        {
            try
            {
                this.Label = exInfo.StringData.WppCheckLabel;
                this.Body = exInfo.StringData.WppCheckBody;
                this.MyButtonContent = exInfo.StringData.BTN_Open;
            }
            catch
            {
                logger.LogInformation("Failed to set the properties of WPPCheckView.");
            }
        }
    }
}
