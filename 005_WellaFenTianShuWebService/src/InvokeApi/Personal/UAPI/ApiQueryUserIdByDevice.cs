using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
    /// <summary>
    /// 通过设备号查询用户
    /// </summary>
    public class ApiQueryUserIdByDevice : ApiBase
    {
        /// <summary>
        /// Device.
        /// </summary>
        private readonly string _device;

        /// <summary>
        /// User Id. Null means failure in executing.
        /// </summary>
        public string UserId { get; private set; }

        /// <summary>
        /// 通过设备号查询用户
        /// </summary>
        /// <param name="device"></param>
        public ApiQueryUserIdByDevice(string device)
        {
            _device = device;
        }

        /// <summary>
        /// API URL.
        /// </summary>
        protected override string RequestUriString
        {
            get
            {
                // The device id goes into the query unencoded. The result comes from a header, not
                // the body.
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi") + 
                    "query?" + 
                    string.Format("device={0}", _device);
            }
        }

        /// <summary>
        /// Should throws all the exceptions it detect.
        /// </summary>
        /// <param name="response"></param>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // UserId takes whatever GetHeaderValue returns when the header is absent.
            UserId = response.GetHeaderValue("X-IS-UserID");
        }
    }
}
