/*
 * Asks the mapi query_msg_num endpoint how many messages a token has on a channel and reads the
 * counts from response headers. An optional time adds a time parameter to the query and a second
 * count read from its own header.
 */
using System;
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.MAPI
{
	public class ApiQueryMessageNumber : ApiBase
	{
		private readonly string _token;
		private readonly string _channel;
		private readonly DateTime? _time;

		public long MessageNum { get; private set; }
		public long MessageNumByTime { get; private set; }

		public ApiQueryMessageNumber(string token, string channel = "CamCard", DateTime? time = null)
		{
			_token = token;
			_channel = channel;
			if (time != null)
			{
				_time = time;
			}
		}

        protected override string RequestUriString
        {
            get
            {
                string url = ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "mapi") +
                             string.Format("query_msg_num?token={0}&channel={1}", _token, _channel);
                // The time is converted by GetSecondsFrom1970 before formatting. Without a time,
                // the by-time header is never read and MessageNumByTime keeps its value.
                if (_time != null)
                {
                    url += string.Format("&time={0}", _time.Value.GetSecondsFrom1970(false));
                }
                return url;
            }
        }

		protected override void HandleOkResponse(HttpWebResponse response)
		{
		    // A missing header makes long.Parse throw on null, and a non-numeric one throws
		    // FormatException. Both are caught, leaving the counts as they were, which is 0 on a
		    // new instance. If the first parse fails, the by-time header is not read.
		    try
		    {
                MessageNum = long.Parse(response.GetHeaderValue("X-IS-Msg-Num"));
                if (_time != null) 
                    MessageNumByTime = long.Parse(response.GetHeaderValue("X-IS-Msg-Num-By-Time"));
		    }
		    catch (Exception)
		    {
		        
		    }
		}
	}
}
