/*
 * Fetches a property for a user. The two ids form a query_property request on the personal "papi"
 * root, and the whole response body is kept as text in PropertyString.
 */
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.PAPI
{
    public class ApiQueryProperty : ApiBase
    {
        private readonly string _userId;

        private readonly string _propertyId;

        public string PropertyString { get; private set; }

        public ApiQueryProperty(string userId, string propertyId)
        {
            _userId = userId;
            _propertyId = propertyId;
        }

        #region Implementation of ApiBase

        protected override string RequestUriString
        {
            get
            {
                string url = string.Format("{0}query_property?",
                    ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "papi"));
                url += string.Format("user_id={0}&property_id={1}", _userId, _propertyId);
                return url;
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // PropertyString stays null until an OK response is handled, and its content is not
            // parsed here.
            PropertyString = response.GetString();
        }

        #endregion
    }
}
