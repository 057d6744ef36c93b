/*
 * Requests the folder list for a token from list_folders under the CorpSyncApi root and turns the
 * reply text into a FolderList.
 */
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Personal.Sync;

namespace WellaFen.TianShu.WebService.InvokeApi.Corporation.SAPI
{
    /// <summary>
    /// API：4.9获取folder列表
    /// </summary>
    public class ApiListFolders : ApiBase
    {
        private readonly string _token;

        /// <summary>
        /// 用户folder列表结果
        /// </summary>
        public FolderList FolderList { get; private set; }

        /// <summary>
        /// API_4.9获取folder列表的构造函数
        /// </summary>
        /// <param name="token">会话令牌</param>
        public ApiListFolders(string token)
        {
            _token = token;
        }

        /// <summary>
        /// 获取请求的Uri
        /// </summary>
        protected override string RequestUriString
        {
            get
            {
                // The token is placed in the query without escaping, so it is sent exactly as
                // given.
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Corporation, "CorpSyncApi") + "list_folders?" + string.Format("token={0}", _token);
            }
        }

        /// <summary>
        /// 处理请求成功的返回
        /// </summary>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // The GetString helper reads the whole body, and the FolderList constructor parses
            // that text.
            FolderList = new FolderList(response.GetString());
        }
    }
}
