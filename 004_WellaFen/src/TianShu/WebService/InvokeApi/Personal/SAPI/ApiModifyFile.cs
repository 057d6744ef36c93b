/*
 * Asks the personal sapi service to start modifying a file and keeps the upload token it returns.
 * The constructor stores the token, folder, file name, size and client revision. RequestUriString
 * turns them into a modify_file query, and HandleOkResponse reads the token header once the call
 * succeeds.
 */
namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    using System;
    using System.Net;
    using WellaFen.TianShu.WebService.InvokeApi.Utility;
    using WellaFen.TianShu.WebService.RequestEntity.Personal.Sync;

    public class ApiModifyFile : ApiBase
    {
        private readonly string _token;
        private readonly string _folderName;
        private readonly string _fileName;
        private readonly long _fileSize;
        private readonly long _clientRevision;

        /// <summary>
        /// Null until HandleOkResponse runs for a successful call.
        /// </summary>
        public string UploadToken { get; private set; }

        public ApiModifyFile(string token, string folderName, string fileName, long fileSize, long clientRevision)
        {
            this._token = token;
            this._folderName = folderName;
            this._fileName = fileName;
            this._fileSize = fileSize;
            this._clientRevision = clientRevision;
        }

        protected override string RequestUriString
        {
            get
            {
                // Folder and file names are escaped so spaces or reserved characters cannot break
                // the query. modify_time comes from DateTime.Now each time this getter is read, so
                // it reflects when the URI is built rather than when the object was constructed.
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi") + string.Format(
                    "modify_file?token={0}&folder_name={1}&file_name={2}&file_size={3}&modify_time={4}&client_revision={5}",
                    this._token,
                    Uri.EscapeDataString(this._folderName),
                    Uri.EscapeDataString(this._fileName),
                    this._fileSize,
                    DateTimeUtil.GetSecondsFrom1970(DateTime.Now, false),
                    this._clientRevision);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            this.UploadToken = response.GetHeaderValue("X-IS-Upload-Token");
        }
    }
}
