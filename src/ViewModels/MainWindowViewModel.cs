/*
 * Drives the main installer window: it checks the startup environment, fills the window text and
 * style from ExternalInfoManager, and steps through the pages named in SequenceManager's ordered
 * SequenceData. The Loaded command shows the first page. Next takes the active content view's type
 * name as the current key, may stop on a not-changed dialog, and otherwise sends the content
 * region to the following key while the status region gets that entry's value plus skip flags.
 * Every exit sets ExitCode to 0 or 1 before shutdown, and pressing Next on the Ending page starts
 * the process at PriusPath.
 */
using Microsoft.Extensions.Logging;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Services.Dialogs;
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using CyleDor.Event;
using CyleDor.Manager;

namespace CyleDor.ViewModels
{
    public class MainWindowViewModel : BindableBase, INotifyPropertyChanged
    {
        /// <summary>
        /// These parameter names are also read by StatusBarViewModel, so both sides must keep the
        /// same strings.
        /// </summary>
        private static string _paramID = "ID";
        private static string _skipLocCheck = "SkipLocationCheck";
        private static string _skipWppCheck = "SkipWPPCheck";

        private static string _appName = "Mivolix Installer";

        private static string _contentRegion = "ContentRegion";
        private static string _statusRegion = "StatusRegion";

        /// <summary>
        /// OnNext compares these with the active view's type name and also uses them as
        /// SequenceData keys and navigation targets.
        /// </summary>
        private static string _locationCheck = "LocationCheck";
        private static string _wppCheck = "WPPCheck";
        private static string _ending = "Ending";

        private readonly IRegionManager _regionManager;
        private readonly IEventAggregator _eventAggregator;
        private readonly ExternalInfoManager _exInfo;
        private readonly StartupEnvironment _startupEnvironment;
        private readonly SequenceManager _sequence;
        private readonly IDialogService _dialogService;
        private readonly ILogger _logger;

        private int _exitCode;
        private FlowDirection _flowdirection;
        private FontFamily _font;
        private string _title;
        private int _titleSize;
        private FontWeight _titleBold = FontWeights.Regular;

        private int _myButtonSize;
        private FontWeight _myButtonBold = FontWeights.Regular;
        private string _cancelButtonContent;
        private Visibility _cancelButtonVisibility;
        private string _nextButtonContent;
        private bool _nextButtonEnable;
        /// <summary>
        /// Lets the debug-forced not-changed dialog appear once per page: OnShowDialog clears it,
        /// and reaching WPPCheck or Ending sets it again.
        /// </summary>
        private bool IsShowNoUpdateDlgOnce { get; set; }

        public DelegateCommand Click_Next { get; }
        public DelegateCommand Click_Cancel { get; }

        public ICommand LoadedCommand { get; private set; }

        public int ExitCode
        {
            get { return this._exitCode; }
            set { SetProperty(ref this._exitCode, value); }
        }

        public string AppName { get { return _appName; } }

        public FlowDirection FlowDirection
        {
            get { return this._flowdirection; }
            set { SetProperty(ref this._flowdirection, value); }
        }

        public FontFamily Font
        {
            get { return this._font; }
            set { SetProperty(ref this._font, value); }
        }

        public string TitleText
        {
            get { return this._title; }
            set { SetProperty(ref this._title, value); }
        }
        public int TitleSize
        {
            get { return this._titleSize; }
            set { SetProperty(ref this._titleSize, value); }
        }

        public FontWeight TitleBold
        {
            get { return this._titleBold; }
            set { SetProperty(ref this._titleBold, value); }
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

        public string CancelButtonContent
        {
            get { return this._cancelButtonContent; }
            set { SetProperty(ref this._cancelButtonContent, value); }
        }

        public Visibility CancelButtonVisibility
        {
            get { return this._cancelButtonVisibility; }
            set { SetProperty(ref this._cancelButtonVisibility, value); }
        }

        public string NextButtonContent
        {
            get { return this._nextButtonContent; }
            set { SetProperty(ref this._nextButtonContent, value); }
        }

        public bool NextButtonEnable
        {
            get { return this._nextButtonEnable; }
            set { SetProperty(ref this._nextButtonEnable, value); }
        }

        public MainWindowViewModel(IRegionManager regionManager,
            IEventAggregator eventAggregator,
            ExternalInfoManager externalInfoManager,
            StartupEnvironment startupEnvironment,
            IDialogService dialogService,
            StartupArgs startupArgs,
            ILogger logger)
        {
            this._exInfo = externalInfoManager;
            this._eventAggregator = eventAggregator;
            this._startupEnvironment = startupEnvironment;
            this._regionManager = regionManager;
            this._dialogService = dialogService;
            this._logger = logger;

            _logger.LogInformation("=== Application start ===");
            _sequence = new SequenceManager(_startupEnvironment);
            _eventAggregator.GetEvent<UpdateMainWindowEvent>().Subscribe(OnNextButtonEnableEvent);

            // Runs before Initialize and before the commands exist, and may already request
            // shutdown or start the installer.
            this.CheckStartupEnvironment();
            this.Initialize();

            LoadedCommand = new DelegateCommand(OnInitializeContent);
            Click_Next = new DelegateCommand(OnNext);
            Click_Cancel = new DelegateCommand(OnExit);
        }

        private void CheckStartupEnvironment()
        {
            // A missing next file is fatal only outside EAI mode; in EAI mode the check continues
            // to CanLaunchApp.
            if (!_startupEnvironment.IsExistNextExecutableFile() && !_startupEnvironment.IsEAIMode)
            {
                //異常終了
                this._logger.LogInformation("No files to execute next");
                this.ErrorExitApplication();
                return;
            }
            // When the app cannot launch, EAI mode exits with code 0 and manual mode hands over to
            // LaunchPrius; when it can, nothing happens here and the wizard proceeds.
            if (!_startupEnvironment.CanLaunchApp())
            {
                if (_startupEnvironment.IsEAIMode)
                {
                    //正常終了
                    this._logger.LogInformation("The installer environment is ready. The application will now close.");
                    this.ExitApplication();
                    return;
                }
                else
                {
                    //マニュアルインストーラ起動
                    this._logger.LogInformation("The installer environment is ready. The installer will now start.");
                    this.LaunchPrius();
                }
            }
        }

        private void OnNext()
        {
            // The page is identified by the active view's class name, which must match a
            // SequenceData key.
            var activeView = this._regionManager.Regions[_contentRegion].ActiveViews.FirstOrDefault();
            string currentPageName = activeView?.GetType().Name;
            if (currentPageName.Equals(_ending))
            {
                this._logger.LogInformation("The application will close, and the installer will start.");
                this.LaunchPrius();
                return;
            }
            else if (currentPageName.Equals(_locationCheck))
            {
                // The debug flag forces the dialog on the first Next press only;
                // IsShowNoUpdateDlgOnce is false afterwards, so a second press goes on to the
                // check below.
                if (this._sequence.IsShowNoUpdateLocal && this.IsShowNoUpdateDlgOnce)
                {
                    //デバックオプションでノーチェンジ判定ダイヤログを表示する
                    this._logger.LogInformation("The display of the NotChanged dialog has been specified in the debug file.");
                    this.OnShowDialog();
                    return;
                }

                // When IsLocationSettingChanged is true the not-changed dialog is shown and
                // navigation stops; unlike the debug case, this is not limited to once.
                if (this._sequence.IsLocationSettingChanged)
                {
                    // 変更なしの場合、ノーチェンジ判定ダイヤログを表示する
                    this._logger.LogInformation("The location settings have not been updated.");
                    this.OnShowDialog();
                    return;
                }
            }
            else if (currentPageName.Equals(_wppCheck))
            {
                if (this._sequence.IsShowNoUpdateWPP && this.IsShowNoUpdateDlgOnce)
                {
                    //デバックオプションでノーチェンジ判定ダイヤログを表示する
                    this._logger.LogInformation("The display of the NotChanged dialog has been specified in the debug file.");
                    this.OnShowDialog();
                    return;
                }

                if (this._sequence.IsWppSettingChanged)
                {
                    // 変更なしの場合、ノーチェンジ判定ダイヤログを表示する
                    this._logger.LogInformation("The WPP settings have not been updated.");
                    this.OnShowDialog();
                    return;
                }
            }
            // Example: with keys LocationCheck, WPPCheck, Ending and current page LocationCheck,
            // index 0 becomes 1 and the target is WPPCheck. Only WPPCheck and Ending targets are
            // handled, so any other next key leaves the window as it is.
            int currentIndex = GetDictionaryIndexByKey(this._sequence.SequenceData, currentPageName);
            int nextIndex = ++currentIndex;
            DictionaryEntry target = this._sequence.SequenceData.Cast<DictionaryEntry>().ElementAt(nextIndex);

            if (target.Key.Equals(_wppCheck))
            {
                //WPPチェック画面表示
                this._logger.LogInformation("Displaying the WPP check screen.");
                this.Navigate(_wppCheck);
                // The status bar gets this page's SequenceData value as its ID, plus skip flags
                // from NavigationParameters.
                this.NavigateToProgressArea("StatusBar", this.NavigationParameters(this._sequence.SequenceData[_wppCheck]));
                // Next stays disabled until the new page publishes UpdateMainWindowEvent with
                // true.
                this.NextButtonEnable = false;
                this.IsShowNoUpdateDlgOnce = true;
                return;
            }
            else if (target.Key.Equals(_ending))
            {
                // In EAI mode the app is asked to shut down with exit code 0 at this point.
                if (this._startupEnvironment.IsEAIMode)
                {
                    this.ExitApplication();
                }

                //完了確認画面表示
                this._logger.LogInformation("Displaying the Ending screen.");
                this.Navigate(_ending);
                this.NavigateToProgressArea("StatusBar", this.NavigationParameters(this._sequence.SequenceData[_ending]));
                this.CancelButtonVisibility = Visibility.Hidden;
                this.IsShowNoUpdateDlgOnce = true;
                return;
            }
        }

        private void Initialize()
        {
            try
            {
                // An exception stops the assignments where it occurs; because
                // IsShowNoUpdateDlgOnce is set last, it then stays false and the debug-forced
                // dialogs do not appear.
                this.FlowDirection = this._exInfo.FlowDirection;
                this.Font = this._exInfo.StyleData.Font;
                this.TitleText = this._exInfo.StringData.TITLE;
                this.TitleSize = this._exInfo.StyleData.TitleSize;
                this.TitleBold = this._exInfo.StyleData.TitleBold;
                this.MyButtonSize = this._exInfo.StyleData.ButtonSize;
                this.MyButtonBold = this._exInfo.StyleData.ButtonBold;
                this.NextButtonContent = this._exInfo.StringData.BTN_Next;
                this.CancelButtonContent = this._exInfo.StringData.BTN_Cancel;
                this.IsShowNoUpdateDlgOnce = true;
            }
            catch
            {
                _logger.LogInformation("Failed to set the properties of MainWindow.");
            }
        }

        private void OnInitializeContent()
        {
            // The first SequenceData entry decides the opening page, and its value goes to the
            // status bar as the ID.
            DictionaryEntry firstEntry = this._sequence.SequenceData.Cast<DictionaryEntry>().ElementAt(0);
            _logger.LogInformation("Displaying the screen on the right: " + firstEntry.Key.ToString());

            this.Navigate(firstEntry.Key.ToString());
            this.NavigateToProgressArea("StatusBar", this.NavigationParameters(firstEntry.Value));
        }

        /// <summary>
        /// ID carries the page's SequenceData value; SkipLocationCheck and SkipWPPCheck are added
        /// only when that change is not necessary, so a sequence needing neither change yields all
        /// three keys.
        /// </summary>
        private NavigationParameters NavigationParameters(object obj)
        {
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add(_paramID, obj);
            if (!this._sequence.IsLocationChangeNecessary)
            {
                parameters.Add(_skipLocCheck, true);
            }

            if (!this._sequence.IsWppChangeNecessary)
            {
                parameters.Add(_skipWppCheck, true);
            }
            return parameters;
        }

        /// <summary>
        /// A linear scan over the ordered entries, counting from 0; returns -1 when the key is
        /// absent.
        /// </summary>
        private static int GetDictionaryIndexByKey(OrderedDictionary dictionary, string key)
        {
            int index = 0;
            foreach (DictionaryEntry entry in dictionary)
            {
                if (entry.Key.Equals(key))
                {
                    return index;
                }
                index++;
            }
            return -1; // キーが見つからない場合
        }

        /// <summary>
        /// Handler for UpdateMainWindowEvent; it only copies the published value into
        /// NextButtonEnable.
        /// </summary>
        private void OnNextButtonEnableEvent(bool value)
        {
            this.NextButtonEnable = value;
        }

        /// <summary>
        /// A null path is ignored rather than passed to RequestNavigate.
        /// </summary>
        private void Navigate(string navigatePath)
        {
            if (navigatePath != null)
                this._regionManager.RequestNavigate(_contentRegion, navigatePath);
        }

        private void NavigateToProgressArea(string navigatePath, NavigationParameters parameters)
        {
            if (navigatePath != null)
                this._regionManager.RequestNavigate(_statusRegion, navigatePath, parameters);
        }

        private void OnExit()
        {
            // OK confirms cancelling and exits with code 1; Cancel just closes the box and the
            // wizard stays on its page.
            var result = System.Windows.Forms.MessageBox.Show(this._exInfo.StringData.DLG_Cancel, AppName, System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question);
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                this._logger.LogInformation("The application will exit due to the cancel operation");
                ErrorExitApplication();
                return;
            }
            else if (result == System.Windows.Forms.DialogResult.Cancel)
            {
                return;
            }
        }

        private void OnShowDialog()
        {
            var parameters = new DialogParameters
            {
                { "title", AppName },
                { "message", this._exInfo.StringData.Q_NotChanged },
                { "cancelContent", this._exInfo.StringData.BTN_Back },
                { "finishContent", this._exInfo.StringData.BTN_Finish },
                { "font", this._exInfo.StyleData.Font },
                { "bodySize", this._exInfo.StyleData.BodySize },
                { "bodyBold", this._exInfo.StyleData.BodyBold },
                { "buttonSize", this._exInfo.StyleData.ButtonSize },
                { "buttonBold", this._exInfo.StyleData.ButtonBold },
                { "flowDirection", this._exInfo.FlowDirection }
            };

            // OK ends the app with code 1, Cancel publishes UpdateBaseViewButtonEnable with true,
            // and No does nothing.
            _dialogService.ShowDialog("CheckDialog", parameters, r =>
            {
                if (r.Result == ButtonResult.OK) //Finished
                {
                    this._logger.LogInformation("The cancel button was pressed in the NotChanged dialog. The application will exit.");
                    this.ErrorExitApplication();
                    return;
                }
                else if (r.Result == ButtonResult.Cancel) //cancel
                {
                    this._eventAggregator.GetEvent<UpdateBaseViewButtonEnable>().Publish(true);
                    return;
                }
                else if (r.Result == ButtonResult.No)
                {
                    return;
                }
            });
            // Cleared after the dialog call, so the debug-forced dialog does not repeat on the
            // same page.
            IsShowNoUpdateDlgOnce = false;
        }

        //  正常終了
        private void ExitApplication()
        {
            // ExitCode is set before Shutdown so the value is in place when the application ends:
            // 0 marks a normal end and 1 an error.
            this.ExitCode = 0;
            Application.Current.Shutdown();
        }

        //  異常終了
        private void ErrorExitApplication()
        {
            this.ExitCode = 1;
            Application.Current.Shutdown();
        }

        private void LaunchPrius()
        {
            try
            {
                // Process.Start can return null without throwing when no new process is started;
                // that path shows a dialog before exiting with code 1, while an exception exits
                // with code 1 and no dialog.
                var process = Process.Start(this._startupEnvironment.PriusPath);
                if (process == null)
                {
                    this._logger.LogInformation("Failed to launch the installer. The application will exit.");
                    this.FailStartPrius();
                    this.ErrorExitApplication();
                    return;
                }
                else
                {
                    // On success this app closes with code 0, leaving the started process running.
                    this.ExitApplication();
                    return;
                }
            }
            catch
            {
                this.ErrorExitApplication();
                return;
            }
        }

        /// <summary>
        /// Uses the same dialog and callback handling as OnShowDialog, but with the message for an
        /// executable that could not be run.
        /// </summary>
        private void FailStartPrius()
        {
            var parameters = new DialogParameters
            {
                { "title", AppName },
                { "message", this._exInfo.StringData.Q_NotRunExe },
                { "cancelContent", this._exInfo.StringData.BTN_Back },
                { "finishContent", this._exInfo.StringData.BTN_Finish },
                { "font", this._exInfo.StyleData.Font },
                { "bodySize", this._exInfo.StyleData.BodySize },
                { "bodyBold", this._exInfo.StyleData.BodyBold },
                { "buttonSize", this._exInfo.StyleData.ButtonSize },
                { "buttonBold", this._exInfo.StyleData.ButtonBold },
                { "flowDirection", this._exInfo.FlowDirection }
            };

            _dialogService.ShowDialog("CheckDialog", parameters, r =>
            {
                if (r.Result == ButtonResult.OK) //Finished
                {
                    this.ErrorExitApplication();
                    return;
                }
                else if (r.Result == ButtonResult.Cancel) //cancel
                {
                    this._eventAggregator.GetEvent<UpdateBaseViewButtonEnable>().Publish(true);
                    return;
                }
                else if (r.Result == ButtonResult.No)
                {
                    return;
                }
            });
        }
    }
}
