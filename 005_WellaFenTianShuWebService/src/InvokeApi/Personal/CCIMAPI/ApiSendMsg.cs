/*
 * Sends a message body to the CCIMAPI send_msg endpoint, addressed by stoken and to_uid in the
 * query string, and keeps the raw response text.
 */
using System;
using System.Net;
using System.Text;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.CCIMAPI
{
	public class ApiSendMsg : ApiBase
	{
		/// <summary>
		/// 消息Stoken
		/// </summary>
		string Stoken { get; set; }
		/// <summary>
		/// 消息发送目标Uid
		/// </summary>
		string ToUid { get; set; }

		public string ResponseText { get; private set; }

		protected override string RequestUriString
		{
			get
			{
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "CCIMAPI") + 
                    "send_msg?" +
					string.Format("stoken={0}&to_uid={1}", Stoken, ToUid);
			}
		}

		public ApiSendMsg(String stoken,String toUid,String postBody)
		{
			Stoken = stoken;
			ToUid = toUid;
		    // Whitespace-only bodies such as "  " are rejected along with null and empty ones.
		    // This check runs after the stoken and the target uid are stored, and those two are
		    // not validated. The accepted body is sent as UTF-8 bytes.
		    if (string.IsNullOrWhiteSpace(postBody))
		    {
                throw new ArgumentNullException("postBody", "postBody cannot be empty.");
		    }
			PostBytes = Encoding.UTF8.GetBytes(postBody);
		}

		protected override void HandleOkResponse(HttpWebResponse response)
		{
			ResponseText = response.GetString();
		}
	}
}
