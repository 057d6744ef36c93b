using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    /// <summary>
    /// 查询已使用及总空间大小
    /// </summary>
    public class ApiQueryStorageUsage : ApiBase
    {
        /// <summary>
        /// Access token.
        /// </summary>
        private readonly string _token;

        /// <summary>
        /// 用量
        /// </summary>
        public long UsedStorage { get; private set; }

        /// <summary>
        /// 总量
        /// </summary>
        public long TotalStorage { get; private set; }

        /// <summary>
        /// 查询已使用及总空间大小
        /// </summary>
        /// <param name="token"></param>
        public ApiQueryStorageUsage(string token)
        {
            _token = token;
        }

        /// <summary>
        /// API URL.
        /// </summary>
        protected override string RequestUriString
        {
            get
            {
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi") +
                    "query_storage?" +
                    string.Format("token={0}", _token);
            }
        }

        /// <summary>
        /// Should throws all the exceptions it detect.
        /// </summary>
        /// <param name="response"></param>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // The header has the form "used/total", for example "1024 / 4096", which gives 1024
            // used and 4096 total. A missing '/' makes values[1] throw IndexOutOfRangeException.
            // Non-numeric parts make long.Parse throw.
            var values = response.GetHeaderValue("X-IS-Storage").Split('/');
            UsedStorage = long.Parse(values[0].Trim());
            TotalStorage = long.Parse(values[1].Trim());
        }
    }
}
