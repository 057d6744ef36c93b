/*
 * Builds an activate_sn request on the "papi" root from a serial number, a user id and a property
 * id. The three values go into the query as given, in the order sn, user_id, property_id.
 */
using System;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.PAPI
{
    public class ApiActiveSn : ApiBase
    {
        public ApiActiveSn(string sn, string userId, string propertyId)
        {
            _userId = userId;
            _sn = sn;
            _propId = propertyId;
        }

        private readonly string _userId;
        private readonly string _sn;
        private readonly string _propId;
        public DateTime ExpireTime { get; private set; }

        #region ApiBase

        protected override string RequestUriString
        {
            get
            {
                // The URL is rebuilt each time it is read, so the root is fetched from
                // ApiRootUrlProvider anew on every read.
                return string.Format("{0}activate_sn?sn={1}&user_id={2}&property_id={3}",
                    ApiBase.ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "papi"),
                    _sn, _userId, _propId);
            }
        }

        #endregion
    }
}
