/*
 * Asks query_msg_num under the MApi root how many messages a channel holds, and optionally how
 * many arrived after a given time. The time is stored only when supplied. RequestUriString then
 * sends it as seconds since 1970, and HandleOkResponse also reads the MessageNumByTime header. The
 * same _time check drives both steps.
 */
using System;
using System.Net;

namespace WellaFen.Tianshu.WebService
{
    /// <summary>
    ///     用于查询名片夹消息的数量的 API
    /// </summary>
    public class ApiQueryMessageNumber : ApiBase
    {
        #region Fields/Constants

        private readonly string _token;
        private readonly string _channel;
        private readonly DateTime? _time;

        #endregion

        #region Construct/Destruct

        /// <summary>
        ///     初始化类
        /// </summary>
        /// <param name="token">访问令牌</param>
        /// <param name="channel">消息通道</param>
        /// <param name="time">时间</param>
        public ApiQueryMessageNumber(string token, string channel = "CamCard", DateTime? time = null)
        {
            ParamValidater.Validate(ParamType.S64T, token);
            _token = token;

            ParamValidater.Validate(ParamType.S64T, channel);
            _channel = channel;

            // Without a value, _time stays null. That turns off both the time parameter and the
            // second header read.
            if (time.HasValue) {
                _time = time;
            }
        }

        #endregion

        #region Properties/Indexers/Events

        /// <summary>
        ///     消息数量
        /// </summary>
        public long MessageNum { get; private set; }

        /// <summary>
        ///     某个时间戳以后的消息数量
        /// </summary>
        public long MessageNumByTime { get; private set; }

        #endregion

        #region Methods/Interface

        protected override string RequestUriString
        {
            get
            {
                var url = ApiBase.MApi + "query_msg_num?" + string.Format("token={0}&channel={1}", _token, _channel);

                if (_time.HasValue) {
                    url += string.Format("&time={0}", DateTimeHelper.GetSecondsFrom1970(_time.Value, false));
                }

                return url;
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // Header values are parsed as long. A missing header gives an empty string, and
            // long.Parse then throws FormatException.
            MessageNum = long.Parse(HttpHeaderAnalyzer.GetValue(HttpHeader.MessageNum, response));
            if (_time.HasValue) {
                // MessageNumByTime stays 0 when no time was given.
                MessageNumByTime = long.Parse(HttpHeaderAnalyzer.GetValue(HttpHeader.MessageNumByTime, response));
            }
        }

        #endregion
    }
}
