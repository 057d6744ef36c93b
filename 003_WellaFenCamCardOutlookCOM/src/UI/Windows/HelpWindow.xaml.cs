namespace WellaFen.CamCard.Outlook.COM.UI.Windows
{
    using System.Diagnostics;
    using System.Windows;

    using WellaFen.CamCard.Outlook.COM.Manage.Cache;
    using WellaFen.CamCard.Outlook.COM.Manage.DB.Dao;
    using WellaFen.CamCard.Outlook.COM.UI.Resource.CultureRelated;

    /// <summary>
    /// Interaction logic for HelpWindow.xaml
    /// </summary>
    public partial class HelpWindow : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HelpWindow"/> class.
        /// </summary>
        public HelpWindow()
        {
            this.InitializeComponent();
            this.xSignIn.DragMove = this.DragMove;
            this.xSignIn.WindowClose = this.Close;
        }

        /// <summary>
        /// Gets WindowResult.
        /// </summary>
        public MessageBoxResult WindowResult { get; private set; }

        /// <summary>
        /// Handles the Loaded event of the Window control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Text is read from CultureRes on each load, so it follows the culture in effect when
            // the window loads.
            this.xSignIn.Title = CultureRes.Help;

            this.A1txt.Text = CultureRes.Anwser1;
            this.A12txt.Text = CultureRes.Anwser12;
            this.A21txt.Text = CultureRes.Anwser21;
            this.A22txt.Text = CultureRes.Anwser22;
            this.A31txt.Text = CultureRes.Anwser31;
            this.A32txt.Text = CultureRes.Anwser32;
            this.A41txt.Text = CultureRes.Anwser41;
            this.A42txt.Text = CultureRes.Anwser42;
            this.A43txt.Text = CultureRes.Anwser43;

            // Numbering is added in code, ahead of each localized question text.
            this.Q1txt.Text = "1." + CultureRes.Question1;
            this.Q2txt.Text = "2." + CultureRes.Question2;
            this.Q3txt.Text = "3." + CultureRes.Question3;
            this.Q4txt.Text = "4." + CultureRes.Question4;
            this.MoreDetailtxt.Text = CultureRes.MoreDetail;
            this.ContactDetailtxt.Text = CultureRes.ContactService;
        }

        /// <summary>
        /// Handles the OnClick event of the BtnSupport control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void BtnSupport_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
            // This is set after Close, yet a ShowDialog caller still sees OK, because ShowDialog
            // returns only after this handler finishes. Closing any other way leaves the default
            // None.
            this.WindowResult = MessageBoxResult.OK;
        }

        /// <summary>
        /// Handles the OnClick event of the BtnMoreQuestion control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void BtnMoreQuestion_OnClick(object sender, RoutedEventArgs e)
        {
            // Any IsTestMode value other than "0" selects the test URL. A missing setting defaults
            // to "0", which selects the non-test URL.
            string webUrl = ConfigurationDao.GetConfig("IsTestMode", "0") == "0" ? GlobalCache.UrlMoreQA : GlobalCache.UrlMoreQATest;
            try
            {
                Process.Start(webUrl);
            }
            catch
            {
                // If the URL cannot be opened, any exception falls back to a non-modal
                // WebNavigateFrame showing the same address.
                var frame = new WebNavigateFrame(webUrl);
                frame.Show();
            }
        }
    }
}
