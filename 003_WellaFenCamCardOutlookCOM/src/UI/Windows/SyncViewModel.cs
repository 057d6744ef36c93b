/*
 * Drives the sync progress window. The constructor subscribes to SyncHandler's progress and
 * exception events, and their handlers turn each report into bound text, a percentage and whether
 * Cancel is enabled. The window is closed only by sending a SyncCloseWindow message through the
 * MvvmLight Messenger. The load and unload commands switch SyncHandler.NeedSlowDown off and on
 * around the window's lifetime. Unload also writes the IsFirstLogin flag, which decides whether a
 * finished sync closes the window after a short countdown or waits for the user to press the
 * button.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using WellaFen.CamCard.Outlook.COM.Manage.DB.Dao;
using WellaFen.CamCard.Outlook.COM.Manage.Sync;
using WellaFen.CamCard.Outlook.COM.Manage.Utility;
using WellaFen.CamCard.Outlook.COM.Manage.Utility.ExtensionMethods;
using WellaFen.CamCard.Outlook.COM.UI.Messages;
using WellaFen.CamCard.Outlook.COM.UI.Resource.Common.MessageBoxes;
using WellaFen.CamCard.Outlook.COM.UI.Resource.CultureRelated;
using WellaFen.TianShu.WebService.InvokeApi;
using System;
using System.Net.Sockets;
using System.Timers;
using Manage_Cache = WellaFen.CamCard.Outlook.COM.Manage.Cache;

namespace WellaFen.CamCard.Outlook.COM.UI.Windows
{
    public class SyncViewModel : ViewModelBase
    {
        #region Private member

        /// <summary>
        /// Interval is set to 1000 ms in the constructor, and the timer stays disabled until
        /// StartAutoClose turns it on at 100% progress.
        /// </summary>
        private readonly Timer _timer;

        /// <summary>
        /// Countdown read by TimerTick. StartAutoClose sets it to 2, so the ticks go 2→1, then 1→0,
        /// and the third tick sends SyncCloseWindow, about three seconds after completion.
        /// </summary>
        private int _second;

        /// <summary>
        /// Kept so that unloading the window can dismiss a confirmation dialog that is still open.
        /// </summary>
        private CamCardConfirmMessageBox _confirmCancleWindow;

        private string _hideButtonContent;

        private string _importingMessage;

        private string _remindMessage;

        private double _syncProgress;

        private string _syncProgressText;

        #endregion

        #region Public interface
        public string HideButtonContent
        {
            get { return _hideButtonContent; }
            set { Set(() => HideButtonContent, ref _hideButtonContent, value); }
        }

        public string ImportingMessage
        {
            get { return _importingMessage; }
            set { Set(() => ImportingMessage, ref _importingMessage, value); }
        }

        public string RemindMessage
        {
            get { return _remindMessage; }
            set { Set(() => RemindMessage, ref _remindMessage, value); }
        }
        public double SyncProgress
        {
            get { return _syncProgress; }
            set { Set(() => SyncProgress, ref _syncProgress, value); }
        }

        public string SyncProgressText
        {
            get { return _syncProgressText; }
            set { Set(() => SyncProgressText, ref _syncProgressText, value); }
        }

        /// <summary>
        /// Set to false once progress reaches 100, so a finished sync cannot be cancelled, and set
        /// back to true by any mid-range progress report.
        /// </summary>
        private bool _isCancelEnabled = true;
        public bool IsCancelEnabled
        {
            get { return _isCancelEnabled; }
            set { Set(() => IsCancelEnabled, ref _isCancelEnabled, value); }
        }
        #endregion

        #region MVVM command
        public RelayCommand InitWindowCommand { get; private set; }

        private void InitWindowCommandExecute()
        {
            SyncHandler.NeedSlowDown = false;

            ResetText();

            // When the two tokens match, StartAutoClose runs with zero counts. If SyncProgress has
            // already reached 100, the countdown starts; otherwise the importing text shows zero
            // added cards.
            if (SyncHandler.LastRequestSyncTimeToken == SyncHandler.LastFinishSyncTimeToken)
            {
                StartAutoClose(0, 0);
            }
        }

        public RelayCommand UnloadWindowCommand { get; private set; }
        private void UnloadWindowCommandExecute()
        {
            SyncHandler.NeedSlowDown = true;

            // Any open confirmation dialog is closed through CloseAndSetResultToCancel. If that
            // leaves Result as Cancel, the CancelCommandExecute waiting on ShowDialog returns
            // without skipping the round.
            if (_confirmCancleWindow != null && !_confirmCancleWindow.IsClosed)
            {
                _confirmCancleWindow.CloseAndSetResultToCancel();
            }

            // The flag is written as "0" and saved only when it is exactly "1". From then on, a
            // later completion takes the auto-close branch in SyncHandler_SyncProgressChanged.
            if (ConfigurationDao.GetConfig("IsFirstLogin", null) == "1")
            {
                ConfigurationDao.SetConfig("IsFirstLogin", "0");
                ConfigurationDao.SaveAllToDb();
            }
        }

        public RelayCommand CancelCommand { get; private set; }
        private void CancelCommandExecute()
        {
            _confirmCancleWindow = new CamCardConfirmMessageBox
            {
                Message = CultureRes.ConfirmAbortSync,
                MessageTitle = CultureRes.ProductTitle
            };
            // ShowDialog blocks here until the dialog closes, and only a result other than Cancel
            // goes on to abort the round.
            _confirmCancleWindow.ShowDialog();
            if (_confirmCancleWindow.Result == System.Windows.MessageBoxResult.Cancel)
            {
                return;
            }

            SyncHandler.SkipCurrentRound();
            Messenger.Default.Send(new MvvmMessage(MessageType.SyncCloseWindow, null));
        }
        #endregion
        

        #region Ctor
        public SyncViewModel()
        {
            _timer = new Timer { Enabled = false };
            _timer.Elapsed += TimerTick;
            _timer.Interval = 1000;

            // These handlers run on whatever thread SyncHandler raises its events from, and they
            // set bound properties directly.
            SyncHandler.SyncOccursException += SyncHandler_SyncOccursException;
            SyncHandler.SyncProgressChanged += SyncHandler_SyncProgressChanged;

            InitWindowCommand = new RelayCommand(InitWindowCommandExecute);
            UnloadWindowCommand = new RelayCommand(UnloadWindowCommandExecute);
            CancelCommand = new RelayCommand(CancelCommandExecute);
        }
        #endregion

        #region Private method

        private void ResetText()
        {
            HideButtonContent = CultureRes.Hide;
            ImportingMessage = CultureRes.ImportingTip;
            // A value of -1 means no progress has been reported yet and shows as "0.0". Otherwise
            // "F1" keeps one decimal, so 42.5 shows as "42.5".
            SyncProgressText = SyncHandler.CurrentSyncProgress == -1 ? "0.0" : SyncHandler.CurrentSyncProgress.ToString("F1");

            RemindMessage = string.Empty;
        }

        private void SyncHandler_SyncProgressChanged(SyncProgressNotify notify)
        {
            SyncProgress = notify.Progress;
            SyncProgressText = SyncProgress.ToString("F1");

            // Progress falls into three bands: 100 or more is completion, 20 or less is
            // downloading, and anything in between is importing. For example, 15 shows
            // DownloadingCards, and 50 shows the counts and stops any countdown.
            if (notify.Progress >= 100)
            {
                ChangeImportingMessage(notify.SucessfullyUpdateContactCount, notify.SucessfullyAddContactCount, CultureRes.ImportSuccess);
                IsCancelEnabled = false;
                RemindMessage = Manage_Cache.GlobalCache.IsEnterpriseAccountPurchased ?
                        CultureRes.RemindEnterpriseMessage : CultureRes.RemindMessage;

                // Only the exact string "0" starts the auto close. Any other value, including null
                // for an unset flag, keeps the window open with the Sure button.
                if (ConfigurationDao.GetConfig("IsFirstLogin", null) == "0")
                {
                    HideButtonContent = CultureRes.Hide;
                    StartAutoClose(notify.SucessfullyUpdateContactCount, notify.SucessfullyAddContactCount);
                }
                else
                {
                    HideButtonContent = CultureRes.Sure;
                }
            }
            else if (notify.Progress <= 20)
            {
                ImportingMessage = CultureRes.DownloadingCards;
            }
            else
            {
                ChangeImportingMessage(notify.SucessfullyUpdateContactCount, notify.SucessfullyAddContactCount, CultureRes.Importing);
                // Disabling the timer cancels a pending auto close if a new round starts reporting
                // mid-range progress.
                _timer.Enabled = false;
                IsCancelEnabled = true;
            }
        }

        private void SyncHandler_SyncOccursException(Exception ex)
        {
            string message;

            if (ex is WebErrorException)
            {
                var webEx = ex as WebErrorException;
                // A web error that carries a TianShu error code is shown with its localized
                // message. The one exception is UserNameIsNotExisting, which closes the window
                // without showing any error.
                if (webEx.TsErrorCode != null)
                {
                    if (webEx.TsErrorCode == TianShu.WebService.RequestEntity.Common.ErrorCode.UserNameIsNotExisting)
                    {
                        Messenger.Default.Send(new MvvmMessage(MessageType.SyncCloseWindow, null));
                        return;
                    }
                    message = webEx.TsErrorCode.Value.GetLocalizationMessage();
                }
                else
                {
                    // Waits 100 ms on the raising thread before reporting the network as
                    // unavailable.
                    System.Threading.Thread.Sleep(100);
                    message = CultureRes.NetworkNotAvaliable;
                }
            }
            else if (ex is SocketException)
            {
                message = CultureRes.NetworkNotAvaliable;
            }
            else
            {
                message = ex.Message;
            }

            // Every path that does not return early ends with exactly one SyncShowError message
            // carrying the chosen text.
            Messenger.Default.Send(new MvvmMessage(MessageType.SyncShowError, message));
        }

        private void TimerTick(object sender, ElapsedEventArgs e)
        {
            // A negative value leaves the tick doing nothing, and reaching zero disables the timer
            // before the close message is sent, so the window is closed only once.
            if (_second < 0)
                return;

            if (_second > 0)
            {
                _second--;
            }
            else
            {
                _timer.Enabled = false;
                Messenger.Default.Send(new MvvmMessage(MessageType.SyncCloseWindow, null));
            }
        }

        private void ChangeImportingMessage(int updatedCardNumber, int addedCardNumber, string importState)
        {
            // When cards were updated, the text is the state, then the added-card text, a comma
            // and the updated-card text. For example, 5 added and 3 updated gives ImportSuccess +
            // AddBusinessCard(5) + "," + UpdateBusinessCard(3). Otherwise only the added count is
            // shown.
            if (updatedCardNumber > 0)
            {
                ImportingMessage = string.Format("{0}{1},{2}", importState,
                    string.Format(CultureRes.AddBusinessCard, addedCardNumber),
                    string.Format(CultureRes.UpdateBusinessCard, updatedCardNumber));

                Logger.WriteInfo("SyncViewModel", string.Format("Add business cards: {0}, update business cards: {1}", addedCardNumber, updatedCardNumber));
            }
            else
            {
                ImportingMessage = importState + string.Format(CultureRes.AddBusinessCard, addedCardNumber);
                Logger.WriteInfo("SyncViewModel", string.Format("Add cards: {0}", addedCardNumber));
            }
        }

        private void StartAutoClose(int updateCardNumber, int addedCardNumber)
        {
            // Gated on the SyncProgress property rather than on its arguments, so a call made
            // before any completion report only refreshes the importing text and clears the
            // reminder.
            if (SyncProgress >= 100)
            {
                _second = 2;
                ChangeImportingMessage(updateCardNumber, addedCardNumber, CultureRes.ImportSuccess);
                RemindMessage = Manage_Cache.GlobalCache.IsEnterpriseAccountPurchased ?
                        CultureRes.RemindEnterpriseMessage : CultureRes.RemindMessage;
                _timer.Enabled = true;
            }
            else
            {
                RemindMessage = string.Empty;
                ChangeImportingMessage(updateCardNumber, addedCardNumber, CultureRes.Importing);
            }
        }
        #endregion
    }
}
