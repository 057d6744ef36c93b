/*
 * Queries one file's metadata by folder and file name on the personal sapi service and wraps the
 * response text in a File entity.
 */
namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    using System.Net;
    using WellaFen.TianShu.WebService.InvokeApi.Utility;
    using WellaFen.TianShu.WebService.RequestEntity.Personal.Sync;

    public class ApiQueryFile : ApiBase
    {
        private readonly string _token;
        private readonly string _folderName;
        private readonly string _fileName;

        public File File { get; private set; }

        public ApiQueryFile(string token, string folderName, string fileName)
        {
            this._token = token;
            this._folderName = folderName;
            this._fileName = fileName;
        }

        protected override string RequestUriString
        {
            get
            {
                // Both names go through Uri.EscapeDataString, so spaces, slashes or ampersands in
                // them are percent-encoded instead of splitting the query string.
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi") + string.Format(
                    "query_file?token={0}&folder_name={1}&file_name={2}",
                    this._token,
                    System.Uri.EscapeDataString(this._folderName),
                    System.Uri.EscapeDataString(this._fileName));
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // File is assigned only here. The raw response text is handed whole to the File
            // constructor, which does the parsing.
            this.File = new File(response.GetString());
        }

    }
}
