/*
 * Outlook COM add-in that, on connection, wraps Outlook's application object, sets the UI culture
 * from stored settings, and then runs the rest of startup on a worker thread: API mode, handler
 * subscriptions, token refresher, statistics, first-open check, update check and auto login.
 * Login, sync, auto-login and first-open events arrive on other threads and are marshalled to the
 * UI thread through DispatcherUtility before any window is shown. Login state is read from the
 * "IsLogin" setting throughout. Ribbon callbacks (Outlook 2010 and later) and command-bar click
 * handlers (earlier versions) funnel into shared Common* and LoginOrLogoutAction methods. After
 * login or logout, the buttons are refreshed by ribbon invalidation or by setting captions
 * directly.
 */
using WellaFen.CamCard.Outlook.COM.Manage.Utility;
using WellaFen.CamCard.Outlook.COM.UI.Resource.CultureRelated;
using WellaFen.CamCard.Outlook.COM.UI.Windows;
using NetOffice.OutlookApi;
using NetOffice.OutlookApi.Enums;
using NetOffice.OutlookApi.Tools;
using NetOffice.Tools;
using System;
using System.Management;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using NetOffice.OfficeApi;
using WellaFen.CamCard.Outlook.COM.UI.Resource.Common;
using WellaFen.CamCard.Outlook.COM.UI.Resource.Common.MessageBoxes;
using System.Windows;
using WellaFen.CamCard.Outlook.COM.UI.ViewModels;
using WellaFen.CamCard.Outlook.COM.Manage.DB.Dao;
using WellaFen.CamCard.Outlook.COM.Manage.Cache;
using WellaFen.CamCard.Outlook.COM.Manage.Sync;
using WellaFen.CamCard.Outlook.COM.Manage.User;
using WellaFen.TianShu.WebService.InvokeApi;
using WellaFen.TianShu.WebService.RequestEntity.Common;
using WellaFen.CamCard.Outlook.COM.Manage.Utility.ExtensionMethods;
using WellaFen.CamCard.Outlook.COM.Manage.Statistics;
using WellaFen.C4U;
using WellaFen.CamCard.Outlook.COM.Properties;
using System.Xml.Linq;
using WellaFen.CamCard.Outlook.COM.Manage.DB.Tables;

namespace WellaFen.CamCard.Outlook.COM.UI
{
    [Guid("85E0BBAF-11E7-4F70-957D-5682602A0934"), ProgId("CamCardForOutlook"), RegistryLocation(RegistrySaveLocation.LocalMachine)]
    [COMAddin("CamCard For Outlook", "", 3), CustomUI("WellaFen.CamCard.Outlook.COM.UI.RibbonUI.xml")]
    public partial class Addin : COMAddin
    {
        #region field
        /// <summary>
        /// Created in Addin_OnConnection from Outlook's raw COM object. It is also handed to
        /// ContactCache and ContactDataSyncHandler, and disposed on disconnection.
        /// </summary>
        private NetOffice.OutlookApi.Application _outlookApplication;
        /// <summary>
        /// Set only by LoadAction when the ribbon loads, so it stays null on Outlook versions
        /// without a ribbon; the ribbon refresh methods then return early.
        /// </summary>
        private IRibbonUI _ribbon;
        /// <summary>
        /// Command-bar buttons for pre-ribbon Outlook. They stay null until assigned, and the
        /// command-bar refresh methods do nothing while they are null.
        /// </summary>
        private CommandBarButton _logonBtn;
        private CommandBarButton _synsBtn;
        private CommandBarButton _helpBtn;
        private CommandBarButton _aboutBtn;
        /// <summary>
        /// True while the retry thread started by SyncHandler_SyncOccursException sleeps; further
        /// sync errors during that wait start no second retry.
        /// </summary>
        private bool _isWaitingSync = false;
        /// <summary>
        /// Counts failed update checks. The error handler retries only while this is below 3:
        /// errors one to three each retry and then raise it to 1, 2 and 3, so a fourth error stops
        /// the retries.
        /// </summary>
        private int _checkErrorCount;
        #endregion

        #region ctor and on events
        /// <summary>
        /// Only subscribes the connection events; all real setup waits for Addin_OnConnection.
        /// </summary>
        public Addin()
        {
            OnConnection += Addin_OnConnection;
            OnDisconnection += Addin_OnDisconnection;
        }

        /// <summary>
        /// A failure while releasing the Outlook wrapper is logged and not rethrown into Outlook.
        /// </summary>
        private void Addin_OnDisconnection(ext_DisconnectMode removeMode, ref Array custom)
        {
            try
            {
                if (null != _outlookApplication)
                    _outlookApplication.Dispose();
            }
            catch (Exception ex)
            {
                Logger.WriteException("Addin", "Exception OnDisconnection", ex);
            }
        }

        /// <summary>
        /// Order matters here: the dispatcher is captured first so later DispatcherToUi calls have
        /// a target, and stored settings are migrated before the first GetConfig read. The culture
        /// is set before any window text is built. Any exception skips the remaining steps and is
        /// only logged.
        /// </summary>
        private void Addin_OnConnection(object application, ext_ConnectMode connectMode, object addInInst, ref Array custom)
        {
            try
            {
                DispatcherUtility.SetDispatcher();
                // The sync window's view model follows the sync events from its creation, so it is
                // made on the UI thread before the first sync can start.
                DispatcherUtility.DispatcherToUi(() => { var syncViewModel = ViewModelLocator.Default.Sync; });
                // Wraps the COM object Outlook passes in; a null parent makes it a root NetOffice
                // object.
                _outlookApplication = new NetOffice.OutlookApi.Application(null, application);
                // 旧版配置文件在读取任何配置之前转入数据库（只做一次）
                UpdateConfigToDb();

                // An empty value leaves Outlook's own UI culture. Otherwise a stored code such as
                // "zh-CN" becomes this thread's UI culture. An unknown code makes GetCultureInfo
                // throw, which lands in the outer catch.
                string language = ConfigurationDao.GetConfig("UiLanguageCode", "");
                if (!string.IsNullOrEmpty(language))
                {
                    Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(language);
                }

                // Only Outlook versions before 14.0 (2010), which have no ribbon, get the
                // command-bar buttons from SetupGui. A failure there is logged and the
                // rest of connection still runs. With no buttons, the _logonBtn and _synsBtn
                // refresh methods do nothing.
                if (new Version(_outlookApplication.Version).Major < 14)
                {
                    try
                    {
                        SetupGui();
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteException("Addin", "Exception OnStartupComplete", ex);
                    }
                }

                Logger.WriteInfo("Addin", string.Format("Plugin Start. Assembly Version:{0}, Outlook Version:{1}", typeof (Addin).Assembly.GetName().Version, _outlookApplication.Version));
                
                // Shared values for cache and sync code, set before the init thread starts so code
                // it reaches sees them.
                GlobalCache.OutlookVersion = _outlookApplication.Version;
                ContactCache.OutlookApplication = _outlookApplication;
                ContactDataSyncHandler._Application = _outlookApplication;
                // Remaining startup runs on a new thread, and this handler returns without waiting
                // for it; exceptions on that thread are outside this try.
                new Thread(StartInit).Start();
            }
            catch (Exception ex)
            {
                Logger.WriteException("Addin", "Exception OnConnection", ex);
            }
        }
        /// <summary>
        /// Custom ribbon XML is supplied only for the main Explorer window; inspectors and other
        /// ribbon ids get an empty string, meaning no custom UI there.
        /// </summary>
        public override string GetCustomUI(string ribbonId)
        {
            if (ribbonId != "Microsoft.Outlook.Explorer")
            {
                return "";
            }

            return base.GetCustomUI(ribbonId);
        }
        #endregion

        /// <summary>
        /// Runs on the worker thread started in Addin_OnConnection. The API mode and user agent are
        /// set before any web request. Event handlers are subscribed before the calls that can
        /// raise them (first-open check, auto login). Init stops early, without the "Init Finished"
        /// log, when there is no stored user id or auto-login conditions fail.
        /// </summary>
        private void StartInit()
        {
            // init global variables
            Logger.WriteInfo("Addin", "Read ConfigFile to init global variables");
            // "1" in IsTestMode switches the default API root to the sandbox for the rest of the
            // session.
            if (ConfigurationDao.GetConfig("IsTestMode", "0") == "1")
            {
                Logger.WriteInfo("Addin", "Is test mode");
                ApiBase.ApiRootUrlProvider.SwitchDefaultApiMode(ApiRootUrlType.Sandbox);
            }
            // Produces a value of the form "clientapp,windowsversion,en-US", whose last part comes
            // from this thread's current UI culture.
            ApiBase.RequestUserAgent = string.Format("{0},{1},{2}", GlobalCache.ClientApp, GlobalCache.WindowsVersion, CultureInfo.CurrentUICulture);

            #region register event

            // Subscribed before FirstOpenOutlookHandler.IsOpenOutlook and AutoLoginHandler.Start
            // run below, so their results reach these handlers.
            AutoLoginHandler.OnAutoLoginError += AutoLoginHandler_OnAutoLoginError;
            SyncHandler.SyncOccursException += SyncHandler_SyncOccursException;
            LogStatusHandler.AfterLoginSuccessfully += LogStatusHandler_AfterLoginSuccessfully;
            FirstOpenOutlookHandler.AfterCheckIsFirstOpenOutlook += FirstOpenOutlookHandler_AfterCheckIsFirstOpenOutlook;
            
            #endregion

            //init token refresher
            Logger.WriteInfo("Addin", "Create new refresher");
            TokenRefresher.CreateNewRefresher();
            Logger.WriteInfo("Addin", "Start token refresher");
            TokenRefresher.Instance.Start();

            //send statistic data to ts
            Logger.WriteInfo("Addin", "Send statistic data to TS");
            StatisticDataSender.SendStatisticDataToTs();
            // Its AfterCheckIsFirstOpenOutlook handler, subscribed above, opens the guide or login
            // flow on the UI thread.
            FirstOpenOutlookHandler.IsOpenOutlook();

            // check for updata
            Logger.WriteInfo("Addin", "Check for Updata");
            CheckUpdate();

            // auto login
            var configIsLogin = ConfigurationDao.GetConfig(@"IsLogin", "0");
            var configUserId = ConfigurationDao.GetConfig(@"UserId", null);

            // Without a stored user id there is nothing to log in with, so init ends here.
            if (string.IsNullOrEmpty(configUserId)) return;

            DbUser dbUser = UserDao.GetUser(configUserId);

            // Auto login needs IsLogin set to something other than "0" plus the stored user. The
            // password is decrypted with the user name as its key input.
            if (string.IsNullOrEmpty(configIsLogin) || configIsLogin.Trim() == "0" || dbUser == null)
                return;
            Logger.WriteInfo("Addin", "Auto login");
            string username = dbUser.UserName;
            string password = DataEncryptUtility.DecryptStringToString(dbUser.PassWord, username);
            // An empty user name or an empty decrypted password skips the auto-login attempt.
            if (!string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(password))
            {
                AutoLoginHandler.Start(username, password);
            }
            Logger.WriteInfo("Addin", "Init Finished");
        }

        #region help methods

        /// <summary>
        /// Update files go into the log folder. The check is asynchronous: results arrive at
        /// Instance_CheckCompleted, which unsubscribes itself after one result. Errors arrive at
        /// the lambda, which stays subscribed, waits 10 seconds on the thread that raised the
        /// error, and re-checks while _checkErrorCount is below 3.
        /// </summary>
        private void CheckUpdate()
        {
            string updateRootFolder = Logger.LogFileFolder;
            if (!Directory.Exists(updateRootFolder)) Directory.CreateDirectory(updateRootFolder);
            Version assemblyVersion = new Version(GlobalCache.AssemblyVersion);
            UpdateManager.Instance.CheckUpdateCompleted += Instance_CheckCompleted;
            UpdateManager.Instance.CheckUpdateError += (sender, args) =>
            {
                Logger.WriteError("UpdateManager", string.Format("检测更新失败，错误信息：{0}", args.Exception));
                Thread.Sleep(10000);
                if (_checkErrorCount < 3)
                    WellaFen.C4U.UpdateManager.Instance.CheckUpdateAsync(assemblyVersion, GlobalCache.AppId, updateRootFolder,false);
                Interlocked.Increment(ref _checkErrorCount);
            };
            WellaFen.C4U.UpdateManager.Instance.CheckUpdateAsync(assemblyVersion, GlobalCache.AppId, updateRootFolder, false);
        }

        /// <summary>
        /// 将旧的用户信息 转移到数据库
        /// </summary>
        public static void UpdateConfigToDb()
        {
            // Migration runs once: the "HasUpdateToDb" value "1" written at the end makes every
            // later call return here.
            bool updated = ConfigurationDao.GetConfig("HasUpdateToDb", "0") == "1";
            if (updated)
            {
                Logger.WriteInfo("UpdateDb", "已经升级过了");
                return;
            }
            Dictionary<string, string> configs = new Dictionary<string, string>();
            string path = Path.Combine(Logger.LogFileFolder, "CamCard4OutlookConfig.xml");
            // With no legacy file the flag is still set, so the file lookup is not repeated on
            // later starts.
            if (!File.Exists(path))
            {
                Logger.WriteInfo("UpdateDb", "不存在旧的配置文件");
                ConfigurationDao.SetConfig("HasUpdateToDb", "1");
                ConfigurationDao.SaveAllToDb();
                return;
            }
            try
            {
                // Expects a root "config" element whose children carry "key" and "value"
                // attributes. A child missing either attribute throws. A load or parse error is
                // logged and ends reading, keeping the entries read so far. A repeated key
                // overwrites the earlier value.
                XDocument document = XDocument.Load(path);
                foreach (XElement childElement in document.Element("config").Elements())
                {
                    configs[childElement.Attribute("key").Value] = childElement.Attribute("value").Value;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(LogLevel.Warning, "ConfigManager", "read config file occurs error", ex);
            }
            // Logged even when reading failed; migration then continues with whatever entries were
            // read, possibly none, and still sets the flag.
            Logger.WriteInfo("UpdateDb", "读取文件成功");
            DbUser user = new DbUser();
            // CardRevision and LastSyncTime are dropped. UserId goes to both the settings and the
            // user row; UserName and Password go only to the user row. Every other key is copied
            // to the settings unchanged.
            foreach (var pair in configs)
            {
                switch (pair.Key)
                {
                    case "CardRevision":
                        break;
                    case "LastSyncTime":
                        break;
                    case "UserId":
                        ConfigurationDao.SetConfig(pair.Key, pair.Value);
                        user.UserId = pair.Value;
                        break;
                    case "UserName":
                        user.UserName = pair.Value;
                        break;
                    case "Password":
                        // The stored password is copied unchanged; StartInit later decrypts it
                        // with the user name.
                        user.PassWord = pair.Value;
                        break;
                    default:
                        ConfigurationDao.SetConfig(pair.Key, pair.Value);
                        break;
                }
            }
            // 旧文件中没有用户时不写用户表（userid、username、password 均为 NOT NULL）
            if (user.UserId != null)
                UserDao.ModifyUser(user);
            ConfigurationDao.SetConfig("HasUpdateToDb", "1");
            ConfigurationDao.SaveAllToDb();
            Logger.WriteInfo("UpdateDb", "升级完成");
        }

        /// <summary>
        /// The bool argument is ignored; every check result opens the login or logout flow on the
        /// UI thread.
        /// </summary>
        void FirstOpenOutlookHandler_AfterCheckIsFirstOpenOutlook(bool obj)
        {
            DispatcherUtility.DispatcherToUi(LoginOrLogoutAction);
        }

        /// <summary>
        /// 正在同步过程中发生异常
        /// </summary>
        /// <param name="ex"></param>
        private void SyncHandler_SyncOccursException(Exception ex)
        {
            // Only a web error carrying the expired-user-token code takes the dialog-and-logout
            // path; every other error falls through to the retry logic below.
            var webEx = ex as WebErrorException;
            if (webEx != null && webEx.TsErrorCode != null)
            {
                if (webEx.TsErrorCode.Value == ErrorCode.UserTokenHasExpired)
                {
                    Action action = () =>
                    {
                        CamCardAlarmMessageBox msgBox = new CamCardAlarmMessageBox()
                        {
                            Message = CultureRes.TokenNotAcceptable,
                            MessageTitle = CultureRes.ProductTitle
                        };
                        msgBox.ShowDialog();

                        // After the user closes the message, cached contacts are cleared and the
                        // user is logged out. The login flow is then reopened, and both ribbon and
                        // command-bar logon buttons are refreshed.
                        ContactCache.ContactList.Clear();
                        LogStatusHandler.Logout();
                        LoginOrLogoutAction();
                        RefreshRibbonLogonBtn();
                        RefreshCommandLogonBtnLabel();
                    };
                    DispatcherUtility.DispatcherToUi(action);
                    return;
                }
            }
            //第一次同步失败重试，不需要自己提示
            if (_isWaitingSync) return;
            //只有在已经登录 并且是自动登录之后第一次同步失败的时候调用 这个方法里面的代码只被调用一次 用来在网络中断恢复之后继续同步
            if (ConfigurationDao.GetConfig(@"IsLogin", "0") != "1") return;
            // Waits five minutes (5 × 60 × 1000 = 300000 ms) on a background thread. It then
            // re-reads the login flag so a logout during the wait cancels the retry. The retry
            // calls SyncHandler.Start(false), whereas the manual sync path passes true.
            var thread = new Thread(() =>
            {
                _isWaitingSync = true;
                Thread.Sleep(5 * 60 * 1000);
                _isWaitingSync = false;
                if (ConfigurationDao.GetConfig(@"IsLogin", "0") != "1") return;
                SyncHandler.Start(false);
            }) { IsBackground = true, Name = "Error Retry Sync Thread" };
            thread.Start();
        }

        /// <summary>
        /// 当自动登录失败的时候 弹出登录窗口 且刷新logon按钮
        /// </summary>
        /// <param name="obj"></param>
        private void AutoLoginHandler_OnAutoLoginError(ErrorCode? obj)
        {
            // A null error code means there was no server code to localize, so the
            // network-unavailable text is shown instead.
            DispatcherUtility.DispatcherToUi(() =>
            {
                //用户保持了登录状态 但是token却失效了所以要刷新按钮状态
                RefreshRibbonLogonBtn();
                RefreshCommandLogonBtnLabel();
                LoginWindow loginWindow = new LoginWindow();
                ViewModelLocator.Default.Login.ErrorMessage = obj.HasValue ? obj.Value.GetLocalizationMessage() : CultureRes.NetworkNotAvaliable;
                loginWindow.ShowDialog();
            });
        }


        /// <summary>
        /// Runs on whichever thread raises the login event. If the cache holds only the underscore
        /// form of the user's contacts folder name, that form is adopted: "a.b" becomes "a_b" when
        /// "a_b" exists but "a.b" does not. Enterprise accounts get the same fix for their folder
        /// and return early. Other accounts may then be shown the import reminder.
        /// </summary>
        private void LogStatusHandler_AfterLoginSuccessfully(string username)
        {
            //登录成功 刷新同步按钮
            RefreshCommandSyncBtnEnableStatus();
            RefreshRibbonSyncBtn();
            
            //take care of Dot to Underline
            if (!ContactCache.ContactList.ContainsKey(GlobalCache.CamCardUserContactsFolderName) &&
                ContactCache.ContactList.ContainsKey(GlobalCache.CamCardUserContactsFolderName.Replace('.','_')))
            {
                GlobalCache.CamCardUserContactsFolderName = GlobalCache.CamCardUserContactsFolderName.Replace('.', '_');
            }

            if (GlobalCache.IsEnterpriseAccountPurchased)
            {
                if (!ContactCache.ContactList.ContainsKey(GlobalCache.EnterpriseCamCardUserContactsFolderName) &&
                    ContactCache.ContactList.ContainsKey(GlobalCache.EnterpriseCamCardUserContactsFolderName.Replace('.', '_')))
                {
                    GlobalCache.EnterpriseCamCardUserContactsFolderName = GlobalCache.EnterpriseCamCardUserContactsFolderName.Replace('.', '_');
                }
                return;
            }

            // 检查企业邀请体验的有效期
            var configNextTellTime = ConfigurationDao.GetConfig("NextShowImportNotCompleteTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            // 当前存在企业token
            if (!string.IsNullOrEmpty(GlobalCache.EnterpriseToken))
            {
                DateTime now = DateTime.Now;
                // config时间到了
                if (((now - DateTime.Parse(configNextTellTime)).TotalSeconds >= 0))
                {
                    ConfigurationDao.SetConfig("NextShowImportNotCompleteTime", DateTime.Now.AddMonths(1).ToString("yyyy-MM-dd HH:mm:ss"));
                    ConfigurationDao.SaveAllToDb();
                    DispatcherUtility.DispatcherToUi(() =>
                    {
                        TellImportNotCompleteWindow tellImportNotCompleteWindow = new TellImportNotCompleteWindow();
                        tellImportNotCompleteWindow.ShowDialog();
                    });
                }
            }
        }

        private static void Instance_CheckCompleted(object sender, UpdateManager.CheckUpdateEventArgs e)
        {
            // Unsubscribes itself so each subscription handles a single check result. A mandatory
            // update still to be downloaded is downloaded, an optional one (downloaded or not)
            // shown; other results are ignored.
            UpdateManager.Instance.CheckUpdateCompleted -= Instance_CheckCompleted;
            switch (e.Result)
            {
                case CheckResult.NeedDownload when e.Product.IsMandatory:
                    UpdateManager.Instance.DownloadCompleted += Instance_DownloadCompleted;
                    UpdateManager.Instance.DownloadUpdateAsync();
                    break;
                case CheckResult.CanInstall when !e.Product.IsMandatory:
                case CheckResult.NeedDownload:
                    // Pauses three seconds on the thread that raised the event, then shows the
                    // about window with its update-notes view on the UI thread.
                    Thread.Sleep(3000);
                    DispatcherUtility.DispatcherToUi(() =>
                    {
                        AboutWindow aboutWindow = new AboutWindow { ShowNoteView = true };
                        aboutWindow.ShowDialog();
                    });
                    break;
            }
        }

        /// <summary>
        /// Unsubscribes itself so it handles one download; it only logs, and nothing here starts an
        /// install.
        /// </summary>
        static void Instance_DownloadCompleted(object sender, EventArgs e)
        {
            UpdateManager.Instance.DownloadCompleted -= Instance_DownloadCompleted;
            WellaFen.CamCard.Outlook.COM.Manage.Utility.Logger.WriteInfo("UpdateManager", "后台下载安装包完成");
        }

        /// <summary>
        /// Text for the logon button after login: the user name up to its first '@', so "name@host"
        /// becomes "name", and a name without '@' is returned whole. A null current user gives the
        /// logout text.
        /// </summary>
        private string AfterLoginLabel
        {
            get
            {
                if (UserDao.CurrentUser == null)
                {
                    return CultureRes.Logout;
                }
                var username = UserDao.CurrentUser.UserName;
                var index = username.IndexOf('@');
                if (index == -1)
                {
                    return username;
                }
                return username.Substring(0, username.IndexOf('@'));
            }
        }

        /// <summary>
        /// Shows modal windows, so it must run on the UI thread. A login in progress only gets a
        /// message. When logged out, the first open shows the guide and later opens show the login
        /// window. IsLogin is re-read after the dialog, and only a successful login refreshes the
        /// buttons and opens the sync window. When logged in, a confirmation window shows account
        /// and card counts, and a Cancel result leaves everything as it was.
        /// </summary>
        private void LoginOrLogoutAction()
        {
            //如果是正在登录
            if (LogStatusHandler.IsLogining)
            {
                CamCardAlarmMessageBox msgBox = new CamCardAlarmMessageBox()
                {
                    Message = CultureRes.CannotLogout,
                    MessageTitle = CultureRes.ProductTitle
                };
                msgBox.ShowDialog();
            }
                //或者继续执行登录或者退出
            else if (ConfigurationDao.GetConfig(@"IsLogin", "0") == "0")
            {
                if (ConfigurationDao.GetConfig(@"IsFirstOpenOutlook", "1") == "1")
                {
                    // The flag is saved before the guide opens, so the guide appears once even if
                    // it is closed without logging in.
                    ConfigurationDao.SetConfig(@"IsFirstOpenOutlook", "0");
                    ConfigurationDao.SaveAllToDb();
                    var guideView = new GuideView();
                    guideView.ShowDialog();
                }
                else
                {
                    LoginWindow loginView = new LoginWindow();
                    loginView.ShowDialog();
                }
                //登录上了 刷新按钮
                if (ConfigurationDao.GetConfig(@"IsLogin", "0") == "1")
                {
                    RefreshRibbonLogonBtn();
                    RefreshCommandLogonBtnLabel();
                    var sync = new SyncWindow();
                    sync.ShowDialog();
                }
            }
            else
            {
                LogOutCheckWindow checkWindow = new LogOutCheckWindow()
                {
                    MaccountDetailBlock = { Text = UserDao.CurrentUser != null ? UserDao.CurrentUser.UserName : string.Empty },
                    McardNumberDetailBlock = { Text = GetCardNumbers(GlobalCache.CamCardUserContactsFolderName).ToString(CultureInfo.InvariantCulture) },
                    McardEnterpriseNumberDetailBlock = {Text = GetCardNumbers(GlobalCache.EnterpriseCamCardUserContactsFolderName).ToString(CultureInfo.InvariantCulture)},
                    MlastSyncTimeDetail = { Text = UserDao.CurrentUser != null ? UserDao.CurrentUser.LastSyncTime : string.Empty }
                };
                checkWindow.ShowDialog();

                if (checkWindow.WindowResult == MessageBoxResult.Cancel)
                    return;

                //退出成功 刷新按钮
                RefreshRibbonLogonBtn();
                RefreshCommandLogonBtnLabel();
            }
        }

        /// <summary>
        /// Sums the item counts of every direct subfolder of the default Contacts folder whose name
        /// equals folderName exactly, case included. Deeper folders are not searched, and no match
        /// gives 0.
        /// </summary>
        private int GetCardNumbers(string folderName)
        {
            var result = 0;
            //calculate cards from cloud
            var baseFolder = _outlookApplication.GetNamespace("MAPI").GetDefaultFolder(OlDefaultFolders.olFolderContacts);
            var cloudFolders = baseFolder.Folders.Where(subfolder =>
            {
                return subfolder.Name == folderName;
            });
            foreach (var folder in cloudFolders)
            {
                result = result + folder.Items.Count;
            }
            return result;
        }

        /// <summary>
        /// Logged out: the import-without-login dialog is shown, and it can lead into the login
        /// flow. Logged in: sync starts with SyncHandler.Start(true) before the sync window opens
        /// modally.
        /// </summary>
        private void CommonSyncAction()
        {
            if (ConfigurationDao.GetConfig(@"IsLogin", "0") == "0")
            {
                ImportWithOutLoginView importWithOutLoginView = new ImportWithOutLoginView();
                importWithOutLoginView.ShowDialog();
                if (importWithOutLoginView.ChooseLogin)
                {
                    LoginOrLogoutAction();
                }
            }
            else
            {
                SyncHandler.Start(true);
                var sync = new SyncWindow();
                sync.ShowDialog();
            }
        }

        /// <summary>
        /// Only an OK result from the help window drafts a support mail. The log file is attached
        /// by value at position 1, the subject carries the assembly version and the body the
        /// current user name. Display opens the draft without sending it.
        /// </summary>
        private void CommonHelpAction()
        {
            HelpWindow helpWindow = new HelpWindow();
            helpWindow.ShowDialog();
            if (helpWindow.WindowResult != MessageBoxResult.OK)
                return;

            MailItem mail = _outlookApplication.CreateItem(OlItemType.olMailItem) as MailItem;
            if (mail != null)
            {
                mail.Recipients.Add(@"support@vendor.example");
                mail.Attachments.Add(Logger.LogFilePath, 1, 1, "");

                mail.Subject = string.Format(CultureRes.MailSubject, GlobalCache.AssemblyVersion);
                var userName = UserDao.CurrentUser != null ? UserDao.CurrentUser.UserName : string.Empty;
                mail.Body = string.Format(CultureRes.MailBody, userName);
                mail.Display();
            }
        }

        /// <summary>
        /// Same mail draft as the help action, reached from the about window's OK result.
        /// </summary>
        private void CommonAboutAction()
        {
            AboutWindow aboutWindow = new AboutWindow();
            aboutWindow.ShowDialog();
            if (aboutWindow.WindowResult != MessageBoxResult.OK)
                return;

            MailItem mail = _outlookApplication.CreateItem(OlItemType.olMailItem) as MailItem;
            if (mail != null)
            {
                mail.Recipients.Add(@"support@vendor.example");
                mail.Attachments.Add(Logger.LogFilePath, 1, 1, "");

                mail.Subject = string.Format(CultureRes.MailSubject, GlobalCache.AssemblyVersion);
                var userName = UserDao.CurrentUser != null ? UserDao.CurrentUser.UserName : string.Empty;
                mail.Body = string.Format(CultureRes.MailBody, userName);
                mail.Display();
            }
        }

        /// <summary>
        /// Builds six characters, each picked by random.Next(62) from the 62 alphanumerics, giving
        /// 62^6 possible strings such as "a3Z9k0". The caller supplies and owns the Random
        /// instance.
        /// </summary>
        public string GenerateRandomString(Random random)
        {
            string saltChars = @"0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
            StringBuilder saltBuilder = new StringBuilder(6);

            // 62 characters available
            for (int i = 0; i < 6; i++)
            {
                saltBuilder.Append(saltChars[random.Next(saltChars.Length)]);
            }

            return saltBuilder.ToString();
        }
        #endregion

        #region CustomUI Members

        /// <summary>
        /// Invalidating a control makes Office call its label and image callbacks again.
        /// "customButton1" here and "customButton3" below must match the ids in RibbonUI.xml.
        /// </summary>
        private void RefreshRibbonLogonBtn()
        {
            if (null == _ribbon)
            {
                return;
            }
            _ribbon.InvalidateControl(@"customButton1");
        }

        private void RefreshRibbonSyncBtn()
        {
            if (null == _ribbon)
            {
                return;
            }
            _ribbon.InvalidateControl(@"customButton3");
        }

        public string GetProductTitleLabel(IRibbonControl control)
        {
            return CultureRes.ProductTitle;
        }

        public stdole.IPictureDisp GetLoginImage(IRibbonControl control)
        {
            return PictureConverter.IconToPictureDisp(Resources.CamCardIcon);
        }

        public stdole.IPictureDisp GetSyncImage(IRibbonControl control)
        {
            return PictureConverter.IconToPictureDisp(Resources.ImportIcon);
        }

        public stdole.IPictureDisp GetHelpImage(IRibbonControl control)
        {
            return PictureConverter.IconToPictureDisp(Resources.HelpIcon);
        }

        public stdole.IPictureDisp GetAboutImage(IRibbonControl control)
        {
            return PictureConverter.IconToPictureDisp(Resources.AboutIcon);
        }

        public string GetSyncLabel(IRibbonControl control)
        {
            return CultureRes.Sync + "\n";
        }

        /// <summary>
        /// False only while the user is logged in and a login is still running; the command-bar
        /// button uses the same rule.
        /// </summary>
        public bool GetSyncEnable(IRibbonControl control)
        {
            return ConfigurationDao.GetConfig(@"IsLogin", "0") != "1" || !LogStatusHandler.IsLogining;
        }

        public string GetHelpLabel(IRibbonControl control)
        {
            return CultureRes.Help + "\n";
        }

        public string GetLoginLabel(IRibbonControl control)
        {
            // Logged out shows the login/register text; logged in shows AfterLoginLabel. Each
            // label gets a trailing newline.
            return ConfigurationDao.GetConfig(@"IsLogin", "0") != "1" ? CultureRes.LoginRegister + "\n" : AfterLoginLabel + "\n";
        }

        public string GetAboutLabel(IRibbonControl control)
        {
            return CultureRes.About + "\n";
        }

        /// <summary>
        /// Ribbon callbacks are bound by name from RibbonUI.xml, so they must stay public with
        /// these signatures.
        /// </summary>
        public void LoginAction(IRibbonControl control)
        {
            LoginOrLogoutAction();
            RefreshRibbonLogonBtn();
        }
        
        public void SyncAction(IRibbonControl control)
        {
            CommonSyncAction();
        }
        #endregion
        #region NetOffice CustomUI Members
        /// <summary>
        /// onLoad callback; the stored ribbon is what the refresh methods invalidate later.
        /// </summary>
        public void LoadAction(IRibbonUI control)
        {
            _ribbon = control;
        }
        public void HelpAction(IRibbonControl control)
        {
            CommonHelpAction();
        }
        public void AboutAction(IRibbonControl control)
        {
            CommonAboutAction();
        }
        #endregion

        #region CommonBar UI Member
        /// <summary>
        /// Caption and Tag are both set, from the same rule GetLoginLabel uses for the ribbon.
        /// </summary>
        private void RefreshCommandLogonBtnLabel()
        {
            if (null == _logonBtn)
            {
                return;
            }
            if (ConfigurationDao.GetConfig(@"IsLogin", "0") == "0")
            {
                _logonBtn.Caption = CultureRes.LoginRegister;
                _logonBtn.Tag = CultureRes.LoginRegister;
            }
            else
            {
                _logonBtn.Caption = AfterLoginLabel;
                _logonBtn.Tag = AfterLoginLabel;
            }
        }

        private void RefreshCommandSyncBtnEnableStatus()
        {
            if (null == _synsBtn)
            {
                return;
            }

            _synsBtn.Enabled = ConfigurationDao.GetConfig(@"IsLogin", "0") != "1" || !LogStatusHandler.IsLogining;
        }

        /// <summary>
        /// Command-bar counterpart of LoginAction; it refreshes the command-bar caption instead of
        /// the ribbon control after the flow closes.
        /// </summary>
        private void LoginBtn_ClickEvent(CommandBarButton ctrl, ref bool cancelDefault)
        {
            LoginOrLogoutAction();
            RefreshCommandLogonBtnLabel();
        }

        private void SyncBtn_ClickEvent(CommandBarButton ctrl, ref bool cancelDefault)
        {
            CommonSyncAction();
        }

        private void HelpBtn_ClickEvent(CommandBarButton ctrl, ref bool cancelDefault)
        {
            CommonHelpAction();
        }

        private void AboutBtn_ClickEvent(CommandBarButton ctrl, ref bool cancelDefault)
        {
            CommonAboutAction();
        }
        #endregion
    }
}
