/*
 * Uploads a batch of BatchInfo entries to one corporation folder as a single POST to
 * batchupload_file under the CorpSyncApi root; the constructor joins each entry's ToPackage(false)
 * bytes, in enumeration order, into PostBytes.
 */
using System.Collections.Generic;
using WellaFen.TianShu.WebService.RequestEntity.Personal.Sync;

namespace WellaFen.TianShu.WebService.InvokeApi.Corporation.SAPI
{
    /// <summary>
    /// API： 批量创建文件
    /// </summary>
    public sealed class ApiBatchUploadFile : ApiBase
    {
        private readonly string _token;
        private readonly string _folderName;

        /// <summary>
        /// 批量创建文件的构造函数
        /// </summary>
        /// <param name="token">会话令牌</param>
        /// <param name="folderName">folder名</param>
        public ApiBatchUploadFile(string token, string folderName, IEnumerable<BatchInfo> batchInfos)
        {
            _token = token;
            _folderName = folderName;

            // construct byte array for request
            var packages = new List<byte[]>();
            // Two passes: the first collects the packages and totals their length, and the second
            // copies each one at the running offset. Example: packages of 10 and 25 bytes give a
            // 35-byte body, with the second starting at index 10.
            var len = 0;
            foreach (var info in batchInfos)
            {
                var package = info.ToPackage(false);
                packages.Add(package);
                len += package.Length;
            }
            var body = new byte[len];
            var idx = 0;
            foreach (var package in packages)
            {
                package.CopyTo(body, idx);
                idx += package.Length;
            }
            // An empty batchInfos still yields a zero-length array, so Send issues a POST with no
            // body rather than a GET.
            PostBytes = body;
        }

        /// <summary>
        /// 获取请求的Uri
        /// </summary>
        protected override string RequestUriString
        {
            get
            {
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Corporation, "CorpSyncApi") + "batchupload_file?" +
                       string.Format("token={0}&folder_name={1}", _token, System.Uri.EscapeDataString(_folderName));
            }
        }
    }
}
