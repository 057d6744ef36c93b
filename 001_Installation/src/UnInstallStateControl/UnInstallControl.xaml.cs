/*
 * Backs the uninstall confirmation panel. On load it wires the header's drag and close actions to
 * the shared main window, fills the text and button labels by resource key, shows and centres that
 * window, and then closes the bootstrapper splash screen. The button clicks only forward to
 * EventHandler, passing true to start uninstalling and false to exit.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.IO;                  
using Installation.Common;   
using Installation.Common.Resources.Strings;
using Path = System.IO.Path;
using MessageBox = System.Windows.MessageBox;

namespace Installation.UnInstallStateControl
{
    /// <summary>
    /// UnInstallControl.xaml 的交互逻辑
    /// </summary>
    public partial class UnInstallControl : UserControl
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public UnInstallControl()
        {
            InitializeComponent();
        }

        #region 自定义方法

        private void UnInstallButton_Click(object sender, RoutedEventArgs e)
        {
            EventHandler.UnInstallStartFunction(true);
        }

        private void ExitButton_Click(object sender, RoutedEventArgs e)
        {
            EventHandler.ExitFunction(false);
        }

        #endregion

        #region 窗体事件

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

            // Lets the header element move and close the main window, which it does not own;
            // CurrentInstance must already be set when this control loads.
            xSignIn.DragMove = new Action(InstallMainView.CurrentInstance.DragMove);
            xSignIn.WindowClose = new Action(InstallMainView.CurrentInstance.Close);

            MtbUnInstall.Content = CultureResFetcher.GetUiString("KEY_UNINSTALL_INTRODUCTION");
            mBtnUnInstall.Content = CultureResFetcher.GetUiString("KEY_UNINSTALL_CONFIRM_UNINSTALL");
            mBtnCancel.Content = CultureResFetcher.GetUiString("KEY_COMMON_CANCEL");
            InstallMainView.CurrentInstance.Visibility = Visibility.Visible;
            Double sWidth, sHeight;
            Rect workArea = System.Windows.SystemParameters.WorkArea;
            sHeight = workArea.Height;
            sWidth = System.Windows.SystemParameters.WorkArea.Width;  //可用工作区域宽度
            // Centres the window within the work area: for example, a height of 1040 and a window
            // height of 440 give Top 300.
            InstallMainView.CurrentInstance.Top = (sHeight - InstallMainView.CurrentInstance.ActualHeight) / 2;
            InstallMainView.CurrentInstance.Left = (sWidth - InstallMainView.CurrentInstance.ActualWidth) / 2;

            //关闭“准备安装”界面
            InstallMainView.CurrentInstance.Bootstrapper.Engine.CloseSplashScreen();
        }

        #endregion

    }
}
