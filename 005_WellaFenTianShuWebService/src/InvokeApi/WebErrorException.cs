using System;
using System.Linq;
using System.Net;
using System.Text;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Common;

namespace WellaFen.TianShu.WebService.InvokeApi
{
    /// <summary>
    /// Indicates when an error response is returned by the Web server the request is answered.
    /// </summary>
    public class WebErrorException : Exception
    {
        /// <summary>
        /// Get the HttpStatusCode of the response, or null if the exception is thrown by the HttpRequest.
        /// </summary>
        public HttpStatusCode? StatusCode { get; private set; }

        /// <summary>
        /// Get the status enum of the Web Exception, or null if the exception is thrown by the Http Response.
        /// </summary>
        public WebExceptionStatus? WebExceptionStatus { get; private set; }

        /// <summary>
        /// Get the error code that returned by tianshu Web Service in Error StatusCode condition,
        /// or null if the exception is thrown by the Http Request or Http Response has no 'X-IS-Error-Code' property.
        /// </summary>
        public ErrorCode? TsErrorCode { get; private set; }

        /// <summary>
        /// Get the error message that returned by tianshu Web Service in Error StatusCode condition,
        /// or null if the exception is thrown by the Http Request or Http Response has no 'X-IS-Error-Msg' property.
        /// </summary>
        public string TsErrorMessage { get; private set; }

        /// <summary>
        /// Get the remaining time of the server error message from "X-IS-Time-Left" header.
        /// </summary>
        public string ExtraMessage { get; private set; }

        /// <summary>
        /// Get the Uri of the response.
        /// In usually, it is returned by the Web Server has redirect the method returned the Error or Web Exception condition,
        /// or server has an exception occurs.
        /// </summary>
        public string ErrorUri { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="WebErrorException"/> class with a 
        /// specified <see cref="HttpWebResponse"/> instance.
        /// </summary>
        /// <param name="response">
        /// The Response that HttpWebRequest against the server has returned. 
        /// </param>
        /// <param name="innerException">
        /// The underlining <see cref="Exception"/> cause by this WebErrorException.
        /// </param>
        /// <param name="message">
        /// The error message that describe this WebErrorException.
        /// </param>
        public WebErrorException(HttpWebResponse response, Exception innerException = null, string message = null)
            : base(message, innerException)
        {
            // With a response, only the HTTP fields can be filled and WebExceptionStatus stays
            // null. Without one, only WebExceptionStatus can be set, so StatusCode and
            // WebExceptionStatus are never both non-null.
            if (null != response)
            {
                StatusCode = response.StatusCode;
                // ResponseUri reflects any redirect that was followed, so it can differ from the
                // address first requested.
                ErrorUri = response.ResponseUri.ToString();
                // The server's error headers are read only for 400 and 406. Statuses other than
                // these and 503 carry only StatusCode and ErrorUri.
                if (response.StatusCode == HttpStatusCode.BadRequest
                    || response.StatusCode == HttpStatusCode.NotAcceptable)
                {
                    // Enumerable.Contains compares AllKeys case-sensitively, so the header name
                    // must match exactly as the server sends it.
                    if (response.Headers.AllKeys.Contains("X-IS-Error-Code"))
                    {
                        string errorCode = response.GetHeaderValue("X-IS-Error-Code");
                        // A value that isn't an integer makes int.Parse throw, and the catch then
                        // leaves TsErrorCode null instead of failing construction. Any integer
                        // casts, even one with no named ErrorCode member.
                        try
                        {
                            TsErrorCode = (ErrorCode)(int.Parse(errorCode));
                            // The message header is read only for GeneralError. Every other code
                            // leaves TsErrorMessage null.
                            if (TsErrorCode == ErrorCode.GeneralError && null != TsErrorCode)
                            {
                                TsErrorMessage = response.GetHeaderValue("X-IS-Error-Msg");
                            }
                        }
                        catch (Exception)
                        {
                            // ignored
                        }
                    }
                }
                else if (response.StatusCode == HttpStatusCode.ServiceUnavailable)
                {
                    // For 503 only the time-left header is kept, as raw text.
                    ExtraMessage = response.GetHeaderValue("X-IS-Time-Left");
                }
            }
            else
            {
                // Any other exception type, or a null inner exception, leaves every property of
                // this class null.
                if (innerException is WebException)
                {
                    var webException = (WebException)innerException;
                    WebExceptionStatus = webException.Status;
                }
            }
        }

        /// <summary>
        /// Formats WebErrorException As String
        /// </summary>
        /// <returns>
        /// WebErrorException As String
        /// </returns>
        public override string ToString()
        {
            // Message and InnerException are not included, and each section is appended only when
            // its value is set. For example, a plain 400 response gives "WebErrorException
            // [HttpStatusCode] (400) BadRequest [ErrorUri] " followed by the address.
            var sb = new StringBuilder();
            sb.Append("WebErrorException");
            if (null != StatusCode)
            {
                sb.Append(string.Format(" [HttpStatusCode] ({0}) {1}", (int)StatusCode.Value, StatusCode.Value));
            }

            if (null != WebExceptionStatus)
            {
                sb.Append(string.Format(" [WebExStatus] ({0}) {1}", (int)WebExceptionStatus.Value, WebExceptionStatus.Value));
            }

            if (null != TsErrorCode)
            {
                sb.Append(string.Format(" [TsErrorCode] ({0}) {1}", (int)TsErrorCode.Value, TsErrorCode.Value));
            }

            if (!string.IsNullOrEmpty(TsErrorMessage))
            {
                sb.Append(string.Format(" [TsErrorMessage] {0}", TsErrorMessage));
            }

            if (!string.IsNullOrEmpty(ExtraMessage))
            {
                sb.Append(string.Format(" [ExtraMessage] {0}", ExtraMessage));
            }

            if (!string.IsNullOrEmpty(ErrorUri))
            {
                sb.Append(string.Format(" [ErrorUri] {0}", ErrorUri));
            }

            return sb.ToString();
        }
    }
}
