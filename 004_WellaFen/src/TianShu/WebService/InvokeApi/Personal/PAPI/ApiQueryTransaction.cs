/*
 * Builds a query_transaction request on the "papi" root for a single transaction id.
 */
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.PAPI
{
    public class ApiQueryTransaction : ApiBase
    {
        /// <summary>
        /// The id of the transaction to look up, sent as trans_id.
        /// </summary>
        private readonly string _transId;

        public ApiQueryTransaction(string transId)
        {
            // The id is stored unchecked, so a null ends up as an empty trans_id value.
            _transId = transId;
        }

        #region ApiBase

        protected override string RequestUriString
        {
            get
            {
                return string.Format("{0}query_transaction?trans_id={1}",
                    ApiBase.ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "papi"),
                    _transId);
            }
        }

        /// <summary>
        /// Reads nothing from the response body or headers, so the class exposes no result
        /// property.
        /// </summary>
        protected override void HandleOkResponse(HttpWebResponse response)
        {

        }

        #endregion
    }
}
