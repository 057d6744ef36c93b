/*
 * An exception that gathers what is known about a failed web call: the HTTP status, the
 * WebException status, a server error code and message, an extra message, and the request URL.
 * Both constructors inspect a response the same way. For 400 and 406 they read the ErrorCode
 * header as an integer, and read the ErrorMsg header only for GeneralError. For 302 they keep the
 * Location header in ExtraMessage, and for 503 the TimeLeft header. ToString puts these details
 * before the base exception text.
 */
using WellaFen.Tianshu.Data;
using System;
using System.Linq;
using System.Net;
using System.Text;

namespace WellaFen.Tianshu.WebService
{
    /// <summary>
    /// The properties are nullable, so a detail that was never found shows as missing rather than
    /// as a default code. Only the constructors set them.
    /// </summary>
    public class WebErrorException : Exception
    {
        /// <summary>
        ///     HTTP 状态码
        /// </summary>
        public HttpStatusCode? StatusCode { get; private set; }

        /// <summary>
        ///     Web 请求状态码
        /// </summary>
        public WebExceptionStatus? WexStatus { get; private set; }

        /// <summary>
        ///     服务端特有错误码
        /// </summary>
        public ErrorCode? TsErrorCode { get; private set; }

        /// <summary>
        ///     服务端特有错误信息
        /// </summary>
        public string TsErrorMessage { get; private set; }

        /// <summary>
        ///     额外消息
        /// </summary>
        public string ExtraMessage { get; private set; }

        /// <summary>
        ///     错误源 URL
        /// </summary>
        public string ErrorUri { get; private set; }

        public WebErrorException(HttpWebResponse response, Exception innerException = null,
                                 string message = null, string url = null)
            : base(message, innerException)
        {
            ErrorUri = url;

            if (response != null) {
                StatusCode = response.StatusCode;
                switch (response.StatusCode) {
                    case HttpStatusCode.BadRequest:
                    case HttpStatusCode.NotAcceptable:
                        // The check uses the header name from ToDescription with exact case, which
                        // matches how the GetValue extension looks it up.
                        if (response.Headers.AllKeys.Contains(HttpHeader.ErrorCode.ToDescription())) {
                            var errorCode = response.GetValue(HttpHeader.ErrorCode);
                            // If the header cannot be parsed, for example because it is not
                            // numeric, the exception is swallowed so this object can still be
                            // built, and TsErrorCode stays null.
                            try {
                                TsErrorCode = (ErrorCode) int.Parse(errorCode);
                                if (TsErrorCode == ErrorCode.GeneralError) {
                                    TsErrorMessage = response.GetValue(HttpHeader.ErrorMsg);
                                }
                            }
                            catch (Exception) {
                            }
                        }
                        break;
                    case HttpStatusCode.Found:
                        // 302 is actually for redirection, not an error
                        ExtraMessage = response.GetValue(HttpHeader.Location);
                        break;
                    case HttpStatusCode.ServiceUnavailable:
                        // TimeLeft is kept as text and is not parsed.
                        ExtraMessage = response.GetValue(HttpHeader.TimeLeft);
                        break;
                }
            }
            else if (innerException is WebException) {
                // With no response, only an inner WebException supplies a status. Any other inner
                // exception leaves WexStatus null.
                var webException = (WebException) innerException;
                WexStatus = webException.Status;
            }
        }

        /// <summary>
        /// This constructor takes the WebException itself, and its message and inner exception
        /// become the base ones.
        /// </summary>
        public WebErrorException(WebException webException, string url = null)
            : base(webException.Message, webException.InnerException)
        {
            ErrorUri = url;

            // This is set before the response check, so it is present even when there is a
            // response. In the first constructor, WexStatus is set only when there is no response.
            WexStatus = webException.Status;

            if (webException.Response != null) {
                // The cast assumes an HttpWebResponse; any other WebResponse type makes it throw
                // InvalidCastException.
                var response = (HttpWebResponse) webException.Response;
                StatusCode = response.StatusCode;
                switch (response.StatusCode) {
                    case HttpStatusCode.BadRequest:
                    case HttpStatusCode.NotAcceptable:
                        if (response.Headers.AllKeys.Contains(HttpHeader.ErrorCode.ToDescription())) {
                            var errorCode = response.GetValue(HttpHeader.ErrorCode);
                            try {
                                TsErrorCode = (ErrorCode) int.Parse(errorCode);
                                if (TsErrorCode == ErrorCode.GeneralError) {
                                    TsErrorMessage = response.GetValue(HttpHeader.ErrorMsg);
                                }
                            }
                            catch (Exception) {
                            }
                        }
                        break;
                    case HttpStatusCode.Found:
                        // 302 is actually for redirection, not an error
                        ExtraMessage = response.GetValue(HttpHeader.Location);
                        break;
                    case HttpStatusCode.ServiceUnavailable:
                        ExtraMessage = response.GetValue(HttpHeader.TimeLeft);
                        break;
                }
            }
            else if (webException.InnerException is WebException) {
                var innerWebException = (WebException) webException.InnerException;
                // With no response, the status of a nested WebException replaces the outer status
                // set above.
                WexStatus = innerWebException.Status;
            }
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            // Null properties print as empty text after their labels.
            sb.Append(string.Format("Url: {0}\r\n", ErrorUri));
            sb.Append(string.Format("WexStatus Code: {0}\r\n", WexStatus));
            sb.Append(string.Format("Ts Error Code: {0}\r\n", TsErrorCode));
            sb.Append(string.Format("Ts Error Message: {0}\r\n", TsErrorMessage));
            // base.ToString adds the type, message, inner exception and stack trace after the
            // custom lines.
            sb.Append(base.ToString());

            return sb.ToString();
        }
    }
}
