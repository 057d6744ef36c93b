/*
 * Builds the bind_client request for the personal "papi" service. The constructor stores the user,
 * property and client ids, and RequestUriString appends them as query parameters to the first
 * personal "papi" root URL. No response handler is overridden here, so ExpireTime is never
 * assigned by this class and keeps its default value.
 */
using System;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.PAPI
{
    public class ApiBindClient : ApiBase
    {
        private readonly string _userId;

        private readonly string _propertyId;

        private readonly string _clinetId;

        public DateTime ExpireTime { get; private set; }

        public ApiBindClient(string userId, string propertyId, string clinetId)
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
                string url = string.Format("{0}bind_client?", ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "papi"));
                url += string.Format("user_id={0}&property_id={1}&client_id={2}", _userId, _propertyId, _clinetId);
                return url;
            }
        }

        #endregion
    }
}
