using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Personal.Sync;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    /// <summary>
    /// 查询文件
    /// </summary>
    public class ApiQueryFile : ApiBase
    {
        /// <summary>
        /// Access token.
        /// </summary>
        private readonly string _token;
        /// <summary>
        /// Name of the folder.
        /// </summary>
        private readonly string _folderName;
        /// <summary>
        /// Name of the file.
        /// </summary>
        private readonly string _fileName;

        /// <summary>
        /// 文件
        /// </summary>
        public File File { get; private set; }

        /// <summary>
        /// 查询文件
        /// </summary>
        /// <param name="token"></param>
        /// <param name="folderName"></param>
        /// <param name="fileName"></param>
        public ApiQueryFile(string token,
            string folderName, string fileName)
        {
            _token = token;
            _folderName = folderName;
            _fileName = fileName;
        }

        /// <summary>
        /// API URL.
        /// </summary>
        protected override string RequestUriString
        {
            get
            {
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi") +
                    "query_file?" +
                    string.Format("token={0}&folder_name={1}&file_name={2}", _token,
                        System.Uri.EscapeDataString(_folderName), System.Uri.EscapeDataString(_fileName));
            }
        }

        /// <summary>
        /// Should throws all the exceptions it detect.
        /// </summary>
        /// <param name="response"></param>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // The body string is handed to File to parse. A parse failure propagates out of this
            // handler.
            File = new File(response.GetString());
        }
    }
}
