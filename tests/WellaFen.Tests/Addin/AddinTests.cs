using System;
using System.IO;
using System.Linq;
using System.Net;
using NetOffice.OutlookApi;
using NetOffice.Tools;
using WellaFen.CamCard.Outlook.COM.Manage.DB.Dao;
using WellaFen.CamCard.Outlook.COM.Manage.Utility;
using WellaFen.CamCard.Outlook.COM.UI;
using WellaFen.CamCard.Outlook.COM.UI.Resource.CultureRelated;
using WellaFen.TianShu.WebService.InvokeApi;
using Xunit;

namespace WellaFen.Tests.Addin
{
    public class AddinTests
    {
        public AddinTests()
        {
            // The add-in reads its configuration table once per process, from the folder set
            // then. The update check (proxy) and the statistics root stay on this machine.
            Logger.LogFileFolder = AddinSession.DataFolder;
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:9/", true);
            ApiBase.ApiRootUrlProvider.SetRootApi(ApiRootUrlMode.Personal, "AApi", "http://127.0.0.1:9/");
        }

        /// <summary>
        /// Outlook connects the add-in, which starts, gives the ribbon XML and labels the login
        /// button for a logged-out user.
        /// </summary>
        [Fact]
        public void ConnectedAddinGivesRibbonAndLoginLabel()
        {
            ConfigurationDao.SetConfig("IsLogin", "0");

            string log;
            var addin = Connect(out log);

            var ribbon = addin.GetCustomUI("Microsoft.Outlook.Explorer");
            Assert.Contains("id=\"customButton1\"", ribbon);
            Assert.Contains("id=\"customButton3\"", ribbon);
            Assert.Equal(CultureRes.LoginRegister + "\n", addin.GetLoginLabel(null));
            Assert.Contains("Plugin Start", log);
        }

        /// <summary>
        /// An old settings file is moved into the database when the add-in connects: its settings
        /// always, a user row only when the file holds a user; connection then goes on.
        /// </summary>
        [Fact]
        public void OldSettingsFileMovesIntoDatabaseAtConnection()
        {
            var userId = ConfigurationDao.GetConfig("UserId");
            var path = Path.Combine(AddinSession.DataFolder, "CamCard4OutlookConfig.xml");
            try
            {
                var user = "<item key=\"UserId\" value=\"old1\"/><item key=\"UserName\" value=\"old@example.com\"/><item key=\"Password\" value=\"x\"/>";
                foreach (var users in new[] { "", user })
                {
                    ConfigurationDao.SetConfig("HasUpdateToDb", "0");
                    ConfigurationDao.SetConfig("NotShowNetworkError", "0");
                    File.WriteAllText(path, "<config><item key=\"NotShowNetworkError\" value=\"1\"/>" + users + "</config>");

                    string log;
                    Connect(out log);

                    Assert.Contains("升级完成", log);
                    Assert.Contains("Plugin Start", log);
                    Assert.Equal("1", ConfigurationDao.GetConfig("HasUpdateToDb"));
                    Assert.Equal("1", ConfigurationDao.GetConfig("NotShowNetworkError"));
                }
                Assert.Equal("old@example.com", UserDao.GetUser("old1").UserName);
            }
            finally
            {
                File.Delete(path);
                ConfigurationDao.SetConfig("UserId", userId);
            }
        }

        /// <summary>
        /// Connects a new add-in to a new Outlook 2013, as Outlook does at start, then disconnects
        /// it; log is what the add-in logged meanwhile.
        /// </summary>
        private static WellaFen.CamCard.Outlook.COM.UI.Addin Connect(out string log)
        {
            var lines = File.Exists(Logger.LogFilePath) ? File.ReadAllLines(Logger.LogFilePath).Length : 0;

            var addin = new WellaFen.CamCard.Outlook.COM.UI.Addin();
            Array custom = new object[0];
            ((IDTExtensibility2)addin).OnConnection(new Application("15.0"), ext_ConnectMode.ext_cm_Startup, addin, ref custom);
            ((IDTExtensibility2)addin).OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
            log = string.Join("\n", File.ReadAllLines(Logger.LogFilePath).Skip(lines));
            return addin;
        }
    }
}
