/*
 * Uploads one chunk of file data under an upload token, with the chunk's position given as a start
 * offset. It reads back an optional extended error code and the resulting revision from response
 * headers.
 */
namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    using System;
    using System.Net;
    using WellaFen.TianShu.WebService.InvokeApi.Utility;
    using WellaFen.TianShu.WebService.RequestEntity.Common;

    public sealed class ApiUploadFile : ApiBase
    {
        private readonly string _uploadToken;
        private readonly long _startPos;

        public long Revision { get; private set; }

        /// <summary>
        /// Null unless the response carries an extended error code whose value is defined in
        /// ErrorCodeExt.
        /// </summary>
        public ErrorCodeExt? ExtErrorCode { get; private set; }

        public ApiUploadFile(string uploadToken, long startPos, byte[] data)
        {
            _uploadToken = uploadToken;
            this._startPos = startPos;
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            // The chunk becomes PostBytes, while its position within the file travels separately
            // as start_pos.
            this.PostBytes = data;
        }

        protected override string RequestUriString
        {
            get
            {
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi") + string.Format(
                    "upload_file?upload_token={0}&start_pos={1}",
                    _uploadToken,
                    _startPos);

            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var extErrorCode = response.GetHeaderValue("X-IS-Error-Code-Ext");
            if (!string.IsNullOrEmpty(extErrorCode))
            {
                // Leading minus signs are stripped before parsing, so "-3" and "3" both map to 3.
                // A number not defined in ErrorCodeExt leaves ExtErrorCode null rather than
                // casting an unknown value.
                var extErrorCodeInt = int.Parse(extErrorCode.TrimStart('-'));
                if (Enum.IsDefined(typeof(ErrorCodeExt), extErrorCodeInt))
                {
                    this.ExtErrorCode = (ErrorCodeExt)extErrorCodeInt;
                }
            }

            var rev = response.GetHeaderValue("X-IS-Revision");
            // Revision keeps its default of 0 when the header is absent or empty.
            if (!string.IsNullOrEmpty(rev))
            {
                this.Revision = long.Parse(rev);
            }
        }

    }
}
