using System.Windows;
using WellaFen.CamCard.Outlook.COM.UI.Resource.CultureRelated;

namespace WellaFen.CamCard.Outlook.COM.UI.Resource.Common.MessageBoxes
{
    /// <summary>
    /// Interaction logic for CamCardAlarmMessageBox.xaml
    /// </summary>
    public partial class CamCardAlarmMessageBox : Window
    {
        #region varilables
        /// <summary>
        /// Backing values for the properties; each setter also writes straight to its control.
        /// </summary>
        private string messageTitle;
        private string message;
        private bool hideAlertIcon;
        #endregion

        #region properites
        /// <summary>
        /// Gets or sets the message title.
        /// </summary>
        /// <value>The message title.</value>
        public string MessageTitle
        {
            get { return messageTitle; }
            // Writes to named controls, so this only works after InitializeComponent, meaning
            // after construction.
            set { messageTitle = value; xSignIn.Title = value; }
        }
        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public string Message
        {
            get { return message; }
            set { message = value; xlblMessage.Content = message; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether [hide alert icon].
        /// </summary>
        /// <value><c>true</c> if [hide alert icon]; otherwise, <c>false</c>.</value>
        public bool HideAlertIcon
        {
            get
            {
                return hideAlertIcon;
            }
            set
            {
                hideAlertIcon = value;
               // Collapsed rather than Hidden, so a hidden icon takes no layout space. The default
               // false leaves it visible.
               AlertImage.Visibility = value?Visibility.Collapsed:Visibility.Visible;
            }
        }
#endregion

        #region Life

        /// <summary>
        /// Initializes a new instance of the CamCardAlarmMessageBox class.
        /// </summary>
        public CamCardAlarmMessageBox()
        {
            InitializeComponent();
            // Wired in the constructor, so dragging and closing work from the first show.
            xSignIn.DragMove = DragMove;
            xSignIn.WindowClose = Close;
        }
    #endregion

        #region -window event -

        /// <summary>
        /// Handles the Loaded event of the Window control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Button text comes from culture resources when the window loads.
            xbtnOk.Content = CultureRes.Ok;
        }

        /// <summary>
        /// OK only closes; this dialog reports no result.
        /// </summary>
        private void xbtnLogin_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #endregion

   }
}
