using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    /// <summary>
    /// 回滚文件
    /// </summary>
    public class ApiRevertFile : ApiBase
    {
        /// <summary>
        /// Access token.
        /// </summary>
        private readonly string _token;
        /// <summary>
        /// Name of the folder containing the file.
        /// </summary>
        private readonly string _folderName;
        /// <summary>
        /// Name of the file to be reverted.
        /// </summary>
        private readonly string _fileName;
        /// <summary>
        /// The revision of the new file.
        /// </summary>
        private readonly long _revision;

        /// <summary>
        /// The revision of the new file.
        /// </summary>
        public long Revision { get; private set; }

        /// <summary>
        /// 回滚文件
        /// </summary>
        /// <param name="token"></param>
        /// <param name="folderName"></param>
        /// <param name="fileName"></param>
        /// <param name="revision"></param>
        public ApiRevertFile(string token,
            string folderName, string fileName, long revision)
        {
            _token = token;
            _folderName = folderName;
            _fileName = fileName;
            _revision = revision;
        }

        /// <summary>
        /// API URL.
        /// </summary>
        protected override string RequestUriString
        {
            get
            {
                // _revision is the revision to roll back to and is sent as file_rev.
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi") +
                    "revert_file?" +
                    string.Format("token={0}&folder_name={1}&file_name={2}&file_rev={3}",
                                  _token, System.Uri.EscapeDataString(_folderName), System.Uri.EscapeDataString(_fileName), _revision);
            }
        }

        /// <summary>
        /// Should throws all the exceptions it detect.
        /// </summary>
        /// <param name="response"></param>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // The new revision comes only from the X-IS-Revision header. If the header is absent
            // or not numeric, long.Parse throws.
            Revision = long.Parse(response.GetHeaderValue("X-IS-Revision"));
        }
    }
}
