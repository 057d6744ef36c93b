/*
 * Builds a papi activate_sn request from a serial number, a user id and a property id. The
 * constructor stores them, and they go into the query in that same order.
 */
using System;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.PAPI
{
	public class ApiActiveSn : ApiBase
	{
		private readonly string _userId;
		private readonly string _sn;
		private readonly string _propId;

		public DateTime ExpireTime { get; private set; }

		public ApiActiveSn(string sn, string userId, string propertyId)
		{
			_userId = userId;
			_sn = sn;
			_propId = propertyId;
		}

        protected override string RequestUriString
        {
            get
            {
                // The values are concatenated into the query as given, for example
                // sn=ABC&user_id=u1&property_id=p1.
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "papi") +
                   string.Format("activate_sn?sn={0}&user_id={1}&property_id={2}", _sn, _userId, _propId);
            }
        }
	}
}
