/*
 * Signs in in the background with the given credentials, making at most five attempts per run.
 * Start stores the name and password in static fields, creates the thread on the first call or
 * after Cancel, and sets LoginSignal. DoLogin calls LogStatusHandler.Login, and a success ends the
 * thread. A cancelled request retries at once. Listed server errors mark the user logged out,
 * clear the stored password and raise OnAutoLoginError. Other failures are logged and followed by
 * a five-minute wait. Cancel and the loop share _loginThread and _needToStop, so a superseded
 * thread stops at its next check.
 */
using System;
using System.Net;
using System.Threading;
using WellaFen.CamCard.Outlook.COM.Manage.DB.Dao;
using WellaFen.CamCard.Outlook.COM.Manage.Utility;
using WellaFen.TianShu.WebService.InvokeApi;
using WellaFen.TianShu.WebService.RequestEntity.Common;

namespace WellaFen.CamCard.Outlook.COM.Manage.User
{
    internal class AutoLoginHandler
    {
        /// <summary>
        /// Marks the current run; the loop in DoLogin goes on only while this field refers to the
        /// thread running it.
        /// </summary>
        private static Thread _loginThread;

        private static readonly AutoResetEvent LoginSignal = new AutoResetEvent(false);

        /// <summary>
        /// 线程是否要终止.
        /// </summary>
        private static bool _needToStop;

        /// <summary>
        /// 自动登录重试次数.
        /// </summary>
        private static int _trytimes = 5;

        #region fields

        private static string _name;

        private static string _password;

        #endregion

        #region properties

        public static event Action<ErrorCode?> OnAutoLoginError;

        #endregion

        #region public static methods

        /// <summary>
        /// 初始化.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="password"></param>
        public static void Start(string name, string password)
        {
            // Stored before the thread starts because DoLogin reads them from these fields, not
            // from parameters.
            _name = name;
            _password = password;

            // A run that is already in progress is kept, and only the credentials change; the loop
            // reads them again at each attempt.
            if (_loginThread == null)
            {
                Initialize();
            }

            LoginSignal.Set();
        }

        private static void Initialize()
        {
            if (_loginThread == null)
            {
                try
                {
                    // A new run: a cancel or the attempts of an earlier run do not carry over.
                    _needToStop = false;
                    _trytimes = 5;
                    _loginThread = new Thread(DoLogin)
                    {
                        IsBackground = true,
                        Name = "Auto Login."
                    };
                    _loginThread.Start();
                }
                catch (Exception ex)
                {
                    Logger.Instance.Log(LogLevel.Error, "Auto Login", "auto login error.", ex);
                }
            }
        }

        /// <summary>
        /// Only sets a flag that the loop checks between attempts. A Login call already running is
        /// not interrupted. Clearing _loginThread lets a later Start create a new thread; the cancelled
        /// thread leaves at its next check even when that new run has cleared the flag.
        /// </summary>
        public static void Cancel()
        {
            // With no run there is nothing to cancel.
            if (_loginThread == null)
            {
                return;
            }

            _needToStop = true;
            _loginThread = null;
        }

        #endregion

        #region private static methods

        private static void DoLogin()
        {
            try
            {
                // Post-decrement with a start value of 5 gives five attempts. The counter is
                // static and set again for each new run.
                while (_loginThread == Thread.CurrentThread && _trytimes-- > 0 && !_needToStop)
                {
                    try
                    {
                        LogStatusHandler.Login(_name, _password, true);
                        // A success ends the thread; Login has already saved the user and started
                        // sync.
                        return;
                    }
                    catch (Exception ex)
                    {
                        if (ex is WebException)
                        {
                            var we = ex as WebException;
                            // A cancelled request sets LoginSignal and retries at once without the
                            // five-minute wait, but it still uses up one of the five attempts.
                            if (we.Status == WebExceptionStatus.RequestCanceled)
                            {
                                LoginSignal.Set();
                                continue;
                            }

                            // Other web failures are only logged and fall through to the general
                            // log and wait.
                            Logger.Instance.Log(LogLevel.Error, "Auto Login", string.Format("AutoLogin WebException: {0} {1}", we.Status, we.Response != null ? we.Response.ResponseUri : null));
                        }
                        else if (ex is WebErrorException)
                        {
                            var wee = ex as WebErrorException;
                            Logger.Instance.Log(LogLevel.Error, "Auto Login", string.Format("AutoLogin WebErrorException: {0}, {1}, {2}, {3}", wee.StatusCode, wee.TsErrorCode, wee.TsErrorMessage, wee.WebExceptionStatus));
                            // A server error without a code is final: the login flag is cleared
                            // and saved, the stored password is emptied, and subscribers get null.
                            if (wee.TsErrorCode == null)
                            {
                                ConfigurationDao.SetConfig("IsLogin", "0");
                                ConfigurationDao.SaveAllToDb();     //保存配置的状态到数据库

                                UserDao.CurrentUser.PassWord = string.Empty;//密码设置为空，以免处于登录状态时还能查看密码
                                UserDao.ModifyUser(UserDao.CurrentUser);

                                OnAutoLoginError(null);
                                return;
                            }

                            var tsErrorCode = wee.TsErrorCode.Value;
                            // For these codes the same logout steps run, the code goes to
                            // OnAutoLoginError, and no more attempts follow.
                            if (tsErrorCode == ErrorCode.EXCEED_LIMIT || tsErrorCode == ErrorCode.NETWORK_NOT_AVAILABLE
                                || tsErrorCode == ErrorCode.ACCOUNT_IS_PASSIVATED || tsErrorCode == ErrorCode.VERIFICATION_FAILED || tsErrorCode == ErrorCode.PASSWORD_MISSED
                                || tsErrorCode == ErrorCode.ACCOUNT_PASSIVATED || tsErrorCode == ErrorCode.UNREGISTERED_EMAIL || tsErrorCode == ErrorCode.UNREGISTERED_CELLPHONE
                                || tsErrorCode == ErrorCode.UNREGISTERED_PERSONAL || tsErrorCode == ErrorCode.ELSEWHERE_LOGIN_STATUS_EXCEPTION
                                || tsErrorCode == ErrorCode.ACCOUNT_REGISTER_FAIL)
                            {
                                ConfigurationDao.SetConfig("IsLogin", "0");
                                ConfigurationDao.SaveAllToDb();     //保存配置的状态到数据库

                                UserDao.CurrentUser.PassWord = string.Empty;//密码设置为空，以免处于登录状态时还能查看密码
                                UserDao.ModifyUser(UserDao.CurrentUser);

                                OnAutoLoginError(tsErrorCode);
                                return;
                            }
                            // This code takes the same path as the list above; any other code
                            // falls through to the wait and a retry.
                            if (wee.TsErrorCode.Value == ErrorCode.ALREADY_BIND_SHOULD_MERGE)
                            {
                                ConfigurationDao.SetConfig("IsLogin", "0");
                                ConfigurationDao.SaveAllToDb();     //保存配置的状态到数据库

                                UserDao.CurrentUser.PassWord = string.Empty;//密码设置为空，以免处于登录状态时还能查看密码
                                UserDao.ModifyUser(UserDao.CurrentUser);

                                OnAutoLoginError(tsErrorCode);
                                return;
                            }
                        }

                        Logger.Instance.Log(LogLevel.Error, "Auto Login", "AutoLogin Exception", ex);

                        // The wait also follows the fifth failure before the loop condition ends
                        // the run, so five failed attempts take at least 25 minutes.
                        Thread.Sleep(5*60*1000);
                    }
                }
            }
            catch (Exception ex)
            {
                // Anything thrown outside the per-attempt handler, such as from the logout steps
                // or an event handler, is logged and ends the thread.
                Logger.Instance.Log(LogLevel.Error, "Auto Login", "AutoLogin Exception", ex);
            }
        }

        #endregion
    }
}
