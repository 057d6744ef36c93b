/*
 * Commits a batch for a folder in the personal "sapi" service. The token, folder name and client
 * revision are always sent, and an optional data size is added when one is given. The value of the
 * X-IS-Upload-Token response header is exposed as UploadToken.
 */
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    public class ApiBatchCommit : ApiBase
    {
        private readonly string _token;

        private readonly string _folderName;

        private readonly long _clientRevision;

        /// <summary>
        /// Null keeps the data_size parameter out of the request.
        /// </summary>
        private readonly long? _dataSize;

        public string UploadToken { get; private set; }

        public ApiBatchCommit(string token, string folderName, long clientRevision, long? dataSize = null)
        {
            _token = token;
            _folderName = folderName;
            _clientRevision = clientRevision;
            _dataSize = dataSize;
        }

        #region Implementation of ApiBase

        protected override string RequestUriString
        {
            get
            {
                string url = string.Format("{0}batch_commit?",
                    ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi"));
                url += string.Format("token={0}&folder_name={1}&client_revision={2}", _token, _folderName, _clientRevision);
                if (_dataSize != null)
                {
                    // A size of 1024 appends "&data_size=1024", because the nullable value formats
                    // as its number.
                    url += string.Format("&data_size={0}", _dataSize);
                }
                return url;
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // UploadToken is null until an OK response is handled.
            UploadToken = response.GetHeaderValue("X-IS-Upload-Token");
        }

        #endregion
    }
}
