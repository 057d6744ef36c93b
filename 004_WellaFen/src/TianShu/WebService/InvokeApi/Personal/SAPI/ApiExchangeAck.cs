/*
 * Sends an exchange_ack request on the "sapi" root that answers an exchange token with a yes or a
 * no. Nothing from the reply is stored.
 */
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    public class ApiExchangeAck : ApiBase
    {
        public ApiExchangeAck(string token, string exchangeToken, string fromVcfid, bool exchange)
        {
            _token = token;
            _exchangeToken = exchangeToken;
            _fromVcfid = fromVcfid;
            _exchange = exchange;
        }

        private readonly string _token;
        private readonly string _exchangeToken;
        private readonly string _fromVcfid;
        private readonly bool _exchange;

        #region ApiBase
        protected override string RequestUriString
        {
            get
            {
                // The bool is sent as 1 for true and 0 for false. from_vcfid comes before
                // exchange_token in the query, unlike the constructor's parameter order.
                return string.Format("{0}exchange_ack?token={1}&from_vcfid={2}&exchange_token={3}&exchange={4}",
                    ApiBase.ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi"),
                    _token, _fromVcfid, _exchangeToken, (_exchange ? 1 : 0));
            }
        }
        #endregion
    }
}
