/*
 * Creates a folder on the corporation sync service with a GET to create_folder under the
 * CorpSyncApi root, and on success keeps the revision the server reports in the X-IS-Revision
 * response header.
 */
using System;
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Corporation.SAPI
{
    /// <summary>
    /// sen_API：4.11 创建Folder
    /// </summary>
    public class ApiCreateFolder : ApiBase
    {
        private readonly string _token;
        private readonly string _folderName;

        public long Revision { get; private set; }

        /// <summary>
        /// API_4.11 创建 folder 构造函数
        /// </summary>
        /// <param name="token">会话令牌</param>
        /// <param name="folderName">folder名</param>
        public ApiCreateFolder(string token, string folderName)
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
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Corporation, "CorpSyncApi") + "create_folder?" +
                       string.Format("token={0}&folder_name={1}", _token, Uri.EscapeDataString(_folderName));
            }
        }

        /// <summary>
        /// 处理请求成功的返回
        /// </summary>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var revisionString = response.GetHeaderValue("X-IS-Revision");
            // Int64.Parse throws if the header text is not an integer; that is not a WebException,
            // so Send passes it to the caller unwrapped, and Revision keeps its default of 0.
            Revision = Int64.Parse(revisionString);
        }
    }
}
