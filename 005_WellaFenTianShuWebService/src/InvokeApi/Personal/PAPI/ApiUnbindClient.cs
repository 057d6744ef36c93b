/*
 * Builds an unbind_client request on the personal "papi" root from a user id, property id and
 * client id. No response handler is overridden, so it has no result properties.
 */
namespace WellaFen.TianShu.WebService.InvokeApi.Personal.PAPI
{
    public class ApiUnbindClient : ApiBase
    {
        private readonly string _userId;

        private readonly string _propertyId;

        private readonly string _clinetId;

        public ApiUnbindClient(string userId, string propertyId, string clinetId)
        {
            _userId = userId;
            _propertyId = propertyId;
            _clinetId = clinetId;
        }

        #region Implementation of ApiBase

        protected override string RequestUriString
        {
            get
            {
                string url = string.Format("{0}unbind_client?",
                    ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "papi"));
                // The parameter names and order match those of the bind_client request: user_id,
                // property_id, client_id.
                url += string.Format("user_id={0}&property_id={1}&client_id={2}", _userId, _propertyId, _clinetId);
                return url;
            }
        }

        #endregion
    }
}
