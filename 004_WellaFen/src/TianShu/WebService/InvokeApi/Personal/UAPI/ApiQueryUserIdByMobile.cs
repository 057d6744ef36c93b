/*
 * Looks up the account for a mobile number. The constructor stores the number and RequestUriString
 * puts it in the query of the uapi "query" endpoint. HandleOkResponse then copies two response
 * headers into UserId and MobileState, which stay null until it runs.
 */
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
    public class ApiQueryUserIdByMobile : ApiBase
    {
        #region Public Properties

        public string UserId { get; private set; }
        public string MobileState { get; private set; }

        #endregion

        #region Constructors

        public ApiQueryUserIdByMobile(string mobile)
        {
            _mobile = mobile;
        }

        #endregion

        #region Overrides

        protected override string RequestUriString
        {
            get
            {
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi") + "query?" +
                       string.Format("mobile={0}",_mobile);
            }
        }
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // GetHeaderValue returns an empty string rather than null when a header is absent, so
            // an empty UserId means the response had no X-IS-UserID header.
            UserId = response.GetHeaderValue("X-IS-UserID");
            MobileState = response.GetHeaderValue("X-IS-Mobile-State");
        }

        #endregion

        #region Private fields and methods

        private readonly string _mobile;
        #endregion


    }
}
