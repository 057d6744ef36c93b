/*
 * Asks the server to add to the user's "free_cards" limit for a given reason and reads back the
 * resulting value. Everything travels in the query string: token, limit name and the reason's
 * numeric value. The new value comes back in the X-IS-Limit-Value header and is parsed into Quota.
 */
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Common;


namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
    public class ApiQuotaBonus : ApiBase
    {
        #region Public Properties

        public int Quota { get; private set; }

        #endregion

        #region Constructors

        public ApiQuotaBonus(string token,QuotaBonusReason reason)
        {
            _token = token;
            _reason = reason;
        }

        #endregion

        #region Overrides

        protected override string RequestUriString
        {
            get
            {
                 // Casting the enum sends its number, not its name, so a reason whose underlying
                 // value is 2 goes out as reason=2.
                 return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi")+"add_lite_limit?" + string.Format("token={0}&limit_name={1}&reason={2}",
                    _token, _quotaName,(int)_reason);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var valStr = response.GetHeaderValue("X-IS-Limit-Value");

            // If the header is missing, GetHeaderValue returns an empty string and int.Parse
            // throws FormatException.
            Quota = int.Parse(valStr);
        }


        #endregion

        #region Private fields and methods

        private readonly string _token;
        private readonly string _quotaName = "free_cards";
        private readonly QuotaBonusReason _reason;

        #endregion
    }
}
