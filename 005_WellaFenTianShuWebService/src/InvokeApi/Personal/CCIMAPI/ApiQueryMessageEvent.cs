/*
 * Queries the CCIMAPI query_msg_event endpoint with a message stoken and parses the JSON reply
 * into a GroupMessageEvent.
 */
using System;
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Personal.CcIm;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.CCIMAPI
{
	public class ApiQueryMessageEvent : ApiBase
	{
		/// <summary>
		/// 消息Stoken
		/// </summary>
		string Stoken { get; set; }
		/// <summary>
		/// 消息发送目标Uid
		/// </summary>
		string ToUid { get; set; }

		public GroupMessageEvent GroupMessageEvent { get; private set; }

		protected override string RequestUriString
		{
			get
			{
				return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "CCIMAPI") + 
                    "query_msg_event?" +
					string.Format("stoken={0}", Stoken);
			}
		}

		public ApiQueryMessageEvent(String stoken)
		{
			// The stoken is the only value that reaches the request. It is not checked and goes
			// into the query as given.
			Stoken = stoken;
		}

		protected override void HandleOkResponse(HttpWebResponse response)
		{
			GroupMessageEvent = GroupMessageEvent.ParseFromJson(response.GetString());
		}
	}
}
