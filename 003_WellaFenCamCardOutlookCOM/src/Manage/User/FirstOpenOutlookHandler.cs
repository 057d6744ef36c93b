/*
 * Checks on a background thread whether the stored IsFirstOpenOutlook setting marks a first open.
 * If it does, the code raises AfterCheckIsFirstOpenOutlook(true) after a two-second delay.
 */
using System;
using System.Threading;
using WellaFen.CamCard.Outlook.COM.Manage.DB.Dao;

namespace WellaFen.CamCard.Outlook.COM.Manage.User
{
    internal static class FirstOpenOutlookHandler
    {
        /// <summary>
        /// 检查是否为第一次打开的之后的动作
        /// </summary>
        public static event Action<bool> AfterCheckIsFirstOpenOutlook;

        /// <summary>
        /// 检查是否为第一次打开
        /// </summary>
        public static void IsOpenOutlook()
        {
            Thread fistOpenOutlook_Thread = new Thread(FistOpenOutlookFunction)
            {
                IsBackground = true,
                Name = "Fist Open Outlook Function Thread"
            };
            fistOpenOutlook_Thread.Start();
        }

        private static void FistOpenOutlookFunction()
        {
            string isFirstOpen = ConfigurationDao.GetConfig("IsFirstOpenOutlook");

            // Any value but "0", even a missing or empty one, counts as a first open; with "0"
            // nothing is raised, so subscribers never receive false.
            if (string.IsNullOrEmpty(isFirstOpen) || isFirstOpen != "0")
            {
                Thread.Sleep(2000);
                AfterCheckIsFirstOpenOutlook(true);
            }
        }
    }
}
