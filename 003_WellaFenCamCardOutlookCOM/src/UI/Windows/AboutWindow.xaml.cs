using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using WellaFen.C4U;
using WellaFen.CamCard.Outlook.COM.Manage.Cache;
using WellaFen.CamCard.Outlook.COM.UI.Messages;
using WellaFen.CamCard.Outlook.COM.UI.Resource.CultureRelated;
using WellaFen.CamCard.Outlook.COM.UI.ViewModels;

namespace WellaFen.CamCard.Outlook.COM.UI.Windows
{
    /// <summary>
    /// The About window: version, update check, download and install (AboutViewModel), and the way to
    /// contact support. With ShowNoteView it opens on the note of the update found at start.
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
            xSignIn.DragMove = this.DragMove;
            xSignIn.WindowClose = this.Close;
            DataContext = ViewModelLocator.Default.About;
        }

        /// <summary>
        /// Opens the window on the update note instead of the about view.
        /// </summary>
        public bool ShowNoteView { get; set; }

        /// <summary>
        /// OK when the user chose to contact support; the caller then prepares the mail.
        /// </summary>
        public MessageBoxResult WindowResult { get; private set; }

        private void AboutWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            xSignIn.Title = CultureRes.About;
            xtxtProduct.Text = CultureRes.ProductTitle;
            xtxtVersion.Text = string.Format(CultureRes.Update_Version, GlobalCache.AssemblyVersion);
            xbtnDownload.Content = CultureRes.Update_Download;
            xbtnInstall.Content = CultureRes.Update_Install;
            xbtnWebSite.Content = CultureRes.Url_Company;
            xtxtContact.Text = CultureRes.ContactService;
            xbtnSupport.Content = CultureRes.Ok;
            xbtnLater.Content = CultureRes.Close;

            var product = UpdateManager.Instance.Product;
            if (ShowNoteView && product != null)
            {
                // The note in the UI language, else the default note.
                var note = product.Notes.FirstOrDefault(n => n.Lang == CultureInfo.CurrentUICulture.Name) ?? product.Notes.FirstOrDefault(n => n.IsDefault);
                xtxtNewVersion.Text = string.Format(CultureRes.Update_NewVersion, product.Version);
                xtxtNote.Text = note != null ? note.Text : string.Empty;
                xbtnUpdate.Content = UpdateManager.Instance.UpdateState == UpdateState.Downloaded ? CultureRes.Update_Install : CultureRes.Update_Download;
                SwitchView(true);
            }

            // Registered before the view model replays the update state.
            Messenger.Default.Register<MvvmMessage>(this, MvvmMessagesReceived);
            ViewModelLocator.Default.About.InitWindowCommand.Execute(null);
        }

        private void AboutWindow_OnUnloaded(object sender, RoutedEventArgs e)
        {
            ViewModelLocator.Default.About.UnLoadWindowCommand.Execute(null);
            Messenger.Default.Unregister<MvvmMessage>(this, MvvmMessagesReceived);
        }

        /// <summary>
        /// Messages come from the update threads too, so each is handled on the window's thread.
        /// </summary>
        private void MvvmMessagesReceived(MvvmMessage message)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                switch (message.Type)
                {
                    case MessageType.AboutCheckedState:
                        ShowUpdateState(xbtnDownload);
                        break;
                    case MessageType.AboutDownloadingState:
                        ShowUpdateState(xDownloadingPanel);
                        break;
                    case MessageType.AboutCanInstallState:
                        ShowUpdateState(xbtnInstall);
                        break;
                    case MessageType.AboutSwitchToAboutView:
                        SwitchView(false);
                        break;
                    case MessageType.AboutCloseWindow:
                        Close();
                        break;
                }
            }));
        }

        /// <summary>
        /// Shows one of the download button, the progress and the install button.
        /// </summary>
        private void ShowUpdateState(UIElement shown)
        {
            foreach (var element in new UIElement[] { xbtnDownload, xDownloadingPanel, xbtnInstall })
            {
                element.Visibility = element == shown ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private void SwitchView(bool showNote)
        {
            xNoteView.Visibility = showNote ? Visibility.Visible : Visibility.Collapsed;
            xAboutView.Visibility = showNote ? Visibility.Collapsed : Visibility.Visible;
        }

        private void xbtnSupport_Click(object sender, RoutedEventArgs e)
        {
            WindowResult = MessageBoxResult.OK;
            Close();
        }

        private void xbtnLater_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
