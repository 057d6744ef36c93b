using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using NetOffice.OutlookApi;
using NetOffice.Tools;
using WellaFen.C4U;
using WellaFen.CamCard.Outlook.COM.Manage.Cache;
using WellaFen.CamCard.Outlook.COM.Manage.DB.Dao;
using WellaFen.CamCard.Outlook.COM.Manage.Statistics;
using WellaFen.CamCard.Outlook.COM.Manage.Sync;
using WellaFen.CamCard.Outlook.COM.Manage.Utility;
using WellaFen.CamCard.Outlook.COM.UI.Messages;
using WellaFen.CamCard.Outlook.COM.UI.ViewModels;
using WellaFen.Stubs.Cloud;
using WellaFen.TianShu.WebService.InvokeApi;
using WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI;
using WellaFen.TianShu.WebService.RequestEntity.Common;
using Xunit;

namespace WellaFen.Tests.Addin
{
    /// <summary>
    /// Token refresh, usage statistics, the update check at start and the About window's update
    /// against the cloud stand-in; the fixed C4U address reaches it through the proxy.
    /// </summary>
    public class UpdateTests : IDisposable
    {
        private readonly CloudServer _server;
        private readonly IWebProxy _proxy = WebRequest.DefaultWebProxy;

        public UpdateTests()
        {
            _server = new CloudServer(Library.LibraryTests.FreePort()) { Log = TextWriter.Null };
            _server.Start();
            // The add-in reads its configuration table once per process, from the folder set then.
            Logger.LogFileFolder = AddinSession.DataFolder;
            WebRequest.DefaultWebProxy = new WebProxy(_server.Root, true);
            ApiBase.ApiRootUrlProvider.SetRootApi(ApiRootUrlMode.Personal, "UApi", _server.ApiRoot("uapi"));
            ApiBase.ApiRootUrlProvider.SetRootApi(ApiRootUrlMode.Personal, "AApi", _server.ApiRoot("aapi"));
            // The update manager is one per process: drop the handlers earlier add-ins left on it.
            foreach (var field in typeof(UpdateManager).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType)))
                field.SetValue(UpdateManager.Instance, null);
        }

        public void Dispose()
        {
            WebRequest.DefaultWebProxy = _proxy;
            _server.Stop();
        }

        /// <summary>The hourly refresh exchanges the token; the enterprise token follows it.</summary>
        [Fact]
        public void TokenRefresh_StoresTheNewTokenForBothSessions()
        {
            _server.AddAccount("user@example.com", "secret");
            var query = new ApiQueryUserIdByEmail("user@example.com");
            query.Send();
            var login = new ApiLogin("user@example.com", query.UserId, LoginType.Email, "secret", GlobalCache.ClientId, "machine", GlobalCache.ClientApp);
            login.Send();
            GlobalCache.Token = GlobalCache.EnterpriseToken = login.Token;
            try
            {
                TokenRefresher.CreateNewRefresher();
                TokenRefresher.Instance.Refresh();
                Assert.NotEqual(login.Token, GlobalCache.Token);
                Assert.Equal(GlobalCache.Token, GlobalCache.EnterpriseToken);
                new ApiQueryUserInfo(GlobalCache.Token).Send();
            }
            finally
            {
                GlobalCache.Token = GlobalCache.EnterpriseToken = null;
            }
        }

        /// <summary>The launch is reported to the aapi root with the stored user id.</summary>
        [Fact]
        public void Statistics_ReachTheServiceWithTheStoredUser()
        {
            var userId = ConfigurationDao.GetConfig("UserId", null);
            ConfigurationDao.SetConfig("UserId", "4711");
            // Under a Thai (Buddhist calendar) culture the install date is still Gregorian.
            var date = new FileInfo(typeof(StatisticDataSender).Assembly.Location).CreationTime.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("th-TH");
            try
            {
                StatisticDataSender.SendStatisticDataToTs();
                AddinSession.WaitFor(() => _server.Statistics.ToArray().Any(q => q.Contains("P=" + GlobalCache.AppId + "&") && q.Contains("USERID=4711") && q.Contains("&D=" + date + "&")), "the statistics request");
            }
            finally
            {
                CultureInfo.DefaultThreadCurrentCulture = null;
                // A null value would fail the next SaveAllToDb (NOT NULL column).
                ConfigurationDao.SetConfig("UserId", userId ?? string.Empty);
            }
        }

        /// <summary>At start the add-in downloads a mandatory update silently into its folder.</summary>
        [Fact]
        public void Start_DownloadsMandatoryUpdateIntoTheLogFolder()
        {
            var package = new byte[300000];
            new Random(1).NextBytes(package);
            _server.SetUpdate(GlobalCache.AppId, "9.9.9.9", "Setup.exe", package, true, "note");
            ConfigurationDao.SetConfig("IsLogin", "0");

            var addin = new WellaFen.CamCard.Outlook.COM.UI.Addin();
            Array custom = new object[0];
            ((IDTExtensibility2)addin).OnConnection(new Application("15.0"), ext_ConnectMode.ext_cm_Startup, addin, ref custom);
            var file = Path.Combine(Logger.LogFileFolder, "Setup.exe");
            AddinSession.WaitFor(() => UpdateManager.Instance.UpdateState == UpdateState.Downloaded && File.Exists(file), "the downloaded package");
            Assert.Equal(package, File.ReadAllBytes(file));
            ((IDTExtensibility2)addin).OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
        }

        /// <summary>
        /// The About window's commands: check → need update → download (resuming the part an
        /// earlier download left) → can install; a second check finds the package (a PE of a
        /// version not below the offered one) in place; once removed, it is downloaded whole again.
        /// </summary>
        [Fact]
        public void AboutViewModel_ChecksDownloadsAndCanInstall()
        {
            var package = File.ReadAllBytes(typeof(ViewModelBase).Assembly.Location);
            _server.SetUpdate(GlobalCache.AppId, "2.0.0.0", "CamCardSetup.exe", package);
            var states = new List<MessageType>();
            var recipient = new object();
            Messenger.Default.Register<MvvmMessage>(recipient, m => { lock (states) states.Add(m.Type); });
            Func<MessageType, bool> got = t => { lock (states) return states.Contains(t); };
            var file = Path.Combine(Logger.LogFileFolder, "CamCardSetup.exe");
            File.WriteAllBytes(file, package.Take(package.Length - 100).ToArray());
            var about = ViewModelLocator.Default.About;
            about.InitWindowCommand.Execute(null);
            try
            {
                // Opening the window replays the state an earlier update left.
                lock (states) states.Clear();
                about.CheckUpdateCommand.Execute(null);
                AddinSession.WaitFor(() => about.IsCheckButtonEnabled && got(MessageType.AboutCheckedState), "the checked state");
                Assert.Equal(UpdateState.Checked, UpdateManager.Instance.UpdateState);

                lock (states) states.Clear();
                about.DownloadCommand.Execute(null);
                AddinSession.WaitFor(() => got(MessageType.AboutCanInstallState), "the can-install state");
                Assert.Equal(UpdateState.Downloaded, UpdateManager.Instance.UpdateState);
                Assert.Equal(package, File.ReadAllBytes(file));

                lock (states) states.Clear();
                about.CheckUpdateCommand.Execute(null);
                AddinSession.WaitFor(() => about.IsCheckButtonEnabled && got(MessageType.AboutCanInstallState), "can install on a new check");

                File.Delete(file);
                lock (states) states.Clear();
                about.CheckUpdateCommand.Execute(null);
                AddinSession.WaitFor(() => about.IsCheckButtonEnabled && got(MessageType.AboutCheckedState), "the checked state without the package");
                about.DownloadCommand.Execute(null);
                AddinSession.WaitFor(() => got(MessageType.AboutCanInstallState), "the can-install state again");
                Assert.Equal(package, File.ReadAllBytes(file));
            }
            finally
            {
                about.UnLoadWindowCommand.Execute(null);
                Messenger.Default.Unregister<MvvmMessage>(recipient);
            }
        }
    }
}
