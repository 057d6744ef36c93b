/*
 * Builds a send_msg request for the "mapi" root. The constructor checks and encodes the message
 * into PostBytes, and RequestUriString puts the token, channel and user id in the query. After the
 * reply is handled, MessageId holds the X-IS-Message-ID header value.
 */
using System;
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.MAPI
{
    public class ApiSendMessage : ApiBase
    {
        public ApiSendMessage(string token, string channel, string uid, string message)
        {
            _token = token;
            _channel = channel;
            _uid = uid;

            // A null message and an empty message both throw ArgumentNullException.
            if (string.IsNullOrEmpty(message))
                throw new ArgumentNullException("message",
                                                "Message cannot be empty.");
            // The limit counts UTF-8 bytes, not characters. For example, 400 characters that take
            // 3 bytes each come to 1200 bytes, so the message is rejected even though it has fewer
            // than 1024 characters.
            var postBytes = System.Text.Encoding.UTF8.GetBytes(message);
            if (postBytes.Length > 1024)
                throw new ArgumentException("Message is too long.");
            PostBytes = postBytes;

        }

        private readonly string _token;
        private readonly string _channel;
        private readonly string _uid;
        public string MessageId { get; private set; }
        #region ApiBase
        protected override string RequestUriString
        {
            get
            {
                return ApiBase.ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "mapi") +
                    "send_msg?" + string.Format(
                    "token={0}&channel={1}&user_id={2}",
                    _token,
                    _channel,
                    _uid);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            MessageId = response.GetHeaderValue("X-IS-Message-ID");
        }
        #endregion
    }
}
