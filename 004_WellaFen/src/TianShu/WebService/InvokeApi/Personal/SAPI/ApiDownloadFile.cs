/*
 * Downloads a file, or part of one, through download_file on the "sapi" root. The optional start
 * position, size and revision are added to the query only when given. The response body is stored
 * as bytes in Data, with its length in DownloadSize.
 */
using System.Diagnostics.CodeAnalysis;
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    public class ApiDownloadFile : ApiBase
    {
        public ApiDownloadFile(string token, string folderName, string fileName, long? startPos = null, long? downloadSize = null, long? revision = null)
        {
            _token = token;
            _folderName = folderName;
            _fileName = fileName;
            _startPos = startPos;
            _downloadSize = downloadSize;
            _revision = revision;
        }

        private readonly string _token;
        private readonly string _folderName;
        private readonly string _fileName;
        private readonly long? _startPos;
        private readonly long? _downloadSize;
        private readonly long? _revision;
        public int DownloadSize { get; private set; }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public byte[] Data { get; private set; }

        #region ApiBase
        protected override string RequestUriString
        {
            get
            {
                var requestUriString = string.Format("{0}download_file?token={1}&folder_name={2}&file_name={3}",
                    ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi"),
                    _token,
                    _folderName,
                    _fileName);
                // Each optional value is checked for null separately, so any mix of them can be
                // sent, and 0 counts as a value. Example: startPos 100 and downloadSize 50 append
                // &start_pos=100&size=50.
                if (_startPos != null)
                {
                    requestUriString += string.Format("&start_pos={0}", _startPos);
                }
                if (_downloadSize != null)
                {
                    requestUriString += string.Format("&size={0}", _downloadSize);
                }
                if (_revision != null)
                {
                    // The revision is sent under the key file_rev.
                    requestUriString += string.Format("&file_rev={0}", _revision);
                }


                return requestUriString;
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            Data = response.GetContent();
            // DownloadSize is the number of bytes actually received, which can differ from the
            // size requested.
            DownloadSize = Data.Length;
        }
        #endregion
    }
}
