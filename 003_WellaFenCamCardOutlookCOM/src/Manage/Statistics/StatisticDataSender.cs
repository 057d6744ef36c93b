/*
 * Reports the launch of this program to the server from a background thread, then repeats the
 * report every 12 hours for the life of the process. The report carries the machine id, the
 * creation time of the assembly file, the app id, the OS version, the UI culture, the assembly
 * version and, if one is stored, the user id. A failed report is logged and retried on the next
 * 12-hour cycle.
 */
using System;
using WellaFen.CamCard.Outlook.COM.Manage.Cache;
using WellaFen.CamCard.Outlook.COM.Manage.DB.Dao;
using WellaFen.CamCard.Outlook.COM.Manage.Utility;
using WellaFen.TianShu.WebService.InvokeApi.Personal.AAPI;
using WellaFen.TianShu.WebService.RequestEntity.Personal.Application;
using System.Threading;
using System.IO;
using WellaFen.TianShu.WebService.InvokeApi;
using System.Globalization;

namespace WellaFen.CamCard.Outlook.COM.Manage.Statistics
{
    internal class StatisticDataSender
    {
        /// <summary>
        /// Each call starts another thread, with no check for one already running. Because the
        /// thread is a background thread, it does not keep the process alive at exit.
        /// </summary>
        public static void SendStatisticDataToTs()
        {
            Thread thread = new Thread(SendData) { IsBackground = true, Name = "Send Statistic Data Thread" };
            thread.Start();
        }

        private static void SendData()
        {
            // The creation time of the file the assembly was loaded from is one of the values sent
            // in the update arguments.
            FileInfo fi = new FileInfo(typeof(StatisticDataSender).Assembly.Location);
            var updateArgs = new UpdateArgs(MachineUniqueIdUtility.MachineUniqueId, fi.CreationTime, GlobalCache.AppId, "Windows " + Environment.OSVersion.Version, CultureInfo.CurrentUICulture, GlobalCache.AssemblyVersion);

            // The user id is read once, before the loop starts. A null or empty stored value
            // leaves UserId unset, and later changes to the stored id are never sent.
            var userId = ConfigurationDao.GetConfig("UserId", null);
            if (!string.IsNullOrEmpty(userId))
            {
                updateArgs.UserId = userId;
            }

            // The loop has no exit. The same arguments object is sent on every cycle.
            while (true)
            {
                try
                {
                    var api = new ApiQueryUpdates(updateArgs);
                    api.Send();
                    Logger.WriteInfo("StatisticDataSender", string.Format("Success to inform server of launching.\n\tARG : {0}\n\tURL : {1}", updateArgs.ToUrlString(), api));
                }
                catch (Exception ex)
                {
                    // Only the exception message is logged. The loop then waits the same 12 hours,
                    // so a failure is not retried any sooner than a success.
                    Logger.Instance.Log(LogLevel.Warning, "StatisticDataSender", string.Format("Failed to inform server of launching. Query string: {0}.\nExecption: {1}", updateArgs, ex.Message));
                }
                Thread.Sleep(TimeSpan.FromHours(12));
            }
        }
    }
}
