/*
 * Starts an exchange through exchange_start on the "sapi" root, naming the target user and vcfid.
 * It keeps the X-IS-Exchange-Token header value in ExchangeToken.
 */
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    public class ApiExchangeStart : ApiBase
    {
        public ApiExchangeStart(string token, string toUserId, string toVcfid)
        {
            _token = token;
            _toUserId = toUserId;
            _toVcfid = toVcfid;
        }

        private readonly string _token;
        private readonly string _toUserId;
        private readonly string _toVcfid;
        public string ExchangeToken { get; private set; }

        #region ApiBase
        protected override string RequestUriString
        {
            get
            {
                // type=1 is fixed, and no constructor argument changes it.
                return string.Format("{0}exchange_start?token={1}&to_userid={2}&to_vcfid={3}&type=1",
                    ApiBase.ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi"),
                    _token, _toUserId, _toVcfid);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // ExchangeToken stays null unless this runs.
            ExchangeToken = response.GetHeaderValue("X-IS-Exchange-Token");
        }
        #endregion
    }
}
