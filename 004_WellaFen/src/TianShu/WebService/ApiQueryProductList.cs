/*
 * Builds a query_products request from a property ID and a language, and on an OK response reads
 * the response body as text through HttpBodyAnalyzer.
 */
using System.Net;

namespace WellaFen.Tianshu.WebService
{
    public class ApiQueryProductList : ApiBase
    {
        private readonly string _propertyId;
        private readonly string _language;

        protected override string RequestUriString
        {
            get
            {
                return PApi + "query_products?" +
                    string.Format("property_id={0}&language={1}", _propertyId, _language);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            string xml = HttpBodyAnalyzer.GetTextData(response);
        }
    }
}
