/*
 * Reads the used and total storage figures for the account from a single response header.
 */
namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    using System.Net;

    using WellaFen.TianShu.WebService.InvokeApi.Utility;

    public class ApiQueryStorageUsage : ApiBase
    {
        private readonly string _token;

        public long UsedStorage { get; private set; }

        public long TotalStorage { get; private set; }

        public ApiQueryStorageUsage(string token)
        {
            this._token = token;
        }

        protected override string RequestUriString
        {
            get
            {
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi") + string.Format(
                    "query_storage?token={0}",
                    this._token);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // The header holds two numbers separated by a slash, so "512 / 2048" yields
            // UsedStorage 512 and TotalStorage 2048 after trimming. A value with no slash makes
            // values[1] throw, and a non-numeric part makes long.Parse throw.
            var values = response.GetHeaderValue("X-IS-Storage").Split('/');
            this.UsedStorage = long.Parse(values[0].Trim());
            this.TotalStorage = long.Parse(values[1].Trim());
        }
    }
}
