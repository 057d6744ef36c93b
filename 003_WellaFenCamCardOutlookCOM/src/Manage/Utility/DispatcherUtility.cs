using System;
using System.Windows.Threading;

namespace WellaFen.CamCard.Outlook.COM.Manage.Utility
{
    /// <summary>
    /// Runs work on Outlook's UI thread, the thread that connected the add-in.
    /// </summary>
    internal static class DispatcherUtility
    {
        private static Dispatcher _uiDispatcher;

        /// <summary>
        /// Keeps the dispatcher of the calling thread as the UI dispatcher.
        /// </summary>
        public static void SetDispatcher()
        {
            _uiDispatcher = Dispatcher.CurrentDispatcher;
        }

        /// <summary>
        /// Queues the action on the UI thread and returns at once, so a caller on a worker thread
        /// is not blocked while a dialog is open.
        /// </summary>
        public static void DispatcherToUi(Action action)
        {
            _uiDispatcher.BeginInvoke(DispatcherPriority.Normal, action);
        }
    }
}
