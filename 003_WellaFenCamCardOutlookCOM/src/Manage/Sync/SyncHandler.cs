/*
 * Runs contact sync on one lazily created background thread. Start stamps a request token and
 * signals the thread. The thread then downloads enterprise contacts and the personal batch
 * changes, passes each one to the Contact* callbacks, and reports counts and progress through
 * SyncProgressChanged. Progress runs 0–10 for the enterprise download, 10–20 for the personal
 * batch download and 20–100 for applying items. Pause, Resume, SkipCurrentRound and Stop act
 * through static flags that the thread checks between items. The two time tokens make extra Start
 * calls drop while a request is pending.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Threading;
using WellaFen.CamCard.Outlook.COM.Manage.Cache;
using WellaFen.CamCard.Outlook.COM.Manage.DB.Dao;
using WellaFen.CamCard.Outlook.COM.Manage.Utility;
using WellaFen.TianShu.VCardProtocal;
using WellaFen.TianShu.WebService.InvokeApi;
using WellaFen.TianShu.WebService.InvokeApi.Corporation.SAPI;
using WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI;
using WellaFen.TianShu.WebService.RequestEntity.Corporation.Sync;
using WellaFen.TianShu.WebService.RequestEntity.Personal.Sync;
using System.Globalization;
using WellaFen.TianShu.WebService.RequestEntity.Common;
using System.Linq;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using ApiBatchUpdate = WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI.ApiBatchUpdate;
using ApiListFolders = WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI.ApiListFolders;
using ApiQueryFolder = WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI.ApiQueryFolder;

namespace WellaFen.CamCard.Outlook.COM.Manage.Sync
{
    /// <summary>
    /// 数据同步任务：信号法
    /// </summary>
    internal static class SyncHandler
    {

        #region Fields
        /// <summary>
        /// AutoResetEvent: each Set releases one wait, so several Sets made before the thread waits
        /// lead to a single round.
        /// </summary>
        static readonly AutoResetEvent SyncSignal = new AutoResetEvent(false);
        /// <summary>
        /// These six counters are reset at the start of each round and sent with every progress
        /// report.
        /// </summary>
        static int successfullyAddedCount = 0;
        static int successfullyUpdateCount = 0;
        static int successfullyDeleteCount = 0;
        static int failAddedCount = 0;
        static int failUpdateCount = 0;
        static int failDeleteCount = 0;

        /// <summary>
        /// A TS error with this code makes NeedSyncPersonalData return false instead of rethrowing.
        /// </summary>
        const int FolderNotFoundErrorCode = 302;

        /// <summary>
        /// 暂停信号
        /// </summary>
        static bool _isNeedPause;
        /// <summary>
        /// 是否跳过此次同步
        /// </summary>
        static bool _skipCurrentRound;
        /// <summary>
        /// 数据同步任务
        /// </summary>
        static Thread _syncTask;
        /// <summary>
        /// 是否需要终结数据同步线程
        /// </summary>
        static bool _needToStop;
        /// <summary>
        /// Set by an accepted Start(true) and cleared when the round ends, whether or not the error
        /// was passed on.
        /// </summary>
        static bool _needThrowException;
        #endregion

        #region Properties

        public static event Action<Exception> SyncOccursException;

        /// <summary>
        /// Raised synchronously on the sync thread, which waits for each handler to return.
        /// </summary>
        public static event Action<SyncProgressNotify> SyncProgressChanged;

        /// <summary>
        /// 当前数据同步进度，0.0~100.0、-1（未开始）
        /// </summary>
        public static double CurrentSyncProgress { get; private set; }
        /// <summary>
        /// Each callback returns its own success flag, which decides the counter it adds to. A null
        /// callback skips that kind of item, though its progress and revision still advance.
        /// </summary>
        public static Func<string, bool> ContactDeleted { private get; set; }
        public static Func<VCard, bool> ContactModified { private get; set; }
        public static Func<VCard, bool> ContactAdded { private get; set; }
        /// <summary>
        /// The returned int is decoded in PullContactsFromServer: a value of 10 or more means an
        /// add, and a last digit above zero means success.
        /// </summary>
        public static Func<VCard, int> EnterpriseContactModified { private get; set; }

        /// <summary>
        /// The two tokens are equal when idle. They differ from the moment Start stamps a request
        /// until the round that picked it up ends, or Stop releases it.
        /// </summary>
        public static DateTime LastRequestSyncTimeToken { get; private set; }
        public static DateTime LastFinishSyncTimeToken { get; private set; } 
        /// <summary>
        /// When true, the sync thread sleeps 200 ms after applying each item.
        /// </summary>
        public static bool NeedSlowDown { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// 通知数据同步线程开始同步数据
        /// </summary>
        public static void Start(bool needThrowException = false)
        {
            // While a request is pending, a further Start is ignored entirely, including its
            // needThrowException.
            if (!LastRequestSyncTimeToken.Equals(LastFinishSyncTimeToken))
            {
                return;
            }
            if (!_needThrowException && needThrowException)
            {
                _needThrowException = true;
            }

            _needToStop = false;
            _skipCurrentRound = false;
            // The new stamp differs from the finish token, so Start rejects later calls until this
            // request finishes or Stop releases it.
            LastRequestSyncTimeToken = DateTime.Now;

            // The thread is created lazily. After Stop clears the field, the next Start creates a
            // new thread.
            if (_syncTask == null)
            {
                Initialize();    //假如没有线程，启动
            }

            SyncSignal.Set();
        }

        /// <summary>
        /// 初始化同步器：创建同步线程
        /// </summary>
        private static void Initialize()
        {
            if (_syncTask == null)
            {
                try
                {
                    _syncTask = new Thread(DoSync) { IsBackground = true, Name = "Sync Data Thread" };
                    _syncTask.Start();
                }
                catch (Exception ex)
                {
                    Logger.Instance.Log(LogLevel.Error, "Data Syncer", "Request sync error.", ex);
                }
            }
        }

        /// <summary>
        /// This does not interrupt a request already in progress. The thread sees the flags between
        /// items or after it wakes.
        /// </summary>
        public static void Stop()
        {
            if (_syncTask == null)
            {
                return;
            }

            _needToStop = true;
            // Makes PullContactsFromServer return at its next per-item check.
            _skipCurrentRound = true;
            // A request the stopped thread leaves unfinished is released, or every later Start
            // would be dropped.
            LastFinishSyncTimeToken = LastRequestSyncTimeToken;
            SyncSignal.Set();
            // Clearing the field tells the old thread that it is no longer current, and lets the
            // next Start create a fresh thread.
            _syncTask = null;
        }

        /// <summary>
        /// 数据同步线程执行函数
        /// </summary>
        private static void DoSync()
        {
            // Runs once per thread before the first wait, so a thread created after Stop loads the
            // cache again.
            ContactCache.InitContactList();
            Logger.WriteInfo("Syncer", "Finish Init Contact List");

            try
            {
                // A thread that Stop replaced (a Start may already have cleared the flag) leaves too.
                while (!_needToStop && _syncTask == Thread.CurrentThread)
                {
                    SyncSignal.WaitOne();
                    // Read after waking. Start stamps the token before it signals, so this is at
                    // least the request that woke the thread. Finishing with it releases Start.
                    var finishedToken = LastRequestSyncTimeToken;
                    // A wake from Stop ends the thread without running a round.
                    if (_needToStop || _syncTask != Thread.CurrentThread)
                    {
                        break;
                    }

                    // When Stop arrives during a pause, only this wait ends. The round below skips
                    // the pull but still saves configuration and the last sync time.
                    while (_isNeedPause)
                    {
                        if (_needToStop)
                        {
                            break;
                        }
                        Thread.Sleep(500);
                    }

                    try
                    {
                        // A SkipCurrentRound that arrives before this point has no effect on this
                        // round.
                        _skipCurrentRound = false;

                        successfullyAddedCount = 0;
                        successfullyUpdateCount = 0;
                        successfullyDeleteCount = 0;

                        failAddedCount = 0;
                        failUpdateCount = 0;
                        failDeleteCount = 0;

                        CurrentSyncProgress = 0;
                        SendProgress();

                        if (!_needToStop)
                        {
                            PullContactsFromServer();       //从网络上拉取联系人数据
                        }

                        //同步完成，重置网络错误提示标记
                        ConfigurationDao.SetConfig("NotShowNetworkError", "0");
                        // Runs even when the pull returned early because of a skip or stop. It
                        // also persists the CardRevision that the pull advanced, through
                        // ModifyUser.
                        ConfigurationDao.SaveAllToDb();
                        UserDao.CurrentUser.LastSyncTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
                        UserDao.ModifyUser(UserDao.CurrentUser);
                        CurrentSyncProgress = 100;
                        SendProgress();

                    }
                    catch (Exception ex)
                    {
                        var e = ex as WebException;
                        if (e != null)
                        {
                            Logger.Instance.Log(LogLevel.Error, "Data Syncer", "DataSyncer WebException: " + e.Status + " " + (e.Response != null ? e.Response.ResponseUri : null));
                            // A cancelled request signals the thread again and skips the finish
                            // token. The request stays pending, _needThrowException is kept, and
                            // the round reruns at once unless Stop has ended the loop.
                            if (e.Status == WebExceptionStatus.RequestCanceled)
                            {
                                SyncSignal.Set();
                                continue;
                            }
                        }
                        else
                        {
                            var webError = ex as WebErrorException;
                            if (webError != null)
                            {
                                Logger.Instance.Log(LogLevel.Error, "Data Syncer", string.Format("DataSyncer WebErrorException: {0}, {1}, {2}, {3},{4} \r\n{5}", webError.StatusCode, webError.TsErrorCode, webError.TsErrorMessage, webError.WebExceptionStatus, webError.ErrorUri, webError));
                            }
                            else
                            {
                                Logger.Instance.Log(LogLevel.Error, "Data Syncer", "DataSyncer Exception", ex);
                            }
                        }

                        // Only a round requested with needThrowException passes its error to
                        // subscribers, if there are any.
                        if (_needThrowException && SyncOccursException != null)
                        {
                            SyncOccursException(ex);
                        }

                    }

                    // Reached after success and after every failure except a cancellation, so a
                    // failed round also lets Start through again. Stop has already released the
                    // request of a thread it let go.
                    if (_syncTask == Thread.CurrentThread)
                    {
                        LastFinishSyncTimeToken = finishedToken;
                    }
                    _needThrowException = false;
                }
            }
            catch (Exception ex)
            {
                // An exception that escapes a round's own handling ends the thread.
                Logger.Instance.Log(LogLevel.Error, "Data Syncer", "DataSyncer Exception", ex);
            }
            finally
            {
                // -1 marks "not running", but no progress report is sent for it.
                CurrentSyncProgress = -1;
                _skipCurrentRound = false;
            }
        }

        /// <summary>
        /// Has an effect only while a request is pending. The pull returns at its next item check,
        /// and the round then completes its bookkeeping and counts as finished.
        /// </summary>
        public static void SkipCurrentRound()
        {
            if (LastRequestSyncTimeToken.Equals(LastFinishSyncTimeToken))
            {
                return;
            }
            _skipCurrentRound = true;
        }

        /// <summary>
        /// 从网络拉取联系人数据
        /// </summary>
        private static void PullContactsFromServer()
        {
            // Pause is checked here, before the download, and again before each item. A Stop
            // during a pause returns without applying anything.
            while (_isNeedPause)
            {
                if (_needToStop)
                {
                    return;
                }
                Thread.Sleep(500);
            }

            var batchInfos = new List<BatchInfo>();
            var corpBatchInfos = new List<BatchInfo>();

            BuildUpdateInfos(batchInfos, corpBatchInfos);
            Logger.WriteInfo("SyncHandler", String.Format("Personal info length: {0}, Enterprise info length: {1}", batchInfos.Count, corpBatchInfos.Count));
            int totalCount = batchInfos.Count + corpBatchInfos.Count;
            // For example, with 4 items the step is 20, so progress goes 40, 60, 80, 100. With no
            // items the step is never used.
            double step = 80.0 / totalCount;                //根据批数据量划分进度条
            double process = 20.0;                          //预留20%，从任务进度条开始

            // Enterprise items are applied first, and they do not advance the personal
            // CardRevision.
            foreach (BatchInfo info in corpBatchInfos)
            {
                while (_isNeedPause)
                {
                    if (_needToStop)
                    {
                        return;
                    }
                    Thread.Sleep(500);
                }

                if (_skipCurrentRound)
                {
                    return;
                }

                if (EnterpriseContactModified != null)
                {
                    try
                    {
                        var modifyInfo = VCard.Parse(info.Data.ToString());
                        // Before the callback, the card gets an extra property holding the item's
                        // time as seconds since 1970.
                        modifyInfo.Properties.Add(VCardItem.ParseFromText(string.Format("{0};CHARSET=UTF8:{1}", GlobalCache.ExtensionLastUpdateTimePropertyName, DateTimeUtil.GetSecondsFrom1970(info.Time, false)), null));
                        var result = EnterpriseContactModified(modifyInfo);
                        // Examples: 11 counts as a successful add, 10 as a failed add, 1 as a
                        // successful update and 0 as a failed update. An exception is counted as a
                        // failed add.
                        if (result >= 10)
                        {
                            if (result % 10 > 0)
                            {
                                successfullyAddedCount++;
                            }
                            else
                            {
                                failAddedCount++;
                            }
                        }
                        else if (result % 10 > 0)
                        {
                            successfullyUpdateCount++;
                        }
                        else
                        {
                            failUpdateCount++;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteException("Modify Content", info.Data.ToString(), ex);
                        failAddedCount++;
                    }
                }

                process += step;
                CurrentSyncProgress = process;
                SendProgress();
                if (NeedSlowDown)
                {
                    Thread.Sleep(200);
                }
            }


            foreach (BatchInfo info in batchInfos)
            {
                while (_isNeedPause)
                {
                    if (_needToStop)
                    {
                        return;
                    }
                    Thread.Sleep(500);
                }

                if (_skipCurrentRound)
                {
                    return;
                }

                // The revision is recorded after each item whatever its callback returned, so a
                // failed item is not fetched again in a later round.
                long revision = info.Revision;
                switch (info.Operation)
                {
                    case SyncOperation.Add:
                        // settings.txt is never passed to the add or modify callbacks, but its
                        // revision is still recorded.
                        if (info.Name != "settings.txt" && ContactAdded != null)
                        {
                            try
                            {
                                var result = ContactAdded(VCard.Parse(info.Data.ToString()));
                                if (result)
                                {
                                    successfullyAddedCount++;
                                }
                                else
                                {
                                    failAddedCount++;
                                }
                            }
                            catch (Exception ex)
                            {
                                Logger.WriteException("Add Content", info.Data.ToString(), ex);
                                failAddedCount++;
                            }
                        }
                        break;
                    case SyncOperation.Modify:
                        if (info.Name != "settings.txt" && ContactModified != null)
                        {
                            try
                            {
                                var result = ContactModified(VCard.Parse(info.Data.ToString()));
                                if (result)
                                {
                                    successfullyUpdateCount++;
                                }
                                else
                                {
                                    failUpdateCount++;
                                }
                            }
                            catch (Exception ex)
                            {
                                Logger.WriteException("Modify Content", info.Data.ToString(), ex);
                                failUpdateCount++;
                            }
                        }
                        break;
                    case SyncOperation.Remove:
                        if (ContactDeleted != null)
                        {
                            // The name before the first dot is passed, for example "abc.vcf"
                            // becomes "abc". An exception from this callback is not caught here
                            // and ends the round in DoSync.
                            var result = ContactDeleted(info.Name.Split('.')[0]);
                            if (result)
                            {
                                successfullyDeleteCount++;
                            }
                            else
                            {
                                failDeleteCount++;
                            }
                        }
                        break;
                }

                process += step;
                // Changed only in memory here. DoSync saves it through ModifyUser after the pull
                // returns.
                UserDao.CurrentUser.CardRevision = revision.ToString(System.Globalization.CultureInfo.InvariantCulture);
                CurrentSyncProgress = process;
                SendProgress();
                if (NeedSlowDown)
                {
                    Thread.Sleep(200);
                }
            }
        }

        /// <summary>
        /// 批签判断
        /// </summary>
        /// <param name="infos">个人联系人批签</param>
        /// <param name="enterpriseInfos">企业联系人批签</param>
        static void BuildUpdateInfos(List<BatchInfo> infos, List<BatchInfo> enterpriseInfos)
        {
            double process = 0.0;
            if (!string.IsNullOrEmpty(GlobalCache.EnterpriseToken) && GlobalCache.IsEnterpriseAccountPurchased)
            {
                var apiGetAll = new ApiGetAllClientICanSee(GlobalCache.Token, null, null);      //创建一个获得整个用户企业联系人API实例
                apiGetAll.Send();       //发送API请求

                var fileNames = new StringBuilder();
                int i = 0;
                // Each client gets a share of 10%. For example, with 50 clients the share is 0.2,
                // so progress reaches 4 after 20 names and 8 after 40, and then jumps to 10 below.
                var corpStep = 10.0;                                                 //为企业联系人预留10%进度
                if (apiGetAll.ClientInfos.Length > 0)
                {
                    corpStep /= apiGetAll.ClientInfos.Length;
                }

                foreach (CanSeeClient info in apiGetAll.ClientInfos)
                {
                    // VcfId is preferred over FileName. A client with neither is skipped and does
                    // not count toward the batch of 20.
                    if (!string.IsNullOrWhiteSpace(info.VcfId))
                    {
                        fileNames.Append(string.Format("\"{0}\",", info.VcfId));
                    }
                    else if (!string.IsNullOrWhiteSpace(info.FileName))
                    {
                        fileNames.Append(string.Format("\"{0}\",", info.FileName));
                    }
                    else
                    {
                        continue;
                    }

                    i++;
                    if (i == 20)
                    {
                        i = 0;
                        if (fileNames.Length > 0)
                        {
                            // Drops the trailing comma, so the body is a JSON array of quoted
                            // names such as ["a","b"].
                            fileNames.Length -= 1;
                            var api = new ApiDownloadCorpFile(Encoding.UTF8.GetBytes(String.Format("[{0}]", fileNames)), GlobalCache.EnterpriseToken, "clientvcf");
                            api.Send();
                            enterpriseInfos.AddRange(api.Result.Values);
                        }

                        fileNames = new StringBuilder();
                        process += corpStep * 20;
                        CurrentSyncProgress = process;
                        SendProgress();
                    }
                }

                // Downloads the last batch of fewer than 20 names. This batch sends no progress of
                // its own.
                if (i > 0 && fileNames.Length > 0)
                {
                    fileNames.Length -= 1;
                    var api = new ApiDownloadCorpFile(Encoding.UTF8.GetBytes(String.Format("[{0}]", fileNames)), GlobalCache.EnterpriseToken, "clientvcf");
                    api.Send();
                    enterpriseInfos.AddRange(api.Result.Values);
                }
            }

            process = 10;
            CurrentSyncProgress = process;
            SendProgress();

            if (NeedSyncPersonalData())     //假如满足同步条件，进入个人批下载是过程
            {
                var currentProcess = process;
                long revision;
                // If the stored revision fails to parse, it is 0, and changes are fetched from the
                // beginning.
                long.TryParse(UserDao.CurrentUser.CardRevision, out revision);

                ApiQueryFolder queryFolder = new ApiQueryFolder(GlobalCache.Token, "CamCard");       //查询CamCard目录的API实例
                queryFolder.Send();       //发送API请求
                long folderRevision = queryFolder.Folder.Revision;     //获取目录最新修订版本号
                // Progress is 10 + revision × step, which reaches 20 at the folder revision. For
                // example, with folderRevision 200 and revision 100, progress is 15.
                var step = 10.0 / folderRevision;

                do
                {
                    while (_isNeedPause)
                    {
                        if (_needToStop)
                        {
                            return;
                        }
                        Thread.Sleep(500);
                    }

                    // Each request asks for changes after the current revision. The loop repeats
                    // until the last item received reaches the folder revision read above, or a
                    // batch brings nothing more.
                    ApiBatchUpdate batchUpdate = new ApiBatchUpdate(GlobalCache.Token, "CamCard", revision, null, false);      //创建批下载API的实例
                    // The response stays open so that BatchInfos can be read. The items are copied
                    // into an array before Close.
                    batchUpdate.AutoCloseResponse = false;
                    batchUpdate.Send();
                    var batchItems = batchUpdate.BatchInfos.ToArray();
                    // Read to the end: the response's connection goes back to the pool.
                    batchUpdate.Close();
                    if (batchItems.Length > 0)
                    {
                        foreach (BatchInfo item in batchItems)
                        {
                            infos.Add(item);
                            revision = item.Revision;

                            currentProcess = process + revision * step;
                            CurrentSyncProgress = currentProcess;                      //发送进度条消息
                            SendProgress();

                            // Sleeps 10 ms after each item it collects.
                            Thread.Sleep(10);
                        }
                    }
                    else
                    {
                        break;
                    }
                } while (revision < folderRevision);      //持续处理修订数量，直到最新版本为止
            }
        }

        /// <summary>
        /// Returns true only when the server's "CamCard" folder has a higher revision than the
        /// stored one. A missing folder, or TS error 302, gives false, and any other
        /// WebErrorException is rethrown to the caller.
        /// </summary>
        private static bool NeedSyncPersonalData()
        {
            long revision;
            long.TryParse(UserDao.CurrentUser.CardRevision, out revision);         //解析用户当前修订版本号
            try
            {
                var api = new ApiListFolders(GlobalCache.Token);       //获取目录列表
                api.Send();       //发送API请求
                var cardFolder = api.FolderList.Folders.FirstOrDefault(f => f.Name == "CamCard");
                if (cardFolder != null)
                {
                    var lastrevision = cardFolder.Revision;                 //获取最后同步的修订版本号
                    if (lastrevision > revision)
                    {
                        return true;     //进行同步操作
                    }
                }
            }
            catch (WebErrorException ex)
            {
                if (ex.TsErrorCode.HasValue && (int)ex.TsErrorCode.Value == FolderNotFoundErrorCode)
                {
                    return false;
                }
                throw;
            }

            return false;
        }

        /// <summary>
        /// Takes effect only at the pause checks, which sleep 500 ms at a time until Resume or
        /// Stop.
        /// </summary>
        public static void Pause()
        {
            _isNeedPause = true;
        }

        public static void Resume()
        {
            _isNeedPause = false;
        }


        /// <summary>
        /// Sends a new snapshot of the progress and the six counters to the subscribers, on the
        /// calling thread.
        /// </summary>
        private static void SendProgress()
        {
            if (SyncProgressChanged != null)
            {
                SyncProgressChanged(new SyncProgressNotify
                    {
                        Progress = CurrentSyncProgress,
                        SucessfullyAddContactCount = successfullyAddedCount,
                        SucessfullyUpdateContactCount = successfullyUpdateCount,
                        SucessfullyDeleteContactCount = successfullyDeleteCount,
                        FailedAddContactCount = failAddedCount,
                        FailedUpdateContactCount = failUpdateCount,
                        FailedDeleteContactCount = failDeleteCount
                    });
            }
        }

        #endregion
    }

    /// <summary>
    /// SyncProgressChanged的参数
    /// </summary>
    class SyncProgressNotify
    {
        /// <summary>
        /// Copied from CurrentSyncProgress at each report. Reports run from 0 to 100, and the -1
        /// "not running" value is never sent.
        /// </summary>
        public double Progress { get; set; }
        public int SucessfullyAddContactCount { get; set; }
        public int FailedAddContactCount { get; set; }
        public int SucessfullyUpdateContactCount { get; set; }
        public int FailedUpdateContactCount { get; set; }
        public int SucessfullyDeleteContactCount { get; set; }
        public int FailedDeleteContactCount { get; set; }
    }
}
