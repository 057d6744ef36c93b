/*
 * Checks for, downloads and launches product updates through one shared UpdateManager.
 * CheckUpdateAsync stores the product id, local version and folder, then a background thread
 * fetches the remote configuration, picks the matching Product, reads the package size from the
 * server and inspects any file already in the folder to report Updated, NeedDownload or
 * CanInstall. DownloadUpdateAsync relies on the package address and name a check stored, resuming
 * from the recorded offset while a timer reports progress. InstallUpdate starts the finished file.
 * Events are raised on the worker or timer threads, not the caller's.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;

namespace WellaFen.C4U
{
    /// <summary>
    /// 表示更新状态
    /// </summary>
    public enum UpdateState
    {
        /// <summary>
        /// 无
        /// </summary>
        None,

        /// <summary>
        /// 正在检查更新
        /// </summary>
        Checking,

        /// <summary>
        /// 检查更新已完成
        /// </summary>
        Checked,

        /// <summary>
        /// 正在下载
        /// </summary>
        Downloading,

        /// <summary>
        /// 下载已完成
        /// </summary>
        Downloaded
    }

    /// <summary>
    /// 更新管理器，提供检查更新和下载功能
    /// </summary>
    public class UpdateManager
    {
        //更新管理器单实例
        private static readonly UpdateManager _instance = new UpdateManager();

        /// <summary>
        ///  更新管理器的单实例
        /// </summary>
        public static UpdateManager Instance { get { return _instance; } }

        /// <summary>
        /// Private so that Instance is the only object; all check and download state lives in its
        /// fields.
        /// </summary>
        private UpdateManager()
        {
            UpdateState = UpdateState.None;
        }

        /// <summary>
        /// 当前更新状态
        /// </summary>
        public UpdateState UpdateState { get; private set; }

        /// <summary>
        /// 检查到更新时，检查更新更新的产品信息
        /// </summary>
        public Product Product { get; private set; }

        /// <summary>
        /// 检查更新完成后引发的事件
        /// </summary>
        public event EventHandler<CheckUpdateEventArgs> CheckUpdateCompleted;

        /// <summary>
        /// 检查更新发生错误后引发的事件
        /// </summary>
        public event EventHandler<CheckUpdateErrorEventArgs> CheckUpdateError;

        /// <summary>
        /// 下载进度改变后引发的事件
        /// </summary>
        public event EventHandler<DownloadProgressEventArgs> DownloadProgressChanged;

        /// <summary>
        /// 下载完成后引发的事件
        /// </summary>
        public event EventHandler DownloadCompleted;

        /// <summary>
        /// 下载发生错误后引发的事件
        /// </summary>
        public event EventHandler<DownloadErrorEventArgs> DownloadError;



        /// <summary>
        /// Each read pulls at most 102400 bytes from the response into the reused buffer.
        /// </summary>
        private const int ReadBytes = 1024 * 100; //每次读取字节数
        /// <summary>
        /// Milliseconds between progress events; it is also passed on as SpanTime in each progress
        /// event.
        /// </summary>
        private const int TickTime = 200;//下载进度改变的间隔时间

        /// <summary>
        /// _checkTask is set back to null on every exit of DoCheck, _downloadTask only after a
        /// complete download.
        /// </summary>
        private static Thread _downloadTask; //下载进程
        private static Thread _checkTask; //检查进程

        /// <summary>
        /// Byte offset to resume from: set by CheckPackageState from a partial file, and after a
        /// failed download from the file length reached so far.
        /// </summary>
        private long _downLoadedProgress; //已经下载的进度
        private string _localFolder; //下载包的存放路径
        private Version _localVersion; //本地包的版本信息
        private string _packageAddress; //下载包的地址
        private string _packageName; //下载包的文件名
        private long _packageSize; //下载包的大小
        private string _productId; //需要检查更新的产品Id
        private bool _isSandBox; //是否是测试包

        private Timer _downloadTimer; //下载状态检查的计时器
        /// <summary>
        /// Current file length on disk, including bytes kept from earlier attempts; the timer
        /// reports it as DownloadedSize.
        /// </summary>
        private long _downloadedLength; //已经下载的包大小

        /// <summary>
        /// 检查更新事件的参数类型
        /// </summary>
        public class CheckUpdateEventArgs : EventArgs
        {
            /// <summary>
            /// 检查到的产品信息
            /// </summary>
            public Product Product;

            /// <summary>
            /// 检查更新的结果
            /// </summary>
            public CheckResult Result;
        }

        /// <summary>
        /// 检查更新发生错误事件的参数类型
        /// </summary>
        public class CheckUpdateErrorEventArgs : EventArgs
        {
            /// <summary>
            /// 检查更新过程中发生的错误信息
            /// </summary>
            public Exception Exception;
        }

        /// <summary>
        ///  下载进度改变事件的参数类型
        /// </summary>
        public class DownloadProgressEventArgs : EventArgs
        {
            /// <summary>
            /// 当前已经下载的大小
            /// </summary>
            public long DownloadedSize;
            /// <summary>
            /// 下载包的总大小
            /// </summary>
            public long TotalSize;

            /// <summary>
            /// 进度改变的间隔时间
            /// </summary>
            public int SpanTime;
        }


        /// <summary>
        /// 下载发生错误事件的参数类型
        /// </summary>
        public class DownloadErrorEventArgs : EventArgs
        {
            /// <summary>
            /// 下载过程中发生的错误信息
            /// </summary>
            public Exception Exception;
        }

        /// <summary>
        /// 检查更新
        /// </summary>
        ///<param name="version">产品的版本.</param>
        /// <param name="productId">需要检查更新的产品Id.</param>
        /// <param name="localFolder">本地下载的保存包的路径.</param>
        /// <param name="isSandbox">表示是否使用沙箱.</param>
        public void CheckUpdateAsync(Version version, string productId, string localFolder, bool isSandbox = false)
        {
            // These fields are read later by the check thread, the download and the install, so a
            // second call replaces the values every later step uses.
            _productId = productId;
            _localFolder = localFolder;
            _localVersion = version;
            _isSandBox = isSandbox;
            // A background thread does not keep the process alive, so an unfinished check ends
            // when the application exits.
            _checkTask = new Thread(DoCheck) { IsBackground = true, Name = "Check Thread" };
            _checkTask.Start();
        }



        /// <summary>
        /// 下载更新
        /// </summary>
        public void DownloadUpdateAsync()
        {
            // Relies on a prior check that reached the package step, since DoDownload uses
            // _packageAddress and _packageName set there; without one, WebRequest.Create gets null
            // and the failure arrives as DownloadError.
            _downloadTask = new Thread(DoDownload) { IsBackground = true, Name = "Download Thread" };
            _downloadTask.Start();
        }

        ///<summary>
        ///安装客户端
        ///</summary>
        public void InstallUpdate()
        {
            UpdateState = UpdateState.None;

            // Same path that CheckPackageState inspected and DownloadFile wrote, built from the
            // folder and name stored by the last check.
            var path = Path.Combine(_localFolder, _packageName);

            // Starts the package as a separate process and returns without waiting for it.
            Process.Start(path);
        }

        /// <summary>
        /// 下载进度定时计时器回调
        /// </summary>
        /// <param name="state">The state.</param>
        private void DownloadTimerTick(object state)
        {
            // Runs on a thread-pool thread every TickTime ms while a download is active, sending
            // the latest file length.
            OnDownloadProgressChanged(_downloadedLength, TickTime);
        }

        /// <summary>
        /// 下载
        /// </summary>
        private void DoDownload()
        {
            // reDownload is false, so a recorded offset is sent as a range to resume.
            UpdateState = UpdateState.Downloading;

            DownloadFile(_packageAddress, _packageName, false);
        }


        /// <summary>
        /// 执行检查更新的业务
        /// </summary>
        private void DoCheck()
        {
            try
            {
                UpdateState = UpdateState.Checking;

                // Downloads the whole configuration XML synchronously on this thread; network or
                // parse errors land in the catch below and surface as CheckUpdateError.
                var configXml = C4UConfig.GetConfigFile(_isSandBox);

                var products = C4UConfig.FromXml(configXml);

                // The id match is exact and case-sensitive; if several Product elements share the
                // id, the first in the document wins.
                Product = products.FirstOrDefault(p => p.Id == _productId);

                //如果Configuration里无此产品数据或该产品小于等于本地最新版本，返回无更新状态
                if (Product == null || Product.Version <= _localVersion)
                {
                    // Reached when the id is absent or the remote version is not newer: remote
                    // 1.2.0 against local 1.2.0 or 1.3 gives Updated, as does remote 1.2 against
                    // local 1.2.0, since a missing build part compares lower. The event carries no
                    // Product.
                    UpdateState = UpdateState.None;
                    var noNeedCheckResult = new CheckUpdateEventArgs { Result = CheckResult.Updated };
                    OnCheckCompleted(noNeedCheckResult);
                    _checkTask = null;
                    return;
                }

                //更新下载地址、文件名、文件大小、下载进度
                _packageAddress = Product.PackagePath;
                // Takes the text after the last '/', so ".../pkg/Setup_2.1.exe" gives
                // "Setup_2.1.exe", used as the local file name.
                _packageName = _packageAddress.Split('/').Last();
                var request = (HttpWebRequest)WebRequest.Create(_packageAddress);
                // Only the Content-Length header is used; the body is never read and Abort ends
                // the request. A server that sends no length gives -1, which no file length can
                // equal, so CheckPackageState then always asks for a download.
                var response = request.GetResponse();
                _packageSize = response.ContentLength;
                request.Abort();

                //获取该当前本地最新的文件状态
                //如果返回真，则需要下载这个包
                var needDownload = CheckPackageState();

                var checkResult = new CheckUpdateEventArgs();

                // NeedDownload leaves the state at Checked for DownloadUpdateAsync; CanInstall
                // means a complete file of the expected size is already present, so the state
                // jumps to Downloaded.
                if (needDownload)
                {
                    UpdateState = UpdateState.Checked;
                    checkResult.Result = CheckResult.NeedDownload;
                    checkResult.Product = Product;
                }
                else
                {
                    UpdateState = UpdateState.Downloaded;
                    checkResult.Result = CheckResult.CanInstall;
                    checkResult.Product = Product;
                }

                //返回更新检查结果
                OnCheckCompleted(checkResult);
                _checkTask = null;
            }
            catch (Exception e)
            {
                // Any failure, including a malformed configuration, a missing attribute or an
                // unparsable file version, resets the state to None and reaches subscribers only
                // through CheckUpdateError.
                _checkTask = null;
                UpdateState = UpdateState.None;

                var errorCheckResult = new CheckUpdateErrorEventArgs { Exception = e };
                OnCheckUpdateError(errorCheckResult);
            }

        }


        /// <summary>
        /// Streams url into _localFolder/fileName, appending when the server honours the range and
        /// rewriting the file otherwise, and reports the outcome through events. A true reDownload
        /// skips the Range header and blocks any further retry, so recursion goes at most one level
        /// deep.
        /// </summary>
        private void DownloadFile(string url, string fileName, bool reDownload = false)
        {
            FileStream fs = null;

            bool canRead = false;

            try
            {

                var request = (HttpWebRequest)WebRequest.Create(url);


                // Resume example: 40000 bytes kept from an earlier try gives AddRange(40000), a
                // request for byte 40000 onward.
                if (_downLoadedProgress > 0 && !reDownload)
                {
                    request.AddRange(_downLoadedProgress);
                }

                request.UserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.2; .NET CLR 1.1.4322; .NET CLR 2.0.50727; InfoPath.1) Web-Sniffer/1.0.24";
                // The reply status then picks the file mode: 206 appends to the existing file,
                // while any other success status, such as 200 when the server ignores the range,
                // recreates it so the whole body is not written after the old bytes.
                var response = (HttpWebResponse)request.GetResponse();

                //只有206是续传，其它应答是整个文件
                fs = new FileStream(Path.Combine(_localFolder, fileName), response.StatusCode == HttpStatusCode.PartialContent ? FileMode.Append : FileMode.Create);

                var responseStream = response.GetResponseStream();
                // Each Read waits at most 3 seconds; a stall past that throws, and because canRead
                // is already true it is reported as DownloadError rather than retried.
                responseStream.ReadTimeout = 3000;

                // The timer is created once and reused across downloads; a due time of 0 sends the
                // first progress event at once.
                if (_downloadTimer == null)
                    _downloadTimer = new Timer(DownloadTimerTick, null, 0, TickTime);
                else
                    _downloadTimer.Change(0, TickTime);

                canRead = true;
                var buffer = new byte[ReadBytes];
                // Read returns 0 only at end of stream, so the loop ends once the whole body is
                // written.
                int readBytes = responseStream.Read(buffer, 0, buffer.Length);
                while (readBytes > 0)
                {
                    fs.Write(buffer, 0, readBytes);
                    _downloadedLength = fs.Length;
                    readBytes = responseStream.Read(buffer, 0, buffer.Length);
                }

                fs.Flush();
                fs.Close();

                _downloadTimer.Change(Timeout.Infinite, Timeout.Infinite);

                responseStream.Close();
                response.Close();
                _downloadTask = null;

                // Downloaded lets InstallUpdate follow; DownloadCompleted has no payload, and the
                // file sits at _localFolder plus _packageName.
                UpdateState = UpdateState.Downloaded;
                OnDownloadCompleted();
            }
            catch (Exception e)
            {
                // CanWrite is false once the stream is closed, so the length is saved only when
                // the failure came while the file was open; the next DownloadUpdateAsync resumes
                // from it.
                if (fs != null && fs.CanWrite)
                {
                    _downLoadedProgress = fs.Length;
                    fs.Flush();
                    fs.Close();
                }

                if (_downloadTimer != null)
                    _downloadTimer.Change(Timeout.Infinite, Timeout.Infinite);

                if (e is WebException)
                {
                    var we = e as WebException;
                    // A timeout before the body started, while connecting or waiting for headers,
                    // gets one fresh attempt without a Range header; any later or repeated failure
                    // is reported.
                    if (we.Status == WebExceptionStatus.Timeout && !reDownload && !canRead)
                        DownloadFile(url, fileName, true);
                    else
                    {
                        // Back to Checked, so the caller may call DownloadUpdateAsync again and
                        // resume from _downLoadedProgress.
                        UpdateState = UpdateState.Checked;
                        var dwe = new DownloadErrorEventArgs { Exception = we };
                        OnDownloadError(dwe);
                    }
                }
                else
                {
                    UpdateState = UpdateState.Checked;
                    var dwe = new DownloadErrorEventArgs { Exception = e };
                    OnDownloadError(dwe);
                }

            }
        }

        private bool CheckPackageState()
        {
            bool result;

            var targetPath = Path.Combine(_localFolder, _packageName);
            var info = new FileInfo(targetPath);


            if (info.Exists)
            {
                var version = FileVersionInfo.GetVersionInfo(targetPath);
                // A file without a ProductVersion counts as 0.0, so any remote version is newer; a
                // version string that Version cannot parse throws into DoCheck's catch.
                var packVersion = string.IsNullOrEmpty(version.ProductVersion) ? new Version() : new Version(version.ProductVersion);

                if (Product.Version > packVersion)
                {
                    result = true;
                    _downLoadedProgress = 0;
                }
                else
                {
                    // Compared with the size read from the server during the check, not with
                    // PackageSize from the configuration.
                    if (info.Length == _packageSize)
                        result = false;
                    else
                    {
                        result = true;
                        _downLoadedProgress = info.Length;
                    }
                }
            }
            else
            {
                result = true;
                _downLoadedProgress = 0;
            }

            return result;
        }


        private void OnCheckCompleted(CheckUpdateEventArgs e)
        {
            // The handler is copied to a local first so that an unsubscribe on another thread
            // between the null check and the call cannot cause a NullReferenceException; the other
            // raisers below follow the same pattern.
            var handler = CheckUpdateCompleted;
            if (handler != null)
                handler.Invoke(this, e);
        }

        private void OnDownloadProgressChanged(long progress, int time)
        {
            var handler = DownloadProgressChanged;
            if (handler != null)
            {
                // TotalSize is the server's Content-Length from the check, and SpanTime is the
                // timer interval, 200 ms.
                var downloadEvent = new DownloadProgressEventArgs
                {
                    DownloadedSize = progress,
                    TotalSize = _packageSize,
                    SpanTime = time,
                };
                handler.Invoke(this, downloadEvent);
            }
        }

        private void OnDownloadCompleted()
        {
            var handler = DownloadCompleted;
            if (handler != null)
                handler.Invoke(this, EventArgs.Empty);
        }

        private void OnCheckUpdateError(CheckUpdateErrorEventArgs e)
        {
            var handler = CheckUpdateError;
            if (handler != null)
                handler.Invoke(this, e);
        }

        private void OnDownloadError(DownloadErrorEventArgs e)
        {
            var handler = DownloadError;
            if (handler != null)
                handler.Invoke(this, e);
        }

    }
}
