/*
 * Exchanges a message token for a result parsed from the JSON reply of the CCIMAPI get_stoken
 * endpoint.
 */
using System;
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Personal.CcIm;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.CCIMAPI
{
	public class ApiGetStoken : ApiBase
	{
		/// <summary>
		/// 消息token
		/// </summary>
		string Token { get; set; }

		public GetStokenResult GetStokenResult { get; private set; }

		protected override string RequestUriString
		{
			get
			{
				// hashcode is the local time to the millisecond as a 17-digit string. It is
				// recomputed each time the URL is read, so two reads can produce different URLs.
				return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "CCIMAPI") + 
                    "get_stoken?" + 
                    string.Format("token={0}&hashcode={1}", Token, DateTime.Now.ToString("yyyyMMddHHmmssfff"));
			}
		}

		public ApiGetStoken(String token)
		{
			Token = token;
		}

		protected override void HandleOkResponse(HttpWebResponse response)
		{
			GetStokenResult = GetStokenResult.ParseFromJson(response.GetString());
		}
	}
}
