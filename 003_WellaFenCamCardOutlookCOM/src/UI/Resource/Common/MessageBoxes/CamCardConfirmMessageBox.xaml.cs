using System.Windows;
using System.ComponentModel;
using WellaFen.CamCard.Outlook.COM.UI.Resource.CultureRelated;
namespace WellaFen.CamCard.Outlook.COM.UI.Resource.Common.MessageBoxes
{
    /// <summary>
    /// Interaction logic for CamCardConfirmMessageBox.xaml
    /// </summary>
    public partial class CamCardConfirmMessageBox : Window
    {
        #region variables and properites
        private string messageTitle;
        private string message;
        /// <summary>
        /// Starts true, becomes false on Loaded and true again on Closing. It is therefore true
        /// both before the dialog is shown and once closing begins.
        /// </summary>
        private bool isClosed = true;

        /// <summary>
        /// Gets or sets the message title.
        /// </summary>
        /// <value>The message title.</value>
        public string MessageTitle
        {
            get { return messageTitle; }
            set { messageTitle = value; xSignIn.Title = messageTitle; }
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
        /// Gets a value indicating whether this instance is closed.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is closed; otherwise, <c>false</c>.
        /// </value>
        public bool IsClosed
        {
            get { return isClosed; }
            private set { isClosed = value; }
        }
        /// <summary>
        /// Defaults to Cancel, so every close path except OK reports Cancel: the Cancel button, the
        /// title bar close, or Close().
        /// </summary>
        public MessageBoxResult result =MessageBoxResult.Cancel;
        /// <summary>
        /// Gets or sets the result.
        /// </summary>
        /// <value>The result.</value>
        public MessageBoxResult Result
        {
            get { return result; }
            private set { result = value; }
        }
        /// <summary>
        /// Lets callers dismiss the dialog from code with an explicit result.
        /// </summary>
        public void CloseAndSetResultToOk()
        {
            Result = MessageBoxResult.OK;
            Close();
        }

        public void CloseAndSetResultToCancel()
        {
            Result = MessageBoxResult.Cancel;
            Close();
        }
        #endregion

        #region life
        /// <summary>
        /// Initializes a new instance of the CamCardConfirmMessageBox class.
        /// </summary>
        public CamCardConfirmMessageBox()
        {
            InitializeComponent();
            xSignIn.DragMove = DragMove;
            xSignIn.WindowClose = Close;
        }
        #endregion

        #region - Private -
        /// <summary>
        /// Handles the Loaded event of the Window control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            xbtnOk.Content = CultureRes.Ok;
            xbtnCancle.Content = CultureRes.Cancle;
            isClosed = false;
        }

        private void xbtnLogin_Click(object sender, RoutedEventArgs e)
        {
            Result = MessageBoxResult.OK;
            Close();
        }

        private void xbtnCancle_Click(object sender, RoutedEventArgs e)
        {
            // Leaves Result as is and relies on the Cancel default.
            Close();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Set on Closing, not Closed, so IsClosed is already true while the close is still in
            // progress.
            isClosed = true;
        }

        #endregion
   }
}
