/*
 * Builds a batch_commit request on the "sapi" root for one folder at a given client revision,
 * optionally with a data size. After the reply is handled, the X-IS-Upload-Token header value is
 * stored in UploadToken.
 */
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    public class ApiBatchCommit : ApiBase
    {
        public ApiBatchCommit(string token, string folderName, long clientRevision, long? dataSize = null)
        {
            _token = token;
            _folderName = folderName;
            // The client revision is sent on every request, even when it is 0.
            _clientRevision = clientRevision;
            _dataSize = dataSize;
        }

        private readonly string _token;
        private readonly string _folderName;
        private readonly long _clientRevision;
        private readonly long? _dataSize;

        public string UploadToken { get; private set; }

        #region ApiBase

        protected override string RequestUriString
        {
            get
            {
                var requestUriString = string.Format("{0}batch_commit?token={1}&folder_name={2}&client_revision={3}",
                    ApiBase.ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi"),
                    _token,
                    _folderName,
                    _clientRevision);
                // data_size is sent only when a size was given. Because only null is skipped, a
                // size of 0 is still sent. Example: a dataSize of 2048 appends &data_size=2048.
                if (_dataSize != null)
                {
                    requestUriString += string.Format("&data_size={0}",_dataSize);
                }


                return requestUriString;
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            UploadToken = response.GetHeaderValue("X-IS-Upload-Token");
        }
        #endregion
    }
}
