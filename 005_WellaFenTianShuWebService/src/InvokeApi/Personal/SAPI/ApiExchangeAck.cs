/*
 * Builds an exchange_ack request on the personal "sapi" service from the session token, the from
 * vcfid, the exchange token and a yes/no decision. It reads no result from the response.
 */
namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    public class ApiExchangeAck : ApiBase
    {
        private readonly string _token;

        private readonly string _exchangeToken;

        private readonly string _fromVcfid;

        private readonly bool _exchange;

        public ApiExchangeAck(string token, string exchangeToken, string fromVcfid, bool exchange)
        {
            _token = token;
            _exchangeToken = exchangeToken;
            _fromVcfid = fromVcfid;
            _exchange = exchange;
        }

        #region Implementation of ApiBase

        protected override string RequestUriString
        {
            get
            {
                string url = string.Format("{0}exchange_ack?",
                    ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi"));
                // The query order differs from the constructor's, and exchange is sent as 1 for
                // true and 0 for false.
                url += string.Format("token={0}&from_vcfid={1}&exchange_token={2}&exchange={3}",
                    _token, _fromVcfid, _exchangeToken, (_exchange ? 1 : 0));
                return url;
            }
        }

        #endregion
    }
}
