/*
 * Builds a query_products request on the "papi" root from a property id and a language code. It
 * overrides no response handler and so stores no result of its own.
 */
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.PAPI
{
    public class ApiQueryProductList : ApiBase
    {
        public ApiQueryProductList(string propertyId, string language)
        {
            _propertyId = propertyId;
            _language = language;
        }

        private readonly string _propertyId;
        private readonly string _language;

        #region ApiBase

        protected override string RequestUriString
        {
            get
            {
                // Both values go into the query as given, and a null becomes empty text.
                return string.Format("{0}query_products?property_id={1}&language={2}",
                    ApiBase.ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "papi"),
                    _propertyId, _language);
            }
        }

        #endregion
    }
}
