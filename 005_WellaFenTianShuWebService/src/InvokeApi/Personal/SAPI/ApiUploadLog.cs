/*
 * Posts a raw log as the body of an upload_bug request, keyed by the log id, to a fixed feedback
 * host rather than one from ApiRootUrlProvider.
 */
using System;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    /// <summary>
    /// 运行日志上报
    /// </summary>
    public class ApiUploadLog : ApiBase
    {
        /// <summary>
        /// Id of the log.
        /// </summary>
        private readonly string _logId;

        public ApiUploadLog(string logId, byte[] logData)
        {
            _logId = logId;
            // A null log, an empty log and one over 1024 * 1024 = 1048576 bytes all throw the same
            // ArgumentOutOfRangeException. A log of exactly 1048576 bytes is allowed.
            if (logData == null || logData.Length == 0 || logData.Length > 1024 * 1024)
            {
                throw new ArgumentOutOfRangeException("logData", "日志文件不能为空且大小不得超过1MB");
            }
            PostBytes = logData;
        }

        /// <summary>
        /// API URL.
        /// </summary>
        protected override string RequestUriString
        {
            get
            {
                return "http://feedback.example:1080/sync/" +
                    string.Format("upload_bug?id={0}", _logId); 
            }
        }
    }
}
