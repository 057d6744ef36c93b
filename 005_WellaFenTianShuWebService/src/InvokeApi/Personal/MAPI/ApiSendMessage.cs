/*
 * Posts a UTF-8 message to the mapi send_msg endpoint for a token, a channel and a user id, and
 * reads the new message's id from the X-IS-Message-ID header.
 */
using System;
using System.Net;
using System.Text;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.MAPI
{
	public class ApiSendMessage : ApiBase
	{
		private readonly string _token;
		private readonly string _channel;
		private readonly string _uid;

		public string MessageId { get; private set; }

		public ApiSendMessage(string token, string channel, string uid, string message)
		{
			_token = token;
			_channel = channel;
			_uid = uid;
			if (string.IsNullOrEmpty(message))
			{
				throw new ArgumentNullException("message", "Message cannot be empty.");
			}
			var content = Encoding.UTF8.GetBytes(message);
			// The limit counts encoded bytes, not characters. 1024 ASCII characters pass, but 400
			// Chinese characters at three bytes each make 1200 bytes and throw.
			if (content.Length > 1024)
			{
				throw new ArgumentException("Message is too long.");
			}
			PostBytes = content;
		}

        protected override string RequestUriString
        {
            get
            {
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "mapi") +
                    string.Format("send_msg?token={0}&channel={1}&user_id={2}", _token, _channel, _uid);
            }
        }


        protected override void HandleOkResponse(HttpWebResponse response)
		{
			MessageId = response.GetHeaderValue("X-IS-Message-ID");
		}
	}
}
