/*
 * Logs a user in through login2 and keeps the session it returns. The query carries the
 * URL-encoded account and client details plus a derived password value. On success,
 * HandleOkResponse takes the token and its expiry from headers and builds UserInfo from the body.
 */
using System;
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Common;
using WellaFen.TianShu.WebService.RequestEntity.Personal.User;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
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
            _email = email;
            _uid = uid;
            // The LoginType member name is lowercased and sent unescaped as the type parameter.
            _type = type.ToString().ToLower();
            _password = password;
            _client = client;
            _clientId = clientId;
            _clientApp = clientApp;
        }

        protected override string RequestUriString
        {
            get
            {
                // The password is never sent as typed. Its Encrypt result is joined to the uid
                // with '_' and passed through ToShortMd5, so the same password gives a different
                // value for a different uid. A null _uid leaves the joined string ending in '_'.
                var url = ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi") +
                    "login2?" +
                    string.Format(
                    "user={0}&type={1}&password={2}&client={3}&client_id={4}&client_app={5}",
                    Uri.EscapeDataString(_email), _type, (_password.Encrypt() + '_' + _uid).ToShortMd5(),
                    Uri.EscapeDataString(_client), Uri.EscapeDataString(_clientId), Uri.EscapeDataString(_clientApp));
                return url;
            }
        }

        /// <summary>
        /// Should throws all the exceptions it detect.
        /// </summary>
        /// <param name="response"></param>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            Token = response.GetHeaderValue("X-IS-Token");
            // The expiry header becomes a span measured from the moment the reply is handled, not
            // an absolute time.
            TokenExpires = response.GetHeaderValue("X-IS-Token-Expires").TimeSpanFromNow();

            var content = response.GetString();

            UserInfo = new UserInfo(content);
        }
    }
}
