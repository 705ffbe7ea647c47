/*
 * Shows the confirmation dialog from parameters only. The opener passes every text, font and
 * layout value, and OnDialogOpened copies them into bindable properties. The two commands raise
 * RequestClose, and the dialog service turns that into the result handed to the opener's callback.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using System;
using System.Windows;
using System.Windows.Media;

namespace CyleDor.ViewModels
{
    /// <summary>
    /// The "not changed" dialog. Finish closes it with ButtonResult.OK, Back with
    /// ButtonResult.Cancel; MainWindowViewModel acts on both.
    /// </summary>
    public class CheckDialogViewModel : BindableBase, IDialogAware
    {
        /// <summary>
        /// Until OnDialogOpened runs, the strings and the font are null, the sizes are 0 and
        /// FlowDirection is LeftToRight, its zero value.
        /// </summary>
        private string _title;
        private string _message;
        private string _cancelContent;
        private string _finishContent;
        private FontFamily _font;
        private int _bodySize;
        private FontWeight _bodyBold = FontWeights.Regular;
        private int _buttonSize;
        private FontWeight _buttonBold = FontWeights.Regular;
        private FlowDirection _flowDirection;

        /// <summary>
        /// The dialog service subscribes to this only while the window is open.
        /// </summary>
        public event Action<IDialogResult> RequestClose;

        public DelegateCommand Click_Finish { get; }
        public DelegateCommand Click_Back { get; }

        public string Title
        {
            get { return this._title; }
            set { SetProperty(ref this._title, value); }
        }

        public string Message
        {
            get { return this._message; }
            set { SetProperty(ref this._message, value); }
        }

        public string CancelContent
        {
            get { return this._cancelContent; }
            set { SetProperty(ref this._cancelContent, value); }
        }

        public string FinishContent
        {
            get { return this._finishContent; }
            set { SetProperty(ref this._finishContent, value); }
        }

        public FontFamily Font
        {
            get { return this._font; }
            set { SetProperty(ref this._font, value); }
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

        public int ButtonSize
        {
            get { return this._buttonSize; }
            set { SetProperty(ref this._buttonSize, value); }
        }

        public FontWeight ButtonBold
        {
            get { return this._buttonBold; }
            set { SetProperty(ref this._buttonBold, value); }
        }

        public FlowDirection FlowDirection
        {
            get { return this._flowDirection; }
            set { SetProperty(ref this._flowDirection, value); }
        }

        public CheckDialogViewModel()
        {
            // Because of the null-conditional call, a click with no subscriber does nothing and
            // leaves the dialog open.
            Click_Finish = new DelegateCommand(() => RequestClose?.Invoke(new DialogResult(ButtonResult.OK)));
            Click_Back = new DelegateCommand(() => RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel)));
        }

        /// <summary>
        /// All ten keys are read without a check. With the DialogParameters shown here, a missing
        /// key throws and a value of another type fails the cast.
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            // The dialog service copies Title to the window title after this method returns.
            this.Title = parameters.GetValue<string>("title");
            this.Message = parameters.GetValue<string>("message");
            this.CancelContent = parameters.GetValue<string>("cancelContent");
            this.FinishContent = parameters.GetValue<string>("finishContent");
            this.Font = parameters.GetValue<FontFamily>("font");
            this.BodySize = parameters.GetValue<int>("bodySize");
            this.BodyBold = parameters.GetValue<FontWeight>("bodyBold");
            this.ButtonSize = parameters.GetValue<int>("buttonSize");
            this.ButtonBold = parameters.GetValue<FontWeight>("buttonBold");
            this.FlowDirection = parameters.GetValue<FlowDirection>("flowDirection");
        }

        /// <summary>
        /// Nothing to release, because the dialog service has already unsubscribed from
        /// RequestClose when it calls this.
        /// </summary>
        public void OnDialogClosed()
        {
        }
    }
}
