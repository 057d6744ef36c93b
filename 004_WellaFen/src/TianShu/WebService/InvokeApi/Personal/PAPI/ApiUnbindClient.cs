/*
 * Builds an unbind_client request on the "papi" root. It uses the same user_id, property_id and
 * client_id query layout as ApiBindClient; only the path differs.
 */
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.PAPI
{
    public class ApiUnbindClient : ApiBase
    {
        public ApiUnbindClient(string userId, string propertyId, string clinetId)
        {
            _userId = userId;
            _propertyId = propertyId;
            _clinetId = clinetId;
        }

        private readonly string _userId;
        private readonly string _propertyId;
        private readonly string _clinetId;

        #region ApiBase

        protected override string RequestUriString
        {
            get
            {
                // No response handler is overridden, so nothing from the reply is stored.
                return string.Format("{0}unbind_client?user_id={1}&property_id={2}&client_id={3}",
                    ApiBase.ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "papi"),
                    _userId, _propertyId, _clinetId);
            }
        }

        #endregion
    }
}
