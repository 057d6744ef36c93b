/*
 * Shows the localized install page: a privacy statement read from an embedded RTF resource, the
 * target folder and a folder picker, an agree checkbox, and the start button. The start button is
 * usable only while the checkbox is ticked, and it hands off to InstallMainView through the static
 * EventHandler. On Loaded, the page wires the main window's drag and close into xSignIn, centres
 * that window and closes the bootstrapper splash screen.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Installation.Common.Resources.Strings;

namespace Installation.InstalStateControl
{
    /// <summary>
    /// InstallControl.xaml 的交互逻辑
    /// </summary>
    public partial class InstallControl : UserControl
    {
        public InstallControl()
        {
            InitializeComponent();
            xlblTopBar.Content = CultureResFetcher.GetUiString("KEY_COMMON_INTRODUCTION");
            // The localized string is a resource file name rather than display text, so each
            // culture can ship its own privacy document; it is appended to the namespace prefix to
            // form the manifest resource name.
            var filepath = CultureResFetcher.GetUiString("KEY_INSTALL_PRIVACY_FILE_PATH");
            var myStream = typeof(InstallControl).Assembly.GetManifestResourceStream(String.Format("Installation.Common.Resources.Strings.{0}", filepath));
            // The range spans the whole document, so Load replaces any existing content instead of
            // inserting into it.
            System.Windows.Documents.TextRange textRange = new System.Windows.Documents.TextRange(rtb.Document.ContentStart, rtb.Document.ContentEnd);
            // Loads the RTF straight into the RichTextBox document.
            using (myStream)
                textRange.Load(myStream, DataFormats.Rtf);
            xlblInstallLocaltion.Text = CultureResFetcher.GetUiString("KEY_INSTALL_INSTALL_LOCATION");
            xbtnModify.Content = CultureResFetcher.GetUiString("KEY_INSTALL_CHANGE_INSTALL_LOCATION");
            CBoxIsAgreed.Content = CultureResFetcher.GetUiString("KEY_INSTALL_AGREE_PRIVACY");
            mStartInstall.Content = CultureResFetcher.GetUiString("KEY_INSTALL_START_INSTALL");
        }
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, and an indeterminate (null) state counts as not
            // agreed.
            mStartInstall.IsEnabled = CBoxIsAgreed.IsChecked.GetValueOrDefault();
        }
        private string _DefaultFilePath;
        public string DefaultFilePath
        {
            get 
            {
                return _DefaultFilePath;
            }
            set
            {
                _DefaultFilePath = value;
                // The setter also updates the text box, so the page shows the default folder that
                // InstallMainView passes in after detection.
                TxtFilePath.Text = value;
            }
        }

        private void ScanFileButton_Click(object sender, RoutedEventArgs e)
        {

            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            folderBrowserDialog.ShowNewFolderButton = true;
            // On cancel, the current path is left unchanged.
            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
            {
                return;
            }
            // Only the text box changes here; InstallMainView.InstallFunction reads
            // TxtFilePath.Text, not DefaultFilePath, so the picked folder is the one installed to.
            TxtFilePath.Text = folderBrowserDialog.SelectedPath;
        }

        private void mStartInstall_Click(object sender, RoutedEventArgs e)
        {
            EventHandler.InstallStartFunction(true);
        }

        /// <summary>
        /// 加载完成时发布事件传递调用窗口和关闭窗口方法
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // xSignIn gets delegates bound to the main window, so its drag and close act on the
            // whole installer window.
            xSignIn.DragMove = new Action(InstallMainView.CurrentInstance.DragMove);
            xSignIn.WindowClose = new Action(InstallMainView.CurrentInstance.Close);
            InstallMainView.CurrentInstance.Visibility = Visibility.Visible;
            double height, width;
            height = System.Windows.SystemParameters.WorkArea.Height;
            width = System.Windows.SystemParameters.WorkArea.Width;
            // Centres the window in the work area; for example, a work area 1040 high and a window
            // 600 high give Top = 220.
            InstallMainView.CurrentInstance.Top = (height - InstallMainView.CurrentInstance.ActualHeight) / 2;
            InstallMainView.CurrentInstance.Left = (width - InstallMainView.CurrentInstance.ActualWidth) / 2;
            // The splash screen is closed only once the page has loaded, so a screen is visible
            // throughout.
            InstallMainView.CurrentInstance.Bootstrapper.Engine.CloseSplashScreen();
        }
    }
}
