/*
 * Registers a new file in a personal "sapi" folder and returns the file name and upload token from
 * the X-IS-File-Name and X-IS-Upload-Token headers. The file is named either by an explicit name
 * or by an optional prefix and suffix. The constructor keeps only one of these choices, and
 * RequestUriString applies the same precedence.
 */
using System;
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    public class ApiCreateFile : ApiBase
    {
        private readonly string _token;

        private readonly string _folderName;

        private readonly long _fileSize;

        private readonly long _clientRevision;

        private readonly string _fileName;

        /// <summary>
        /// Null unless no file name was given and the prefix is non-empty; _suffix follows the same
        /// rule.
        /// </summary>
        private readonly string _prefix;

        private readonly string _suffix;

        public string FileName { get; private set; }

        public string UploadToken { get; private set; }

        public ApiCreateFile(string token, string folderName,
            long fileSize, long clientRevision,
            string fileName = "", string prefix = "", string suffix = "")
        {
            _token = token;
            _folderName = folderName;
            _fileSize = fileSize;
            _clientRevision = clientRevision;
            // A non-empty fileName wins and prefix and suffix are discarded; ("a.txt", "p", "s"),
            // for example, sends only file_name.
            if (!string.IsNullOrEmpty(fileName))
            {
                _fileName = fileName;
            }
            else
            {
                if (!string.IsNullOrEmpty(prefix))
                {
                    _prefix = prefix;
                }
                if (!string.IsNullOrEmpty(suffix))
                {
                    _suffix = suffix;
                }
            }
        }

        #region Implementation of ApiBase

        protected override string RequestUriString
        {
            get
            {
                string url = string.Format("{0}create_file?",
                    ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi"));
                // create_time is the current time passed through DateTimeUtil.GetSecondsFrom1970,
                // and it is recomputed each time this property is read.
                url += string.Format("token={0}&folder_name={1}&file_size={2}&create_time={3}&client_revision={4}",
                    _token, _folderName, _fileSize, DateTimeUtil.GetSecondsFrom1970(DateTime.Now, false),_clientRevision);
                if (!string.IsNullOrEmpty(_fileName))
                {
                    url += string.Format("&file_name={0}", _fileName);
                }
                else
                {
                    if (!string.IsNullOrEmpty(_prefix))
                    {
                        url += string.Format("&prefix={0}", _prefix);
                    }
                    if (!string.IsNullOrEmpty(_suffix))
                    {
                        // The suffix is sent under the name postfix.
                        url += string.Format("&postfix={0}", _suffix);
                    }
                }

                return url;
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            FileName = response.GetHeaderValue("X-IS-File-Name");
            UploadToken = response.GetHeaderValue("X-IS-Upload-Token");
        }

        #endregion
    }
}
