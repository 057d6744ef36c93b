/*
 * Logs in with a user identifier and password and keeps the session token, its lifetime and the
 * user's details. The constructor stores the inputs and lowercases the login type.
 * RequestUriString derives the password parameter, and HandleOkResponse reads the token and expiry
 * headers and parses the body into UserInfo.
 */
namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
    using System;
    using System.Net;
    using WellaFen.TianShu.WebService.InvokeApi.Utility;
    using WellaFen.TianShu.WebService.RequestEntity.Common;
    using WellaFen.TianShu.WebService.RequestEntity.Personal.User;

    public class ApiLogin : ApiBase
    {
        private readonly string _email;
        private readonly string _uid;
        private readonly string _type;
        private readonly string _password;
        private readonly string _client;
        private readonly string _clientId;
        private readonly string _clientApp;

        public string Token { get; private set; }

        public TimeSpan TokenExpires { get; private set; }

        public UserInfo UserInfo { get; private set; }

        public ApiLogin(string email, string uid, LoginType type, string password, string client, string clientId, string clientApp)
        {
            this._email = email;
            this._uid = uid;
            // The enum member's name is lowercased for the type parameter, so renaming a LoginType
            // member changes what is sent.
            this._type = type.ToString().ToLower();
            this._password = password;
            this._client = client;
            this._clientId = clientId;
            this._clientApp = clientApp;
        }

        protected override string RequestUriString
        {
            get
            {
                // The password parameter is built in two steps. First the Encrypt result is joined
                // to the uid with an underscore, then ToShortMd5 reduces that string. This is
                // recomputed each time the getter is read.
                var saltedPassword = this._password.Encrypt()+"_"+_uid;

                // The email goes out as the user parameter. Email, client, client id and client
                // app are escaped, while type and the derived password are inserted directly.
                var uri =
                    ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi") + string.Format(
                    "login2?user={0}&type={1}&password={2}&client={3}&client_id={4}&client_app={5}",
                    Uri.EscapeDataString(this._email),
                    this._type,
                    saltedPassword.ToShortMd5(),
                    Uri.EscapeDataString(this._client),
                    Uri.EscapeDataString(this._clientId),
                    Uri.EscapeDataString(this._clientApp));
                return uri;
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            this.Token = response.GetHeaderValue("X-IS-Token");
            // TokenExpires is a span computed by DateTimeUtil.TimeSpanFromNow from the
            // X-IS-Token-Expires header, and the body text becomes UserInfo.
            this.TokenExpires = DateTimeUtil.TimeSpanFromNow(response.GetHeaderValue("X-IS-Token-Expires"));
            this.UserInfo = new UserInfo(response.GetString());
        }
    }
}
