/*
 * Holds the text, font size and font weight that a page view binds to. Sizes and weights are
 * copied from ExternalInfoManager.StyleData in the constructor, and derived page view models fill
 * in the text. The button talks to the main window through two events: it listens on
 * UpdateBaseViewButtonEnable so its state can be set from outside, and after a click it publishes
 * UpdateMainWindowEvent.
 */
using CyleDor.Event;
using CyleDor.Manager;
using Microsoft.Extensions.Logging;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using System.Diagnostics;
using System.Windows;

namespace CyleDor.ViewModels
{
    /// <summary>
    /// Base of the pages. Its button opens the settings page named by ShowSetting, then turns
    /// itself off and turns Next on, so that the user moves on once the settings were opened.
    /// </summary>
    public class BaseViewModel : BindableBase
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly ILogger _logger;

        private string _label;
        private string _body;
        private string _myButtonContent;
        private string _showSetting;
        /// <summary>
        /// Starts true so the button can be clicked when the page first shows.
        /// </summary>
        private bool _myButtonEnable = true;

        private int _labelSize;
        /// <summary>
        /// Stays Regular only until the constructor copies the style data.
        /// </summary>
        private FontWeight _labelBold = FontWeights.Regular;
        private int _bodySize;
        private FontWeight _bodyBold = FontWeights.Regular;
        private int _myButtonSize;
        private FontWeight _myButtonBold = FontWeights.Regular;

        public DelegateCommand Click_MyButton { get; }

        public string Label
        {
            get { return this._label; }
            set { SetProperty(ref this._label, value); }
        }

        public string Body
        {
            get { return this._body; }
            set { SetProperty(ref this._body, value); }
        }

        public string MyButtonContent
        {
            get { return this._myButtonContent; }
            set { SetProperty(ref this._myButtonContent, value); }
        }

        /// <summary>
        /// The ms-settings: URI that the button opens.
        /// </summary>
        public string ShowSetting
        {
            get { return this._showSetting; }
            set { SetProperty(ref this._showSetting, value); }
        }

        public bool MyButtonEnable
        {
            get { return this._myButtonEnable; }
            set { SetProperty(ref this._myButtonEnable, value); }
        }

        public int LabelSize
        {
            get { return this._labelSize; }
            set { SetProperty(ref this._labelSize, value); }
        }

        public FontWeight LabelBold
        {
            get { return this._labelBold; }
            set { SetProperty(ref this._labelBold, value); }
        }

        public int BodySize
        {
            get { return this._bodySize; }
            set { SetProperty(ref this._bodySize, value); }
        }

        public FontWeight BodyBold
        {
            get { return this._bodyBold; }
            set { SetProperty(ref this._bodyBold, value); }
        }

        public int MyButtonSize
        {
            get { return this._myButtonSize; }
            set { SetProperty(ref this._myButtonSize, value); }
        }

        public FontWeight MyButtonBold
        {
            get { return this._myButtonBold; }
            set { SetProperty(ref this._myButtonBold, value); }
        }

        public BaseViewModel(IEventAggregator eventAggregator, ExternalInfoManager externalInfoManager, ILogger logger)
        {
            this._eventAggregator = eventAggregator;
            this._logger = logger;

            // These values are copied once, so a later change to StyleData does not reach a page
            // that already exists.
            this.LabelSize = externalInfoManager.StyleData.LabelSize;
            this.LabelBold = externalInfoManager.StyleData.LabelBold;
            this.BodySize = externalInfoManager.StyleData.BodySize;
            this.BodyBold = externalInfoManager.StyleData.BodyBold;
            this.MyButtonSize = externalInfoManager.StyleData.ButtonSize;
            this.MyButtonBold = externalInfoManager.StyleData.ButtonBold;

            Click_MyButton = new DelegateCommand(OnMyButton);
            // Every page instance subscribes to the one shared event, so a single Publish sets the
            // button on all pages created so far, not only the page on screen.
            _eventAggregator.GetEvent<UpdateBaseViewButtonEnable>().Subscribe(value => this.MyButtonEnable = value);
        }

        /// <summary>
        /// Runs in the same order every time: open the settings page, turn this button off, then
        /// enable Next.
        /// </summary>
        private void OnMyButton()
        {
            // Any exception from starting the URI, for example when ShowSetting is null, is only
            // logged. The steps below still run, so Next is enabled even when no settings page
            // opened.
            try
            {
                Process.Start(this.ShowSetting);
            }
            catch
            {
                _logger.LogInformation($"Failed to open the settings: {this.ShowSetting}");
            }

            this.MyButtonEnable = false;
            // The payload true turns the main window's Next button on.
            _eventAggregator.GetEvent<UpdateMainWindowEvent>().Publish(true);
        }
    }
}
