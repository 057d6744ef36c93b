/*
 * Displays installer progress. The control subscribes to the static EventHandler.ProcessEvent and
 * moves the progress bar to each reported value. The cancel button calls
 * EventHandler.ExitFunction(false). On load the control wires its header to the main install
 * window and localizes its texts.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Installation.CommonControl
{
    /// <summary>
    /// ProcessControl.xaml 的交互逻辑
    /// </summary>
    public partial class ProcessControl : UserControl
    {
        public ProcessControl()
        {
            InitializeComponent();
            // Subscribed in the constructor, so progress raised before Loaded still reaches the
            // bar.
            EventHandler.ProcessEvent += new Action<double>(EventHandler_ProcessEvent);
        }

        void EventHandler_ProcessEvent(double obj)
        {
            // The event may be raised off the UI thread. Invoke marshals the update to the UI
            // thread and blocks the raiser until ProgBar is set.
            this.Dispatcher.Invoke(new Action(
                delegate
                {
                    ProgBar.Value = obj;
                }), new object[0]);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            EventHandler.ExitFunction(false);
        }

        /// <summary>
        /// 加载语言
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The header drags and closes InstallMainView.CurrentInstance rather than this
            // control's own window. CurrentInstance must already be set when Loaded fires.
            this.xSignIn.DragMove = new System.Action(InstallMainView.CurrentInstance.DragMove);
            this.xSignIn.WindowClose = new System.Action(InstallMainView.CurrentInstance.Close);
            Mtxtprocess.Text = Installation.Common.Resources.Strings.CultureResFetcher.GetUiString("KEY_COMMON_INTRODUCTION");        
            mbtnExit.Content = Installation.Common.Resources.Strings.CultureResFetcher.GetUiString(@"KEY_COMMON_CANCEL");            
        }
    }
}
