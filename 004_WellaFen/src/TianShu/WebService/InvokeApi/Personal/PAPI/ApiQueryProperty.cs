/*
 * Asks the "papi" root for a user's property through query_property and stores the whole response
 * body, read as a string, in PropertyString. No parsing is done here, so callers interpret the
 * text themselves.
 */
using System.Diagnostics.CodeAnalysis;
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.PAPI
{
    public class ApiQueryProperty : ApiBase
    {
        public ApiQueryProperty(string userId, string propertyId)
        {
            _userId = userId;
            _propertyId = propertyId;
        }

        private readonly string _userId;
        private readonly string _propertyId;
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "For easier serialization.")]
        public string PropertyString { get; private set; }

        #region ApiBase

        protected override string RequestUriString
        {
            get
            {
                // The user id and property id are inserted unchecked, so a null becomes an empty
                // value.
                return string.Format("{0}query_property?user_id={1}&property_id={2}",
                    ApiBase.ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "papi"),
                    _userId,_propertyId);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // PropertyString stays null unless this runs.
            PropertyString = response.GetString(null);
        }

        #endregion
    }
}
