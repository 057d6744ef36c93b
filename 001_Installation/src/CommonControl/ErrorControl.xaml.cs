/*
 * The installer's failure page. Loading it connects the title bar to the main window, fills the
 * labels from localized strings, then calls SendLog. When a network is available, SendLog zips the
 * newest matching log from the temp folder and uploads it as feedback, swallowing any error so the
 * page still shows. The view-log button repeats the same log search and opens the file it finds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using Installation.Common;
using Installation.Common.Control;
using Installation.Common.Resources.Strings;

using Ionic.Zip;

using WellaFen.TianShu.WebService.InvokeApi;
using WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI;

namespace Installation.CommonControl
{
	/// <summary>
	/// ErrorControl.xaml 的交互逻辑
	/// </summary>
	public partial class ErrorControl : UserControl
	{
		public ErrorControl()
		{
			this.InitializeComponent();
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			EventHandler.ExitFunction(false);
		}

		void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			xSignIn.DragMove = new Action(InstallMainView.CurrentInstance.DragMove);
			xSignIn.WindowClose = new Action(InstallMainView.CurrentInstance.Close);

			MtxtFailed.Text = CultureResFetcher.GetUiString("KEY_INSTALL_FAIL_INTRODUCTION");
			xtbErrorCodeTitle.Text = CultureResFetcher.GetUiString("KEY_INSTALL_FAIL_ERROR_CODE");
			xtbErrorMessageTitle.Text = CultureResFetcher.GetUiString("KEY_INSTALL_FAIL_ERROR_MESSAGE");
			xbtnViewLog.Content = CultureResFetcher.GetUiString("KEY_INSTALL_OPEN_LOG_FILE");
			mbtnFinish.Content = CultureResFetcher.GetUiString("KEY_INSTALL_FAIL_FINISH");

			SendLog();
		}

		private static void SendLog()
		{
			// With no network interface up, the upload is skipped entirely and no zip is built.
			if (!NetworkInterface.GetIsNetworkAvailable())
			{
				return;
			}

			try
			{
				var sLogId = XGuid.GetOne();

				var sLogFile = GetLogFileName();
				// The archive has a fixed name in the temp folder, shared by every run of this
				// method.
				var dstZipFile = Path.Combine(Path.GetTempPath(), "CamCardInstallationLog.zip");
				using (var tZipFile = new ZipFile())
				{
					// An empty directory path places the log at the archive root. Any exception
					// from here on, including a missing log, is absorbed by the catch below.
					tZipFile.AddFile(sLogFile, string.Empty);
					tZipFile.Save(dstZipFile);
				}

				byte[] tByteData;
				using (var tFileStream = File.OpenRead(dstZipFile))
				{
					tByteData = new byte[tFileStream.Length];
					// Length is cast to int, so a single Read is used to load the whole archive
					// into memory.
					tFileStream.Read(tByteData, 0, (int)tFileStream.Length);
				}

				// Selects the Pre root mode through the static provider before the feedback
				// request is built.
				ApiBase.ApiRootUrlProvider.SwitchDefaultApiMode(ApiRootUrlType.Pre);
				// The version of the assembly containing Startup is sent as the version field.
				var versionInfo = typeof(Startup).Assembly.GetName().Version;
				var sTitle = "CamCard Outlook Plugin Installation Failure";
				new ApiUploadFeedback(
					"CamCard_Outlook_Plugin",
					"PC",
					sLogId,
					versionInfo.ToString(),
					sTitle, null)
				{
					PostBytes = tByteData
				}.Send();
			}
			catch
			{
				// Ignored
			}
		}

		/// <summary>
		/// Returns the full path of the greatest-sorting log whose name matches the pattern, or an
		/// empty string when no file matches.
		/// </summary>
		private static string GetLogFileName()
		{
			var sLogFiles = new List<string>(Directory.GetFiles(Path.GetTempPath(), "CamCard_For_Outlook*.log", SearchOption.TopDirectoryOnly));
			if (sLogFiles.Count == 0)
			{
				return string.Empty;
			}

			// Names sort as strings and the scan runs from the end. With suffixes 9 and 10, the
			// file ending _9.log wins because '9' sorts after '1'.
			sLogFiles.Sort();
			var sLogName = string.Empty;
			var wRegex = new Regex(@"^CamCard_For_Outlook_\d+.log$");
			for (var i = sLogFiles.Count - 1; i >= 0; i--)
			{
				// The wildcard also returns names with other text after the prefix. The regex
				// keeps only an underscore followed by digits.
				if (wRegex.IsMatch(Path.GetFileName(sLogFiles[i])))
				{
					sLogName = sLogFiles[i];
					break;
				}
			}

			return sLogName;
		}

		/// <summary>
		/// Uses the same search as GetLogFileName, but opens the chosen log with its associated
		/// program. Does nothing when no log matches.
		/// </summary>
		private void xbtnViewLog_Click(object sender, RoutedEventArgs e)
		{
			var sLogFiles = new List<string>(Directory.GetFiles(Path.GetTempPath(), "CamCard_For_Outlook*.log", SearchOption.TopDirectoryOnly));
			if (sLogFiles.Count == 0)
			{
				return;
			}

			sLogFiles.Sort();
			var wRegex = new Regex(@"^CamCard_For_Outlook_\d+.log$");
			for (var i = sLogFiles.Count - 1; i >= 0; i--)
			{
				if (wRegex.IsMatch(Path.GetFileName(sLogFiles[i])))
				{
					System.Diagnostics.Process.Start(sLogFiles[i]);
					break;
				}
			}
		}
	}
}
