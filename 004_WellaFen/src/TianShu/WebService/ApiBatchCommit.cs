/*
 * Asks the server to commit a batch in a folder at a given client revision and keeps the upload
 * token sent back in a response header. The constructor validates the token (S64T) and the folder
 * name (S64U). RequestUriString appends data_size only when a size was supplied, and
 * HandleOkResponse reads the header into UploadToken.
 */
using System.Net;

namespace WellaFen.Tianshu.WebService
{
    public class ApiBatchCommit : ApiBase
    {
        private readonly string _token;
        private readonly string _folderName;
        private readonly long _clientRevision;
        /// <summary>
        /// Null leaves the data_size parameter out of the query entirely.
        /// </summary>
        private readonly long? _dataSize;

        public string UploadToken { get; private set; }

        public ApiBatchCommit(string token, string folderName,
            long clientRevision, long? dataSize = null)
        {
            ParamValidater.Validate(ParamType.S64T, token);
            _token = token;
            ParamValidater.Validate(ParamType.S64U, folderName);
            _folderName = folderName;
            _clientRevision = clientRevision;
            _dataSize = dataSize;
        }

        protected override string RequestUriString
        {
            get
            {
                var uriString = SApi + "batch_commit?" +
                    string.Format("token={0}&folder_name={1}&client_revision={2}",
                    _token, _folderName, _clientRevision);
                // Example: token t, folder F, revision 7 and no size give
                // batch_commit?token=t&folder_name=F&client_revision=7; a size of 1024 adds
                // &data_size=1024.
                if (_dataSize != null)
                {
                    uriString += string.Format("&data_size={0}", _dataSize);
                }
                return uriString;
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            UploadToken = HttpHeaderAnalyzer.GetValue(HttpHeader.UploadToken, response);
        }
    }
}
