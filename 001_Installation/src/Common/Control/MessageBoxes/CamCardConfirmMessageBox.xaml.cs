/*
 * Shows a confirmation dialog with OK and Cancel buttons and reports which one ended it. The title
 * and message are cached in fields and also written into the xSignIn header and the xlblMessage
 * label. Result starts as Cancel and becomes OK only through the OK button or
 * CloseAndSetResultToOk, so every other way of closing reports Cancel. IsClosed is false from
 * Loaded until Closing, so callers can tell whether the dialog is still up.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Installation.Common.Control.MessageBoxes
{
    /// <summary>
    /// CamCardConfirmMessageBox.xaml 的交互逻辑
    /// </summary>
    public partial class CamCardConfirmMessageBox : Window
    {
        public CamCardConfirmMessageBox()
        {
            InitializeComponent();
            // The header control calls these delegates from its mouse-down and close button, so
            // the header can drag and close this window.
            xSignIn.DragMove = new System.Action( this.DragMove );
            xSignIn.WindowClose = new System.Action( this.Close );
        }

        private string messageTitle;
        public string MessageTitle
        {
            get { return messageTitle; }
            set {               
                messageTitle = value;
                // The getter returns the cached field, not the header's Title, so a later change
                // made directly on the header is not reflected here.
                xSignIn.Title = messageTitle;
            }
        }

        private string message;
        public string Message
        {
            get 
            {
                return message;
            }
            set
            {
                message = value;
                this.xlblMessage.Content = message;
            }
        }

        /// <summary>
        /// Starts true so a dialog that was never loaded reports closed; Window_Loaded clears it
        /// and Window_Closing sets it again.
        /// </summary>
        private bool isClosed = true;
        public bool IsClosed
        {
            get { return isClosed; }
            private set { isClosed = value; }
        }

        /// <summary>
        /// Defaults to Cancel, so closing through the Cancel button or the header close button
        /// reports Cancel without setting it.
        /// </summary>
        public MessageBoxResult result = MessageBoxResult.Cancel;
        public MessageBoxResult Result
        {
            get { return result; }
            private set { result = value; }
        }

        public void CloseAndSetResultToOk()
        {
            // Result is set before Close so that it already holds OK when Closing runs and when
            // the caller reads it afterwards.
            Result = MessageBoxResult.OK;
            Close();
        }

        public void CloseAndSetResultToCancel()
        {
            Result = MessageBoxResult.Cancel;
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            xbtnOk.Content = Installation.Common.Resources.Strings.CultureResFetcher.GetUiString("KEY_COMMON_CONFIRM");
            xbtnCancle.Content = Installation.Common.Resources.Strings.CultureResFetcher.GetUiString("KEY_COMMON_CANCEL");
            isClosed = false;
        }

        private void xbtnLogin_Click(object sender, RoutedEventArgs e)
        {
            Result = MessageBoxResult.OK;
            this.Close();
        }

        private void xbtnCancle_Click(object sender, RoutedEventArgs e)
        {
            // Leaves Result at its Cancel default.
            this.Close();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing fires for every way of closing, including the header button, so IsClosed
            // stays accurate whichever path is taken.
            isClosed = true;
        }
    }
}
