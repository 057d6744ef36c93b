/*
 * Tells the user that the card import did not complete and offers a purchase link. The OK button
 * only closes the window. The purchase button tries to open the page in Internet Explorer at a
 * fixed install path. If starting that process throws, it shows the same page in a
 * WebNavigateFrame window instead.
 */
using System.Diagnostics;
using System.Windows;
using WellaFen.CamCard.Outlook.COM.UI.Resource.CultureRelated;

namespace WellaFen.CamCard.Outlook.COM.UI.Windows
{
    /// <summary>
    /// Interaction logic for TellImportNotCompleteWindow.xaml
    /// </summary>
    public partial class TellImportNotCompleteWindow : Window
    {
        public TellImportNotCompleteWindow()
        {
            InitializeComponent();
            xSignIn.DragMove = this.DragMove;
            xSignIn.WindowClose = this.Close;
        }

        /// <summary>
        /// The OK button, named MlogOutBtn here too, just closes the window.
        /// </summary>
        private void MlogOutBtn_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void TellImportNotCompleteWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            MaccountInfoBlock.Text = CultureRes.TellCardNotImportComplete;
            McardNumberInfoBlock.Text = CultureRes.ClickToPurchase;
            MlogOutBtn.Content = CultureRes.Ok; 
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                Process.Start("C:\\Program Files\\Internet Explorer\\iexplore.exe",
                              "https://purchase.example/");
            }
            catch
            {
                // Any exception from Process.Start, such as the executable being absent, lands
                // here and opens the page in-app.
                var navigatePage = new WebNavigateFrame("https://purchase.example/");
                navigatePage.Show();
            }
        }
    }
}
