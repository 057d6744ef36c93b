/*
 * Looks up response header values either by HttpHeader enum or by plain name, and returns an empty
 * string when the header is absent. The enum forms first validate the value, then map it to its
 * header name through ToDescription before the lookup.
 */
using System;
using System.Linq;
using System.Net;

namespace WellaFen.Tianshu.WebService
{
    /// <summary>
    ///     分析 HTTP 响应头工具类
    /// </summary>
    public static class HttpHeaderAnalyzer
    {
        #region Interface

        public static string GetValue(HttpHeader header, HttpWebResponse response)
        {
            if (response == null) {
                throw new ArgumentNullException("response");
            }

            var headerDesc = EnumValidater.Validate(header).ToDescription();

            // Names are compared case-insensitively by lowering both sides, so this overload finds
            // the header whatever its case.
            foreach (var key in response.Headers) {
                if (key.ToString().ToLower() == headerDesc.ToLower()) {
                    return response.Headers[key.ToString()];
                }
            }

            return string.Empty;
        }

        public static string GetValue(string header, HttpWebResponse response)
        {
            if (string.IsNullOrEmpty(header)) {
                throw new ArgumentNullException("header");
            }

            if (response == null) {
                throw new ArgumentNullException("response");
            }

            // This overload matches the name exactly as written, case included.
            if (!response.Headers.AllKeys.Contains(header)) {
                return string.Empty;
            }

            return response.Headers[header];
        }

        #endregion

        public static string GetValue(this HttpWebResponse response, HttpHeader header)
        {
            if (response == null || response.Headers == null) {
                throw new ArgumentNullException("response");
            }

            var headers = response.Headers;
            var headerDesc = EnumValidater.Validate(header).ToDescription();
            // Unlike the first overload, this extension form matches the description exactly, case
            // included. WebErrorException uses this form.
            if (!headers.AllKeys.Contains(headerDesc)) {
                return string.Empty;
            }

            return headers[headerDesc];
        }
    }
}
