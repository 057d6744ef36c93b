/*
 * Asks the server to create a file in a folder, then reads the file name and an upload token from
 * the response headers. The caller either gives an exact file name or, when that is empty, an
 * optional prefix and suffix, and the constructor validates only the values it keeps. Each time
 * RequestUriString is read it stamps create_time from the clock, then appends either file_name or
 * the prefix and postfix pair.
 */
using System;
using System.Net;

namespace WellaFen.Tianshu.WebService
{
    public class ApiCreateFile : ApiBase
    {
        private readonly string _token;
        private readonly string _folderName;
        private readonly long _fileSize;
        private readonly long _clientRevision;
        private readonly string _fileName;
        /// <summary>
        /// _prefix and _suffix stay null whenever a file name is given, so the URI never carries
        /// both forms.
        /// </summary>
        private readonly string _prefix;
        private readonly string _suffix;

        public string FileName { get; private set; }
        public string UploadToken { get; private set; }


        public ApiCreateFile(string token, string folderName,
            long fileSize, long clientRevision, string fileName = "", string prefix = "", string suffix = "")
        {
            ParamValidater.Validate(ParamType.S64T, token);
            _token = token;
            ParamValidater.Validate(ParamType.S64U, folderName);
            _folderName = folderName;
            _fileSize = fileSize;
            _clientRevision = clientRevision;

            // A non-empty fileName takes precedence, and prefix and suffix are then ignored
            // without being validated.
            if (!string.IsNullOrEmpty(fileName))
            {
                ParamValidater.Validate(ParamType.S64U, fileName);
                _fileName = fileName;
            }
            else
            {
                if (!string.IsNullOrEmpty(prefix))
                {
                    ParamValidater.Validate(ParamType.S64U, prefix);
                    _prefix = prefix;
                }
                if (!string.IsNullOrEmpty(suffix))
                {
                    ParamValidater.Validate(ParamType.S64U, suffix);
                    _suffix = suffix;
                }
            }
        }

        protected override string RequestUriString
        {
            get
            {
                // create_time comes from DateTime.Now at the moment this property is read, not
                // when the object was built; the false flag is passed to DateTimeHelper as is.
                var uriString = SApi + "create_file?" +
                    string.Format("token={0}&folder_name={1}&file_size={2}&create_time={3}&client_revision={4}",
                    _token, _folderName, _fileSize, DateTimeHelper.GetSecondsFrom1970(DateTime.Now, false), _clientRevision);

                if (!string.IsNullOrEmpty(_fileName))
                {
                    uriString += string.Format("&file_name={0}", _fileName);
                }
                else
                {
                    if (!string.IsNullOrEmpty(_prefix))
                    {
                        uriString += string.Format("&prefix={0}", _prefix);
                    }
                    // The suffix is sent under the query name postfix. Example: prefix img_ and
                    // suffix .jpg with no file name add &prefix=img_&postfix=.jpg.
                    if (!string.IsNullOrEmpty(_suffix))
                    {
                        uriString += string.Format("&postfix={0}", _suffix);
                    }
                }

                return uriString;
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // FileName holds the name from the response header, which is how a caller learns the
            // name chosen for a prefix/suffix request.
            FileName = HttpHeaderAnalyzer.GetValue(HttpHeader.FileName, response);
            UploadToken = HttpHeaderAnalyzer.GetValue(HttpHeader.UploadToken, response);
        }
    }
}
