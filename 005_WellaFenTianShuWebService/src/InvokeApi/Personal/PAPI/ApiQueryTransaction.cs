/*
 * Sends a query_transaction request for one transaction id on the personal "papi" root.
 */
using System.Net;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.PAPI
{
    /// <summary>
    /// Looks up one transaction by its id.
    /// </summary>
    public class ApiQueryTransaction : ApiBase
    {
        private readonly string _transId;

        public ApiQueryTransaction(string transId)
        {
            _transId = transId;
        }

        #region Implementation of ApiBase

        protected override string RequestUriString
        {
            get
            {
                string url = string.Format("{0}query_transaction?",
                    ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "papi"));
                // The id is appended as given, with no escaping.
                url += string.Format("trans_id={0}", _transId);
                return url;
            }
        }

        /// <summary>
        /// The OK response is accepted but nothing is read from it, so callers get no transaction
        /// data from this class.
        /// </summary>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
        }

        #endregion
    }
}
