/*
 * Asks the corporation sync service for the entries of one folder that changed after a client
 * revision, and parses the reply into BatchInfo objects. The constructor fixes the query values,
 * RequestUriString turns them into a GET URL under the CorpSyncApi root, and after Send succeeds,
 * HandleOkResponse reads the body as UTF-8 and stores the parsed entries in BatchInfos.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using WellaFen.TianShu.WebService.RequestEntity.Common;
using WellaFen.TianShu.WebService.RequestEntity.Personal.Sync;

namespace WellaFen.TianShu.WebService.InvokeApi.Corporation.SAPI
{
    /// <summary>
    /// API： 获取范围内更新的文件列表
    /// </summary>
    public class ApiBatchUpdate : ApiBase
    {
        private readonly string _token;
        private readonly string _folderName;
        private readonly long _clientRevision;
        private readonly long? _targetRevision;
        private readonly bool _onlyGetList;

        /// <summary>
        /// 返回的结果
        /// </summary>
        public IEnumerable<BatchInfo> BatchInfos { get; private set; }

        /// <summary>
        /// 获取指定范围内的文件列表
        /// </summary>
        /// <param name="token">会话令牌后者应用令牌</param>
        /// <param name="folderName">folder名</param>
        /// <param name="clientRevision">本地最大的revision</param>
        /// <param name="targetRevision">为服务器最大的revision</param>
        /// <param name="onlyGetList">是否仅获取询名片列表（不包括图片数据）</param>
        public ApiBatchUpdate(string token, string folderName, long clientRevision, long? targetRevision = null, bool onlyGetList = false)
        {
            _token = token;
            _folderName = folderName;
            _clientRevision = clientRevision;
            _targetRevision = targetRevision;
            _onlyGetList = onlyGetList;
            // One specific folder name always requests the list only, whatever onlyGetList was
            // passed.
            if (folderName == "CamCard_Image")
                _onlyGetList = true;
        }

        /// <summary>
        /// 获取请求的Uri
        /// </summary>
        protected override string RequestUriString
        {
            get
            {
                // The folder name is URL-encoded; the token is inserted as it is.
                var url = ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Corporation, "CorpSyncApi") + "/batch_update?" +
                          string.Format("token={0}&folder_name={1}&client_revision={2}",
                                        _token, System.Uri.EscapeDataString(_folderName), _clientRevision);
                // target_revision and only_list are added only when set, so a default instance
                // sends just token, folder_name and client_revision.
                if (_targetRevision != null)
                    url += string.Format("&target_revision={0}", _targetRevision);
                if (_onlyGetList)
                    url += string.Format("&only_list=1");

                return url;
            }
        }

        /// <summary>
        /// 处理请求成功的返回
        /// </summary>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var stream = response.GetResponseStream();
            var reader = new StreamReader(stream, Encoding.UTF8);
            // The reader is not disposed here; the stream is released when Send closes the
            // response, or by the caller's Close when AutoCloseResponse is false.
            ParseBatchInfo(reader);
        }

        /// <summary>
        /// 解析BatchInfo
        /// </summary>
        private void ParseBatchInfo(TextReader reader)
        {
            string line;
            // Empty lines are skipped, and the first non-empty line is read and discarded;
            // ParsePackage starts at the line after it. Example: for a body "\n\nX\nrest", two
            // empty lines are read, X is dropped, and parsing starts at "rest". At end of stream,
            // ReadLine returns null, which also ends the loop.
            do
            {
                line = reader.ReadLine();
            } while (line == string.Empty);
            BatchInfos = BatchInfo.ParsePackage(reader);
        }
    }
}
