/*
 * Uploads a feedback log with descriptive metadata. The constructor validates the log id and
 * stores the rest as given. RequestUriString builds the query from the id, version, fixed product
 * and platform values, and optional title and content. Data returns the raw log bytes as the
 * request body. Pre and sandbox modes send to a test path.
 */
using System.Net;
using System.Text;

namespace WellaFen.Tianshu.WebService.SyncAPIs
{
    public class ApiUploadFeedback : ApiPostBase
    {
        private readonly string _logId;
        private readonly string _title;
        private readonly string _content;
        private readonly string _version;
        private readonly byte[] _logData;

        /// <summary>
        /// These constant values are sent as the product and platform parameters in every request.
        /// </summary>
        const string Product = "CamCard_Scanner_Connector";
        const string Platform = "PC";

        public ApiUploadFeedback(string logId, byte[] logData, string version, string title=null, string content=null)
        {
            ParamValidater.Validate(ParamType.S64T, logId);
            _logId = logId;
            // Unlike ApiUploadLog, logData is stored here without a null or size check.
            _logData = logData;
            _version = version;
            _title = title;
            _content = content;
        }

        protected override string RequestUriString
        {
            get
            {
                var url = new StringBuilder();
                // IsPre and IsSandbox come from the base class; either one selects
                // upload_feedback_test instead of upload_feedback.
                if (IsPre || IsSandbox)
                {
                    url.Append("http://feedback.sync-service.example/sync/upload_feedback_test?");
                }
                else
                {
                    url.Append("http://feedback.sync-service.example/sync/upload_feedback?");
                }
                url.Append(string.Format("id={0}", _logId));
                url.Append(string.Format("&version={0}", _version));
                url.Append(string.Format("&product={0}", Product));
                url.Append(string.Format("&platform={0}", Platform));
                // Title and content are URL-encoded and added only when non-empty, so spaces or
                // '&' in free text stay inside their parameter. The id and version are inserted as
                // given.
                if (!string.IsNullOrEmpty(_title))
                {
                    url.Append(string.Format("&title={0}", System.Web.HttpUtility.UrlEncode(_title)));
                }
                if (!string.IsNullOrEmpty(_content))
                {
                    url.Append(string.Format("&content={0}", System.Web.HttpUtility.UrlEncode(_content)));
                }
                // The userfeedback parameter is always sent as 0.
                url.Append("&userfeedback=0");

                return url.ToString();
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
        }

        protected override object Data
        {
            get
            {
                return _logData;
            }
        }
    }
}
