/*
 * Consumes part of the user's "free_cards" limit and reads the resulting value from the
 * X-IS-Limit-Value header into Quota. The amount is a byte, so one request can ask for at most
 * 255. It is formatted as plain decimal text, so 3 becomes consume_value=3.
 */
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;


namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
    public class ApiQuotaConsume : ApiBase
    {
        #region Public Properties

        public int Quota { get; private set; }

        #endregion

        #region Constructors

        public ApiQuotaConsume(string token,byte valueToConsume)
        {
            _token = token;
            _valueToConsume = valueToConsume;
        }

        #endregion

        #region Overrides

        protected override string RequestUriString
        {
            get
            {
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi")+"consume_lite_limit?" + string.Format("token={0}&limit_name={1}&consume_value={2}",
                    _token, _quotaName,_valueToConsume);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var valStr = response.GetHeaderValue("X-IS-Limit-Value");

            // When the header is absent the value is an empty string, and int.Parse throws
            // FormatException.
            Quota = int.Parse(valStr);
        }

        #endregion

        #region Private fields and methods

        private readonly string _token;
        private readonly string _quotaName = "free_cards";
        private readonly byte _valueToConsume;

        #endregion
    }
}
