/*
 * Builds a bind_client request on the "papi" root that links a client id to a user and a property.
 * The class overrides no response handler, so it keeps no value from the reply.
 */
using System;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.PAPI
{
    public class ApiBindClient : ApiBase
    {
        /// <summary>
        /// The clinetId parameter is sent as client_id. The constructor stores it unchecked, so
        /// string.Format turns a null into an empty value.
        /// </summary>
        public ApiBindClient(string userId, string propertyId, string clinetId)
        {
            _userId = userId;
            _propertyId = propertyId;
            _clinetId = clinetId;
        }

        private readonly string _userId;
        private readonly string _propertyId;
        private readonly string _clinetId;
        public DateTime ExpireTime { get; private set; }

        #region ApiBase

        protected override string RequestUriString
        {
            get
            {
                return string.Format("{0}bind_client?user_id={1}&property_id={2}&client_id={3}",
                    ApiBase.ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "papi"),
                    _userId, _propertyId, _clinetId);
            }
        }

        #endregion
    }
}
