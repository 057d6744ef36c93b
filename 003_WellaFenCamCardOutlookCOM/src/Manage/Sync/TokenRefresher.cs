/*
 * Keeps the cached login token fresh from a background thread. CreateNewRefresher replaces the
 * static instance that Instance returns, so it must run before Instance is used. Start then runs
 * one thread for that instance, which waits an hour, calls Refresh and repeats for the life of the
 * process. Refresh swaps GlobalCache.Token under a lock on the GlobalCache type and copies the
 * result into EnterpriseToken when that is set.
 */
using System;
using System.Threading;
using WellaFen.CamCard.Outlook.COM.Manage.Cache;
using WellaFen.CamCard.Outlook.COM.Manage.Utility;
using WellaFen.TianShu.WebService.InvokeApi;
using WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI;

namespace WellaFen.CamCard.Outlook.COM.Manage.Sync
{
    class TokenRefresher
    {
        private static TokenRefresher _currentRefresher;

        public static TokenRefresher Instance { get { return _currentRefresher; } }

        private TokenRefresher()
        {
            
        }

        public static void CreateNewRefresher()
        {
            _currentRefresher = new TokenRefresher();
        }

        private Thread _tokenTask;

        public void Start()
        {
            // Only the first Start on an instance creates the thread; later calls do nothing.
            if (_tokenTask == null)
            {
                _tokenTask = new Thread(DoRefresh)
                {
                    IsBackground = true,
                    Name = "Refresh Token Thread"
                };
                _tokenTask.Start();
            }
        }

        private void DoRefresh()
        {
            while (true)
            {
                try
                {
                    // The wait comes first, so the first refresh happens one hour after Start, not
                    // at once.
                    Thread.Sleep(3600 * 1000);

                    Refresh();
                }
                catch (Exception e)
                {
                    if (e is WebErrorException)
                    {
                        var we = e as WebErrorException;
                        Logger.WriteInfo("TokenRefresher", "Warning: TokenRefresher Exception" + we.StatusCode + ", " + we.TsErrorCode + ", " + we.TsErrorMessage + ", " + we.WebExceptionStatus);
                    }
                    else
                    {
                        Logger.WriteException("TokenRefresher", "Warning: TokenRefresher Exception", e);
                    }

                    // The loop then sleeps its usual hour, so a failed refresh is retried after 65
                    // minutes.
                    Thread.Sleep(TimeSpan.FromMinutes(5));
                }
            }
        }

        /// <summary>
        /// One refresh: the current token is exchanged for a new one (update_token).
        /// </summary>
        internal void Refresh()
        {
            if (!string.IsNullOrWhiteSpace(GlobalCache.Token))
            {
                // The lock is held while the request is sent, so other code locking the same type
                // waits for the server's answer.
                lock (typeof(GlobalCache))
                {
                    var apiUpdateToken = new ApiUpdateToken(GlobalCache.Token);
                    apiUpdateToken.Send();

                    // If Send throws, Token keeps its old value and DoRefresh logs the exception.
                    GlobalCache.Token = apiUpdateToken.NewToken;
                }

                Logger.WriteInfo("TokenRefresher", "Token Update");
            }

            if (!string.IsNullOrWhiteSpace(GlobalCache.EnterpriseToken))
            {
                // EnterpriseToken is not exchanged separately; it takes the refreshed token
                // whenever it already has a value, as both hold the same token after an enterprise
                // login.
                GlobalCache.EnterpriseToken = GlobalCache.Token;
            }
        }
    }
}
