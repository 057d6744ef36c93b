// Stand-in for Outlook as the host of the add-in: it creates the add-in, raises OnConnection
// with its (in-memory) Application, asks for the Explorer ribbon XML and calls the ribbon's
// onLoad, getLabel and getEnabled callbacks by name as Outlook does, runs a dispatcher loop as
// Outlook's UI thread, then raises OnDisconnection and prints the contact folders.
// Start: mono stubs/Outlook/Host/bin/Debug/net48/OutlookHost.exe [Key=Value ...] (App.config);
// User=... Password=... make the login window's call (LogStatusHandler.Login) after connecting.
using System;
using System.Configuration;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using System.Xml.Linq;
using NetOffice.OfficeApi;
using NetOffice.OutlookApi;
using NetOffice.OutlookApi.Enums;
using NetOffice.Tools;
using WellaFen.CamCard.Outlook.COM.Manage.User;
using WellaFen.CamCard.Outlook.COM.Manage.Utility.ExtensionMethods;
using WellaFen.CamCard.Outlook.COM.UI;
using WellaFen.TianShu.WebService.InvokeApi;

namespace OutlookHost
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            var apiRoot = Setting(args, "ApiRoot");
            if (!string.IsNullOrEmpty(apiRoot))
            {
                foreach (var type in new[] { "UApi", "SApi", "AApi", "MApi" })
                    ApiBase.ApiRootUrlProvider.SetRootApi(ApiRootUrlMode.Personal, type, apiRoot + type.ToLower());
                foreach (var type in new[] { "CorpApi", "CorpSyncApi" })
                    ApiBase.ApiRootUrlProvider.SetRootApi(ApiRootUrlMode.Corporation, type, apiRoot + type.ToLower());
            }

            var outlook = new Application(Setting(args, "OutlookVersion") ?? "15.0");
            var dispatcher = Dispatcher.CurrentDispatcher;

            var addin = new Addin();
            Array custom = new object[0];
            Console.WriteLine("[Outlook] Version {0}: connecting {1}", outlook.Version, addin.GetType().FullName);
            ((IDTExtensibility2)addin).OnConnection(outlook, ext_ConnectMode.ext_cm_Startup, addin, ref custom);

            var ribbonXml = addin.GetCustomUI("Microsoft.Outlook.Explorer");
            Console.WriteLine("[Outlook] Ribbon XML:");
            Console.WriteLine(ribbonXml);
            Ribbon ribbon = null;
            if (!string.IsNullOrEmpty(ribbonXml))
            {
                ribbon = new Ribbon(addin, XDocument.Parse(ribbonXml), dispatcher);
                ribbon.Load();
            }
            foreach (var bar in outlook.ActiveExplorer().CommandBars)
                foreach (var control in bar.Controls)
                    Console.WriteLine("[Outlook] Command bar {0}: {1} (enabled {2})", bar.Name, control.Caption, control.Enabled);

            // The login window cannot open here: User/Password make the call its command makes.
            var user = Setting(args, "User");
            if (!string.IsNullOrEmpty(user))
                new Thread(() => Login(user, Setting(args, "Password") ?? "", ribbon)).Start();

            // Outlook's UI thread runs until the time is up, or until Enter or end of input.
            var seconds = int.Parse(Setting(args, "RunSeconds") ?? "0");
            var running = true;
            DispatcherFrame frame = null;
            new Thread(() =>
            {
                if (seconds > 0)
                    Thread.Sleep(TimeSpan.FromSeconds(seconds));
                else
                    Console.In.ReadLine();
                dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => { running = false; frame.Continue = false; }));
            }) { IsBackground = true }.Start();
            while (running)
            {
                try
                {
                    // A new frame each time: Mono's dispatcher cannot run its main frame again
                    // after a call has thrown.
                    frame = new DispatcherFrame();
                    Dispatcher.PushFrame(frame);
                }
                catch (Exception ex)
                {
                    // Outlook would show the add-in's window here; no WPF window can be made.
                    Console.WriteLine("[Outlook] UI call failed: " + ex.GetBaseException().Message);
                }
            }

            Console.WriteLine("[Outlook] Closing");
            ((IDTExtensibility2)addin).OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
            PrintFolder(outlook.GetNamespace("MAPI").GetDefaultFolder(OlDefaultFolders.olFolderContacts), "");
            // Outlook's process ends here, whatever threads the add-in left.
            Environment.Exit(0);
            return 0;
        }

        private static string Setting(string[] args, string key)
        {
            var argument = args.FirstOrDefault(a => a.StartsWith(key + "=", StringComparison.OrdinalIgnoreCase));
            return argument != null ? argument.Substring(key.Length + 1) : ConfigurationManager.AppSettings[key];
        }

        /// <summary>
        /// What the login window does (LoginViewModel's worker thread), then the add-in's refresh
        /// of its login button after the window closed.
        /// </summary>
        private static void Login(string user, string password, IRibbonUI ribbon)
        {
            try
            {
                LogStatusHandler.Login(user, password, false);
                Console.WriteLine("[Outlook] Logged in as {0}", user);
                if (ribbon != null)
                    ribbon.InvalidateControl("customButton1");
            }
            catch (Exception ex)
            {
                var webError = ex as WebErrorException;
                Console.WriteLine("[Outlook] Login failed: {0}", webError != null && webError.TsErrorCode != null
                    ? webError.TsErrorCode + " (" + webError.TsErrorCode.Value.GetLocalizationMessage() + ")" : ex.Message);
            }
        }

        private static void PrintFolder(MAPIFolder folder, string indent)
        {
            Console.WriteLine("{0}[{1}] {2} item(s)", indent, folder.Name, folder.Items.Count);
            for (var i = 1; i <= folder.Items.Count; i++)
            {
                var contact = folder.Items[i] as ContactItem;
                if (contact == null)
                    continue;
                var cid = contact.UserProperties.Find("X-IS-CID");
                Console.WriteLine("{0}  {1} | {2} | {3} | {4} | CID {5}", indent, contact.FullName, contact.CompanyName, contact.Email1Address,
                    contact.MobileTelephoneNumber, cid != null ? cid.Value : "-");
            }
            foreach (var child in folder.Folders)
                PrintFolder(child, indent + "  ");
        }

        /// <summary>
        /// Outlook's side of the custom ribbon: calls the callbacks the XML names on the add-in.
        /// </summary>
        private class Ribbon : IRibbonUI
        {
            private readonly object _addin;
            private readonly XDocument _xml;
            private readonly Dispatcher _dispatcher;

            public Ribbon(object addin, XDocument xml, Dispatcher dispatcher)
            {
                _addin = addin;
                _xml = xml;
                _dispatcher = dispatcher;
            }

            public void Load()
            {
                var onLoad = (string)_xml.Root.Attribute("onLoad");
                if (onLoad != null)
                    Call(onLoad, this);
                foreach (var element in _xml.Descendants().Where(e => e.Attribute("id") != null))
                    Show(element);
            }

            /// <summary>
            /// May come from any thread; Outlook asks the control's callbacks again on its UI thread.
            /// </summary>
            public void InvalidateControl(string controlId)
            {
                _dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    Console.WriteLine("[Outlook] Ribbon control {0} invalidated", controlId);
                    Show(_xml.Descendants().First(e => (string)e.Attribute("id") == controlId));
                }));
            }

            private void Show(XElement element)
            {
                var control = new Control((string)element.Attribute("id"));
                var getLabel = (string)element.Attribute("getLabel");
                var getEnabled = (string)element.Attribute("getEnabled");
                Console.WriteLine("[Outlook] Ribbon {0} {1}: label \"{2}\"{3}", element.Name.LocalName, control.Id,
                    getLabel != null ? ((string)Call(getLabel, control)).Replace("\n", "\\n") : (string)element.Attribute("label"),
                    getEnabled != null ? ", enabled " + Call(getEnabled, control) : "");
            }

            private object Call(string method, object argument)
            {
                return _addin.GetType().GetMethod(method).Invoke(_addin, new[] { argument });
            }
        }

        private class Control : IRibbonControl
        {
            public Control(string id)
            {
                Id = id;
            }

            public string Id { get; private set; }
        }
    }
}
