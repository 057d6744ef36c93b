/*
 * Posts a timeline as JSON to the CCIMAPI sync_notification endpoint, with the stoken in the
 * query, and parses the reply into a Notification.
 */
using System;
using System.Net;
using System.Text;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Personal.CcIm;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.CCIMAPI
{
	public class ApiSyncNotification : ApiBase
	{
		/// <summary>
		/// 消息Stoken
		/// </summary>
		string Stoken { get; set; }

		public Notification Notification { get; private set; }

		protected override string RequestUriString
		{
			get
			{
				return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "CCIMAPI") + 
                    "sync_notification?" +
					string.Format("stoken={0}", Stoken);
			}
		}

		public ApiSyncNotification(String stoken,String timeline)
		{
			Stoken = stoken;
			// The body has a space after the colon, so timeline "5" gives {"timeline": "5"}. A
			// null timeline becomes an empty string inside the quotes.
			PostBytes = Encoding.UTF8.GetBytes(String.Format("{{\"timeline\": \"{0}\"}}",timeline));
		}

		protected override void HandleOkResponse(HttpWebResponse response)
		{
			Notification = Notification.ParseFromJson(response.GetString());
		}
	}
}
