using System;
using System.IO;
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
        /// <summary>
        /// A1 + A13: Outlook connects the add-in, which starts, gives the ribbon XML and labels
        /// the login button for a logged-out user.
        /// </summary>
        [Fact]
        public void ConnectedAddinGivesRibbonAndLoginLabel()
        {
            // The user's data folder, the update check (proxy) and the statistics root stay on
            // this machine.
            Logger.LogFileFolder = AddinSession.DataFolder;
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:9/", true);
            ApiBase.ApiRootUrlProvider.SetRootApi(ApiRootUrlMode.Personal, "AApi", "http://127.0.0.1:9/");
            ConfigurationDao.SetConfig("IsLogin", "0");

            var addin = new WellaFen.CamCard.Outlook.COM.UI.Addin();
            Array custom = new object[0];
            ((IDTExtensibility2)addin).OnConnection(new Application("15.0"), ext_ConnectMode.ext_cm_Startup, addin, ref custom);

            var ribbon = addin.GetCustomUI("Microsoft.Outlook.Explorer");
            Assert.Contains("id=\"customButton1\"", ribbon);
            Assert.Contains("id=\"customButton3\"", ribbon);
            Assert.Equal(CultureRes.LoginRegister + "\n", addin.GetLoginLabel(null));
            Assert.Contains("Plugin Start", File.ReadAllText(Logger.LogFilePath));
            ((IDTExtensibility2)addin).OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
        }
    }
}
