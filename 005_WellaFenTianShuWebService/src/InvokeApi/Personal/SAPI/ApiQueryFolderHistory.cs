using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Personal.Sync;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    /// <summary>
    /// 查询文件夹历史
    /// </summary>
    public class ApiQueryFolderHistory : ApiBase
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
        /// The folder information.
        /// </summary>
        public FolderRevisionList FolderRevisionList { get; private set; }

        /// <summary>
        /// 查询文件夹历史
        /// </summary>
        /// <param name="token"></param>
        /// <param name="folderName"></param>
        public ApiQueryFolderHistory(string token, string folderName)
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
                // The token and folder name are inserted verbatim, without URL encoding.
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi") +
                    "query_folder_history?" +
                    string.Format("token={0}&folder_name={1}", _token, _folderName);
            }
        }

        /// <summary>
        /// Should throws all the exceptions it detect.
        /// </summary>
        /// <param name="response"></param>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // The body is parsed into FolderRevisionList. Errors from parsing propagate.
            FolderRevisionList = new FolderRevisionList(response.GetString());
        }
    }
}
