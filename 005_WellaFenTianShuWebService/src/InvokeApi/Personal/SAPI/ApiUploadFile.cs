/*
 * Uploads one chunk of a file to upload_file. The upload token and the chunk's start offset go in
 * the query, and the given bytes are the body. After a successful reply, HandleOkResponse reads an
 * optional extended error code and an optional new revision from headers. When a header is absent,
 * ExtErrorCode stays null and Revision stays 0.
 */
using System;
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Common;
using System.Reflection;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    /// <summary>
    /// 上传文件
    /// </summary>
    public sealed class ApiUploadFile : ApiBase
    {
        /// <summary>
        /// Id of the upload.
        /// </summary>
        private readonly string _uploadToken;
        /// <summary>
        /// The starting position among the file to be uploaded.
        /// </summary>
        private readonly long _startPos;

        /// <summary>
        /// Revision for the upload process.
        /// </summary>
        public long Revision { get; private set; }

        /// <summary>
        /// Extended error code.
        /// </summary>
        public ErrorCodeExt? ExtErrorCode { get; private set; }

        public ApiUploadFile(string uploadToken, long startPos, byte[] data)
        {
            _uploadToken = uploadToken;
            _startPos = startPos;
            // Only null is rejected; an empty array is accepted and posted as an empty body.
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            PostBytes = data;
        }

        protected override string RequestUriString
        {
            get {
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi") +
                    "upload_file?" +
                    string.Format("upload_token={0}&start_pos={1}",
                                  _uploadToken, _startPos);
            }
        }

        /// <summary>
        /// Should throws all the exceptions it detect.
        /// </summary>
        /// <param name="response"></param>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var extErrCode = response.GetHeaderValue("X-IS-Error-Code-Ext");
            if (string.IsNullOrEmpty(extErrCode) == false)
            {
                // Leading minus signs are stripped before parsing, so a header of "-12" is looked
                // up as 12. A non-numeric value makes int.Parse throw.
                var errCode = int.Parse(extErrCode.TrimStart('-'));
                // A code with no matching ErrorCodeExt member is dropped, and ExtErrorCode stays
                // null.
                if (Enum.IsDefined(typeof(ErrorCodeExt), errCode))
                {
                    ExtErrorCode = (ErrorCodeExt)errCode;
                }
            }
            // The revision is read independently of the error code, so one reply can set both.
            var rev = response.GetHeaderValue("X-IS-Revision");
            if (string.IsNullOrEmpty(rev) == false)
            {
                Revision = long.Parse(rev);
            }
        }
    }
}
