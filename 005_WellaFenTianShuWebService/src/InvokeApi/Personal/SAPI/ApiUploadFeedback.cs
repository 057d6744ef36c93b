using System.Text;
using WellaFen.TianShu.VCardProtocal;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    /// <summary>
    /// 应用反馈上报
    /// </summary>
    public class ApiUploadFeedback : ApiBase
    {
        /// <summary>
        /// Id of the log.
        /// 由客户端生成，可与uploadbug日志ID一样。使用s64编码。
        /// </summary>
        private readonly string _logId;

        /// <summary>
        /// Title.
        /// 应用反馈标题
        /// </summary>
        private readonly string _title;

        /// <summary>
        /// Detailed bug content submitted by user.
        /// 应用反馈详情
        /// </summary>
        private readonly string _content;

        /// <summary>
        /// 应用版本号。
        /// </summary>
        private readonly string _version;

        /// <summary>
        /// 应用类型。
        /// </summary>
        private readonly string _product;

        /// <summary>
        /// 平台类型。
        /// </summary>
        private readonly string _platform;

        /// <summary>
        /// 应用反馈上报
        /// </summary>
        /// <param name="logId"></param>
        /// <param name="version"></param>
        /// <param name="product"></param>
        /// <param name="platform"></param>
        /// <param name="title"></param>
        /// <param name="content"></param>
        public ApiUploadFeedback(string product, string platform,
            string logId, string version, string title = null, string content = null)
        {
            // Only the log id is validated, as an S64T parameter. If validation fails, the object
            // is never built.
            _product = product;
            _platform = platform;
            ParamValidater.Validate(ParamType.S64T, logId);
            _logId = logId;
            _version = version;
            _title = title;
            _content = content;
        }

        /// <summary>
        /// API URL.
        /// </summary>
        protected override string RequestUriString
        {
            get
            {
                // This is a fixed host rather than the root-URL provider, so it is not affected by
                // the root-URL mode.
                var uriBuilder = new StringBuilder("http://feedback.example/sync/upload_feedback?");
                uriBuilder.Append(string.Format("id={0}", _logId));
                uriBuilder.Append(string.Format("&version={0}", _version));
                uriBuilder.Append(string.Format("&product={0}", _product));
                uriBuilder.Append(string.Format("&platform={0}", _platform));
                // Title and content are optional and left out of the query when null or empty.
                if(!string.IsNullOrEmpty(_title))
                {
                    uriBuilder.Append(string.Format("&title={0}", System.Uri.EscapeDataString(_title)));
                }
                if(!string.IsNullOrEmpty(_content))
                {
                    uriBuilder.Append(string.Format("&content={0}", System.Uri.EscapeDataString(_content)));
                }
                return uriBuilder.ToString();

            }
        }
    }
}
