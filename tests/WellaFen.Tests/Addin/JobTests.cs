using System.Threading;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Threading;
using NetOffice.OutlookApi;
using NetOffice.OutlookApi.Enums;
using NetOffice.Tools;
using WellaFen.CamCard.Outlook.COM.Manage.Cache;
using WellaFen.CamCard.Outlook.COM.Manage.DB.Dao;
using WellaFen.CamCard.Outlook.COM.Manage.DB.Tables;
using WellaFen.CamCard.Outlook.COM.Manage.Sync;
using WellaFen.CamCard.Outlook.COM.Manage.User;
using WellaFen.CamCard.Outlook.COM.Manage.Utility;
using WellaFen.CamCard.Outlook.COM.UI.Resource.CultureRelated;
using WellaFen.Stubs.Cloud;
using WellaFen.TianShu.WebService.InvokeApi;
using WellaFen.TianShu.WebService.RequestEntity.Common;
using Xunit;

namespace WellaFen.Tests.Addin
{
    /// <summary>
    /// The add-in's jobs behind its windows and buttons: Outlook's UI thread connects the add-in,
    /// then each test makes the calls the login window, the sync button and the logout window make.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// The login window's call logs in the personal account, syncs its cards and relabels the
        /// login button; a changed (its update time dropped), a removed and a restored card follow
        /// on the next syncs (the sync button).
        /// </summary>
        [Fact]
        public void PersonalLoginSyncsAddedChangedAndRemovedCards()
        {
            using (var session = new AddinSession())
            {
                // An ordinary plus address (an unescaped '+' reaches the server as a space).
                var user = "jane+work@example.com";
                session.Cloud.AddAccount(user, "secret", false, 2);
                session.Cloud.AddCard(user, Card("c1", "Doe;Jane").Replace("END:VCARD", "ExtensionLastUpdateTime:1700000000\r\nEND:VCARD"));
                session.Cloud.AddCard(user, Card("c2", "Roe;Richard"));

                LogStatusHandler.Login(user, "secret", false);
                session.WaitForContacts(GlobalCache.CamCardUserContactsFolderName, "Jane Doe", "Richard Roe");
                Assert.Equal(user.Split('@')[0] + "\n", session.Addin.GetLoginLabel(null));
                var stored = UserDao.GetUser(ConfigurationDao.GetConfig("UserId"));
                Assert.Equal(user, stored.UserName);
                Assert.NotEqual("secret", stored.PassWord);

                session.Cloud.ChangeCard(user, "c1", Card("c1", "Doe;Janet"));
                session.Cloud.DeleteCard(user, "c2");
                SyncHandler.Start(true);
                session.WaitForContacts(GlobalCache.CamCardUserContactsFolderName, "Janet Doe");

                // A removed card that comes back is added again.
                session.Cloud.AddCard(user, Card("c2", "Roe;Richard"));
                SyncHandler.Start(true);
                session.WaitForContacts(GlobalCache.CamCardUserContactsFolderName, "Janet Doe", "Richard Roe");
            }
        }

        /// <summary>
        /// An enterprise account (a plus-addressed email) that bought the product gets its
        /// enterprise cards.
        /// </summary>
        [Fact]
        public void EnterpriseLoginSyncsEnterpriseCards()
        {
            using (var session = new AddinSession())
            {
                var user = "boss+corp@example.com";
                session.Cloud.AddAccount(user, "secret", true, 3);
                session.Cloud.AddCard(user, Card("e1", "Poe;Edgar"), true);

                LogStatusHandler.Login(user, "secret", false);
                session.WaitForContacts(GlobalCache.EnterpriseCamCardUserContactsFolderName, "Edgar Poe");
                Assert.Equal(string.Format(CultureRes.EnterpriseFolderName, user), GlobalCache.EnterpriseCamCardUserContactsFolderName);
            }
        }

        /// <summary>
        /// A wrong password gives the caller the server's error code; nothing is stored.
        /// </summary>
        [Fact]
        public void WrongPasswordReachesCallerAndStoresNothing()
        {
            using (var session = new AddinSession())
            {
                var user = session.NewUser();
                var storedId = ConfigurationDao.GetConfig("UserId");

                var ex = Assert.Throws<WebErrorException>(() => LogStatusHandler.Login(user, "wrong", false));
                Assert.Equal(ErrorCode.VERIFICATION_FAILED, ex.TsErrorCode);
                Assert.Equal("0", ConfigurationDao.GetConfig("IsLogin"));
                Assert.Equal(storedId, ConfigurationDao.GetConfig("UserId"));
                Assert.Equal(CultureRes.LoginRegister + "\n", session.Addin.GetLoginLabel(null));
            }
        }

        /// <summary>
        /// A card added on the server reaches Outlook through the push message alone; a waiter
        /// stopped and at once started again (a logout and a new login) polls on one thread only.
        /// </summary>
        [Fact]
        public void ServerMessageStartsSync()
        {
            using (var session = new AddinSession())
            {
                var user = session.LogInWithCard("p1");
                Func<string, int> served = api => Regex.Matches(session.CloudLog, "/mapi/" + api + @"\?token=" + GlobalCache.Token + ".* -> 200").Count;
                var queries = served("query_msg_num");
                ServerSyncWaiter.Stop();
                ServerSyncWaiter.Start();
                AddinSession.WaitFor(() => served("query_msg_num") > queries, "the restarted waiter");

                session.Cloud.AddCard(user, Card("p2", "Roe;Richard"));
                session.WaitForContacts(GlobalCache.CamCardUserContactsFolderName, "Jane Doe", "Richard Roe");
                var polls = served("get_msg");
                session.Cloud.ChangeCard(user, "p2", Card("p2", "Roe;Rick"));
                session.WaitForContacts(GlobalCache.CamCardUserContactsFolderName, "Jane Doe", "Rick Roe");
                Assert.Equal(polls + 1, served("get_msg"));
            }
        }

        /// <summary>
        /// Outlook closed while logged in; at the next start the stored login logs in again and
        /// syncs what changed meanwhile into the same Outlook. So does every later start, also
        /// after a logout (it cancels auto login) and a new login.
        /// </summary>
        [Fact]
        public void StoredLoginLogsInAtStart()
        {
            var outlook = new Application("15.0");
            string user;
            using (var first = new AddinSession(outlook))
            {
                user = first.LogInWithCard("s1");
                first.KeepLogin = true;
                first.Cloud.ChangeCard(user, "s1", Card("s1", "Doe;Joan"));
            }

            for (var start = 0; start < 6; start++)
            {
                var round = SyncHandler.LastRequestSyncTimeToken;
                using (var next = new AddinSession(outlook))
                {
                    // The stored login ends in a sync request.
                    AddinSession.WaitFor(() => SyncHandler.LastRequestSyncTimeToken != round, "the stored login");
                    next.WaitForContacts(string.Format(CultureRes.FolderName, user), "Joan Doe");
                    Assert.Equal(user, UserDao.CurrentUser.UserName);
                    if (start < 5)
                    {
                        LogStatusHandler.Logout();
                        LogStatusHandler.Login(user, "secret", false);
                        next.KeepLogin = true;
                    }
                }
            }
        }

        /// <summary>
        /// Logout (the logout window's calls) stops sync, tells the server and clears
        /// the login; the login button asks to log in again.
        /// </summary>
        [Fact]
        public void LogoutClearsLoginAndTellsServer()
        {
            using (var session = new AddinSession())
            {
                session.LogInWithCard("l1");
                var token = GlobalCache.Token;

                LogStatusHandler.Logout();
                ContactCache.ContactList.Clear();

                Assert.Equal("0", ConfigurationDao.GetConfig("IsLogin"));
                Assert.Null(GlobalCache.Token);
                Assert.Equal(CultureRes.LoginRegister + "\n", session.Addin.GetLoginLabel(null));
                AddinSession.WaitFor(() => SyncHandler.CurrentSyncProgress < 0, "sync thread ended");
                AddinSession.WaitFor(() => session.CloudLog.Contains("/uapi/logout?token=" + token), "logout request");
            }
        }

        /// <summary>
        /// An expired token during a sync is not retried but taken to the UI thread for the
        /// alarm, logout and login window (which cannot open under Mono).
        /// </summary>
        [Fact]
        public void ExpiredTokenDuringSyncGoesToLogoutPath()
        {
            using (var session = new AddinSession())
            {
                var user = session.LogInWithCard("x1");

                var failures = session.UiFailures.Count;
                session.Cloud.ExpireTokens(user);
                SyncHandler.Start(true);
                AddinSession.WaitFor(() => session.UiFailures.Count > failures, "the logout path on the UI thread");
            }
        }

        internal static string Card(string cid, string name)
        {
            return "BEGIN:VCARD\r\nVERSION:3.0\r\nN:" + name + ";;;\r\nX-IS-CID:" + cid + "\r\nEND:VCARD";
        }
    }

    /// <summary>
    /// One start of Outlook with the add-in, against the Cloud stand-in shared by all sessions.
    /// The add-in keeps process-wide statics (configuration, caches, sync threads): each session
    /// sets them as a fresh start would find them, and ends logged out unless KeepLogin.
    /// </summary>
    internal sealed class AddinSession : IDisposable
    {
        /// <summary>
        /// The user's data folder of every add-in test: the add-in reads its configuration table
        /// once per process, from the folder set then.
        /// </summary>
        public static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "WellaFenTests", Guid.NewGuid().ToString("N"));

        private static readonly StringWriter LogText = new StringWriter();
        private static readonly TextWriter Log = TextWriter.Synchronized(LogText);
        private static readonly CloudServer SharedCloud = StartCloud();
        private static int _users;
        private static bool _loginKept;
        private readonly Thread _ui;
        private Dispatcher _dispatcher;
        private DispatcherFrame _frame;
        private bool _closed;

        public AddinSession(Application outlook = null)
        {
            foreach (var type in new[] { "UApi", "SApi", "AApi", "MApi" })
                ApiBase.ApiRootUrlProvider.SetRootApi(ApiRootUrlMode.Personal, type, Cloud.ApiRoot(type));
            foreach (var type in new[] { "CorpApi", "CorpSyncApi" })
                ApiBase.ApiRootUrlProvider.SetRootApi(ApiRootUrlMode.Corporation, type, Cloud.ApiRoot(type));
            ConfigurationDao.SetConfig("IsFirstOpenOutlook", "0");
            if (!_loginKept)
                ConfigurationDao.SetConfig("IsLogin", "0");
            if (string.IsNullOrEmpty(ConfigurationDao.GetConfig("UserId")))
                ConfigurationDao.SetConfig("UserId", "0");
            ContactCache.ContactList.Clear();
            Outlook = outlook ?? new Application("15.0");

            // Outlook's UI thread connects the add-in and runs its dispatcher; a window the add-in
            // opens there fails (no WPF under Mono) and is recorded.
            var sentinel = UserDao.CurrentUser = new DbUser();
            var connected = new ManualResetEvent(false);
            _ui = new Thread(() =>
            {
                _dispatcher = Dispatcher.CurrentDispatcher;
                Array custom = new object[0];
                ((IDTExtensibility2)Addin).OnConnection(Outlook, ext_ConnectMode.ext_cm_Startup, Addin, ref custom);
                connected.Set();
                while (!_closed)
                {
                    try
                    {
                        _frame = new DispatcherFrame();
                        Dispatcher.PushFrame(_frame);
                    }
                    catch (Exception ex)
                    {
                        lock (UiFailures)
                            UiFailures.Add(ex);
                    }
                }
                ((IDTExtensibility2)Addin).OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
            });
            _ui.Start();
            connected.WaitOne();
            // StartInit reads the stored user (GetUser replaces CurrentUser) before the test acts,
            // as a user clicks only once Outlook has started.
            WaitFor(() => UserDao.CurrentUser != sentinel, "StartInit read the stored user");
        }

        public CloudServer Cloud { get { return SharedCloud; } }

        public Application Outlook { get; private set; }

        public readonly WellaFen.CamCard.Outlook.COM.UI.Addin Addin = new WellaFen.CamCard.Outlook.COM.UI.Addin();

        public readonly List<Exception> UiFailures = new List<Exception>();

        /// <summary>
        /// Ends the session as Outlook closing would, leaving the login stored.
        /// </summary>
        public bool KeepLogin { get; set; }

        public string CloudLog
        {
            get { lock (Log) return LogText.ToString(); }
        }

        /// <summary>
        /// A new personal account (password "secret").
        /// </summary>
        public string NewUser()
        {
            var user = string.Format("user{0}@example.com", Interlocked.Increment(ref _users));
            Cloud.AddAccount(user, "secret", false, 2);
            return user;
        }

        /// <summary>
        /// A new personal account with card Jane Doe, logged in (the login window's call) and synced.
        /// </summary>
        public string LogInWithCard(string cid)
        {
            var user = NewUser();
            Cloud.AddCard(user, JobTests.Card(cid, "Doe;Jane"));
            LogStatusHandler.Login(user, "secret", false);
            WaitForContacts(GlobalCache.CamCardUserContactsFolderName, "Jane Doe");
            return user;
        }

        public void WaitForContacts(string folderName, params string[] names)
        {
            Func<string[]> current = () =>
            {
                var folder = Outlook.GetNamespace("MAPI").GetDefaultFolder(OlDefaultFolders.olFolderContacts).Folders.FirstOrDefault(f => f.Name == folderName);
                return folder == null ? new string[0]
                    : Enumerable.Range(1, folder.Items.Count).Select(i => ((ContactItem)folder.Items[i]).FullName).OrderBy(n => n).ToArray();
            };
            // A Start during a round is dropped: the round must also have ended.
            WaitFor(() => current().SequenceEqual(names) && SyncHandler.LastRequestSyncTimeToken == SyncHandler.LastFinishSyncTimeToken,
                "contacts " + string.Join(", ", names));
        }

        public static void WaitFor(Func<bool> condition, string what)
        {
            for (var end = DateTime.Now.AddSeconds(20); !condition() && DateTime.Now < end;)
                Thread.Sleep(50);
            Assert.True(condition(), "Timed out waiting for " + what);
        }

        public void Dispose()
        {
            _loginKept = KeepLogin;
            if (KeepLogin)
            {
                SyncHandler.Stop();
                ServerSyncWaiter.Stop();
            }
            else if (ConfigurationDao.GetConfig("IsLogin") == "1")
            {
                LogStatusHandler.Logout();
            }
            _dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                _closed = true;
                _frame.Continue = false;
            }));
            _ui.Join();
        }

        private static CloudServer StartCloud()
        {
            // The user's data folder and the update check (proxy) stay on this machine.
            Logger.LogFileFolder = DataFolder;
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:9/", true);
            var cloud = new CloudServer(Library.LibraryTests.FreePort()) { Log = Log };
            cloud.Start();
            return cloud;
        }
    }
}
