using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.PAPI
{
    public class ApiQueryTransaction : ApiBase
    {
        /// <summary>
        /// No constructor sets this field, so trans_id is always sent empty.
        /// </summary>
        private readonly string _transId;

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

        protected override void HandleOkResponse(HttpWebResponse response)
        {

        }

        #endregion
    }
}
