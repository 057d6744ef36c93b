/*
 * Reverts a folder either to a revision number or to a point in time. Each constructor fills one
 * of _revision or _time. RequestUriString chooses the folder_rev or folder_time parameter by
 * whether _revision is null, and HandleOkResponse then reads the revision the server reports.
 */
namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    using System;
    using System.Net;
    using WellaFen.TianShu.WebService.InvokeApi.Utility;

    public class ApiRevertFolder : ApiBase
    {
        private readonly string _token;
        private readonly string _folderName;
        private readonly long? _revision;
        private readonly DateTime _time;

        public long Revision { get; private set; }

        public ApiRevertFolder(string token, string folderName, long? revision)
        {
            this._token = token;

            this._folderName = folderName;
            this._revision = revision;
        }

        public ApiRevertFolder(string token, string folderName, DateTime time)
        {
            this._token = token;

            this._folderName = folderName;
            this._time = time;
        }

        protected override string RequestUriString
        {
            get
            {
                // A null _revision selects folder_time, converted from _time by
                // DateTimeUtil.GetSecondsFrom1970. Otherwise folder_rev carries the revision, so
                // 42 gives "&folder_rev=42".
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi") + string.Format(
                    "revert_folder?token={0}&folder_name={1}{2}",
                    this._token,
                    Uri.EscapeDataString(this._folderName),
                    this._revision == null
                        ? string.Format("&folder_time={0}",
                                        DateTimeUtil.GetSecondsFrom1970(this._time))
                        : string.Format("&folder_rev={0}",
                                        this._revision));
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // Throws if the X-IS-Revision header is missing or not a number.
            this.Revision = long.Parse(response.GetHeaderValue("X-IS-Revision"));
        }
    }
}
