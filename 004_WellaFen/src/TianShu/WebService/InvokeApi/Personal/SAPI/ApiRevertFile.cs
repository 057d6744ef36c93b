/*
 * Asks the service to revert a file to a given revision and records the revision number the server
 * reports back.
 */
namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    using System.Net;
    using WellaFen.TianShu.WebService.InvokeApi.Utility;

    public class ApiRevertFile : ApiBase
    {
        private readonly string _token;
        private readonly string _folderName;
        private readonly string _fileName;
        /// <summary>
        /// The revision to revert to, sent as file_rev. It is distinct from the Revision property,
        /// which holds the server's answer.
        /// </summary>
        private readonly long _revision;

        public long Revision { get; private set; }

        public ApiRevertFile(string token, string folderName, string fileName, long revision)
        {
            this._token = token;

            this._folderName = folderName;
            this._fileName = fileName;
            this._revision = revision;
        }

        protected override string RequestUriString
        {
            get
            {
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi") + string.Format(
                    "revert_file?token={0}&folder_name={1}&file_name={2}&file_rev={3}",
                    this._token,
                    System.Uri.EscapeDataString(this._folderName),
                    System.Uri.EscapeDataString(this._fileName),
                    this._revision);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // The X-IS-Revision header must be present and numeric, otherwise long.Parse throws
            // and Revision keeps its default of 0.
            this.Revision = long.Parse(response.GetHeaderValue("X-IS-Revision"));
        }
    }
}
