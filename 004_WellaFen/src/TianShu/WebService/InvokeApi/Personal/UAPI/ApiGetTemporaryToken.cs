/*
 * Obtains a temporary token for a device and client from the personal uapi service, optionally
 * passing an existing token. It parses the JSON reply into the token and its expiry. The
 * constructor fixes the language code, RequestUriString assembles the query, and HandleOkResponse
 * fills Token, TokenExpirationString and TokenExpirationTime together.
 */
namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
    using System;
    using System.Net;
    using System.Text;
    using System.Globalization;

    using WellaFen.TianShu.WebService.InvokeApi.Utility;
    using Newtonsoft.Json;

    public class ApiGetTemporaryToken : ApiBase
    {
        private readonly string _deviceId;
        private readonly string _language;
        private readonly string _clientApp;
        private readonly string _client;
        private readonly string _token;

        public string Token { get; private set; }

        public DateTime TokenExpirationTime { get; private set; }

        public string TokenExpirationString { get; private set; }

        public ApiGetTemporaryToken(string deviceId, string clientApp, string client, CultureInfo culture, string token = null)
        {
            _deviceId = deviceId;
            _clientApp = clientApp;
            _client = client;
            _token = token;
            // A null culture falls back to "en-us". Otherwise the culture name is lowercased, so
            // zh-CN becomes "zh-cn".
            _language = culture == null ? "en-us" : culture.Name.ToLower();
        }


        protected override string RequestUriString
        {
            get
            {
                var sbUrl = new StringBuilder(ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi"));
                sbUrl.Append("get_temporay_token?");

                sbUrl.Append(string.Format("device_id={0}&client_app={1}&client={2}&language={3}", _deviceId, _clientApp, _client, _language));

                // The token parameter is added only when one was supplied; null or empty leaves it
                // out.
                if (!string.IsNullOrEmpty(_token))
                {
                    sbUrl.Append(string.Format("&token={0}", _token));
                }

                return sbUrl.ToString();
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var content = response.GetString();
            // Only the shape of this anonymous object matters. It tells the deserializer to expect
            // a JSON object with string members token and exptime.
            var example = new { token = "", exptime = "" }; 
            var result = JsonConvert.DeserializeAnonymousType(content, example);

            this.Token = result.token;
            this.TokenExpirationString = result.exptime;
            // The raw exptime string is kept alongside the DateTime that
            // DateTimeUtil.ParseSecondsFrom1970 parses from it.
            this.TokenExpirationTime = DateTimeUtil.ParseSecondsFrom1970(result.exptime);
        }
    }
}
