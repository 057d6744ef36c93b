/*
 * Starts an exchange on the personal "sapi" service by sending the token and the target user id
 * and vcfid. It returns the exchange token from the X-IS-Exchange-Token header.
 */
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    public class ApiExchangeStart : ApiBase
    {
        private readonly string _token;

        private readonly string _toUserId;

        private readonly string _toVcfid;

        public string ExchangeToken { get; private set; }

        public ApiExchangeStart(string token, string toUserId, string toVcfid)
        {
            _token = token;
            _toUserId = toUserId;
            _toVcfid = toVcfid;
        }

        #region Implementation of ApiBase

        protected override string RequestUriString
        {
            get
            {
                string url = string.Format("{0}exchange_start?",
                    ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi"));
                // The type parameter is always 1, and callers cannot choose another value.
                url += string.Format("token={0}&to_userid={1}&to_vcfid={2}&type={3}",
                    _token, _toUserId, _toVcfid, 1);
                return url;
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // ExchangeToken is null until an OK response is handled.
            ExchangeToken = response.GetHeaderValue("X-IS-Exchange-Token");
        }

        #endregion
    }
}
