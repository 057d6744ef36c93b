namespace WellaFen.CamCard.Outlook.COM.UI.Windows
{
    using System;
    using System.Net.Sockets;
    using System.Timers;
    using System.Windows;
    using System.Windows.Threading;

    using GalaSoft.MvvmLight.Messaging;

    using WellaFen.CamCard.Outlook.COM.Manage;
    using WellaFen.CamCard.Outlook.COM.Manage.DB.Dao;
    using WellaFen.CamCard.Outlook.COM.Manage.Sync;
    using WellaFen.CamCard.Outlook.COM.Manage.Utility.ExtensionMethods;
    using WellaFen.CamCard.Outlook.COM.UI.Messages;
    using WellaFen.CamCard.Outlook.COM.UI.Resource.Common.MessageBoxes;
    using WellaFen.CamCard.Outlook.COM.UI.Resource.CultureRelated;
    using WellaFen.CamCard.Outlook.COM.UI.ViewModels;
    using WellaFen.TianShu.WebService.InvokeApi;
    using WellaFen.TianShu.WebService.RequestEntity.Common;

    /// <summary>
    /// Interaction logic for SyncWindow.xaml
    /// </summary>
    public partial class SyncWindow : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SyncWindow"/> class.
        /// </summary>
        public SyncWindow()
        {
            this.InitializeComponent();
            this.xSignIn.DragMove = this.DragMove;
            this.xSignIn.WindowClose = this.Close;
        }

        /// <summary>
        /// Handles the Loaded event of the Window control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Registered on Loaded and removed in the Unloaded handler, so only a loaded window
            // receives sync messages. Anything sent before Loaded is missed.
            Messenger.Default.Register<MvvmMessage>(this, this.MvvmMessagesReceived);
            ViewModelLocator.Default.Sync.InitWindowCommand.Execute(null);
        }

        /// <summary>
        /// Handles the Unloaded event of the SyncWindow control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void SyncWindow_OnUnloaded(object sender, RoutedEventArgs e)
        {
            ViewModelLocator.Default.Sync.UnloadWindowCommand.Execute(null);
            Messenger.Default.Unregister<MvvmMessage>(this, this.MvvmMessagesReceived);
        }

        private void MvvmMessagesReceived(MvvmMessage message)
        {
            // Only the close and error message types are acted on. Every other type is ignored.
            switch (message.Type)
            {
                case MessageType.SyncCloseWindow:
                    // BeginInvoke queues the close on the window's dispatcher without making the
                    // sender wait for it.
                    this.Dispatcher.BeginInvoke(new Action(this.Close));
                    break;
                case MessageType.SyncShowError:
                    // Invoke, unlike the close case, blocks the sender until the dialog is
                    // dismissed and the window has closed.
                    this.Dispatcher.Invoke(() =>
                        {
                            // Parameter must be non-null, because calling ToString on null throws
                            // here.
                            string errorMsg = message.Parameter.ToString();
                            // Any error other than the network text is always shown. The network
                            // text is shown while the window is visible. While it is collapsed, it
                            // is shown only until the NotShowNetworkError flag is "1". Showing it
                            // sets the flag, so a hidden window shows it once.
                            if (errorMsg != CultureRes.NetworkNotAvaliable)
                            {
                                var msg = new CamCardAlarmMessageBox
                                              {
                                                  Message = errorMsg,
                                                  MessageTitle = CultureRes.ProductTitle
                                              };
                                msg.ShowDialog();
                            }
                            else if (this.Visibility != Visibility.Collapsed
                                     || ConfigurationDao.GetConfig("NotShowNetworkError", "0") != "1")
                            {
                                var msg = new CamCardAlarmMessageBox
                                              {
                                                  Message = errorMsg,
                                                  MessageTitle = CultureRes.ProductTitle
                                              };
                                msg.ShowDialog();
                                // Setting the flag here is what suppresses later network errors
                                // while the window is collapsed. The value is compared as the
                                // string "1".
                                ConfigurationDao.SetConfig("NotShowNetworkError", "1");
                                ConfigurationDao.SaveAllToDb();
                            }

                            // The window closes after every error, whether a dialog was shown or
                            // suppressed.
                            this.Close();
                        });
                    break;
            }
        }

        /// <summary>
        /// Handles the Click event of the xbtnHide control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void xbtnHide_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /////// <summary>
        /////// Sync processing
        /////// </summary>
        /////// <param name="notify">
        /////// Sync notification type
        /////// </param>
        [Obsolete]
        private void SyncHandler_SyncProgressChanged(SyncProgressNotify notify)
        {
        }

        /////// <summary>
        /////// Syncs the status of the card.
        /////// </summary>
        /////// <param name="updateCardNumber">The update card number.</param>
        /////// <param name="AddCardNumber">The add card number.</param>
        /////// <param name="IsSuccessful">The is successful.</param>
        [Obsolete]
        private void GiveContentToxlblImporting(int updateCardNumber, int AddCardNumber, string IsSuccessful)
        {
        }

        /// <summary>
        /// Resets the text.
        /// </summary>
        [Obsolete]
        public void ResetText()
        {
        }

        /// <summary>
        /// Sync occurs exception
        /// </summary>
        /// <param name="ex">
        /// The ex,Exception type
        /// </param>
        [Obsolete]
        private void SyncHandler_SyncOccursException(Exception ex)
        {
            string error = string.Empty;
            if (ex is WebErrorException)
            {
                WebErrorException wEx = ex as WebErrorException;
                // An unlogin error closes the window without showing any message.
                if (wEx.TsErrorCode != null && wEx.TsErrorCode == ErrorCode.ParmeterErrorUnlogin)
                {
                    this.Dispatcher.Invoke(new Action(this.Close));
                    return;
                }

                // A web error without a code is treated as the network text, so it follows the
                // once-while-hidden rule below.
                error = wEx.TsErrorCode == null ? CultureRes.NetworkNotAvaliable : wEx.TsErrorCode.Value.GetLocalizationMessage();
            }
            else if (ex is SocketException)
            {
                // Socket failures map to the same network text.
                error = CultureRes.NetworkNotAvaliable;
            }
            else
            {
                error = ex.Message;
            }

            // Same display and close rules as the SyncShowError case.
            this.Dispatcher.Invoke(
            (Action)delegate
                {
                    if (error != CultureRes.NetworkNotAvaliable)
                    {
                        var msg = new CamCardAlarmMessageBox { Message = error, MessageTitle = CultureRes.ProductTitle };
                        msg.ShowDialog();
                    }
                    else if (this.Visibility != Visibility.Collapsed
                             || ConfigurationDao.GetConfig("NotShowNetworkError", "0") != "1")
                    {
                        var msg = new CamCardAlarmMessageBox { Message = error, MessageTitle = CultureRes.ProductTitle };
                        msg.ShowDialog();
                        ConfigurationDao.SetConfig("NotShowNetworkError", "1");
                        ConfigurationDao.SaveAllToDb();
                    }

                    this.Close();
                });
        }

        /// <summary>
        /// Deals the tick.
        /// </summary>
        /// <param name="sender">
        /// the object,event initiation object (generally UI control)
        /// </param>
        /// <param name="e">
        /// The e, Parameters
        /// </param>
        [Obsolete]
        private void dt_Tick(object sender, ElapsedEventArgs e)
        {
        }
    }
}
