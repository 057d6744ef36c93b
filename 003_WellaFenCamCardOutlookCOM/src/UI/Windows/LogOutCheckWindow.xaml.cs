/*
 * Shows a logout confirmation window with culture-specific labels and reports the user's choice
 * back through WindowResult. Logging out sets it to Yes, and the close button sets it to Cancel.
 * On load it fills in the texts. When GlobalCache marks an enterprise account as purchased, it
 * shows the enterprise rows and uses the enterprise reminder text. Logging out asks for a second
 * confirmation, then calls LogStatusHandler.Logout and empties the cached contact list before
 * closing.
 */
using System.Windows;
using WellaFen.CamCard.Outlook.COM.Manage.Cache;
using WellaFen.CamCard.Outlook.COM.UI.Resource.Common.MessageBoxes;
using WellaFen.CamCard.Outlook.COM.UI.Resource.CultureRelated;
using WellaFen.CamCard.Outlook.COM.Manage.User;

namespace WellaFen.CamCard.Outlook.COM.UI.Windows
{
    /// <summary>
    /// LogOutCheckWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LogOutCheckWindow
    {
        /// <summary>
        /// The caller reads this after the window closes; it stays MessageBoxResult.None if the
        /// window is closed by any route other than the two buttons.
        /// </summary>
        public MessageBoxResult WindowResult { get; private set; }

        public LogOutCheckWindow()
        {
            InitializeComponent();
            // The xSignIn control's DragMove and WindowClose delegates are pointed at this
            // window's own methods.
            xSignIn.DragMove = this.DragMove;
            xSignIn.WindowClose = this.Close;
        }

        private void LogOutCheckWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            MaccountInfoBlock.Text = CultureRes.AccountInfo;
            McardNumberInfoBlock.Text = CultureRes.CardNumber;
            MlastSyncTimeInfo.Text = CultureRes.LastSyncTime;
            MInformation.Text = GlobalCache.IsEnterpriseAccountPurchased ? CultureRes.RemindEnterpriseMessage : CultureRes.RemindMessage;
            MlogOutBtn.Content = CultureRes.Logout;
            McloseBtn.Content = CultureRes.Close;
            // The enterprise rows stay hidden unless an enterprise account is purchased; only then
            // is their label text set.
            if (GlobalCache.IsEnterpriseAccountPurchased)
            {
                McardEnterpriseNumberInfoBlock.Visibility = Visibility.Visible;
                McardEnterpriseNumberInfoBlock.Text = CultureRes.EnterpriseCardNumber;
                xgdEnterpriseInfo.Visibility = Visibility.Visible;
            }
        }

        private void MlogOutBtn_OnClick(object sender, RoutedEventArgs e)
        {
            var confirmMessageBox = new CamCardConfirmMessageBox
                {
                    Message = CultureRes.ConfirmLogout,
                    MessageTitle = CultureRes.ProductTitle
                };
            confirmMessageBox.ShowDialog();
            // Only Cancel aborts; any other result from the confirm box goes on to log out.
            if (confirmMessageBox.Result == MessageBoxResult.Cancel)
            {
                return;
            }
            LogStatusHandler.Logout();
            // The cached contacts are dropped once the account is logged out.
            ContactCache.ContactList.Clear();
            WindowResult = MessageBoxResult.Yes;
            this.Close();
        }

        private void McloseBtn_OnClick(object sender, RoutedEventArgs e)
        {
            WindowResult = MessageBoxResult.Cancel;
            this.Close();
        }


    }
}
