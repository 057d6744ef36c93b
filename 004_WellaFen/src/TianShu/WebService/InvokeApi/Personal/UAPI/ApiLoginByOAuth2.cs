/*
 * Logs in with an access token issued by an external site. It keeps the session token, its
 * lifetime and the user's details, reading them from the same headers and body as ApiLogin.
 */
namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
    using System;
    using System.Net;
    using WellaFen.TianShu.WebService.InvokeApi.Utility;
    using WellaFen.TianShu.WebService.RequestEntity.Personal.User;

    public class ApiLoginByOAuth2 : ApiBase
    {
        private readonly string _site;
        private readonly string _accessToken;
        private readonly string _clientId;
        private readonly string _clientApp;

        public string Token { get; private set; }

        public TimeSpan TokenExpires { get; private set; }

        public UserInfo UserInfo { get; private set; }

        public ApiLoginByOAuth2(string site, string accessToken, string clientId, string clientApp)
        {
            this._site = site;
            this._accessToken = accessToken;
            this._clientId = clientId;
            this._clientApp = clientApp;
        }

        protected override string RequestUriString
        {
            get
            {
                // All four values are percent-escaped, so reserved characters in them such as '+'
                // or '/' travel intact.
                return
                    ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi") + string.Format(
                    "login_oauth2?site={0}&access_token={1}&client_id={2}&client_app={3}",
                    Uri.EscapeDataString(this._site),
                    Uri.EscapeDataString(this._accessToken),
                    Uri.EscapeDataString(this._clientId),
                    Uri.EscapeDataString(this._clientApp));
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // Token, TokenExpires and UserInfo are set together here. The first two come from the
            // X-IS-Token and X-IS-Token-Expires headers, and UserInfo is parsed from the body.
            this.Token = response.GetHeaderValue("X-IS-Token");
            this.TokenExpires = DateTimeUtil.TimeSpanFromNow(response.GetHeaderValue("X-IS-Token-Expires"));
            this.UserInfo = new UserInfo(response.GetString());
        }
    }
}
