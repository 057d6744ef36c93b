/*
 * Handles sign-in and sign-out against the enterprise and personal services. Login tries the
 * enterprise service first, and tries the personal one only when that gives no user id. If both
 * fail, it picks one of the two exceptions to rethrow. Otherwise it saves the login state and the
 * encrypted password, raises AfterLoginSuccessfully and starts sync. Each service login stores
 * tokens, folder names and API roots in GlobalCache for later readers such as TokenRefresher.
 * Logout cancels auto login, stops sync, sends a logout request in the background and clears the
 * cached state.
 */
using System;
using System.Linq;
using System.Threading;
using WellaFen.CamCard.Outlook.COM.Manage.Cache;
using WellaFen.CamCard.Outlook.COM.Manage.DB.Dao;
using WellaFen.CamCard.Outlook.COM.Manage.DB.Tables;
using WellaFen.CamCard.Outlook.COM.Manage.Sync;
using WellaFen.CamCard.Outlook.COM.Manage.Utility;
using WellaFen.CamCard.Outlook.COM.UI.Resource.CultureRelated;
using WellaFen.TianShu.WebService.InvokeApi;
using WellaFen.TianShu.WebService.RequestEntity.Common;
using WellaFen.TianShu.WebService.RequestEntity.Personal.User;
using WellaFen.Utilities;
using CorporationUapi = WellaFen.TianShu.WebService.InvokeApi.Corporation.UAPI;
using PersonalUapi = WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI;

// 用于处理登入与登出的相关事件

namespace WellaFen.CamCard.Outlook.COM.Manage.User
{
    internal static class LogStatusHandler
    {
        /// <summary>
        /// 登入完成之后的动作
        /// </summary>
        public static event Action<string> AfterLoginSuccessfully;

        /// <summary>
        /// Is set back to false on both success and failure; Logout returns early while it is true.
        /// </summary>
        public static bool IsLogining { get; private set; }

        public static void Login(string userName, string password, bool isAutoLogin)
        {
            try
            {
                IsLogining = true;
                Exception pexception = null;
                Exception cexception = null;

                var userId = string.Empty;

                try
                {
                    // When this succeeds the personal login is skipped and pexception stays null.
                    userId = LoginToEnterpriseCamCard(userName, password);
                }
                catch (Exception ex)
                {
                    cexception = ex;
                    if (ex is WebErrorException)
                    {
                        var wee = ex as WebErrorException;
                        Logger.WriteWarning("Login", string.Format("Login to enterise occur web exception.\r\nStatus:{0}\r\nError Code:{1}", wee.StatusCode, wee.TsErrorCode));
                    }
                    else
                    {
                        Logger.WriteWarning("Login", string.Format("Login to enterprise occur error:{0}", ex));
                    }
                }

                // An empty id with no exception also leads to the personal login.
                if (string.IsNullOrEmpty(userId))
                {
                    try
                    {
                        userId = LoginToPersonalCamCard(userName, password);
                    }
                    catch (Exception ex)
                    {
                        pexception = ex;
                        if (ex is WebErrorException)
                        {
                            var wee = ex as WebErrorException;
                            Logger.WriteWarning("Login", string.Format("Login to personal occur web exception.\r\nStatus:{0}\r\nError Code:{1}", wee.StatusCode, wee.TsErrorCode));
                        }
                        else
                        {
                            Logger.WriteWarning("Login", string.Format("Login to personal occur error:{0}", ex));
                        }
                    }
                }

                // An exception is rethrown only when both logins threw.
                if (cexception != null && pexception != null)
                {
                    // Traced through the checks: two plain exceptions throw the personal one. When
                    // exactly one is a WebErrorException, that one is thrown. Two
                    // WebErrorExceptions go on to the code checks.
                    if (pexception is WebErrorException == false && cexception is WebErrorException == false)
                    {
                        throw pexception;
                    }
                    if (pexception is WebErrorException && cexception is WebErrorException == false)
                    {
                        throw pexception;
                    }
                    if (pexception is WebErrorException == false)
                    {
                        throw cexception;
                    }
                    var pErrorId = ((WebErrorException)pexception).TsErrorCode;
                    // The double negative means that a personal code of ACCOUNT_IS_PASSIVATED,
                    // ACCOUNT_REGISTER_FAIL or UNREGISTERED_PERSONAL throws the personal error.
                    if (!(pErrorId != ErrorCode.ACCOUNT_IS_PASSIVATED && pErrorId != ErrorCode.ACCOUNT_REGISTER_FAIL && pErrorId != ErrorCode.UNREGISTERED_PERSONAL))
                    {
                        throw pexception;
                    }
                    var cErrorId = ((WebErrorException)cexception).TsErrorCode;
                    // Otherwise a passivated enterprise account throws the enterprise error; every
                    // other pair of codes throws the personal one.
                    if (cErrorId == ErrorCode.ACCOUNT_IS_PASSIVATED)
                    {
                        throw cexception;
                    }

                    throw pexception;
                }

                ConfigurationDao.SetConfig("UserId", userId);
                ConfigurationDao.SetConfig("IsLogin", "1");
                // "1" marks a login the user started; auto login stores "0".
                ConfigurationDao.SetConfig("IsFirstLogin", isAutoLogin ? "0" : "1");
                ConfigurationDao.SaveAllToDb();//保存配置的状态到数据库

                var user = UserDao.GetUser(userId);
                if (user == null)
                {
                    // A user who is not yet in the table gets a new row with CardRevision "0".
                    user = new DbUser
                    {
                        UserId = userId,
                        UserName = userName,
                        CardRevision = "0",
                    };
                }

                // The password is stored encrypted, with the user name as the second argument;
                // AutoLoginHandler empties it when a saved login is rejected.
                user.PassWord = DataEncryptUtility.EncryptStringToString(password, userName);
                UserDao.ModifyUser(user);//修改个人表

                // This is cleared before the event and sync start, so a Logout called from a
                // handler is not skipped.
                IsLogining = false;

                if (AfterLoginSuccessfully != null)
                {
                    AfterLoginSuccessfully(userName);
                }

                SyncHandler.Start(true);
                ServerSyncWaiter.Start();
            }
            catch (Exception ex)
            {
                IsLogining = false;
                Logger.WriteException("Login", "Exeption", ex);
                // The rethrow keeps the original type, which AutoLoginHandler uses to decide
                // between retrying and giving up.
                throw;
            }
        }

        private static string LoginToPersonalCamCard(string userName, string password)
        {
            var userId = string.Empty;
            // Any name containing "@" is treated as an email and every other name as a mobile
            // number; the enterprise login uses the same rule.
            var loginMode = userName.Contains("@") ? LoginType.Email : LoginType.Mobile;

            if (loginMode == LoginType.Email)
            {
                var qUid = new PersonalUapi.ApiQueryUserIdByEmail(userName);
                qUid.Send();
                userId = qUid.UserId;
            }
            else
            {
                var qUid = new PersonalUapi.ApiQueryUserIdByMobile(userName);
                qUid.Send();
                userId = qUid.UserId;
            }

            var apiLogin = new PersonalUapi.ApiLogin(userName, userId, loginMode, password, GlobalCache.ClientId, Manage.Utility.MachineUniqueIdUtility.MachineUniqueId, GlobalCache.ClientApp);
            apiLogin.Send();

            // The personal login replaces Token only; EnterpriseToken keeps its value.
            GlobalCache.Token = apiLogin.Token;

            Logger.Instance.Log(LogLevel.Info, "Login", string.Format(">>>> User signed in  : [{0}] {1}", userId, userName));
            Logger.Instance.Log(LogLevel.Info, "Login", string.Format("\t{0,6} : {1}", "Expire", apiLogin.TokenExpires));

            UpdateApiUrls(apiLogin.UserInfo.Api);

            GlobalCache.CamCardUserContactsFolderName = string.Format(CultureRes.FolderName, userName);

            // Only this path sets the flag; Logout clears it.
            GlobalCache.CanUserLoginPersonal = true;

            return userId;
        }

        private static string LoginToEnterpriseCamCard(string userName, string password)
        {
            var loginMode = userName.Contains("@") ? LoginType.Email : LoginType.Mobile;

            var queryUserId = new CorporationUapi.ApiQueryUserId(userName, loginMode);
            queryUserId.Send();

            var userId = queryUserId.Result.UserId;

            // The enterprise device id is the machine id with the prefix "OT_", while the personal
            // login sends it plain.
            var apiLogin = new CorporationUapi.ApiLogin(userName, userId, loginMode, password, GlobalCache.EnterpriseClientId, "OT_" + MachineUniqueIdUtility.MachineUniqueId, GlobalCache.ClientApp);
            apiLogin.Send();

            Logger.WriteInfo("LoginToEnterprise", string.Format(">>>> User signed in To Enterprise: [{0}] {1}", userId, userName));

            // Both tokens get the same value, which TokenRefresher relies on when it copies the
            // refreshed token.
            GlobalCache.EnterpriseToken = apiLogin.UserInfo.Token;
            GlobalCache.Token = apiLogin.UserInfo.Token;

            GlobalCache.EnterpriseCamCardUserContactsFolderName = string.Format(CultureRes.EnterpriseFolderName, userName);
            GlobalCache.CamCardUserContactsFolderName = string.Format(CultureRes.FolderName, userName);

            // Only the first entry of each list is used, as a fixed root.
            ApiBase.ApiRootUrlProvider.SetRootApi(ApiRootUrlMode.Fixed, "corpapi", apiLogin.UserInfo.ApiList.CorpApi[0]);

            ApiBase.ApiRootUrlProvider.SetRootApi(ApiRootUrlMode.Fixed, "corpsyncapi", apiLogin.UserInfo.ApiList.SyncApi[0]);

            var productApi = new CorporationUapi.ApiQueryPurchaseProduct(GlobalCache.EnterpriseToken);
            productApi.Send();

            // The account counts as purchased when package_level is present and not 2: "3" gives
            // true, "2" or a missing key gives false. A non-numeric value makes int.Parse throw
            // and fails the enterprise login.
            GlobalCache.IsEnterpriseAccountPurchased = productApi.ResultDictionary.ContainsKey("package_level") && int.Parse(productApi.ResultDictionary["package_level"]) != 2;

            // Personal user info is fetched with the enterprise token so that the personal API
            // roots are also mapped.
            var queryUserInfo = new PersonalUapi.ApiQueryUserInfo(apiLogin.UserInfo.Token);
            queryUserInfo.Send();
            UpdateApiUrls(queryUserInfo.UserInfo.Api);

            return userId;
        }

        static void UpdateApiUrls(ApiInfo api)
        {
            if (api == null)
            {
                return;
            }

            // Categories with null or empty lists are skipped; Single throws for a list with more
            // than one entry.
            api.Categories.Where(kv => kv.Value != null && kv.Value.Any()).ForEach(kv =>
            {
                ApiBase.ApiRootUrlProvider.SetRootApi(ApiRootUrlMode.Mapping, kv.Key, kv.Value.Single());
                Logger.WriteInfo("UpdateApiUrls", "Set " + kv.Key + " to " + kv.Value.Single());
            });
        }

        public static void Logout()
        {
            // A logout during Login is ignored completely, and nothing is cleared.
            if (IsLogining)
            {
                return;
            }

            AutoLoginHandler.Cancel();

            SyncHandler.Stop();
            ServerSyncWaiter.Stop();

            #region 处理主动登出的行为

            // The request object captures the current token before the tokens are cleared below,
            // so the background send still uses the old token.
            if (!string.IsNullOrEmpty(GlobalCache.EnterpriseToken))
            {
                var apiLogout = new CorporationUapi.ApiLogout(GlobalCache.Token);
                // The request runs on a background thread, and its failure is only logged; the
                // local logout goes on regardless.
                new Thread(() =>
                {
                    try
                    {
                        apiLogout.Send();
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteInfo("Logout", string.Format("Logout Error:{0}", ex));
                    }
                })
                {
                    IsBackground = true
                }.Start();
            }
            else
            {
                var apiLogout = new PersonalUapi.ApiLogout(GlobalCache.Token);
                new Thread(() =>
                {
                    try
                    {
                        apiLogout.Send();
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteInfo("Logout", string.Format("Logout Error:{0}", ex));
                    }
                })
                {
                    IsBackground = true
                }.Start();
            }

            Logger.Instance.Log(LogLevel.Info, "Logout", string.Format("<<<< User signed out : [{0}]", UserDao.CurrentUser.UserName));

            #endregion

            // With the tokens cleared, TokenRefresher.Refresh skips both updates.
            GlobalCache.Token = null;
            GlobalCache.EnterpriseToken = null;

            GlobalCache.CanUserLoginPersonal = false;
            GlobalCache.IsEnterpriseAccountPurchased = false;

            ConfigurationDao.SetConfig("IsLogin", "0");
            ConfigurationDao.SaveAllToDb();     //保存配置的状态到数据库
        }
    }
}
