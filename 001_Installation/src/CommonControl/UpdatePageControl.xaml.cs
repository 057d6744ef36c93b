/*
 * The upgrade prompt page. The update button starts installation with InstallStartFunction(true)
 * and the cancel button exits. Loading it connects the title bar, sets localized text, shows the
 * main window, centers it in the work area and then closes the bootstrapper's splash screen.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Installation.Common.Control;
using Installation.Common.Resources.Strings;

namespace Installation.CommonControl
{
	/// <summary>
	/// UpdatePageControl.xaml 的交互逻辑
	/// </summary>
	public partial class UpdatePageControl : UserControl
	{
		public UpdatePageControl()
		{
			this.InitializeComponent();
		}

		private void UpdateButton_Click(object sender, RoutedEventArgs e)
		{
			EventHandler.InstallStartFunction(true);
		}

		private void ExitButton_Click(object sender, RoutedEventArgs e)
		{
			EventHandler.ExitFunction(false);
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			xSignIn.DragMove = new Action(InstallMainView.CurrentInstance.DragMove);
			xSignIn.WindowClose = new Action(InstallMainView.CurrentInstance.Close);

			MtbUpdate.Content = CultureResFetcher.GetUiString("KEY_UPGRADE_INTRODUCTION");
			mBtnUpdate.Content = CultureResFetcher.GetUiString("KEY_UPGRADE_CONFIRM_UPGRADE");
			mBtnCancel.Content = CultureResFetcher.GetUiString("KEY_COMMON_CANCEL");
			InstallMainView.CurrentInstance.Visibility = Visibility.Visible;
			double iscreenHeight, iscreenWidth;
			Rect rect = SystemParameters.WorkArea;
			iscreenHeight = rect.Height;
			iscreenWidth = SystemParameters.WorkArea.Width;

			// Centers within the work area, which excludes the taskbar. With a 1040-high work area
			// and a 440-high window, Top is (1040 - 440) / 2 = 300.
			InstallMainView.CurrentInstance.Top = (iscreenHeight - InstallMainView.CurrentInstance.ActualHeight) / 2;
			InstallMainView.CurrentInstance.Left = (iscreenWidth - InstallMainView.CurrentInstance.ActualWidth) / 2;
			// The splash screen is closed only after the main window has been made visible and
			// positioned.
			InstallMainView.CurrentInstance.Bootstrapper.Engine.CloseSplashScreen();
		}
	}
}
