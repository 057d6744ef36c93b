using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Personal.Sync;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    /// <summary>
    /// 查询文件夹
    /// </summary>
    public class ApiQueryFolder : ApiBase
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
        /// 文件夹
        /// </summary>
        public Folder Folder { get; private set; }

        /// <summary>
        /// 查询文件夹
        /// </summary>
        /// <param name="token"></param>
        /// <param name="folderName"></param>
        public ApiQueryFolder(string token, string folderName)
        {
            _token = token;
            _folderName = folderName;
        }

        /// <summary>
        /// API URL.
        /// </summary>
        protected override string RequestUriString
        {
            get
            {
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi") +
                    "query_folder?" +
                    string.Format("token={0}&folder_name={1}", _token, System.Uri.EscapeDataString(_folderName));
            }
        }

        /// <summary>
        /// Should throws all the exceptions it detect.
        /// </summary>
        /// <param name="response"></param>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // The response body is parsed into a Folder. A parse failure is thrown to the caller.
            Folder = new Folder(response.GetString());
        }
    }
}
