using System;
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Personal.User;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
    /// <summary>
    /// 第三方登录
    /// </summary>
    public class ApiLoginByOAuth2 : ApiBase
    {
        /// <summary>
        /// Name of the site.
        /// </summary>
        private readonly string _site;
        /// <summary>
        /// Access token of the site.
        /// </summary>
        private readonly string _accessToken;
        /// <summary>
        /// Client id.
        /// </summary>
        private readonly string _clientId;
        /// <summary>
        /// Type of client application.
        /// Possible values include:
        /// cn_ios, cn_android, nv_ios, other.
        /// </summary>
        private readonly string _clientApp;

        /// <summary>
        /// Access token.
        /// </summary>
        public string Token { get; private set; }
        /// <summary>
        /// Validity span.
        /// </summary>
        public TimeSpan TokenExpires { get; private set; }

        /// <summary>
        /// The user informaion. Null means failed in executing.
        /// </summary>
        public UserInfo UserInfo { get; private set; }

        public ApiLoginByOAuth2(string site, string accessToken, string clientId, string clientApp)
        {
            _site = site;
            _accessToken = accessToken;
            _clientId = clientId;
            _clientApp = clientApp;
        }

        /// <summary>
        /// API URL.
        /// </summary>
        protected override string RequestUriString
        {
            get
            {
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi") +
                    "login_oauth2?" +
                    string.Format(
                    "site={0}&access_token={1}&client_id={2}&client_app={3}",
                    Uri.EscapeDataString(_site), Uri.EscapeDataString(_accessToken),
                    Uri.EscapeDataString(_clientId), Uri.EscapeDataString(_clientApp));
            }
        }

        /// <summary>
        /// Should throws all the exceptions it detect.
        /// </summary>
        /// <param name="response"></param>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            Token = response.GetHeaderValue("X-IS-Token");
            // The expiry header is turned into a span relative to the current time.
            TokenExpires = response.GetHeaderValue("X-IS-Token-Expires").TimeSpanFromNow();

            var content = response.GetString();

            // User details come from the body. A parse failure propagates.
            UserInfo = new UserInfo(content);
        }
    }
}
