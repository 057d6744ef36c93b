/*
 * Starts one background thread that reports the app launch to the server through ApiQueryUpdates
 * and then repeats the report every 12 hours until the process ends. Each failure is logged and
 * waits out the same interval before the next try.
 */
using System;
using System.Threading;
using WellaFen.CamCard.Outlook.COM.Manage.Cache;
using WellaFen.CamCard.Outlook.COM.Manage.Utility;
using WellaFen.TianShu.WebService.InvokeApi.Personal.AAPI;
using WellaFen.TianShu.WebService.RequestEntity.Personal.Application;

namespace WellaFen.CamCard.Outlook.COM.Manage.Sync
{
    static class QueryUpdater
    {
        #region Fields

        /// <summary>
        /// Assigned only in Start and never cleared, so it also serves as the "already started"
        /// flag.
        /// </summary>
        static Thread _queryThread;

        #endregion

        #region Methods

        /// <summary>
        /// Only the first call creates a thread. Every later call returns at once, so at most one
        /// query thread exists per process.
        /// </summary>
        public static void Start()
        {
            if (_queryThread != null)
            {
                return;
            }

            _queryThread = new Thread(DoQuery) { Name = "Query Updater Thread", IsBackground = true };
            _queryThread.Start();
            Logger.Instance.Log(LogLevel.Info, "QueryUpdater", "---- QueryUpdater started ----");
        }

        static void DoQuery()
        {
            // The arguments are built once, with no file time (null) and no user id, and the same
            // object is reused on every cycle.
            var args = new UpdateArgs(MachineUniqueIdUtility.MachineUniqueId, null, GlobalCache.AppId, GlobalCache.WindowsVersion, System.Globalization.CultureInfo.CurrentUICulture, GlobalCache.AssemblyVersion);
            while (true)
            {
                try
                {
                    var api = new ApiQueryUpdates(args);
                    api.Send();
                    Logger.WriteInfo("QueryUpdater", string.Format("通知服务器app启动成功\n\tARG : {0}\n\tURL : {1}", args.ToUrlString(), api));
                }
                catch (Exception ex) { Logger.WriteException("QueryUpdater", "通知服务器app启动失败", ex); }
                // Runs after both a success and a failure, so each attempt is 12 hours after the
                // previous one.
                Thread.Sleep(TimeSpan.FromHours(12));
            }
        }
        #endregion
    }
}
