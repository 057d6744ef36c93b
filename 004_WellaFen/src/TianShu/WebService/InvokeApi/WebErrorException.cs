/*
 * Wraps a failed web call in one exception that records what the response, or the transport
 * failure, says about the cause. When an HttpWebResponse exists, the constructor takes its status
 * code and URI, then reads service error headers into TsErrorCode, TsErrorMessage or ExtraMessage,
 * depending on the status. When there is no response, it takes the WebException status from the
 * inner exception instead. Every property has a private setter, so the values are fixed once the
 * constructor returns, and ToString prints only the ones that were set.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Common;

namespace WellaFen.TianShu.WebService.InvokeApi
{
    /// <summary>
    /// The exception that is thrown when server returns with a non-success status code
    /// 以下情況會拋出這個異常
    /// 1. 400 和 406 時會有額外的錯誤代碼與訊息
    /// 2. 503 時會有額外的 5 分鐘內的剩餘秒數
    /// 3. 通訊錯誤 (WebException)
    /// 4. 反序列化失敗
    /// </summary>
    public class WebErrorException : Exception
    {
        /// <summary>
        /// Null when no response was received; WebExceptionStatus may then carry the cause instead.
        /// </summary>
        public HttpStatusCode? StatusCode { get; private set; }
        
        /// <summary>
        /// Set only when there is no response and the inner exception is a WebException.
        /// </summary>
        public WebExceptionStatus? WebExceptionStatus { get; private set; }
        
        /// <summary>
        /// Any parsed integer is cast to the enum, so a header value such as "9999" yields
        /// (ErrorCode)9999 even if the enum defines no such member.
        /// </summary>
        public ErrorCode? TsErrorCode { get; private set; }

        public string TsErrorMessage { get; private set; }

        public string ExtraMessage { get; private set; }

        public string ErrorUri { get; private set; }

        /// <summary>
        /// HttpWebResponse 也有可能是 null，遇到  timeout 或  cancel 的情況
        /// </summary>
        public WebErrorException(HttpWebResponse response, Exception innerException = null, string message = null)
            : base(message, innerException)
        {
            // The two branches exclude each other: a response fills the HTTP-derived properties
            // and its absence fills WebExceptionStatus, so StatusCode and WebExceptionStatus are
            // never both set.
            if (response != null)
            {
                StatusCode = response.StatusCode;
                ErrorUri = response.ResponseUri.ToString();

                switch (response.StatusCode)
                {
                    case HttpStatusCode.BadRequest:
                    case HttpStatusCode.NotAcceptable:
                        // Contains on AllKeys is an exact, case-sensitive string comparison, so
                        // the header name must match this spelling.
                        if (response.Headers.AllKeys.Contains("X-IS-Error-Code"))
                        {
                            // Parse X-IS-Error-Code
                            // String to Int Failed, then it won't set TsErrorCode
                            string errorCode = response.GetHeaderValue("X-IS-Error-Code");
                            // Any failure inside the try is swallowed, including a non-numeric
                            // code. TsErrorCode stays null, or stays set if only the message
                            // lookup fails.
                            try
                            {
                                TsErrorCode = (ErrorCode)int.Parse(errorCode);
                                // The message header is read only for GeneralError; for any other
                                // code TsErrorMessage stays null.
                                if (TsErrorCode == ErrorCode.GeneralError)
                                {
                                    TsErrorMessage = response.GetHeaderValue("X-IS-Error-Msg");
                                }
                            } catch(Exception)
                            { }
                        }
                        break;
                    
                    case HttpStatusCode.ServiceUnavailable:
                        // Stored as the raw header text, without parsing.
                        ExtraMessage = response.GetHeaderValue("X-IS-Time-Left");
                        break;
                }
            }
            else
            {
                // if server doesn't have any response
                var webEx = innerException as WebException;
                if(webEx != null)
                {
                    WebExceptionStatus = webEx.Status;
                }
            }
        }

        /// <summary>
        /// Overrides Exception.ToString without calling the base, so the output leaves out Message,
        /// the stack trace and the inner exception. Example: a 503 whose time-left header is "120"
        /// gives "WebErrorException [HttpStatusCode] (503) ServiceUnavailable [ExtraMessage] 120
        /// [ErrorUri] ...".
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("WebErrorException");
            if(StatusCode != null)
                        sb.Append(string.Format(" [HttpStatusCode] ({0}) {1}", 
                                                (int)StatusCode.Value, StatusCode.Value));
            if(WebExceptionStatus != null)
                        sb.Append(string.Format(" [WebExStatus] ({0}) {1}", 
                                                (int)WebExceptionStatus.Value, WebExceptionStatus.Value));
            if(TsErrorCode != null) 
                        sb.Append(string.Format(" [TsErrorCode] ({0}) {1}", 
                                                (int)TsErrorCode.Value, TsErrorCode.Value));
            if(! string.IsNullOrEmpty(TsErrorMessage))
                                                            sb.Append(string.Format(" [TsErrorMessage] {0}", 
                                                TsErrorMessage));
            if(! string.IsNullOrEmpty(ExtraMessage))
                                                            sb.Append(string.Format(" [ExtraMessage] {0}",
                                                ExtraMessage));
            if(! string.IsNullOrEmpty(ErrorUri))
                        sb.Append(string.Format(" [ErrorUri] {0}", 
                                                ErrorUri));
            return sb.ToString();
        }
    }
}
