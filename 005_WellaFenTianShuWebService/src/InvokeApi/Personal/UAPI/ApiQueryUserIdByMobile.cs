using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
    /// <summary>
    /// 通过手机查询用户
    /// </summary>
    public class ApiQueryUserIdByMobile : ApiBase
    {
        /// <summary>
        /// Mobile.
        /// </summary>
        private readonly string _mobile;

        /// <summary>
        /// User Id. Null means failure in executing.
        /// </summary>
        public string UserId { get; private set; }

        /// <summary>
        /// State of Mobile. Null means failure in executing.
        /// </summary>
        public string MobileState { get; private set; }

        /// <summary>
        /// 通过手机查询用户
        /// </summary>
        /// <param name="mobile"></param>
        public ApiQueryUserIdByMobile(string mobile)
        {
            _mobile = mobile;
        }

        /// <summary>
        /// API URL.
        /// </summary>
        protected override string RequestUriString
        {
            get
            {
                // The mobile number is sent unencoded, so a leading '+' may reach the server as a
                // space.
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi") +
                    "query?" +
                    string.Format("mobile={0}", _mobile);
            }
        }

        /// <summary>
        /// Should throws all the exceptions it detect.
        /// </summary>
        /// <param name="response"></param>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            UserId = response.GetHeaderValue("X-IS-UserID");
            // Both values come from response headers, and each is set independently of the other.
            MobileState = response.GetHeaderValue("X-IS-Mobile-State");
        }
    }
}
