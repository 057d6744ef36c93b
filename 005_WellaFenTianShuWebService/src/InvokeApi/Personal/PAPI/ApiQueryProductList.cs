/*
 * Builds a query_products request on the personal "papi" root for one property id and language.
 * Both values are appended as given, and no response handler is overridden, so this class exposes
 * no parsed result of its own.
 */
namespace WellaFen.TianShu.WebService.InvokeApi.Personal.PAPI
{
    public class ApiQueryProductList : ApiBase
    {
        private readonly string _propertyId;

        private readonly string _language;

        public ApiQueryProductList(string propertyId, string language)
        {
            _propertyId = propertyId;
            _language = language;
        }

        #region Implementation of ApiBase

        protected override string RequestUriString
        {
            get
            {
                string url = string.Format("{0}query_products?",
                    ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "papi"));
                url += string.Format("property_id={0}&language={1}", _propertyId, _language);
                return url;
            }
        }

        #endregion
    }
}
