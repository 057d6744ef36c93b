/*
 * Looks up a user id by device identifier and reads the answer from the X-IS-UserID response
 * header.
 */
namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
    using System.Net;
    using WellaFen.TianShu.WebService.InvokeApi.Utility;

    public class ApiQueryUserIdByDevice : ApiBase
    {
        private readonly string _device;

        public string UserId { get; private set; }

        public ApiQueryUserIdByDevice(string device)
        {
            this._device = device;
        }

        protected override string RequestUriString
        {
            get
            {
                // The device value is inserted unescaped, and UserId stays null until a successful
                // response sets it.
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi") + string.Format(
                    "query?device={0}",
                    this._device);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            this.UserId = response.GetHeaderValue("X-IS-UserID");
        }
    }
}
