/*
 * The installer's final page. On load it lets the title bar drag and close the main installer
 * window and fills the check box and button with localized text. The finish button passes the
 * check box state to the exit handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Installation.Common.Control;
using Installation.Common.Resources.Strings;

namespace Installation.CommonControl
{
	/// <summary>
	/// EndControl.xaml 的交互逻辑
	/// </summary>
	public partial class EndControl : UserControl
	{
		public EndControl()
		{
			this.InitializeComponent();
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			// IsChecked is a nullable bool, so GetValueOrDefault turns an unset (null) state into
			// false.
			EventHandler.ExitFunction(ChBIsOpenOutlook.IsChecked.GetValueOrDefault());
		}

		void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			xSignIn.DragMove = new Action(InstallMainView.CurrentInstance.DragMove);
			xSignIn.WindowClose = new Action(InstallMainView.CurrentInstance.Close);

			ChBIsOpenOutlook.Content = CultureResFetcher.GetUiString("KEY_INSTALL_AUTO_OPEN_OUTLOOK");

			mbtnFinish.Content = CultureResFetcher.GetUiString("KEY_INSTALL_SUCCESSFUL_FINISH");
		}
	}
}
