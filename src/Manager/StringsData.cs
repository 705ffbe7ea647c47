/*
 * Loads each text shown by the program from the language ini file chosen by StringManager and
 * exposes it as a property. The constructor creates the StringManager, which fixes the file path,
 * then copies five sections in turn: Base, ClickNext, LocalCheck, WPPCheck and Ending.
 */
using CyleDor.Resource;

namespace CyleDor.Manager
{
    public class StringsData
    {
        /// <summary>
        /// Used only during construction; its LangFile decides which language file every text below
        /// comes from.
        /// </summary>
        private StringManager _stringManager;

        private string _title;
        private string _btnOpen;
        private string _btnCancel;
        private string _btnNext;
        private string _btnBack;
        private string _btnFinish;
        private string _progress1;
        private string _progress2;
        private string _progress3;
        private string _progress4;
        private string _expBtnNext;
        private string _dlgCancel;
        private string _verInfo;

        private string _qNotChanged;
        private string _qNotRunExe;

        private string _localCheckLabel;
        private string _localCheckBody;
 
        private string _wppCheckLabel;
        private string _wppCheckBody;

        private string _endingBody;


        /// <summary>
        /// Setters are private: values are filled once by the Set methods in the constructor and
        /// not reloaded if the ini file changes later.
        /// </summary>
        public string TITLE
        {
            get => _title;
            private set => _title = value;
        }

        public string BTN_Open
        {
            get => _btnOpen;
            private set => _btnOpen = value;
        }

        public string BTN_Cancel
        {
            get => _btnCancel;
            private set => _btnCancel = value;
        }

        public string BTN_Next
        {
            get => _btnNext;
            private set => _btnNext = value;
        }

        public string BTN_Back
        {
            get => _btnBack;
            private set => _btnBack = value;
        }

        public string BTN_Finish
        {
            get => _btnFinish;
            private set => _btnFinish = value;
        }

        public string PROGRESS1
        {
            get => _progress1;
            private set => _progress1 = value;
        }

        public string PROGRESS2
        {
            get => _progress2;
            private set => _progress2 = value;
        }

        public string PROGRESS3
        {
            get => _progress3;
            private set => _progress3 = value;
        }

        public string PROGRESS4
        {
            get => _progress4;
            private set => _progress4 = value;
        }

        public string EXP_BTN_Next
        {
            get => _expBtnNext;
            private set => _expBtnNext = value;
        }

        public string DLG_Cancel
        {
            get => _dlgCancel;
            private set => _dlgCancel = value;
        }

        public string VERINFO
        {
            get => _verInfo;
            private set => _verInfo = value;
        }

        public string Q_NotChanged
        {
            get => _qNotChanged;
            private set => _qNotChanged = value;
        }

        public string Q_NotRunExe
        {
            get => _qNotRunExe;
            private set => _qNotRunExe = value;
        }

        public string LocalCheckLabel
        {
            get => _localCheckLabel;
            private set => _localCheckLabel = value;
        }

        public string LocalCheckBody
        {
            get => _localCheckBody;
            private set => _localCheckBody = value;
        }

        public string WppCheckLabel
        {
            get => _wppCheckLabel;
            private set => _wppCheckLabel = value;
        }

        public string WppCheckBody
        {
            get => _wppCheckBody;
            private set => _wppCheckBody = value;
        }

        public string EndingBody
        {
            get => _endingBody;
            private set => _endingBody = value;
        }

        /// <summary>
        /// None of the Set methods catch, so an exception from any section read propagates out of
        /// the constructor and the object is not created.
        /// </summary>
        public StringsData()
        {
            _stringManager = new StringManager();

            SetBaseSection();
            SetClickNext();
            SetLocalCheck();
            SetWPPCheck();
            SetEnding();
        }

        /// <summary>
        /// Maps the Base section onto properties. Most names carry over unchanged; the exceptions
        /// are Progress1 through Progress4, which become PROGRESS1 through PROGRESS4, and
        /// SYSMENU_VerInfo, which becomes VERINFO.
        /// </summary>
        private void SetBaseSection()
        {
            // The section is read once into a local and all thirteen values are taken from it,
            // unlike the methods below, which call the StringManager once per value.
            var section = _stringManager.GetValueFromBase();

            TITLE = section.TITLE;
            BTN_Open = section.BTN_Open;
            BTN_Cancel = section.BTN_Cancel;
            BTN_Next = section.BTN_Next;
            BTN_Back = section.BTN_Back;
            BTN_Finish = section.BTN_Finish;
            PROGRESS1 = section.Progress1;
            PROGRESS2 = section.Progress2;
            PROGRESS3 = section.Progress3;
            PROGRESS4 = section.Progress4;
            EXP_BTN_Next = section.EXP_BTN_Next;
            DLG_Cancel = section.DLG_Cancel;
            VERINFO = section.SYSMENU_VerInfo;
        }

        private void SetClickNext()
        {
            // GetValueFromClickNext is called twice, once for each property, so the section is
            // fetched twice.
            Q_NotChanged = _stringManager.GetValueFromClickNext().Q_NotChanged;
            Q_NotRunExe = _stringManager.GetValueFromClickNext().Q_NotRunExe;
        }

        private void SetLocalCheck()
        {
            // Same pattern: two calls, two fetches of the LocalCheck section.
            LocalCheckLabel = _stringManager.GetValueFromLocalCheck().Label;
            LocalCheckBody = _stringManager.GetValueFromLocalCheck().Body;
        }

        private void SetWPPCheck()
        {
            // Same pattern for the WPPCheck section: one fetch per property.
            WppCheckLabel = _stringManager.GetValueFromWPPCheck().Label;
            WppCheckBody = _stringManager.GetValueFromWPPCheck().Body;
        }

        private void SetEnding()
        {
            // Only Body is taken from the Ending section.
            EndingBody = _stringManager.GetValueFromEnding().Body;
        }

    }
}
