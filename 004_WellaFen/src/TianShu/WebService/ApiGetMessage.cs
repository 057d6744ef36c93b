/*
 * Builds and handles the get_msg request, which fetches card-holder messages under the MApi root.
 * The constructor validates token and channel as S64T strings and keeps the client's message
 * count. In batch mode it also keeps an optional upper bound. RequestUriString turns these into
 * query parameters. HandleOkResponse parses the text body into Message objects through
 * Message.ParseMultiple, and Messages gives an empty sequence until then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using WellaFen.Tianshu.Data;

namespace WellaFen.Tianshu.WebService
{
    /// <summary>
    ///     用于获得名片夹消息的 API
    /// </summary>
    public class ApiGetMessage : ApiBase
    {
        #region Fields/Constants

        private readonly string _token;
        private readonly string _channel;
        private readonly ulong _clientMsgNum;
        private readonly ulong? _maxMsgNum;
        private readonly bool _isBatchMode;

        #endregion

        #region Construct/Destruct

        /// <summary>
        ///     初始化类
        /// </summary>
        /// <param name="token">访问令牌</param>
        /// <param name="clientMsgNum">客户端的消息最新编号，填写上次得到名片夹消息时服务器中的消息数量</param>
        /// <param name="isBatchMode"> 是否采用批处理模式 </param>
        /// <param name="maxMsgNum"> 采用批处理模式时，客户端想读取的最大消息数 </param>
        /// <param name="channel">消息通道</param>
        public ApiGetMessage(string token, ulong clientMsgNum,
                             bool isBatchMode = false, ulong? maxMsgNum = null, string channel = "CamCard")
        {
            ParamValidater.Validate(ParamType.S64T, token);
            _token = token;

            ParamValidater.Validate(ParamType.S64T, channel);
            _channel = channel;

            _clientMsgNum = clientMsgNum;
            _isBatchMode = isBatchMode;
            // maxMsgNum is kept only when batch mode is on and a value is given. Otherwise
            // _maxMsgNum stays null and no max_msg_num is sent. Example: clientMsgNum 10 with
            // maxMsgNum 10 throws, while 11 is accepted.
            if (_isBatchMode && maxMsgNum.HasValue) {
                if (maxMsgNum <= clientMsgNum) {
                    throw new ArgumentException("MaxMsgNum should be larger than ClientMsgNum", "maxMsgNum");
                }
                _maxMsgNum = maxMsgNum;
            }
        }

        #endregion

        #region Properties/Indexers/Events

        /// <summary>
        ///     返回的消息对象列表
        /// </summary>
        private IEnumerable<Message> _messages;

        public IEnumerable<Message> Messages
        {
            // The null-coalescing fallback means callers get a sequence they can enumerate, never
            // null, even before any response or if parsing gives null.
            get { return _messages ?? Enumerable.Empty<Message>(); }
        }

        #endregion

        #region Methods/Interface

        protected override string RequestUriString
        {
            get
            {
                var url = ApiBase.MApi + "get_msg?" +
                          string.Format("token={0}&channel={1}&client_msg_num={2}",
                                        _token, _channel, _clientMsgNum);

                // Example: token abc, channel CamCard, count 5, batch mode with max 20 gives
                // get_msg?token=abc&channel=CamCard&client_msg_num=5&batch_mode=1&max_msg_num=20
                // after the MApi root.
                if (_isBatchMode)
                {
                    url += "&batch_mode=1";
                    if (_maxMsgNum.HasValue)
                    {
                        url += string.Format("&max_msg_num={0}", _maxMsgNum);
                    }
                }

                return url;
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var text = HttpBodyAnalyzer.GetTextData(response);
            _messages = Message.ParseMultiple(text);
        }

        #endregion
    }
}
