using System;
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    /// <summary>
    /// 回滚文件夹
    /// </summary>
    public class ApiRevertFolder : ApiBase
    {
        /// <summary>
        /// Access token.
        /// </summary>
        private readonly string _token;
        /// <summary>
        /// Name of the folder to be reverted.
        /// </summary>
        private readonly string _folderName;
        /// <summary>
        /// The revision of the new folder, or null if time is used instead.
        /// </summary>
        private readonly Int64? _revision;
        /// <summary>
        /// The time of the new folder, or null if revision is used instead.
        /// </summary>
        private readonly DateTime _time;

        /// <summary>
        /// The revision of the revert process.
        /// </summary>
        public long Revision { get; private set; }

        /// <summary>
        /// A null revision selects the time form, but the time field is then left as
        /// default(DateTime), which is what gets sent.
        /// </summary>
        public ApiRevertFolder(string token, string folderName, Int64? revision)
        {
            _token = token;
            _folderName = folderName;
            _revision = revision;
        }

        /// <summary>
        /// With this constructor _revision stays null, so the URL uses folder_time.
        /// </summary>
        public ApiRevertFolder(string token, string folderName, DateTime time)
        {
            _token = token;
            _folderName = folderName;
            _time = time;
        }

        /// <summary>
        /// API URL.
        /// </summary>
        protected override string RequestUriString
        {
            get
            {
                // Exactly one of folder_rev or folder_time is sent, chosen by whether _revision
                // has a value. The time is sent in seconds since 1970, as the other sync times are.
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi") +
                    "revert_folder?" +
                    string.Format("token={0}&folder_name={1}", _token, Uri.EscapeDataString(_folderName)) +
                    (_revision.HasValue
                         ? string.Format("&folder_rev={0}", _revision)
                         : string.Format("&folder_time={0}", _time.GetSecondsFrom1970()));
            }
        }

        /// <summary>
        /// Should throws all the exceptions it detect.
        /// </summary>
        /// <param name="response"></param>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // If the revision header is missing or not numeric, long.Parse throws.
            Revision = long.Parse(response.GetHeaderValue("X-IS-Revision"));
        }
    }
}
