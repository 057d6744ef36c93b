/*
 * Polls the CCIMAPI get_event endpoint with a token and parses the JSON reply into a
 * BriefEventMessageCollection.
 */
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Personal.CcIm;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.CCIMAPI
{
	public class ApiGetEvent : ApiBase
	{
		private readonly string _token;

		public BriefEventMessageCollection BriefEventMessageCollection { get; private set; }

		protected override string RequestUriString
		{
			get
			{
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "CCIMAPI").Replace("https://", "https://poll-") + "get_event?"
					+ string.Format("token={0}", _token);
			}
		}

		public ApiGetEvent(string token)
		{
			_token = token;
		}

		protected override void HandleOkResponse(HttpWebResponse response)
		{
			BriefEventMessageCollection = BriefEventMessageCollection.ParseFromJson(response.GetString());
		}
	}
}
