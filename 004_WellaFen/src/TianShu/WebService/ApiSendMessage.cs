/*
 * Sends a text message to a card holder with send_msg under the MApi root as a POST. The
 * constructor checks token and channel as S64T and the user id as an S20I integer string. It
 * requires the message to be non-empty and at most 1024 UTF-8 bytes, and keeps the encoded bytes
 * as the POST body returned by Data. The query names token, channel and user, and HandleOkResponse
 * reads the new message id from a response header.
 */
using System;
using System.Net;
using System.Text;

namespace WellaFen.Tianshu.WebService
{
    /// <summary>
    ///     用于发送名片夹消息的 API
    /// </summary>
    public class ApiSendMessage : ApiPostBase
    {
        #region Fields/Constants

        private readonly string _token;
        private readonly string _channel;
        private readonly string _uid;
        private readonly byte[] _message;

        #endregion

        #region Construct/Destruct

        /// <summary>
        ///     初始化类
        /// </summary>
        /// <param name="token">访问令牌</param>
        /// <param name="channel">消息通道，目前取值为 CamCard</param>
        /// <param name="uid">消息目标用户 ID，填写名片夹的编号 <see cref="Data.UserInfo.SpreadsheetKey" /></param>
        /// <param name="message">在名片夹上显示的消息文本，目前支持中文、英文以及各种符号，一共 256 字</param>
        public ApiSendMessage(string token, string channel, string uid, string message)
        {
            ParamValidater.Validate(ParamType.S64T, token);
            _token = token;

            ParamValidater.Validate(ParamType.S64T, channel);
            _channel = channel;

            // S20I needs at most 20 characters that long.Parse accepts. For example, "12345"
            // passes but "12a" throws.
            ParamValidater.Validate(ParamType.S20I, uid);
            _uid = uid;

            // Null and empty messages both throw ArgumentNullException.
            if (string.IsNullOrEmpty(message)) {
                throw new ArgumentNullException("message", "Message cannot be empty.");
            }
            var bytes = Encoding.UTF8.GetBytes(message);
            // The limit counts encoded bytes, not characters. A Chinese character takes 3 bytes in
            // UTF-8, so at most 341 of them fit, while 1024 ASCII characters fit.
            if (bytes.Length > 1024) {
                throw new ArgumentException("Message is too long.");
            }
            _message = bytes;
        }

        #endregion

        #region Properties/Indexers/Events

        /// <summary>
        ///     消息 ID 值
        /// </summary>
        public string MessageId { get; private set; }

        #endregion

        #region Methods/Interface

        protected override string RequestUriString
        {
            get
            {
                return ApiBase.MApi + "send_msg?" +
                       string.Format("token={0}&channel={1}&user_id={2}", _token, _channel, _uid);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // MessageId is an empty string if the header is missing.
            MessageId = HttpHeaderAnalyzer.GetValue(HttpHeader.MessageId, response);
        }

        protected override object Data
        {
            get { return _message; }
        }

        #endregion
    }
}
