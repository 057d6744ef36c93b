using System.Windows;
using WellaFen.CamCard.Outlook.COM.UI.Resource.CultureRelated;

namespace WellaFen.CamCard.Outlook.COM.UI.Windows
{
    /// <summary>
    /// Sync clicked while logged out: asks the user to log in first.
    /// </summary>
    public partial class ImportWithOutLoginView : Window
    {
        public ImportWithOutLoginView()
        {
            InitializeComponent();
            xSignIn.DragMove = this.DragMove;
            xSignIn.WindowClose = this.Close;
        }

        /// <summary>
        /// True when the user chose to log in; the caller then starts the login.
        /// </summary>
        public bool ChooseLogin { get; private set; }

        private void ImportWithOutLoginView_OnLoaded(object sender, RoutedEventArgs e)
        {
            xSignIn.Title = CultureRes.Sync;
            xtxtMessage.Text = CultureRes.Anwser1;
            xbtnLogin.Content = CultureRes.LoginRegister;
            xbtnCancel.Content = CultureRes.Cancle;
        }

        private void xbtnLogin_Click(object sender, RoutedEventArgs e)
        {
            ChooseLogin = true;
            Close();
        }

        private void xbtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
