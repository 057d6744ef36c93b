/*
 * Sends a modify_file request for an existing file in a personal "sapi" folder, with its size, the
 * client revision and the current time. It returns the upload token from the X-IS-Upload-Token
 * header.
 */
using System;
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    public class ApiModifyFile : ApiBase
    {
        private readonly string _token;

        private readonly string _folderName;

        private readonly string _fileName;

        private readonly long _fileSize;

        private readonly long _clientRevision;

        public string UploadToken { get; private set; }

        public ApiModifyFile(string token, string folderName, string fileName, long fileSize, long clientRevision)
        {
            _token = token;
            _folderName = folderName;
            _fileName = fileName;
            _fileSize = fileSize;
            _clientRevision = clientRevision;
        }

        #region Implementation of ApiBase

        protected override string RequestUriString
        {
            get
            {
                string url = string.Format("{0}modify_file?",
                    ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi"));
                // Folder and file names are escaped, so "a b.txt" goes out as "a%20b.txt", while
                // the token is inserted as given; modify_time is recomputed from DateTime.Now on
                // each read.
                url += string.Format("token={0}&folder_name={1}&file_name={2}&file_size={3}&modify_time={4}&client_revision={5}",
                    _token, Uri.EscapeDataString(_folderName), Uri.EscapeDataString(_fileName), _fileSize, DateTimeUtil.GetSecondsFrom1970(DateTime.Now, false), _clientRevision);
                return url;
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // UploadToken is null until an OK response has been handled.
            UploadToken = response.GetHeaderValue("X-IS-Upload-Token");
        }

        #endregion
    }
}
