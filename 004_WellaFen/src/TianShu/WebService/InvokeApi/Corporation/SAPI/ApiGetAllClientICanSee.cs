/*
 * Fetches the clients visible to a token's holder from get_all_client_icansee under the
 * CorpSyncApi root and deserializes the JSON reply into ClientInfos. The optional start time and
 * count become query parameters only when they are supplied.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Runtime.Serialization.Json;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Corporation.Sync;

namespace WellaFen.TianShu.WebService.InvokeApi.Corporation.SAPI
{
    /// <summary>
    /// 重要新增API：4.7获取可以看到的所有客户端
    /// </summary>
    public class ApiGetAllClientICanSee : ApiBase
    {
        private readonly string _token;
        private readonly DateTime? _startTime;
        private readonly int? _num;

        /// <summary>
        /// API执行的结果
        /// </summary>
        public CanSeeClient[] ClientInfos { get; private set; }

        /// <summary>
        /// API_4.7获取可以看到的所有客户端构造函数
        /// </summary>
        /// <param name="token">会话令牌</param>
        /// <param name="startTime">开始时间(null则查所有时间)</param>
        /// <param name="num">客户端个数(null则按最大数量)</param>
        public ApiGetAllClientICanSee(string token, DateTime? startTime = null, int? num = null)
        {
            _token = token;
            _startTime = startTime;
            _num = num;
        }

        /// <summary>
        /// 获取请求的Uri
        /// </summary>
        protected override string RequestUriString
        {
            get
            {
                // Build url
                var urlBuilder = new StringBuilder(ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Corporation, "CorpSyncApi") + "get_all_client_icansee?" +
                                                   string.Format("token={0}", _token));
                // start_time is sent as the number DateTimeUtil.GetMillionSecondsFrom1970 returns
                // for the given time; a null startTime omits the parameter.
                if (_startTime != null)
                    urlBuilder.Append(string.Format("&start_time={0}", DateTimeUtil.GetMillionSecondsFrom1970(_startTime.Value)));
                // num is formatted with the invariant culture, so its digits do not depend on the
                // machine's regional settings.
                if (_num != null)
                    urlBuilder.Append(string.Format("&num={0}", _num.Value.ToString(CultureInfo.InvariantCulture)));

                return urlBuilder.ToString();
            }
        }

        /// <summary>
        /// 处理请求成功的返回
        /// </summary>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            string jsonString;
            using (var stream = response.GetResponseStream() )
            {
                // A StreamReader without an encoding reads UTF-8 unless the stream starts with
                // another byte order mark; the text is then encoded back to UTF-8 bytes for the
                // serializer.
                jsonString = new StreamReader(stream).ReadToEnd();
            }

            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(jsonString)))
            {
                // The reply must be a JSON array; a body the serializer cannot read makes
                // ReadObject throw, and Send does not wrap that exception.
                var serializer = new DataContractJsonSerializer(typeof (CanSeeClient[]));
                ClientInfos = (CanSeeClient[])serializer.ReadObject(ms);
            }
        }
    }
}
