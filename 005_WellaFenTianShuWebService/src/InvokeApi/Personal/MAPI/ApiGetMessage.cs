/*
 * Fetches messages from the mapi get_msg endpoint for a token and a channel, starting from the
 * client's message number. It can optionally run in batch mode with an upper bound. The parsed
 * messages are exposed through Messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Personal.Notification;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.MAPI
{
	public class ApiGetMessage : ApiBase
	{
		private readonly string _token;
		private readonly string _channel;
		private readonly UInt64 _clientMsgNum;
		private readonly UInt64? _maxMsgNum;
		private readonly bool _isBatchMode;

		private IEnumerable<Message> _messages;
		public IEnumerable<Message> Messages
		{
			// Until a response has been handled, Messages yields an empty sequence instead of
			// null.
			get { return _messages ?? Enumerable.Empty<Message>(); }
		}

		public ApiGetMessage(string token, UInt64 clientMsgNum, bool isBatchMode = false, UInt64? maxMsgNum = null, string channel = "CamCard")
		{
			_token = token;
			_channel = channel;
			_clientMsgNum = clientMsgNum;
			_isBatchMode = isBatchMode;

			// Outside batch mode, maxMsgNum is dropped without a check, so it neither throws nor
			// reaches the URL.
			if (!_isBatchMode)
				return;

			// The bound must be strictly greater than clientMsgNum. clientMsgNum 10 with maxMsgNum
			// 10 throws, while 11 passes and produces &batch_mode=1&max_msg_num=11.
			if (maxMsgNum != null && maxMsgNum <= clientMsgNum)
			{
				throw new ArgumentException("MaxMsgNum should be larger than ClientMsgNum", "maxMsgNum"); 
			}
			_maxMsgNum = maxMsgNum;
		}

		protected override string RequestUriString
		{
			get {
				string url = ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "mapi") +
				             string.Format("get_msg?token={0}&channel={1}&client_msg_num={2}", _token, _channel, _clientMsgNum);
				if (_isBatchMode)
				{
					url += "&batch_mode=1";

					if (_maxMsgNum != null)
					{
						url += string.Format("&max_msg_num={0}", _maxMsgNum);
					}
				}
				return url;
			}
		}

		protected override void HandleOkResponse(HttpWebResponse response)
		{
			_messages = Message.ParseMultiple(response.GetString());
		}
	}
}
