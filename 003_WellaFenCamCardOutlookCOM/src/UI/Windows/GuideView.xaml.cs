using System.Windows;
using WellaFen.CamCard.Outlook.COM.UI.Resource.CultureRelated;

namespace WellaFen.CamCard.Outlook.COM.UI.Windows
{
    /// <summary>
    /// The guide shown when Outlook is first opened: tells how cards get into Outlook and leads to
    /// the login window.
    /// </summary>
    public partial class GuideView : Window
    {
        public GuideView()
        {
            InitializeComponent();
            xSignIn.DragMove = this.DragMove;
            xSignIn.WindowClose = this.Close;
        }

        private void GuideView_OnLoaded(object sender, RoutedEventArgs e)
        {
            xSignIn.Title = CultureRes.ProductTitle;
            xtxtQuestion.Text = CultureRes.Question1;
            xtxtGuide.Text = CultureRes.Anwser1;
            xtxtRemind.Text = CultureRes.RemindMessage;
            xbtnLogin.Content = CultureRes.LoginRegister;
            xbtnClose.Content = CultureRes.Close;
        }

        /// <summary>
        /// The guide gives way to the login window; the caller checks the login state after the
        /// guide has closed.
        /// </summary>
        private void xbtnLogin_Click(object sender, RoutedEventArgs e)
        {
            new LoginWindow { Owner = this }.ShowDialog();
            Close();
        }

        private void xbtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
