/*
 * Downloads a file, or part of one, from a personal "sapi" folder. The constructor takes an
 * optional start position, size and revision, and RequestUriString adds each only when it has a
 * value. HandleOkResponse stores the response bytes and their count.
 */
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    public class ApiDownloadFile : ApiBase
    {
        private readonly string _token;

        private readonly string _folderName;

        private readonly string _fileName;

        private readonly long? _startPos;

        /// <summary>
        /// Sent under the name size.
        /// </summary>
        private readonly long? _downloadSize;

        /// <summary>
        /// Sent under the name file_rev when set.
        /// </summary>
        private readonly long? _revision;

        public int DownloadSize { get; private set; }

        public byte[] Data { get; private set; }
        
        public ApiDownloadFile(string token, string folderName, string fileName,
            long? startPos = null, long? downloadSize = null, long? revision = null)
        {
            _token = token;
            _folderName = folderName;
            _fileName = fileName;
            _startPos = startPos;
            _downloadSize = downloadSize;
            _revision = revision;
        }

        #region Implementation of ApiBase

        protected override string RequestUriString
        {
            get
            {
                string url = string.Format("{0}download_file?",
                ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi"));

                url += string.Format("token={0}&folder_name={1}&file_name={2}", _token, _folderName, _fileName);
                if (_startPos != null)
                {
                    // A range such as startPos 100 with downloadSize 50 appends
                    // "&start_pos=100&size=50"; either value can also be given alone.
                    url += string.Format("&start_pos={0}", _startPos);
                }
                if (_downloadSize != null)
                {
                    url += string.Format("&size={0}", _downloadSize);
                }
                if (_revision != null)
                {
                    url += string.Format("&file_rev={0}", _revision);
                }

                return url;
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            this.Data = response.GetContent();
            // DownloadSize counts the bytes received in this response, not the size that was
            // requested.
            this.DownloadSize = this.Data.Length;
        }

        #endregion
    }
}
