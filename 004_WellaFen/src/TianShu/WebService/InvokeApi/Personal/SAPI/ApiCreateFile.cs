/*
 * Builds a create_file request on the "sapi" root. After the reply is handled, the X-IS-File-Name
 * and X-IS-Upload-Token headers are read into FileName and UploadToken. The file is named either
 * by an explicit name or by a prefix and suffix: the constructor keeps one or the other, and
 * RequestUriString sends the matching query keys. A creation time in seconds is computed each time
 * the URL is read.
 */
using System;
using System.Diagnostics.CodeAnalysis;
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
        private readonly string _prefix;
        private readonly string _suffix;

        public string FileName { get; private set; }
        public string UploadToken { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApiCreateFile" /> class.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="folderName">Name of the folder.</param>
        /// <param name="fileSize">Size of the file.</param>
        /// <param name="clientRevision">The client revision.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="prefix">The prefix.</param>
        /// <param name="suffix">The suffix.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI.ApiCreateFile.#ctor(System.String,System.String,System.Int64,System.Int64,System.String,System.String,System.String)", Justification = "Service interface, no need to display error message as string resource.")]
        public ApiCreateFile(string token, string folderName, long fileSize, long clientRevision,
                             string fileName = "", string prefix = "", string suffix = "")
        {
            _token = token;
            _folderName = folderName;
            _fileSize = fileSize;
            _clientRevision = clientRevision;

            // A non-empty fileName wins: the early return leaves _prefix and _suffix null even if
            // they were passed.
            if (!string.IsNullOrEmpty(fileName))
            {
                _fileName = fileName;
                return;
            }

            // An empty prefix or suffix stays null, and the URL builder skips it.
            if (!string.IsNullOrEmpty(prefix))
                _prefix = prefix;
            if (!string.IsNullOrEmpty(suffix))
                _suffix = suffix;

        }

        #region ApiBase

        protected override string RequestUriString
        {
            get
            {
                // create_time comes from DateTimeUtil.GetSecondsFrom1970 applied to the current
                // local time. It is recomputed on every read, so two reads of this property can
                // differ.
                var requestUriString = string.Format("{0}create_file?token={1}&folder_name={2}&file_size={3}&create_time={4}&client_revision={5}",
                    ApiBase.ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi"),
                    _token, _folderName, _fileSize, DateTimeUtil.GetSecondsFrom1970(DateTime.Now, false), _clientRevision);

                // Example: fileName "a.jpg" gives only &file_name=a.jpg. With no name, prefix
                // "IMG" and suffix ".jpg" give &prefix=IMG&postfix=.jpg.
                if (!string.IsNullOrEmpty(_fileName))
                {
                    requestUriString += string.Format("&file_name={0}", _fileName);
                }
                else
                {
                    if (!string.IsNullOrEmpty(_prefix))
                    {
                        requestUriString += string.Format("&prefix={0}", _prefix);
                    }
                    if (!string.IsNullOrEmpty(_suffix))
                    {
                        // The suffix is sent under the key postfix.
                        requestUriString += string.Format("&postfix={0}", _suffix);
                    }
                }
                return requestUriString;
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // FileName takes the name from the reply header, not from _fileName.
            FileName = response.GetHeaderValue("X-IS-File-Name");
            UploadToken = response.GetHeaderValue("X-IS-Upload-Token");
        }
        #endregion
    }
}
