/*
 * Reads the details of one named folder from query_folder under the CorpSyncApi root and builds a
 * Folder from the reply text.
 */
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Personal.Sync;

namespace WellaFen.TianShu.WebService.InvokeApi.Corporation.SAPI
{
    /// <summary>
    /// API：4.10获取folder信息
    /// </summary>
    public sealed class ApiQueryFolder : ApiBase
    {
        private readonly string _token;
        private readonly string _folderName;

        /// <summary>
        /// 返回的folder名片信息
        /// </summary>
        public Folder Folder { get; private set; }

        /// <summary>
        /// API_4.10获取folder信息的构造函数
        /// </summary>
        /// <param name="token">会话令牌</param>
        /// <param name="folderName">folder名</param>
        public ApiQueryFolder(string token, string folderName)
        {
            _token = token;
            _folderName = folderName;
        }

        /// <summary>
        /// 获取请求的Uri
        /// </summary>
        protected override string RequestUriString
        {
            get
            {
                // Only the folder name is escaped with Uri.EscapeDataString, so a name like "a
                // b&c" travels as "a%20b%26c" and cannot split the query; the token goes in as
                // given.
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Corporation, "CorpSyncApi") + "query_folder?" +
                       string.Format("token={0}&folder_name={1}", _token, System.Uri.EscapeDataString(_folderName));
            }
        }

        /// <summary>
        /// 处理请求成功的返回
        /// </summary>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // Folder is set only after a successful Send; before that, or after a failure, it
            // stays null.
            Folder = new Folder(response.GetString());
        }
    }
}
