/*
 * Runs the status bar, which shows four progress labels and a slider position for the current
 * step. MainWindowViewModel navigates the status region with parameters, and on each navigation
 * OnNavigatedTo moves the slider to the ID value and greys steps two and three when their skip
 * flags are present. Label text and font come from ExternalInfoManager once, in the constructor.
 */
using CyleDor.Manager;
using Prism.Mvvm;
using Prism.Regions;
using System.Windows;
using System.Windows.Media;

namespace CyleDor.ViewModels
{
    public class StatusBarViewModel : BindableBase, INavigationAware
    {
        private static string _paramID = "ID";
        private static string _skipLocCheck = "SkipLocationCheck";
        private static string _skipWppCheck = "SkipWPPCheck";

        /// <summary>
        /// Starts at 1 until the first navigation supplies an ID.
        /// </summary>
        private uint _sliderValue = 1;
        private string _progress1 = string.Empty;
        private string _progress2 = string.Empty;
        private Brush _progress2Foreground = Brushes.Black;
        private string _progress3 = string.Empty;
        private Brush _progress3Foreground = Brushes.Black;
        private string _progress4 = string.Empty;

        private FontFamily _font;
        private int _size;
        private FontWeight _bold = FontWeights.Regular;

        /// <summary>
        /// Text and style are read only here, so later changes in ExternalInfoManager do not reach
        /// the status bar.
        /// </summary>
        public StatusBarViewModel(ExternalInfoManager externalInfoManager)
        {
            this.Progress1 = externalInfoManager.StringData.PROGRESS1;
            this.Progress2 = externalInfoManager.StringData.PROGRESS2;
            this.Progress3 = externalInfoManager.StringData.PROGRESS3;
            this.Progress4 = externalInfoManager.StringData.PROGRESS4;
            this.Font = externalInfoManager.StyleData.Font;
            this.Size = externalInfoManager.StyleData.ProgressSize;
            this.Bold = externalInfoManager.StyleData.ProgressBold;
        }

        public uint SliderValue
        {
            get { return this._sliderValue; }
            set { SetProperty(ref this._sliderValue, value); }
        }
        public string Progress1
        {
            get { return this._progress1; }
            set { SetProperty(ref this._progress1, value); }
        }
        public string Progress2
        {
            get { return this._progress2; }
            set { SetProperty(ref this._progress2, value); }
        }

        public Brush Progress2Foreground
        {
            get { return this._progress2Foreground; }
            set { SetProperty(ref this._progress2Foreground, value); }
        }
        public string Progress3
        {
            get { return this._progress3; }
            set { SetProperty(ref this._progress3, value); }
        }

        public Brush Progress3Foreground
        {
            get { return this._progress3Foreground; }
            set { SetProperty(ref this._progress3Foreground, value); }
        }
        public string Progress4
        {
            get { return this._progress4; }
            set { SetProperty(ref this._progress4, value); }
        }

        public FontFamily Font
        {
            get { return this._font; }
            set { SetProperty(ref this._font, value); }
        }

        public int Size
        {
            get { return this._size; }
            set { SetProperty(ref this._size, value); }
        }

        public FontWeight Bold
        {
            get { return this._bold; }
            set { SetProperty(ref this._bold, value); }
        }

        /// <summary>
        /// Returning true makes Prism reuse this instance for each navigation to the status region,
        /// so its state carries over from page to page.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Each parameter is optional; a missing key leaves the matching part of the bar
            // unchanged.
            if (navigationContext.Parameters.ContainsKey(_paramID))
            {
                // The value comes from the SequenceData entry for the current page, a boxed int, so
                // it is unboxed as int before it becomes the slider position.
                this.SliderValue = (uint)navigationContext.Parameters.GetValue<int>(_paramID);
            }
            // Grey is only ever set and never reset to black, so a skipped step stays grey for as
            // long as this instance is reused.
            if (navigationContext.Parameters.ContainsKey(_skipLocCheck))
            {
                this.Progress2Foreground = Brushes.Gray;
            }

            if (navigationContext.Parameters.ContainsKey(_skipWppCheck))
            {
                this.Progress3Foreground = Brushes.Gray;
            }

        }
    }
}
