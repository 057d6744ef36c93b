/*
 * Tells the server a file is about to be modified, sending its new size, the current time and the
 * client's revision, and reads an upload token back from a response header. The token, folder name
 * and file name are validated in the constructor, and the two names are escaped with
 * Uri.EscapeDataString in the query.
 */
using System;
using System.Net;

namespace WellaFen.Tianshu.WebService
{
    public class ApiModifyFile : ApiBase
    {
        private readonly string _token;
        private readonly string _folderName;
        private readonly string _fileName;
        private readonly long _fileSize;
        private readonly long _clientRevision;

        public string UploadToken { get; private set; }

        public ApiModifyFile(string token, string folderName,
            string fileName, long fileSize, long clientRevision)
        {
            ParamValidater.Validate(ParamType.S64T, token);
            _token = token;
            ParamValidater.Validate(ParamType.S64U, folderName);
            _folderName = folderName;
            ParamValidater.Validate(ParamType.S64U, fileName);
            _fileName = fileName;

            _fileSize = fileSize;
            _clientRevision = clientRevision;
        }

        protected override string RequestUriString
        {
            get
            {
                // modify_time is taken at the moment this property is read. Escaping turns a space
                // into %20, so a file named my file is sent as my%20file.
                return SApi + "modify_file?" +
                    string.Format("token={0}&folder_name={1}&file_name={2}&file_size={3}&modify_time={4}&client_revision={5}",
                    _token, Uri.EscapeDataString(_folderName), Uri.EscapeDataString(_fileName), _fileSize, DateTimeHelper.GetSecondsFrom1970(DateTime.Now, false), _clientRevision);

            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            UploadToken = HttpHeaderAnalyzer.GetValue(HttpHeader.UploadToken, response);
        }
    }
}
