/*
 * Posts a SyncGroupMessageRequest as JSON to the CCIMAPI sync_group_msg endpoint and parses the
 * reply into a SyncMessageCollection. The same request object supplies both the body and the
 * stoken in the query.
 */
using System;
using System.Net;
using System.Text;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Personal.CcIm;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.CCIMAPI
{
	public class ApiSyncGroupMessage : ApiBase
	{
		private readonly SyncGroupMessageRequest _request;

		public SyncMessageCollection SyncMessageCollection { get; private set; }

		protected override string RequestUriString
		{
			get
			{
                // The stoken is read from the request each time the URL is built, but the body was
                // serialized once in the constructor. Changes made to the request after
                // construction therefore reach only the URL.
                return String.Format("{0}sync_group_msg?stoken={1}", ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "CCIMAPI"), _request.Stoken);
			}
		}

		public ApiSyncGroupMessage(SyncGroupMessageRequest request)
		{
			if (request == null)
                throw new ArgumentNullException("request");

			_request = request;
            PostBytes = Encoding.UTF8.GetBytes(request.ParseToJson());
		}

		protected override void HandleOkResponse(HttpWebResponse response)
		{
            SyncMessageCollection = SyncMessageCollection.ParseFromJson(response.GetString());
		}
	}
}
