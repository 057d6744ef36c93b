using System;
using System.Globalization;
using System.Net;
using Newtonsoft.Json;

using System.Text;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
    /// <summary>
    /// 生成临时token
    /// </summary>
    public class ApiGetTemporaryToken : ApiBase
    {
        /// <summary>
        /// 设备号
        /// </summary>
        private readonly string _deviceId;

        /// <summary>
        /// 语言
        /// </summary>
        private readonly string _language;

        /// <summary>
        /// Client application type.
        /// Possible values include:
        /// cn_ios, cn_android, nv_ios, other.
        /// </summary>
        private readonly string _clientApp;
        /// <summary>
        /// Client type.
        /// Possible values include:
        /// smartphone, tablet, pc, other.
        /// </summary>
        private readonly string _client;

        /// <summary>
        /// 上次 token，第一次可以为空。后面将会发现此token过期后使用。
        /// 
        /// This token is used to verify the client is worth to be given another temporary token.
        /// </summary>
        private readonly string _token;

        /// <summary>
        /// 临时Token
        /// </summary>
        public string Token { get; private set; }

        /// <summary>
        /// 临时Token
        /// </summary>
        public DateTime TokenExpirationTime { get; private set; }
        /// <summary>
        /// This is the raw exptime text from the response, before conversion.
        /// </summary>
        public string TokenExpirationString { get; private set; }

        /// <summary>
        /// 生成临时token
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="clientApp"></param>
        /// <param name="client"></param>
        /// <param name="culture"></param>
        /// <param name="token"></param>
        public ApiGetTemporaryToken(string deviceId, string clientApp, string client, CultureInfo culture, string token = null)
        {
            _deviceId = deviceId;
            _clientApp = clientApp;
            _client = client;
            _token = token;
            // When no culture is given, the language falls back to "en-us". The culture name is
            // lowercased, so "zh-CN" becomes "zh-cn".
            _language = culture == null ? "en-us" : culture.Name.ToLower();
        }

        /// <summary>
        /// API URL.
        /// </summary>
        protected override string RequestUriString
        {
            get
            {
                var sb = new StringBuilder(ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi"));
                // The endpoint path is spelled this way in the string sent to the server.
                sb.Append("get_temporay_token?");
                sb.Append(string.Format("device_id={0}&client_app={1}&client={2}&language={3}", _deviceId, _clientApp, _client, _language));
                // The previous token is appended only when present, so a first request omits it.
                if (!string.IsNullOrEmpty(_token))
                {
                    sb.Append(string.Format("&token={0}", _token));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Should throws all the exceptions it detect.
        /// </summary>
        /// <param name="response"></param>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // This anonymous object only fixes the expected JSON shape: a token string and an
            // exptime string.
            var demoDef = new { token = "", exptime = "" };
            var result = JsonConvert.DeserializeAnonymousType(response.GetString(), demoDef);
            Token = result.token;
            TokenExpirationString = result.exptime;
            // exptime is read as seconds since 1970. The raw string is also kept in
            // TokenExpirationString.
            TokenExpirationTime = DateTimeUtil.ParseSecondsFrom1970(result.exptime);
        }
    }
}
