/*
 * Keeps a background thread polling the server's message queue and starts a data sync through
 * SyncHandler when the message number changes, or at least every two minutes. The thread first
 * reads the current message number, retrying every five minutes, and then fetches messages from
 * that number onwards in a loop. Stop aborts the request in flight, wakes any wait and drops the
 * thread reference. The old thread ends at its next check, and a later Start creates a fresh one.
 */
using System;
using System.Linq;
using System.Threading;
using WellaFen.CamCard.Outlook.COM.Manage.Cache;
using WellaFen.CamCard.Outlook.COM.Manage.Utility;
using WellaFen.TianShu.WebService.InvokeApi.Personal.MAPI;
using WellaFen.TianShu.WebService.InvokeApi;
using System.Net;

namespace WellaFen.CamCard.Outlook.COM.Manage.Sync
{
    internal class ServerSyncWaiter
    {
        #region Fields

        static Thread _queryThread;
        /// <summary>
        /// Number of the last message seen. It is the starting point for the next ApiGetMessage
        /// request.
        /// </summary>
        static ulong _messageNumber;
        static bool _needToStop = false;
        /// <summary>
        /// Lets Stop cut short the 5-minute and 10-second retry waits.
        /// </summary>
        static readonly AutoResetEvent _wakeUpSignal = new AutoResetEvent(false);
        /// <summary>
        /// Kept so that Stop can abort the request the thread is currently blocked on.
        /// </summary>
        static ApiGetMessage _apiGetMessage;
        /// <summary>
        /// Time of the last SyncHandler.Start requested from here. It starts at class load, so the
        /// first timed sync comes two minutes later.
        /// </summary>
        static DateTime lastQuireSyncTime = DateTime.Now;
        #endregion

        #region Methods

        public static void Start()
        {
            // Clearing the flag before the null check means that a running thread which has not
            // yet seen DoNotRunNextRound keeps going, and no second thread is made.
            _needToStop = false;
            if (_queryThread != null)
            {
                return;
            }

            _queryThread = new Thread(DoQuery) { Name = "Server Sync Waiter Thread", IsBackground = true };
            _queryThread.Start();
            Logger.Instance.Log(LogLevel.Info, "ServerSyncWaiter", "---- ServerSyncWaiter started ----");
        }

        /// <summary>
        /// Unlike Stop, this aborts nothing, wakes nothing and keeps the thread reference, so the
        /// loop ends only when it next checks the flag.
        /// </summary>
        public static void DoNotRunNextRound()
        {
            _needToStop = true;
        }

        public static void Stop()
        {
            if (_queryThread == null)
            {
                return;
            }

            _needToStop = true;
            if (_apiGetMessage != null)
            {
                _apiGetMessage.Abort();
            }
            _wakeUpSignal.Set();
            _queryThread = null;
        }

        private static void DoQuery()
        {
            // A thread that Stop replaced ends at its next check, even when a Start has already
            // cleared the flag again.
            while (true)
            {
                if (_needToStop || _queryThread != Thread.CurrentThread)
                {
                    return;
                }

                try
                {
                    // First phase: find the current message number. Polling later starts from this
                    // number, so older messages do not trigger a sync.
                    ApiQueryMessageNumber api = new ApiQueryMessageNumber(GlobalCache.Token, "CamCard", null);
                    api.Send();
                    _messageNumber = (ulong)api.MessageNum;

                    break;
                }
                catch (Exception ex)
                {
                    Logger.Instance.Log(LogLevel.Warning, "ServerSyncWaiter", string.Format("QueryMessageNumber failed. {0}", ex));
                    // Waits five minutes between failed attempts, unless Stop signals first.
                    _wakeUpSignal.WaitOne(5 * 60 * 1000);
                }
            }

            while (true)
            {
                try
                {
                    if (_needToStop || _queryThread != Thread.CurrentThread)
                    {
                        break;
                    }
                    // On each pass, a sync is requested once two minutes have passed since the
                    // last one, even when no new message has arrived.
                    if(DateTime.Now.Subtract(lastQuireSyncTime).TotalSeconds>=2*60)
                    {
                        lastQuireSyncTime=DateTime.Now;
                        SyncHandler.Start();
                    }
                    var previousMessageNumber = _messageNumber;
                    _apiGetMessage = new ApiGetMessage(GlobalCache.Token, _messageNumber, true, null, "CamCard");
                    _apiGetMessage.Send();

                    // An empty Messages list makes Last throw. The catch handles that as a general
                    // failure and waits 10 seconds.
                    _messageNumber = _apiGetMessage.Messages.Last().Number;

                    // The number did not change, so the loop polls again without starting a sync.
                    if (previousMessageNumber == _messageNumber)
                    {
                        continue;
                    }
                }
                catch (Exception ex)
                {
                    if (_needToStop || _queryThread != Thread.CurrentThread)
                    {
                        break;
                    }

                    // A WebErrorException with no HTTP status is retried at once with no wait. If
                    // its cause is a connection failure, the flag is set instead, so the check at
                    // the top of the next pass ends the thread.
                    if (ex is WebErrorException && !(ex as WebErrorException).StatusCode.HasValue)
                    {
                        if ((ex as WebErrorException).InnerException is WebException && ((ex as WebErrorException).InnerException as WebException).Status == WebExceptionStatus.ConnectFailure)
                        {
                            _needToStop = true;
                        }
                        continue;
                    }

                    // Any other failure waits 10 seconds, or until Stop signals, before the next
                    // poll.
                    _wakeUpSignal.WaitOne(10 * 1000);
                    continue;
                }
                // Reached only when a new message number arrived. The sync starts now, and the
                // two-minute timer restarts from this point.
                lastQuireSyncTime = DateTime.Now;
                SyncHandler.Start();
            }
        }

        #endregion
    }
}
