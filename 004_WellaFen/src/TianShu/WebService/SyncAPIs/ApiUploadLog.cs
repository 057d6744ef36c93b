/*
 * Posts a log blob to upload_bug on a fixed host and port, identified by a validated log id. The
 * body is the raw bytes, and the reply is ignored.
 */
using System.Net;

namespace WellaFen.Tianshu.WebService.SyncAPIs
{
    public class ApiUploadLog : ApiPostBase
    {
        private readonly string _logId;
        private readonly byte[] _logData;

        public ApiUploadLog(string logId, byte[] logData)
        {
            ParamValidater.Validate(ParamType.S64T, logId);
            _logId = logId;

            // Accepts 1 to 1048576 bytes (1024 * 1024). A null, empty or larger array throws
            // before anything is stored.
            if (logData == null || logData.Length == 0 || logData.Length > 1024 * 1024)
            {
                throw new System.ArgumentOutOfRangeException("logData", "日志文件不能为空且大小不得超过1MB");
            }
            _logData = logData;
        }

        protected override object Data
        {
            get
            {
                return _logData;
            }
        }

        protected override string RequestUriString
        {
            get
            {
                return "http://feedback.sync-service.example:1080/sync/" + string.Format("upload_bug?id={0}", _logId);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
        }
    }
}
