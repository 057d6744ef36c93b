/*
 * Uploads a log file under a log id to a fixed logging endpoint.
 */
namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    using System;

    public class ApiUploadLog : ApiBase
    {
        private readonly string _logId;
        
        public ApiUploadLog(string logId, byte[] logData)
        {
            _logId = logId;
            // Rejects null, empty or oversized data. The limit is 1024*1024 = 1,048,576 bytes, so
            // exactly that size passes and one byte more throws.
            if (logData == null || logData.Length == 0 || logData.Length > 1024*1024)
            {
                throw new ArgumentOutOfRangeException("logData", "日志文件不能为空且大小不得超过1MB");
            }

            this.PostBytes = logData;
        }

        protected override string RequestUriString
        {
            get
            {
                return "http://logs.example:1080/sync/" + string.Format("upload_bug?id={0}", _logId);
            }
        }
    }
}
