/*
 * Runs one HTTP call to the service per subclass instance: a subclass supplies the path through
 * RequestUriString and reads the reply in HandleOkResponse. Send adds a fresh hashcode parameter
 * and the shared RequestUserAgent, posts PostBytes when they are set, passes the response to
 * HandleOkResponse, and closes it unless AutoCloseResponse is false. While Send runs, the instance
 * sits in a static list guarded by a lock, so another thread can find it through ActiveRequests
 * and cancel it with Abort.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace WellaFen.TianShu.WebService.InvokeApi
{
    /// <summary>
    /// 天枢API服务器调用抽象类
    /// </summary>
    public abstract class ApiBase
    {
        /// <summary>
        /// 全局配置的API Root地址集合
        /// </summary>
        public static readonly ApiRootUrlProvider ApiRootUrlProvider = new ApiRootUrlProvider();

        /// <summary>
        /// 请求用户端标识
        /// </summary>
        public static string RequestUserAgent = string.Empty;

        /// <summary>
        /// Active request list for abort.
        /// </summary>
        private static readonly List<ApiBase> _activeRequests = new List<ApiBase>();

        /// <summary>
        /// Web请求对象
        /// </summary>
        private HttpWebRequest _webRequest;

        /// <summary>
        /// Web响应对象
        /// </summary>
        private HttpWebResponse _webResponse;

        /// <summary>
        /// API请示路径
        /// </summary>
        protected abstract string RequestUriString { get; }

        /// <summary>
        /// Gets all active api request.
        /// </summary>
        public static ApiBase[] ActiveRequests
        {
            // Copies the list under its lock, so callers can loop over the snapshot and call Abort
            // while Send calls on other threads add and remove entries.
            get
            {
                lock (_activeRequests)
                {
                    return _activeRequests.ToArray();
                }
            }
        }

        /// <summary>
        /// 二进制模式Post数据字节数组
        /// </summary>
        public byte[] PostBytes { get; set; }

        /// <summary>
        /// 当API调用成功后，是否自动关闭返回数据流
        /// </summary>
        /// <remarks>
        /// 如果需要提取返回的数据流里需要的数据，则设置为False，默认为自动关闭数据流;
        /// 当自动关闭为False时，API类使用完毕后，记得调用Close方法。
        /// </remarks>
        public bool AutoCloseResponse
        {
            get { return _autoCloseResponse; }
            set { _autoCloseResponse = value; }
        }

        /// <summary>
        /// 当前自动关闭数据流的开关
        /// </summary>
        private bool _autoCloseResponse = true;

        /// <summary>
        /// 当API调用请求成功后，子类重写此方法用于解析响应数据流。
        /// </summary>
        /// <param name="response"></param>
        protected virtual void HandleOkResponse(HttpWebResponse response)
        {
        }

        /// <summary>
        /// 为请求地址加上哈希码，避免出现请求“缓存”
        /// </summary>
        /// <returns></returns>
        private string GetRequestUriWithHash()
        {
            // Each call appends a new Guid without dashes, which is 32 hex characters, so repeated
            // sends use different URLs. A path that already holds "?" or "&", such as
            // "logout?token=t", gets "&hashcode=..." appended; any other path gets
            // "?hashcode=...".
            var uri = RequestUriString;
            return uri.Contains("&") || uri.Contains("?")
                       ? string.Format("{0}&hashcode={1}", uri, Guid.NewGuid().ToString().Replace("-", string.Empty))
                       : string.Format("{0}?hashcode={1}", uri, Guid.NewGuid().ToString().Replace("-", string.Empty));
        }

        /// <summary>
        /// 同步发送API请求：有 PostBytes 时 POST，否则 GET；成功时交由 HandleOkResponse 解析。
        /// </summary>
        /// <exception cref="WebErrorException">服务器返回错误，或无法连接服务器</exception>
        /// <exception cref="WebException">请求被 Abort 取消（Status 为 RequestCanceled）</exception>
        public void Send()
        {
            lock (_activeRequests)
            {
                _activeRequests.Add(this);
            }
            try
            {
                // Abort does nothing until this field is set; after that, it makes the blocking
                // calls below throw a WebException with status RequestCanceled.
                _webRequest = (HttpWebRequest)WebRequest.Create(GetRequestUriWithHash());
                _webRequest.UserAgent = RequestUserAgent;
                // Without PostBytes the request keeps the default GET method; a non-null empty
                // array still sends a POST with ContentLength 0.
                if (PostBytes != null)
                {
                    _webRequest.Method = "POST";
                    _webRequest.ContentLength = PostBytes.Length;
                    using (var stream = _webRequest.GetRequestStream())
                    {
                        stream.Write(PostBytes, 0, PostBytes.Length);
                    }
                }
                // GetResponse throws a WebException for error status codes as well as for
                // connection failures, so HandleOkResponse only receives successful replies.
                _webResponse = (HttpWebResponse)_webRequest.GetResponse();
                HandleOkResponse(_webResponse);
                // If HandleOkResponse throws, this Close is skipped, and any exception that is not
                // a WebException passes the catch below unchanged.
                if (AutoCloseResponse)
                {
                    Close();
                }
            }
            catch (WebException webEx)
            {
                if (webEx.Status == WebExceptionStatus.RequestCanceled)
                {
                    throw;
                }
                // For other web errors, the response is passed on when the server sent one and is
                // null otherwise, for example when the host cannot be reached.
                throw new WebErrorException(webEx.Response as HttpWebResponse, webEx);
            }
            finally
            {
                lock (_activeRequests)
                {
                    _activeRequests.Remove(this);
                }
            }
        }

        /// <summary>
        /// 中止API请求
        /// </summary>
        public void Abort()
        {
            if (_webRequest == null) return;
            _webRequest.Abort();
        }

        /// <summary>
        /// 关闭打开的数据流
        /// </summary>
        public void Close()
        {
            if (_webResponse == null) return;
            try
            {
                // Exceptions from disposing are swallowed, and the field keeps its reference
                // afterwards.
                _webResponse.Dispose();
            }
            catch
            {
            }
        }
    }
}
