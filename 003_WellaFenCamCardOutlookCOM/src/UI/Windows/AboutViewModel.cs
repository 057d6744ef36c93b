/*
 * Drives an about window's update flow by turning the events of a shared UpdateManager singleton
 * into bindable properties and Messenger.Default notifications. InitWindowCommand subscribes the
 * handlers and replays the manager's current state. UnLoadWindowCommand removes the handlers, so
 * they run only between those two calls. A check disables the check button until a completed or
 * error event turns it back on. A download reports percent progress and then moves the window to
 * the can-install state, or back to the checked state if it fails. Window states are sent as
 * MvvmMessage values rather than held in properties here.
 */
using WellaFen.CamCard.Outlook.COM.Manage.Cache;
using WellaFen.CamCard.Outlook.COM.Manage.Utility;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using WellaFen.CamCard.Outlook.COM.UI.Messages;
using WellaFen.CamCard.Outlook.COM.UI.Resource.Common.MessageBoxes;
using System;
using WellaFen.CamCard.Outlook.COM.UI.Resource.CultureRelated;
using System.IO;
using System.Windows;
using System.Diagnostics;
using WellaFen.C4U;

namespace WellaFen.CamCard.Outlook.COM.UI.Windows
{
    /// <summary>
    /// Each bound property goes through ViewModelBase.Set, which stores the value and raises
    /// PropertyChanged only when the new value differs from the old one.
    /// </summary>
    public class AboutViewModel : ViewModelBase
    {
        #region fields
        /// <summary>
        /// Percent of the download, written by the progress handler on a scale where 100 means
        /// DownloadedSize equals TotalSize.
        /// </summary>
        private double _downloadProgress;
        private string _progressString;
        private string _checkButtonContent;
        #endregion

        #region properties
        public double DownloadProgress
        {
            get { return _downloadProgress; }
            set
            {
                Set<double>("DownloadProgress", ref _downloadProgress, value);
            }
        }
        public string ProgressString
        {
            get { return _progressString; }
            set
            {
                Set<string>("ProgressString", ref _progressString, value);
            }
        }
        public bool IsCheckButtonEnabled
        {
            get { return _isCheckButtonEnabled; }
            set
            {
                Set<bool>("IsCheckButtonEnabled", ref _isCheckButtonEnabled, value);
            }
        }
        public string CheckButtonContent
        {
            get { return _checkButtonContent; }
            set
            {
                Set<string>("CheckButtonContent", ref _checkButtonContent, value);
            }
        }
        #endregion

        #region RelayCommand
        public RelayCommand InitWindowCommand { get; private set; }
        /// <summary>
        /// Must run before any update event can reach this instance. Calling it again without
        /// UnLoadWindowCommand first adds each handler a second time, so every event would then be
        /// handled twice.
        /// </summary>
        private void InitWindowCommandExecute()
        {
            CheckButtonContent = CultureRes.Update_Check;

            UpdateManager.Instance.CheckUpdateCompleted += UpdateManager_CheckUpdateCompleted;
            UpdateManager.Instance.DownloadProgressChanged += UpdateManager_DownloadProgressChanged;
            UpdateManager.Instance.DownloadCompleted += UpdateManager_DownloadCompleted;
            UpdateManager.Instance.CheckUpdateError += UpdateManager_CheckUpdateError;
            UpdateManager.Instance.DownloadError += UpdateManager_DownloadError;

            // Replays the manager's current state after subscribing, so a window opened mid-update
            // shows where things stand. None (up to date) and any unknown state leave the window
            // as it opened.
            switch (UpdateManager.Instance.UpdateState)
            {
                case UpdateState.None:
                default:
                    break;
                case UpdateState.Checked:
                    Messenger.Default.Send<MvvmMessage>(new MvvmMessage(MessageType.AboutCheckedState));
                    break;
                case UpdateState.Downloading:
                    Messenger.Default.Send<MvvmMessage>(new MvvmMessage(MessageType.AboutDownloadingState));
                    break;
                case UpdateState.Downloaded:
                    Messenger.Default.Send<MvvmMessage>(new MvvmMessage(MessageType.AboutCanInstallState));
                    break;
            }
        }

        public RelayCommand UnLoadWindowCommand { get; private set; }
        /// <summary>
        /// Removing the handlers drops the singleton's references to this view model. Without this,
        /// the model stays reachable and its handlers keep firing after the window is gone.
        /// </summary>
        private void UnLoadWindowCommandExecute()
        {
            UpdateManager.Instance.CheckUpdateCompleted -= UpdateManager_CheckUpdateCompleted;
            UpdateManager.Instance.DownloadProgressChanged -= UpdateManager_DownloadProgressChanged;
            UpdateManager.Instance.DownloadCompleted -= UpdateManager_DownloadCompleted;
            UpdateManager.Instance.CheckUpdateError -= UpdateManager_CheckUpdateError;
            UpdateManager.Instance.DownloadError -= UpdateManager_DownloadError;
        }

        public RelayCommand<bool> CheckUpdateCommand { get; private set; }
        /// <summary>
        /// isSandbox is passed unchanged to CheckUpdateAsync. The button stays disabled until
        /// UpdateManager_CheckUpdateCompleted or UpdateManager_CheckUpdateError turns it back on.
        /// </summary>
        private void CheckUpdateCommandExecute(bool isSandbox)
        {
            CheckButtonContent = CultureRes.Update_Checking;
            IsCheckButtonEnabled = false;

            var logFileFolder = Logger.LogFileFolder;

            // The log folder is created if it is missing, before its path is handed to the
            // manager.
            if (!Directory.Exists(logFileFolder))
            {
                Directory.CreateDirectory(logFileFolder);
            }

            // new Version throws if GlobalCache.AssemblyVersion is not a parseable version string,
            // and then the check is never started.
            var version = new Version(GlobalCache.AssemblyVersion);
            UpdateManager.Instance.CheckUpdateAsync(version, GlobalCache.AppId, logFileFolder, isSandbox);
        }

        public RelayCommand DownloadCommand { get; private set; }
        private void DownloadCommandExecute()
        {
            // The downloading state is sent before DownloadUpdateAsync is called, so the window
            // has already switched when the download begins.
            Messenger.Default.Send<MvvmMessage>(new MvvmMessage(MessageType.AboutDownloadingState));
            UpdateManager.Instance.DownloadUpdateAsync();
        }

        public RelayCommand InstallCommand { get; private set; }
        private void InstallCommandExecute()
        {
            // The close message is sent only if InstallUpdate returns without throwing.
            try
            {
                UpdateManager.Instance.InstallUpdate();
                Messenger.Default.Send<MvvmMessage>(new MvvmMessage(MessageType.AboutCloseWindow));
            }
            catch (Exception ex)
            {
                Logger.WriteError("UpdateManager", string.Format("启动安装包失败:{0}", ex));

                var messageBox = new CamCardConfirmMessageBox
                {
                    Message = CultureRes.Update_LaunchSetupFailed,
                    MessageTitle = CultureRes.ProductTitle
                };

                messageBox.ShowDialog();

                // Only Cancel ends here. Any other result from the confirm box starts a fresh
                // download and puts the window back in the downloading state.
                if (messageBox.Result == MessageBoxResult.Cancel)
                {
                    return;
                }

                //重新下载
                Messenger.Default.Send<MvvmMessage>(new MvvmMessage(MessageType.AboutDownloadingState));
                UpdateManager.Instance.DownloadUpdateAsync();
            }
        }

        public RelayCommand UpdateCommand { get; private set; }
        /// <summary>
        /// Acts on the manager's current state. None and Downloading do nothing.
        /// </summary>
        private void UpdateCommandExecute()
        {
            // Checked sends three things in order: the switch-to-about-view message, then the
            // downloading state, then the download start, matching DownloadCommandExecute after
            // the view switch. Downloaded sends the close message once InstallUpdate returns, with
            // no catch around the call as InstallCommandExecute has.
            switch (UpdateManager.Instance.UpdateState)
            {
                case UpdateState.None:
                    break;
                case UpdateState.Checked:
                    Messenger.Default.Send<MvvmMessage>(new MvvmMessage(MessageType.AboutSwitchToAboutView));
                    Messenger.Default.Send<MvvmMessage>(new MvvmMessage(MessageType.AboutDownloadingState));
                    UpdateManager.Instance.DownloadUpdateAsync();
                    break;
                case UpdateState.Downloading:
                    break;
                case UpdateState.Downloaded:
                    UpdateManager.Instance.InstallUpdate();
                    Messenger.Default.Send<MvvmMessage>(new MvvmMessage(MessageType.AboutCloseWindow));
                    break;
            }
        }

        public RelayCommand OfficialWebSiteCommand { get; private set; }
        /// <summary>
        /// Process.Start hands the address to the system shell. If that throws for any reason, the
        /// same address opens in an in-app WebNavigateFrame instead.
        /// </summary>
        private static void OfficialWebSiteCommandExecute()
        {
            try
            {
                Process.Start("https://www.vendor.example/");
            }
            catch
            {
                var frame = new WebNavigateFrame("https://www.vendor.example/");
                frame.Show();
            }
        }
        #endregion

        /// <summary>
        /// Starts true, so the check button is enabled when the window first opens.
        /// </summary>
        private bool _isCheckButtonEnabled = true;

        /// <summary>
        /// None of the commands gets a can-execute predicate, so each one can always execute. The
        /// check button's enabled state is handled through IsCheckButtonEnabled instead.
        /// </summary>
        public AboutViewModel()
        {
            InitWindowCommand = new RelayCommand(InitWindowCommandExecute);
            UnLoadWindowCommand = new RelayCommand(UnLoadWindowCommandExecute);
            CheckUpdateCommand = new RelayCommand<bool>(CheckUpdateCommandExecute);
            DownloadCommand = new RelayCommand(DownloadCommandExecute);
            InstallCommand = new RelayCommand(InstallCommandExecute);
            UpdateCommand = new RelayCommand(UpdateCommandExecute);
            OfficialWebSiteCommand = new RelayCommand(OfficialWebSiteCommandExecute);
        }

        private void UpdateManager_CheckUpdateCompleted(object sender, UpdateManager.CheckUpdateEventArgs e)
        {
            // The button is reset for every result, including results that fall through to the
            // default case and do nothing else.
            IsCheckButtonEnabled = true;
            CheckButtonContent = CultureRes.Update_Check;

            // e.Product is read only for NeedDownload and CanInstall.
            switch (e.Result)
            {
                case CheckResult.NeedDownload:
                    Logger.WriteInfo("AboutWindow", string.Format("用户手动检测到更新，版本号：{0}", e.Product.Version));
                    Messenger.Default.Send<MvvmMessage>(new MvvmMessage(MessageType.AboutCheckedState));
                    break;
                case CheckResult.CanInstall:
                    Logger.WriteInfo("AboutWindow", string.Format("用户手动检测到更新，且安装包已下载完成，版本号：{0}", e.Product.Version));
                    Messenger.Default.Send<MvvmMessage>(new MvvmMessage(MessageType.AboutCanInstallState));
                    break;
                case CheckResult.Updated:
                    // Up to date: the dialog is raised through DispatcherUtility.DispatcherToUi
                    // with its alert icon hidden, unlike the failure dialogs.
                    DispatcherUtility.DispatcherToUi(() =>
                    {
                        var messageBox = new CamCardAlarmMessageBox()
                        {
                            MessageTitle = CultureRes.ProductTitle,
                            Message = CultureRes.Update_UpToDate,
                            HideAlertIcon = true
                        };
                        messageBox.ShowDialog();
                    });
                    break;
                default:
                    break;
            }
        }

        private void UpdateManager_DownloadProgressChanged(object sender, UpdateManager.DownloadProgressEventArgs e)
        {
            // The cast makes the division floating-point. For example, 512 downloaded of 2048
            // gives 0.25, and times 100 that is 25, which is stored in DownloadProgress and
            // formatted into ProgressString.
            double progress = ((double)e.DownloadedSize / e.TotalSize) * 100;
            DownloadProgress = progress;
            ProgressString = string.Format(CultureRes.Update_DownloadProgress, progress);
        }

        /// <summary>
        /// The event carries no data. The can-install message alone moves the window on, and
        /// InstallCommand or UpdateCommand then starts the installer.
        /// </summary>
        private void UpdateManager_DownloadCompleted(object sender, EventArgs e)
        {
            Logger.WriteInfo("AboutWindow", "安装包下载完成");
            Messenger.Default.Send<MvvmMessage>(new MvvmMessage(MessageType.AboutCanInstallState));
        }

        private void UpdateManager_CheckUpdateError(object sender, UpdateManager.CheckUpdateErrorEventArgs e)
        {
            Logger.WriteError("UpdateManager", string.Format("检测更新失败：{0}", e.Exception));

            // This is the same reset a completed check does, so a failed check can be retried at
            // once.
            CheckButtonContent = CultureRes.Update_Check;
            IsCheckButtonEnabled = true;

            DispatcherUtility.DispatcherToUi(() =>
            {
                var messageBox = new CamCardAlarmMessageBox()
                {
                    MessageTitle = CultureRes.ProductTitle,
                    Message = CultureRes.Update_CheckFailed
                };
                messageBox.ShowDialog();
            });
        }

        private void UpdateManager_DownloadError(object sender, UpdateManager.DownloadErrorEventArgs e)
        {
            Logger.WriteError("UpdateManager", string.Format("下载更新失败：{0}", e.Exception));

            // Sends the checked state, the same message a NeedDownload result sends, so the window
            // offers the download again behind the failure dialog.
            Messenger.Default.Send<MvvmMessage>(new MvvmMessage(MessageType.AboutCheckedState));

            DispatcherUtility.DispatcherToUi(() =>
            {
                var messageBox = new CamCardAlarmMessageBox()
                {
                    MessageTitle = CultureRes.ProductTitle,
                    Message = CultureRes.Update_DownloadFailed
                };
                messageBox.ShowDialog();
            });
        }
    }
}
