/*
 * Shows a single-button alert. Like the confirm dialog, it wires the header's drag and close
 * actions to this window and writes the title and message straight into the header and label. It
 * keeps no result, and the only button just closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Installation.Common.Control.MessageBoxes
{
    /// <summary>
    /// CamCardAlarmMessageBox.xaml 的交互逻辑
    /// </summary>
    public partial class CamCardAlarmMessageBox : Window
    {
        public CamCardAlarmMessageBox()
        {
            InitializeComponent();
            xSignIn.DragMove = new System.Action(this.DragMove);
            xSignIn.WindowClose = new System.Action(this.Close);
        }

        private string messageTitle;
        public string MessageTitle
        {
            get { return messageTitle; }
            set
            {
                messageTitle = value;
                // The title is pushed to the header immediately. The getter still returns the
                // cached field.
                xSignIn.Title = value;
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
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {            
            // The button caption is localized at load rather than in the constructor.
            xbtnOk.Content = Installation.Common.Resources.Strings.CultureResFetcher.GetUiString("KEY_COMMON_CONFIRM");
        }

        private void xbtnLogin_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
